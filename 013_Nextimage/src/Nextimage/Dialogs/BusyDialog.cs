/*
 * Shows a waiting form whose label gains a dot each second; it closes with OK at once through
 * ProcessingDone, or on the next timer tick after CloseOnCallback.
 */
using System;
using System.Windows.Forms;

namespace Nextimage.Dialogs
{
    public partial class BusyDialog : Form
    {
        public BusyDialog()
        {
            InitializeComponent();
        }

        public void CloseOnCallback(IAsyncResult ar)
        {
            // Only a flag is set here, so the close itself happens in Timer_Tick on the UI thread.
            close = true;
        }
        public void ProcessingDone(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private bool close;

        private void Timer_Tick(object sender, EventArgs e)
        {
            Label.Text += ".";
            if (close)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
