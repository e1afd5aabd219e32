/*
 * Shows a password prompt and compares what is typed with the string given to the constructor. The
 * caller reads DialogResult: OK only after an exact match, and Cancel from the cancel button. A
 * mismatch shows a warning and leaves the prompt open, so the form never closes with a wrong
 * entry.
 */
using System;
using System.Windows.Forms;

namespace Nextimage.Dialogs
{
    public partial class PasswordDialog : Form
    {
        private readonly string password;

        public PasswordDialog(string psw)
        {
            InitializeComponent();

            // Nothing reads this until OK is clicked. If it is null, every entry fails, because
            // Equals on the typed text then returns false.
            password = psw;
        }

        private void buttonSimpleOK_Click(object sender, EventArgs e)
        {
            // Case counts, so "ABC" does not pass for "Abc". A wrong entry keeps the dialog open
            // for another try.
            if (this.textBoxPassword.Text.Equals(password, StringComparison.Ordinal))
            {
                this.DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                IxroRo.MessageBox.MessageBox.ShowDialog(this, Properties.Resources.PasswordDialog_InvalidPasswordText, Properties.Resources.PasswordDialog_InvalidPasswordTitle,
MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void buttonSimpleCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void PasswordDialog_Load(object sender, EventArgs e)
        {
            // Replaces the designer's background colour on load so both buttons stand out from the
            // form.
            this.buttonSimpleOK.BackColor = System.Drawing.Color.DimGray;
            this.buttonStateCancel.BackColor = System.Drawing.Color.DimGray;
        }
    }
}
