/*
 * Partial form logic that handles window layout, closing, settings persistence, log error pop-ups,
 * the tray icon, TWAIN polling and one-touch scanner buttons. Mode requests carried in the LParam
 * of broadcast messages enter at HandleBroadcastWndProc. One-touch keys then pass through
 * OneTouchHandleWndProc, StartOneTouchAction and HandleOneTouch, and end in StartScan. The
 * instance fields startingMode and oneTouchScannerId carry a request between these steps and are
 * cleared once it is handled. twainTimer_Tick polls the shared static Twain state (Argument,
 * ScannerHandle, SignaledOnce, Watch, Timer) together with bShowTrayIcon and startIconized to
 * decide when to scan, restore, hide or close the window. Closing either goes to the tray or,
 * after VerifyExit confirms, ends the program.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using IxroRo;
using Galretia.Errors;
using IxnoRel.Features;
using IxnoRel.Settings;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Preset;
using static IxnoRel.Settings.TaskTab;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.ScanHistoryManagement;
using IxnoRel.TaskEngine;
using Galretia.SetupPanel;
using Galretia.SetupPanel.ActionPanel;
using Galretia.SetupPanel.Dialogs;

using CtxLog;

using TELSALIA.Logic.IO.Cloud.BelmetorCloud;
using TELSALIA.Logic.IO.Cloud.UploadQueue;
using TELSALIA.Logic.OS;
using TELSALIA.Logic.TaskWrapper;
using Microsoft.Win32;

using Nextimage.Dialogs;
using Nextimage.Helpers;
using Nextimage.Properties;

using MessageBox = IxroRo.MessageBox;

#pragma warning disable SA1600 // ElementsMustBeDocumented - no class documentation

namespace Nextimage
{
    public partial class NextimageForm : Form
    {
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.SetModeButtonsPosition();
            // Places the split container one pixel left of the left toolbar's right edge and gives
            // it the rest of the middle row. For example, with a 1000-pixel-wide panel and a
            // 40-pixel toolbar, it starts at x 39 and is 960 wide.
            this.ViewerSetupPanelSplitContainer.Bounds = new Rectangle(
                                                             new Point(
                                                                 this.LeftToolbar.Right - 1,
                                                                 0),
                                                             new Size(
                                                                 this.MiddelRowPanel.Width - this.LeftToolbar.Width,
                                                                 this.MiddelRowPanel.Height));
            // Split bar location and zoom toolbar margins are set only after the container has its
            // new bounds.
            this.SetViewerSplitBarLocation();
            this.SetZoomToolbarMargins();
            this.Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Hides the history button outright in the Free and NO editions and in viewer-only mode.
        /// Otherwise the button is visible only when history is turned on (maximum entries above
        /// zero) and the caller asks for it.
        /// </summary>
        private void HistoryButtonShow(bool show)
        {
             //Always hide for Free and NO edition
            if (ProductInformation.IsNoEdition || ProductInformation.IsFreeEdition || ActionPanelHandler.ActionMode.Value == ActionModes.ViewerOnly)
            {
                this.historyButton.Visible = false;
                return;
            }

            // Do not show when not activated
            this.historyButton.Visible = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.ScanHistoryMaxEntries.Value > 0 && show;

            this.HistoryButtonEnable(show);
        }

        /// <summary>
        /// Enables the button only when history holds at least one item and no multi-page scan is
        /// in progress. A multi-page scan counts as in progress when the multi-page option is set,
        /// a set or document is open, and history mode is off. If the engine is not ready, the
        /// multi-page check is skipped.
        /// </summary>
        private void HistoryButtonEnable(bool enable)
        {
            var historyAvailable = ScanHistoryManager.ScanHistory != null && ScanHistoryManager.ScanHistory.Items.Count > 0;

            var isMultiScan = false;
            if (BusinessEngine.IsInstanceReady)
            {
                isMultiScan = this.ActionPanelHandler.MultiPageFile.Value;
                isMultiScan &= BusinessEngine.Instance.SetHandler.IsOpen || BusinessEngine.Instance.TaskEngine.IsDocumentOpen;   // And document is open
                isMultiScan &= !BusinessEngine.Instance.GeneralOperations.History.Active;                         // And history mode is not active
            }

            this.historyButton.Enabled = enable && historyAvailable && !isMultiScan;
        }
        
        private void StartInitializeEngine(TELSALIA.Logic.TaskWrapper.TaskEngine.DriverSetup driverSetup)
        {
            // The owner form and the log error handler are set before initialization starts, so
            // errors logged during initialization can already show a dialog.
            Helpers.ErrorHandler.OwnerForm = this;
            Log.ErrorOccurred += this.Log_ErrorOccurred;

            var settings = new BusinessEngineSettings
            {
                HidePrintersWithoutProfile = false,
                DriverSetup = driverSetup
            };

            // Initialization runs asynchronously. The continuation runs on a pool thread and logs
            // an initialization exception as an error before reading x.Result.
            BusinessEngine.Instance.Initialize(settings).ContinueWith(x =>
            {
                if (x.IsFaulted)
                {
                    Log.WriteLine(Log.Level.Error, x.Exception.GetBaseException().ToString());
                    return;
                }

                this.businessLayer_OnBusinessLogicInitialized(x.Result);
            });
        }

        private void SaveSettings()
        {
            if (!BusinessEngine.IsInstanceReady)
            {
                return;
            }

            // Store changes in current preset
            var presets = BusinessEngine.Instance.ScanOperations.Presets;
            // The preset name is stored only when a preset is selected and unchanged. Any edited
            // or missing preset is saved as "None".
            if (presets.CurrentPreset != null && !presets.IsChangedFromCurrentPreset)
            {
                BusinessEngine.Instance.GeneralOperations.CustomSettings.CurrentPreset.Value = presets.CurrentPreset;
            }
            else
            {
                BusinessEngine.Instance.GeneralOperations.CustomSettings.CurrentPreset.Value = "None";
            }

            BusinessEngine.Instance.Settings.SaveProgramSettings();

            // Task settings are saved with the current application mode and the TWAIN enabled
            // flag, after the program settings.
            TaskSettings.Save(MainProvider.StateMachineProperties.Mode, Twain.Enabled);
        }

        /// <summary>
        /// Hides the window to the tray instead of closing it; setting e.Cancel keeps the form
        /// alive. A running scan import or export is aborted first. Otherwise, when TWAIN is
        /// enabled, the TWAIN application event is closed and reopened after one second on the UI
        /// thread, and the session is marked as unattached.
        /// </summary>
        private void CloseToSystemTray(FormClosingEventArgs e)
        {
            var state = MainProvider.StateMachineProperties.State;
            switch (state)
            {
                case GuiStateType.ScanImporting:
                case GuiStateType.ScanExporting:
                    this.EnableViewerAutoUpdate(false);
                    BusinessEngine.Instance.AbortCurrentTransfer();
                    break;
                default:
                    if (Twain.Enabled)
                    {
                        UnattachedTwain = true;
                        Twain.ApplicationEvent.Close();
                        Thread.Sleep(TimeSpan.FromSeconds(1));
                        Twain.ApplicationEvent.Open();
                    }

                    break;
            }

            this.Hide();
            this.TrayNotifyIcon.Visible = true;
            this.SetTitleAndStatus();
            e.Cancel = true;
        }

        /// <summary>
        /// Returns true when the form may close. While an import or export is running, the user
        /// must agree to cancel it. Otherwise unsaved changes are checked, and in touch mode an
        /// extra close confirmation is asked. skipCloseWarning bypasses all of this.
        /// </summary>
        private bool VerifyExit(FormClosingEventArgs e)
        {
            if (this.skipCloseWarning)
            {
                return true;
            }

            if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionImporting) || MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionExporting))
            {
                if (MessageBox.MessageBox.Show(this, Resources.CancelOperationDialogText, Resources.CancelOperationDialogTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return false;
                }

                this.CancelOperation(e);
            }
            else
            {
                if (!this.CheckUnsavedChanges())
                {
                    return false;
                }
                
                if (AppMode.TouchMode)
                {
                    if (MessageBox.MessageBox.Show(this, Resources.WantToClose, Resources.CloseApplicationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Aborts the transfer and pumps messages until neither the import nor the export flag is
        /// set, or until the time limit passes. It then allows the close to go ahead.
        /// </summary>
        private void CancelOperation(FormClosingEventArgs e)
        {
            var startTick = DateTime.Now.Ticks;

            this.EnableViewerAutoUpdate(false);
            BusinessEngine.Instance.AbortCurrentTransfer();

            this.Cursor = Cursors.WaitCursor;

            while (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionImporting) || MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionExporting))
            {
                Application.DoEvents();

                // Time out after 20 milli seconds
                const long milShift = 1000 * 10 * 20;
                if ((DateTime.Now.Ticks - startTick) > milShift)
                {
                    break;
                }
            }

            e.Cancel = false;
        }

        private void StoreProperties()
        {
            // Any exception while reading or saving these settings is caught and discarded.
            try
            {
                Settings.Default.AppMode = (int)MainProvider.StateMachineProperties.Mode;

                // In full-screen mode the stored window state is Normal rather than the current
                // state.
                if (Settings.Default.FullScreen)
                {
                    Settings.Default.WindowState = FormWindowState.Normal;
                }
                else
                {
                    Settings.Default.WindowState = this.WindowState;
                }

                // The size is stored only in the Normal state, so a minimized or maximized size
                // never overwrites the saved size.
                if (this.WindowState == FormWindowState.Normal)
                {
                    Settings.Default.WindowSize = this.Size;
                }

                // Do not use percentage, some times the right pane setting is not read back...
                Settings.Default.SetupPanelWidth = this.ViewerSetupPanelSplitContainer.Width - this.ViewerSetupPanelSplitContainer.SplitterWidth - this.ViewerSetupPanelSplitContainer.SplitterDistance;

                Settings.Default.Save();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows each logged error with an option to stop further pop-ups; answering No sets
        /// dontShowAgain for the rest of the session.
        /// </summary>
        private void Log_ErrorOccurred(string logEntry)
        {
            if (this.dontShowAgain)
            {
                return;
            }

            string msg = logEntry + Environment.NewLine + Environment.NewLine + "Do you want to continue seeing log errors.";
            const string caption = "Log_ErrorOccurred";
            var msgBox = MessageBoxButtons.YesNo;
            var icon = MessageBoxIcon.Error;

            // Before the window handle exists, the standard WinForms message box is shown with no
            // owner.
            if (!this.IsHandleCreated)
            {
                if (System.Windows.Forms.MessageBox.Show(msg, caption, msgBox, icon) == DialogResult.No)
                {
                    this.dontShowAgain = true;
                }

                return;
            }

            // Otherwise the box runs on the UI thread through Invoke. The Task.Run wrapper means
            // the calling thread does not wait for the user's answer.
            Task.Run(() => this.Invoke(new Action(() =>
                {
                    GainFocus();

                    if (MessageBox.MessageBox.Show(this, msg, caption, msgBox, icon) == DialogResult.No)
                    {
                        this.dontShowAgain = true;
                    }
                })));
        }

        private void SetupPanel_ColorPicker(object sender, EventArgs e)
        {
            this.viewerWrapper.ShowColorPicker = true;
        }

        private void SetupPanel_ColorPickerStop(object sender, EventArgs e)
        {
            this.viewerWrapper.ShowColorPicker = false;
        }

        private void SetupPanel_EnabledChanged(object sender, EventArgs e)
        {
            this.SetupPanel.Refresh();
        }

        private void SetupPanel_AlignedToMeasureTool(object sender, EventArgs e)
        {
            this.viewerWrapper.ShowMeasureLine = false;
        }

        private void Toolbar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            KeyboardSingleton.CloseKeyboard();
        }

        /// <summary>
        /// Brings the form back from the tray or from a minimized state. Broadcast handling also
        /// calls it with null arguments.
        /// </summary>
        private void TrayNotifyIcon_DoubleClick(object sender, EventArgs e)
        {
            // Restore opacity
            this.Opacity = 100.0;
            // In autoscan mode without the TWAIN progress display, the window is minimized and
            // then shown with SW_SHOW, not restored.
            if (Twain.Argument != TwainArgumentType.Autoscan || SettingsWrapper.ShowTwainProgress)
            {
                if (this.WindowState == FormWindowState.Minimized)
                {
                    Messages.RestoreWindow(this.Handle);
                }

                this.Show();
            }
            else
            {
                Messages.MinimizeWindow(this.Handle);
                HelperClassesWin.ShowWindow(this.Handle, 5); // SW_SHOW
            }

            this.Activate();
            var needCheckForScanner = true;
            // A MouseEventArgs with no button, as sent for TwainUionly, skips the scanner search.
            // A null argument keeps the search.
            if (e is MouseEventArgs && ((MouseEventArgs)e).Button == MouseButtons.None)
            {
                needCheckForScanner = false;
            }

            // The startup dialogs and checks run only when leaving the tray. If the engine is not
            // ready yet, only startIconized is cleared and the method returns before touch
            // scrolling is attached.
            if (this.TrayNotifyIcon.Visible)
            {
                this.TrayNotifyIcon.Visible = false;
                if (!BusinessEngine.IsInstanceReady)
                {
                    this.startIconized = false;
                    return;
                }

                this.ShowFirstStartupPreferencesDialogIfNeeded();
                if (needCheckForScanner && HasWideSystem)
                {
                    RefreshScannerDialog.SearchScanner(this, true);
                }

                this.ShowProductRegistrationDialogIfNeeded();
                DependencyCheck.Run(this);
                                
                this.SetupUsageStatistics();
            }
            else
            {
                if (this.WindowState == FormWindowState.Minimized)
                {
                    Messages.RestoreWindow(this.Handle);
                }

                this.Show();
                this.TrayNotifyIcon.Visible = false;
                this.Activate();
                this.Refresh();
            }

            this.AttachTouchScrollToSetupPanel(true);
            this.ActionPanelHandler.ActionMode.Touch();
        }

        /// <summary>
        /// Builds a message of the program's broadcast type with Terminate in LParam and feeds it
        /// to this form's WndProc. Menu exit therefore takes the same message path as a Terminate
        /// request.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Message msg = default(Message);
            msg.Msg = (int)Program.nextimageBroadcastMessage;
            msg.HWnd = this.Handle;
            msg.LParam = new IntPtr((int)ApplicationModes.Terminate);
            msg.WParam = IntPtr.Zero;
            this.WndProc(ref msg);
        }

        /// <summary>
        /// Starts a new instance of this executable with command-line switches for the one-touch
        /// mode. For example, WParam 3 with OneTouchScan gives "-ws:3 -scan". Any other mode leaves
        /// the argument as "-ws:3 -".
        /// </summary>
        private void RestartAndClose(Message m)
        {
            var mode = (ApplicationModes)m.LParam.ToInt64();
            var parameters = "-ws:" + m.WParam + " -";
            switch (mode)
            {
                case ApplicationModes.OneTouchEmail:
                    parameters += "email";
                    break;
                case ApplicationModes.OneTouchScan:
                    parameters += "scan";
                    break;
                case ApplicationModes.OneTouchPrint:
                    parameters += "print";
                    break;
                case ApplicationModes.OneTouchStart:
                    parameters += "start";
                    break;
            }
            
            Process.Start(Application.ExecutablePath, parameters);
        }

        /// <summary>
        /// Acts only when the upload worker is waiting for input. Cancelling the dialog leaves the
        /// job waiting.
        /// </summary>
        private void cloudQueueButtonClick(object sender, EventArgs e)
        {
            if (!UploadWorker.Instance.InputNeeded)
            {
                return;
            }

            using (var fixIssueDialog = new FixUploadIssueDialog(UploadWorker.Instance.CurrentJob.Destination))
            {
                if (fixIssueDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                switch (fixIssueDialog.Solution)
                {
                    case FixUploadIssueDialog.SolutionType.AuthenticateAndRetryJob:
                        var loginResult = Command.Login(this.Handle, UploadWorker.Instance.CurrentJob.Destination, UploadWorker.Instance.CurrentJob.Tenant);
                        // After a successful login the job is retried. A failed login leaves
                        // UserSolution unset, so the job keeps waiting for input.
                        if (loginResult == ResultType.Success)
                        {
                            UploadWorker.Instance.UserSolution = UploadWorker.UserSolutionType.Retry;
                            break;
                        }

                        MessageBox.MessageBox.Show(this, Resources.AuthenticationFailedText, Resources.AuthenticationFailedTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case FixUploadIssueDialog.SolutionType.RetryJob:
                        UploadWorker.Instance.UserSolution = UploadWorker.UserSolutionType.Retry;
                        break;
                    case FixUploadIssueDialog.SolutionType.DeleteJob:
                        UploadWorker.Instance.UserSolution = UploadWorker.UserSolutionType.DeleteJob;
                        break;
                }
            }
        }

        /// <summary>
        /// Stops the timer while it works and restarts it at the end. Only the RunResident timeout
        /// path restarts it early; the other early returns leave it stopped.
        /// </summary>
        [SuppressMessage("Microsoft.MSInternal", "CA908:AvoidTypesThatRequireJitCompilationInPrecompiledAssemblies", Justification = "Subroutine.")]
        private void twainTimer_Tick(object sender, EventArgs e)
        {
            Twain.Timer.Stop();

            // Wait for ScanComplete signal from Twain
            if (Twain.ApplicationEvent.HasSignal())
            {
                // SignaledOnce marks that at least one signal has arrived, which enables the
                // timeout handling in later ticks without a signal.
                Twain.SignaledOnce = true;
                switch (MainProvider.StateMachineProperties.State)
                {
                    case GuiStateType.ScanEmpty:

                        // After a finished autoscan, a non-resident instance closes instead of
                        // waiting for more requests.
                        if (Twain.Argument == TwainArgumentType.Autoscan && Twain.AutoScanDone && !RunResident)
                        {
                            // terminate application after autoscan and close source
                            this.Close();
                            return;
                        }
                        else
                        {
                            if (Twain.Argument != TwainArgumentType.UIOnly)
                            {
                                UnattachedTwain = false;
                            }

                            // Scanner handle is set.
                            if (Twain.ScannerHandle != 0 && Twain.ScannerHandle != BusinessEngine.Instance.ScanOperations.ScannerSettings.CurrentScannerHandle)
                            {
                                Twain.ScannerHandle = 0;
                                this.PresetDropDownMenu.Text = GalretiaPresets.AutoScanPresetName; // Update preset dropbox
                                Task.Run(() =>
                                {
                                    this.StartScan();
                                });
                            }
                        }

                        break;
                    case GuiStateType.ScanEdit:
                        if (Twain.Argument == TwainArgumentType.Autoscan && Twain.AutoScanDone && !RunResident)
                        {
                            // terminate application after autoscan and close source
                            this.Close();
                            Twain.AutoScanDone = false;
                            return;
                        }
                        else
                        {
                            if (Twain.Argument != TwainArgumentType.UIOnly)
                            {
                                UnattachedTwain = false;
                            }
                        }

                        break;
                }

                // Brings a minimized window back unless it is meant to stay in the tray.
                if (!this.bShowTrayIcon && this.WindowState == FormWindowState.Minimized)
                {
                    if (this.WindowState == FormWindowState.Minimized)
                    {
                        Messages.RestoreWindow(this.Handle);
                    }

                    this.Show();
                    this.TrayNotifyIcon.Visible = false;
                    this.Activate();
                    this.Refresh();
                }

                // Autoscan keeps the tray-icon behavior. Other TWAIN modes disable the action
                // panel buttons instead.
                if (Twain.Argument == TwainArgumentType.Autoscan)
                {
                    bShowTrayIcon = true;
                }
                else
                {
                    this.ActionPanelHandler.EnableButtons(false);
                }
            }
            else
            {
                if (Twain.SignaledOnce)
                {
                    if (!Twain.Watch.IsRunning)
                    {
                        Twain.Watch.Start();
                    }

                    var minimizeWhenTimedOut = false;
                    switch (MainProvider.StateMachineProperties.State)
                    {
                        case GuiStateType.ScanEmpty:
                        case GuiStateType.ScanEdit:
                            minimizeWhenTimedOut = true;
                            break;
                        default:
                            // Any other state gets 30,000 ms on Twain.Watch after the last signal
                            // before the window closes. The stopwatch starts on the first tick
                            // without a signal and keeps running across later ticks until it is
                            // reset here.
                            minimizeWhenTimedOut = Twain.Watch.ElapsedMilliseconds > 30000; // 30 seconds
                            break;
                    }

                    // On timeout the stopwatch is reset, and the window closes unless it sits in
                    // the tray. A resident instance keeps polling and waits for a fresh first
                    // signal.
                    if (minimizeWhenTimedOut)
                    {
                        Twain.Watch.Reset();
                        if (!this.TrayNotifyIcon.Visible)
                        {
                            this.Close();
                        }

                        if (RunResident)
                        {
                            Twain.Timer.Start();
                            Twain.SignaledOnce = false;
                        }

                        return;
                    }
                }
                else
                {
                    // Before any signal, and while the first-time messages are still unshown, a
                    // window that started iconized is moved to the tray once. bShowTrayIcon is
                    // cleared so later ticks skip this.
                    if ((BusinessEngine.Instance.GeneralOperations != null) && !BusinessEngine.Instance.GeneralOperations.PreferenceSettings.FirstTimeMessagesShown.Value)
                    {
                        if (this.bShowTrayIcon && this.startIconized)
                        {
                            this.Hide();
                            this.TrayNotifyIcon.Visible = true;
                            this.SetTitleAndStatus();
                            this.startIconized = false;
                        }

                        this.bShowTrayIcon = false;
                    }
                }
            }
            
            Twain.Timer.Start();
        }

        /// <summary>
        /// Disposes the TWAIN resources. In autoscan mode it also removes the custom preset that
        /// the autoscan selects.
        /// </summary>
        private void TwainCleanup()
        {
            Twain.Dispose();
            if (Twain.Argument == TwainArgumentType.Autoscan)
            {
                // cleanup custom autoscan precet
                BusinessEngine.Instance.ScanOperations.Presets.DeleteCustomPreset(GalretiaPresets.AutoScanPresetName);
            }
        }

        /// <summary>
        /// Only stores the values. HandleOneTouch and OneTouchHandleWndProc read them when a button
        /// message arrives.
        /// </summary>
        internal void OneTouchInitialize(bool react, ApplicationModes? appKey = null, int? scannerId = null)
        {
            this.oneTouchEnabled = react;
            this.startingMode = appKey;
            this.oneTouchScannerId = scannerId;
        }

        /// <summary>
        /// Dispatches on the ApplicationModes value in LParam. WParam carries the scanner id for
        /// one-touch messages and a process id for TwainError.
        /// </summary>
        private void HandleBroadcastWndProc(Message m)
        {
            this.startingMode = (ApplicationModes)m.LParam.ToInt64();
            switch (this.startingMode)
            {
                case ApplicationModes.OneTouchPrint:
                case ApplicationModes.OneTouchScan:
                case ApplicationModes.OneTouchEmail:
                case ApplicationModes.OneTouchStart:
                    this.OneTouchHandleWndProc(m);
                    break;
                case ApplicationModes.NormalMode:
                    this.TrayNotifyIcon_DoubleClick(null, null);
                    break;
                case ApplicationModes.TwainMode:
                    Twain.Argument = TwainArgumentType.Twain;
                    UnattachedTwain = false;
                    this.TrayNotifyIcon_DoubleClick(null, null);
                    break;
                case ApplicationModes.TwainAuto:
                    Twain.Argument = TwainArgumentType.Autoscan;
                    UnattachedTwain = false;
                    this.TrayNotifyIcon_DoubleClick(null, null);

                    // All presets are reset to their defaults and the autoscan preset is selected
                    // before the scan.
                    var presets = BusinessEngine.Instance.ScanOperations.Presets;

                    // Reset All presets to default
                    presets.ResetPresets();
                    presets.CurrentPreset = GalretiaPresets.AutoScanPresetName;
                    // When a TWAIN scanner is named and differs from the active one, the user must
                    // pick a scanner if the named one is not available. Cancelling that choice
                    // closes the form.
                    if (presets.TwainScanner != string.Empty)
                    {
                        string scanner = presets.TwainScanner;
                        if (BusinessEngine.Instance.ScanOperations.ScannerSettings.Scanner.Value != scanner)
                        {
                            var scanners = BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.AvailableScanners;
                            if (scanners.Find(x => x == scanner) == null)
                            {
                                using (var dialog = new SelectScannerDialog(scanners))
                                {
                                    if (dialog.ShowDialog() != DialogResult.OK)
                                    {
                                        this.Close();
                                        return;
                                    }

                                    scanner = dialog.SelectedScanner;
                                }
                            }

                            // A scanner change is asynchronous here: the old handle is remembered,
                            // the scanner is switched, and the method returns. twainTimer_Tick
                            // starts the scan once the new handle is in place.
                            if (BusinessEngine.Instance.ScanOperations.ScannerSettings.Scanner.Value != scanner)
                            {
                                this.PresetDropDownMenu.Text = GalretiaPresets.AutoScanPresetName; // Update preset dropbox
                                Twain.ScannerHandle = BusinessEngine.Instance.ScanOperations.ScannerSettings.CurrentScannerHandle;
                                BusinessEngine.Instance.ScanOperations.ScannerSettings.ChangeScanner(scanner);
                                return;
                            }
                        }
                    }

                    this.PresetDropDownMenu.Text = GalretiaPresets.AutoScanPresetName;   // Update preset dropbox
                    this.StartScan();
                    break;
                case ApplicationModes.TwainUionly:
                    Twain.Argument = TwainArgumentType.UIOnly;
                    UnattachedTwain = true;
                    // The button-less MouseEventArgs tells the restore logic to skip the scanner
                    // search.
                    this.TrayNotifyIcon_DoubleClick(null, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
                    break;
                case ApplicationModes.TwainClose:
                    UnattachedTwain = true;
                    // A window resting in the tray stays open; only a visible window closes.
                    if (!this.TrayNotifyIcon.Visible)
                    {
                        this.Close();
                    }

                    break;
                case ApplicationModes.Terminate:
                    // WM_CLOSE is passed through this form's WndProc, so it goes through the
                    // normal closing checks.
                    Message msg = default(Message);
                    msg.Msg = 0x0010; // WM_CLOSE
                    msg.HWnd = this.Handle;
                    msg.LParam = IntPtr.Zero;
                    msg.WParam = IntPtr.Zero;
                    this.WndProc(ref msg);
                    break;
                case ApplicationModes.TwainError:
                    {
                        // Shows the window title of the other process. If it cannot be read, the
                        // id is shown instead, for example "PID (4312)".
                        int otherPid = (int)m.WParam;
                        string processName;
                        try
                        {
                            processName = Process.GetProcessById(otherPid).MainWindowTitle;
                        }
                        catch (Exception)
                        {
                            processName = "PID (" + otherPid.ToString() + ")";
                        }

                        Log.WriteLine(Log.Level.Error, Resources.TwainError + "\n" + processName);
                        MessageBox.MessageBox.Show(this, Resources.TwainError + "\n" + processName, Text, MessageBoxButtons.OK, MessageBoxIcon.None);
                        break;
                    }
            }
        }

        /// <summary>
        /// With TWAIN enabled, one-touch requests are handed to a new process instead of being run
        /// here.
        /// </summary>
        private void OneTouchHandleWndProc(Message m)
        {
            if (Twain.Enabled)
            {
                this.RestartAndClose(m);
                return;
            }

            // While the thick-original dialog is open, the scan button answers it instead.
            if (this.redirectScanEvent != null)
            {
                this.redirectScanEvent(this, EventArgs.Empty);
                return;
            }

            // The scanner id and mode are stored even when one-touch is disabled, before that
            // check returns.
            this.oneTouchScannerId = (int)m.WParam.ToInt64();
            this.startingMode = (ApplicationModes)m.LParam.ToInt64();
            if (!this.oneTouchEnabled)
            {
                return;
            }

            // Reacts only in an empty scan or empty file state, so a button press never interrupts
            // open work.
            if ((BusinessEngine.Instance.StateMachine.CurrentState != StateMachine.StateType.EmptyScan) && (BusinessEngine.Instance.StateMachine.CurrentState != StateMachine.StateType.EmptyFile))
            {
                return;
            }

            if (this.TrayNotifyIcon.Visible)
            {
                this.TrayNotifyIcon_DoubleClick(null, null);
            }

            this.StartOneTouchAction();
        }

        /// <summary>
        /// Maps the first three keys to their configured mode and preset; the start key always
        /// scans with no preset name. Both fields are cleared afterwards so a later message cannot
        /// reuse a stale request.
        /// </summary>
        private void StartOneTouchAction()
        {
            var oneTouchSettings = BusinessEngine.Instance.ScanOperations.OneTouchSettings;
            switch (this.startingMode)
            {
                case ApplicationModes.OneTouchPrint:
                    this.HandleOneTouch(oneTouchSettings.AppKey1Mode.Value, oneTouchSettings.AppKey1PresetName.Value, this.oneTouchScannerId);
                    break;
                case ApplicationModes.OneTouchScan:
                    this.HandleOneTouch(oneTouchSettings.AppKey2Mode.Value, oneTouchSettings.AppKey2PresetName.Value, this.oneTouchScannerId);
                    break;
                case ApplicationModes.OneTouchEmail:
                    this.HandleOneTouch(oneTouchSettings.AppKey3Mode.Value, oneTouchSettings.AppKey3PresetName.Value, this.oneTouchScannerId);
                    break;
                case ApplicationModes.OneTouchStart:
                    this.HandleOneTouch(OneTouchModeType.Scan, string.Empty, this.oneTouchScannerId);
                    break;
            }

            this.startingMode = null;
            this.oneTouchScannerId = null;
        }

        /// <summary>
        /// Ignores a press while the previous worker is still busy and ignores the Unknown mode.
        /// Scan starts at once, Start and Copy switch mode first, and any other mode is dropped.
        /// </summary>
        private void HandleOneTouch(OneTouchModeType mode, string presetName, int? scannerHandle)
        {
            if (this.workerHandleOneTouch != null && this.workerHandleOneTouch.IsBusy)
            {
                return;
            }

            if (mode == OneTouchModeType.Unknown)
            {
                return;
            }

            if (mode == OneTouchModeType.Scan)
            {
                this.StartScan();
                return;
            }

            // The changed-parameters flag is saved before the mode switch and restored after the
            // preset is applied, so the flag after the one-touch run matches the one before it.
            this.WasParameterChangedSinceLastSave = BusinessEngine.Instance.ScanOperations.ParameterChangedSinceLastSave;
            switch (mode)
            {
                case OneTouchModeType.Start:
                    this.SetMode(IxnoRel.Settings.TaskTab.Visible.File);
                    break;
                case OneTouchModeType.Copy:
                    this.SetMode(IxnoRel.Settings.TaskTab.Visible.Copy);
                    break;
                default:
                    return;
            }

            this.workerHandleOneTouch = new BackgroundWorker();
            // Polls every 100 ms, at most 50 times, which is about 5 seconds. It stops early when
            // the state reaches ScanEmpty or ScanEdit. Completion follows either way, so the scan
            // is also started after a timeout.
            this.workerHandleOneTouch.DoWork += (_, __) =>
            {
                // Wait max. 5 seconds for open to perform task
                for (int i = 0; i < 50; i++)
                {
                    switch (MainProvider.StateMachineProperties.State)
                    {
                        case GuiStateType.ScanEmpty:
                        case GuiStateType.ScanEdit:
                            return;
                    }

                    Thread.Sleep(100);
                }
            };

            // Runs after the wait. When started from the UI thread, BackgroundWorker raises this
            // on that thread. The preset is applied only when its name is among all known presets.
            this.workerHandleOneTouch.RunWorkerCompleted += (_, __) =>
            {
                if (scannerHandle != null)
                {
                    BusinessEngine.Instance.ScanOperations.ScannerSettings.CurrentScannerHandle = scannerHandle.Value;
                }

                if (BusinessEngine.Instance.ScanOperations.Presets.PresetsAll.Any(x => x == presetName))
                {
                    MainProvider.Presets.CurrentPreset = presetName;
                }

                BusinessEngine.Instance.ScanOperations.ParameterChangedSinceLastSave = this.WasParameterChangedSinceLastSave;
                BusinessEngine.Instance.Events.FireNotifyOneTouchPressed();
                this.StartScan();
            };

            this.workerHandleOneTouch.RunWorkerAsync();
        }
        
        /// <summary>
        /// Centers the mode buttons between the help menu and the undo button by setting the help
        /// menu's right margin to half of the free space. For example, with the help menu ending at
        /// 200, undo starting at 800 and 300 pixels of mode buttons, the free space is 300 and the
        /// margin is 150.
        /// </summary>
        private void SetModeButtonsPosition()
        {
            var modeButtonWidth = this.RightModeSelectorToolStripSeparator.Bounds.Right - this.LeftModeSelectorToolStripSeparator.Bounds.Left;
            var xSpacer = this.UndoButton.Bounds.Left - this.HelpMenu.Bounds.Right - modeButtonWidth;

            // Mode buttons are centered. Hard part is to take into account, that the mode button has a different width.
            this.HelpMenu.Margin = new Padding(this.HelpMenu.Margin.Left, this.HelpMenu.Margin.Top, xSpacer / 2, this.HelpMenu.Margin.Bottom);
        }
    }
}
