/*
 * Lists every account from the accounting service as a checkbox so the user can tick accounts for
 * deletion. The constructor fills the panel once. The OK click reads the ticked boxes, asks for
 * confirmation through the message box and sets the dialog result. Both help handlers open the
 * same help page.
 */
using IxroRo;
using IxnoRel.StateMachine;
using Galretia.SetupPanel.Properties;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using MessageBox = IxroRo.MessageBox.MessageBox;

namespace Galretia.SetupPanel.Dialogs
{
    public partial class DeleteAccountsDialog : Form
    {
        public DeleteAccountsDialog()
        {
            InitializeComponent();
            this.labelErrorMessage.Text = string.Empty;
            this.LoadAccounts();
        }

        /// <summary>
        /// Layout is suspended around the loop so that adding one checkbox per account does not lay
        /// out the panel again each time. Each box shows the account name.
        /// </summary>
        private void LoadAccounts()
        {
            this.flowScrollPanel1.SuspendLayout();
            foreach (string account in BusinessEngine.Instance.GeneralOperations.Accounting.AllAccounts)
            {
                this.flowScrollPanel1.PanelMain.Controls.Add(new CheckBoxSimple { Tag = account, Text = account });
            }
            this.flowScrollPanel1.ResumeLayout();
        }

        private void ButtonOK_Click(object sender, System.EventArgs e)
        {
            var accountsToDelete = new List<string>();
            foreach (Control testControl in this.flowScrollPanel1.PanelMain.Controls)
            {
                if (testControl is CheckBoxSimple checkBox && checkBox.Checked)
                {
                    accountsToDelete.Add(testControl.Text);
                }
            }

            // When at least one box is ticked, cancelling the confirmation returns early and
            // leaves the dialog open. When no box is ticked, the dialog closes with Cancel.
            if (accountsToDelete.Count > 0)
            {
                if (DialogResult.Cancel == MessageBox.ShowDialog(this, Resources.DeleteAccountsDialog_ConfirmDelete, Resources.DeleteAccountsDialog_ConfirmDeleteTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.None))
                {
                    return;
                }

                this.DialogResult = DialogResult.OK;
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
            }
            this.Close();
        }

        private async void DeleteAccountsDialog_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            await WebsiteHelper.OpenHelp(this);
        }

        private async void DeleteAccountsDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Help opens only when no earlier handler has already marked the request as handled.
            if (!hlpevent.Handled)
            {
                await WebsiteHelper.OpenHelp(this);
                hlpevent.Handled = true;
            }
        }
    }
}
