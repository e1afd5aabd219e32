/*
 * Guide page that shows the serial number inside its header text and the hardware ID in a
 * read-only box.
 */
using System;
using System.Windows.Forms;
using CtxLog;

namespace NEXTImage.Dialogs.ActivationWizard.Pages
{
    public partial class Guide : UserControl
    {
        public Guide()
        {
            InitializeComponent();
        }

        public void SetInfo(String serial, String HWID)
        {
            // The replacement changes the current text, so a later call finds no {0} and the first
            // serial stays.
            labelHeader.Text = labelHeader.Text.Replace("{0}", serial);
            textBoxHWID.Text = HWID;
        }
    }
}
