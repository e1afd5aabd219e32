/*
 * Resolves a stalled upload when the user clicks the cloud button. It asks FixUploadIssueDialog
 * for a remedy, logs in again if needed, and stores the choice in UserSolution on the shared
 * UploadWorker instance. Form disposal releases the designer components.
 */
using System;
using System.Windows.Forms;
using Galretia.Cloud.One;
using Galretia.Cloud.UploadQueue;
using NEXTImage.Dialogs;

namespace NEXTImage
{
    public partial class NEXTImageForm : Form
    {
        private void cloudButton_Click(object sender, EventArgs e)
        {
            // Clicks do nothing unless the worker reports it is waiting for input.
            if (UploadWorker.Instance.InputNeeded)
            {
                var dlg = new FixUploadIssueDialog(UploadWorker.Instance.CurrentJob.Destination);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    switch (dlg.Solution)
                    {
                        case FixUploadIssueDialog.SolutionType.AuthenticateAndRetryJob:
                            {
                                // Login is tied to this window's handle and uses the current job's
                                // destination and tenant. Only a Success result marks the job for
                                // retry and refreshes the share panel's logout state.
                                OneResultType r = Command.Login(Handle, UploadWorker.Instance.CurrentJob.Destination, UploadWorker.Instance.CurrentJob.Tenant);
                                if (r == OneResultType.Success)
                                {
                                    sharePanel.UpdateLogout();
                                    UploadWorker.Instance.UserSolution = UploadWorker.UserSolutionType.RetryJob;
                                }
                                else
                                {
                                    // After a failed login, UserSolution is left unchanged, so the
                                    // job stays waiting for input.
                                    IxroRo.MessageBox.Show(this,
                                      Properties.Resources.AuthenticationFailedText,
                                      Properties.Resources.AuthenticationFailedTitle,
                                      MessageBoxButtons.OK,
                                      MessageBoxIcon.Error);
                                }
                                break;
                            }
                        case FixUploadIssueDialog.SolutionType.RetryJob:
                            {
                                UploadWorker.Instance.UserSolution = UploadWorker.UserSolutionType.RetryJob;
                                break;
                            }
                        case FixUploadIssueDialog.SolutionType.DeleteJob:
                            {
                                UploadWorker.Instance.UserSolution = UploadWorker.UserSolutionType.DeleteJob;
                                break;
                            }
                    }
                    // Runs after every OK choice, including a failed login, so the button image
                    // follows the worker's current state.
                    UpdateCloudButtonImage();
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Runs whether disposing is true or false; components are released only when disposing
            // is true.
            base.Dispose(disposing);
        }
    }
}
