/*
 * Modal dialog that asks for a path, which Path exposes. Each button sets the matching dialog
 * result before closing.
 */
using IxroRo;
using System;
using System.Windows.Forms;

namespace Galretia.SetupPanel.Dialogs
{
    public partial class EnterPathDialog : Form
    {
        public EnterPathDialog()
        {
            this.InitializeComponent();
            this.ScaleFont();
        }

        /// <summary>
        /// Returns the text box contents as typed, untrimmed.
        /// </summary>
        public string Path
        {
            get { return this.textBoxPath.Text; }
        }
        private void buttonOk_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
