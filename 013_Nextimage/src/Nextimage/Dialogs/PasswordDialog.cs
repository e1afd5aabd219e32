/*
 * Asks for a password and checks it against the one passed to the constructor. OK closes the
 * dialog with DialogResult.OK only on an exact match, and Cancel closes it with
 * DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;
using IxroRo;

namespace NEXTImage.Dialogs {
    public partial class PasswordDialog : Form {
        /// <summary>
        /// Expected password, fixed for the life of the dialog and compared ordinally with the
        /// typed text.
        /// </summary>
        private readonly string password;

        public PasswordDialog(string password) {
            this.InitializeComponent();
            this.password = password;
        }

        private void buttonSimpleOK_Click(object sender, EventArgs e) {
            // The comparison is case-sensitive, so "Abc" does not match "aBC". On a mismatch the
            // dialog stays open for another try.
            if (this.textBoxPassword.Text.Equals(this.password, StringComparison.Ordinal)) {
                DialogResult = DialogResult.OK;
                Close();
            } else {
                IxroRo.MessageBox.Show(
                    this,
                    Properties.Resources.PasswordDialog_InvalidPasswordText,
                    Properties.Resources.PasswordDialog_InvalidPasswordTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// This button is the only way to leave without the password, because the designer sets
        /// ControlBox to false.
        /// </summary>
        private void buttonSimpleCancel_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
