/*
 * Asks whether to discard unsaved changes: Ignore (also Enter) returns OK, Cancel (also Escape)
 * returns Cancel, so callers proceed only on OK.
 */
using System;
using System.Windows.Forms;

namespace Nextimage.Dialogs
{
    public partial class UnsavedChangesDialog : Form
    {
        public UnsavedChangesDialog()
        {
            InitializeComponent();
        }

        private void buttonIgnore_Click(object sender, EventArgs e)
        {
            // Close also ends the form when shown modelessly, where setting DialogResult alone
            // would not.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
