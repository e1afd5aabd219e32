/*
 * Handles three main-form jobs: saving a multipage document, checking the email setup before a
 * scan to email, and continuous scanning. The multipage save runs asynchronously. Its callback
 * clears the in-progress flag and reports failures. It then restores the original page, that
 * page's preset, the buttons, the title and the FileEdit state. Continuous scanning uses a 100 ms
 * timer that is created on first use. On each tick it checks ReadyForContinouosScan and, when that
 * passes, queues the F3 key handler on the UI thread.
 */
using System;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using IxnoRel.StateMachine;
using GalretiaLog;
using NEXTImage.Dialogs;
using NEXTImage.Helpers;
using NEXTImage.Properties;
using VelnoTia;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.Helpers;
using IxnoRel.TaskEngine.Process;
using IxnoRel.Settings.Group;
using IxnoRel.PeripheralDevice;
using IxnoRel.StateMachine.Method;
using IxnoRel.Timer;

namespace NEXTImage
{
    public partial class NEXTImageForm
    {
        private void SaveMultipageFile()
        {
            var controller = BusinessEngine.Instance.MultipageController;

            // The current page's preset is stored before the save starts, and the page info taken
            // next is the page the callback returns to afterwards.
            controller.SavePresetForCurrentPage(MainProvider.Presets);

            var sourcePage = controller.GetCurrentPageInfo();

            // MultipageSaveInProgress stays true until the callback runs, and clearing it is the
            // callback's first step.
            MultipageSaveInProgress = true;
            controller.StartMultipageSave(MainProvider.Presets, (result) =>
            {
                try
                {
                    MultipageSaveInProgress = false;

                    SetAutoUpdateState(true);

                    // A cancelled save shows no message, but the finally block still restores the
                    // page and the state.
                    if (result == IxnoRel.StateMachine.Multipage.MultipageWriteResult.Cancelled)
                        return;

                    if (result != IxnoRel.StateMachine.Multipage.MultipageWriteResult.Success)
                    {
                        IxroRo.MessageBox.Show(this,
                            Resources.Multipage_FailedToSave,
                            Resources.Multipage_FailedToSave_Title,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.None);
                    }
                }
                finally
                {
                    // This runs on success, failure and cancel alike: the reader goes back to the
                    // page that was current before the save, and that page's preset is reloaded so
                    // the setup panel matches it.
                    BusinessEngine.Instance.FileOperations.FileReaderInterface.PageCurrent = sourcePage.OriginalPageNumber;
                    BusinessEngine.Instance.MultipageController.LoadPresetForNewPage(MainProvider.Presets, sourcePage);
                    SetButtons(MainProvider.StateMachineProperties);
                    SetTitleAndStatus();
                    MainProvider.StateMachineProperties.State = GuiStateType.FileEdit;
                }
            });
        }

        private bool TestScanToEmailIsReady()
        {
            // Any TWAIN argument other than Off counts as ready, and so does any file destination
            // other than Email.
            if (NEXTImageForm.TwainArgument != TwainArgumentType.Off)
                return true;

            if (BusinessEngine.Instance.ScanOperations.DestinationSettings.FileDestination.Value
                  != FileDestinationType.Email)
                return true;

            using (var dialog = new EmailSetupDialog())
            {
                var prefs = BusinessEngine.Instance.GeneralOperations.PreferenceSettings;
                dialog.InitalizeFields(prefs.FromAddress.Value, prefs.DisplayName.Value, prefs.SmtpServer.Value,
                                       prefs.Port.Value, prefs.UserName.Value, prefs.Password.Value,
                                       prefs.EnableSsl.Value, prefs.AttachmentSizeWarnLimit.Value.ToString());

                // The dialog is filled from the stored preferences only to validate them, and it
                // is shown only when validation fails and the user agrees.
                if (!dialog.TestFields(true))
                {
                    var result = IxroRo.MessageBox.Show(this,
                                              Resources.MissingEmailSetup_Text,
                                              Resources.MissingEmailSetup_Title,
                                              MessageBoxButtons.YesNo,
                                              MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        result = dialog.ShowDialog();
                        if (result == DialogResult.OK)
                        {
                            // On OK, every field is copied back to the preferences and the method
                            // returns true without testing them again. Declining the prompt or
                            // cancelling the dialog returns false.
                            prefs.FromAddress.Value = dialog.FromAddress;
                            prefs.DisplayName.Value = dialog.DisplayName;
                            prefs.SmtpServer.Value = dialog.SmtpServer;
                            prefs.Port.Value = dialog.Port;
                            prefs.UserName.Value = dialog.UserName;
                            prefs.Password.Value = dialog.Password;
                            prefs.EnableSsl.Value = dialog.EnableSsl;
                            prefs.AttachmentSizeWarnLimit.Value = int.Parse(dialog.SizeLimit);
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
            }
            return true;
        }

        private void BatchButton_Click(object sender, EventArgs e)
        {
            MainProvider.BatchEnabled = BatchButton.Checked;
            // Toggling batch mode stops the timer. Only the menu item handler enables it again,
            // and that handler picks the scanning method from the batch button at that moment.
            ContinuousScanningTimer.Enabled = false;
        }
        #region Continuous Scanning
        private enum ContinouosScanningMethodType {RdScanning, BatchScanning};
        private void SetAutoUpdateState(bool enable)
        {
            BusinessEngine.Instance.GeneralOperations.EnableAutoUpdate(IxnoRel.StateMachine.Settings.AutoUpdateType.Timed, enable);
        }
        private System.Timers.Timer ContinuousScanningTimer
        {
            get
            {
                if (continuousScanningTimer == null)
                {
                    // Elapsed fires on a thread-pool thread every 100 ms while the timer is
                    // enabled, so the key handler is marshalled to the UI thread with BeginInvoke.
                    continuousScanningTimer = new System.Timers.Timer() {Interval = 100};
                    continuousScanningTimer.Elapsed += (_, __) =>
                    {
                        if (ReadyForContinouosScan())
                        {
                            // Clearing the flag before queueing F3 makes ReadyForContinouosScan
                            // return false on later ticks until the flag is set true again, so a
                            // pending press is not repeated.
                            continuousScanningKeyDownHandled = false;
                            BeginInvoke(new System.Action(() => {
                                                                    NEXTImageForm_KeyDown(this, new KeyEventArgs(Keys.F3));
                                                                }));
                        }
                    };
                }
                return continuousScanningTimer;
            }
        }
        private bool ReadyForContinouosScan()
        {
            var scanOperations = BusinessEngine.Instance.ScanOperations;
            // A scan is triggered only in ScanEmpty or ScanEdit with the original reported Ready.
            // Every other state returns false.
            if (!continuousScanningKeyDownHandled)
                return false;
            if (!BusinessEngine.IsInstanceReady)
                return false;
            switch (MainProvider.StateMachineProperties.State)
            {
                case GuiStateType.ScanEmpty:
                case GuiStateType.ScanEdit:
                    if (scanOperations.ScannerInterface.GetOriginalReadyStatus() != OriginalReadyStatusType.Ready)
                        return false;
                        switch (continouosScanningMethod)
                        {
                            case ContinouosScanningMethodType.BatchScanning:
                                if (!BatchButton.Checked)
                                    return false;
                                // Batch scanning stops once all loads are done: with NumberOfLoads
                                // 3 and CurrentLoadNumber 3 this returns false. RdScanning has no
                                // load check.
                                if (scanOperations.CurrentLoadNumber == scanOperations.ScannerInterface.NumberOfLoads)
                                    return false;
                                break;
                        }
                    return true;
            }
            return false;
        }
        private void EnableContinuousScanningMenuItem_Click(object sender, EventArgs e)
        {
            // A checked batch button selects batch scanning and an unchecked one selects Rd scanning. The
            // timer runs only while the item is checked.
            continouosScanningMethod = BatchButton.Checked
                                           ? ContinouosScanningMethodType.BatchScanning
                                           : ContinouosScanningMethodType.RdScanning;
            {
                // Unchecking only disables the timer, and the Elapsed handler stays attached for
                // the next time it is enabled.
                ContinuousScanningTimer.Enabled = EnableContinuousScanningMenuItem.Checked;
            }
        }
        #endregion
    }
}
