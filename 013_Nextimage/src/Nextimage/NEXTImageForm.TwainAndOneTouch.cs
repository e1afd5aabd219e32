/*
 * Handles the cloud upload queue button, TWAIN client signalling, One Touch and other mode
 * messages broadcast to the main window, and parts of layout, wheel zoom and disposal. A timer
 * polls a TWAIN application event, and the shared Twain fields, UnattachedTwain, bShowTrayIcon and
 * startIconized decide whether the form is restored, kept in the tray or closed. Broadcast
 * messages carry an ApplicationModes value in LParam and are dispatched by HandleBroadcastWndProc.
 * One Touch presses go through OneTouchHandleWndProc, StartOneTouchAction and HandleOneTouch,
 * which share startingMode and oneTouchScannerId. A background worker waits for the GUI to settle
 * before a preset is chosen and a scan started.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Galretia.Cloud;
using Galretia.Cloud.One;
using Galretia.Cloud.UploadQueue;
using CtxLog;
using DpiScale;
using Nextimage.Dialogs;
using Nextimage.Helpers;
using Nextimage.PInvoke;
using TELSALIA.Logic.Language;
using IxroRo;
using IxnoRel.StateMachine;
using IxnoRel.Settings.Group;
using TELSALIA.Logic.HostApplication;
using IxnoRel.Settings.TaskTab;
using System.ComponentModel;
using TELSALIA.Logic.TwainProperties;
using IxnoRel.Settings.Twain;
using IxnoRel.StateMachine.Output;
using IxnoRel.Settings.Preset;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Scanner;

namespace Nextimage
{
    public partial class NEXTImageForm : Form
    {
        #region cloud

        /// <summary>
        /// Acts only when the upload worker says it needs input. The fix dialog is built for the
        /// current job's destination, and the user's choice becomes the worker's UserSolution. Both
        /// early returns skip the cloud button image refresh at the end.
        /// </summary>
        void cloudQueueButtonClick(Object sender, EventArgs e)
        {
            if (!UploadWorker.Instance.InputNeeded)
            {
                // Nothing to do at the moment
                return;
            }

            using (FixUploadIssueDialog dialog = new FixUploadIssueDialog(UploadWorker.Instance.CurrentJob.Destination))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    // Do nothing
                    return;
                }

                FixUploadIssueDialog.SolutionType solution = dialog.Solution;
                switch (solution)
                {
                    case FixUploadIssueDialog.SolutionType.AuthenticateAndRetryJob:
                        // The login is owned by this form's window and targets the current job's
                        // destination and tenant. A retry is requested only when the login returns
                        // Ok; otherwise an error box is shown and no UserSolution is set by this
                        // click.
                        var result = Command.Login(this.Handle, UploadWorker.Instance.CurrentJob.Destination,
                            UploadWorker.Instance.CurrentJob.Tenant);

                        if (result == OneResultType.Ok)
                        {
                            sharePanel.UpdateLogout();

                            // Tell the upload worker to try the job again
                            UploadWorker.Instance.UserSolution = UploadWorker.UserSolutionType.RetryJob;
                        }
                        else
                        {
                            // Show that the authentication failed
                            IxroRo.MessageBox.Show(this, Properties.Resources.AuthenticationFailedText,
                                Properties.Resources.AuthenticationFailedTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        break;

                    case FixUploadIssueDialog.SolutionType.RetryJob:
                        // Tell the upload worker to try the job again
                        UploadWorker.Instance.UserSolution = UploadWorker.UserSolutionType.RetryJob;
                        break;

                    case FixUploadIssueDialog.SolutionType.DeleteJob:
                        // Tell the upload worker to delete the job
                        UploadWorker.Instance.UserSolution = UploadWorker.UserSolutionType.DeleteJob;
                        break;
                }
            }

            // Refreshes the cloud button after a choice was handled in the dialog.
            UpdateCloudButtonImage();
        }

        #endregion

        #region Twain

        /// <summary>
        /// The timer is stopped on entry and started again at the end, so no tick runs while this
        /// one is inside Close, a restore or a dialog. There are three branches: the TWAIN signal
        /// is present, the signal has gone after being seen once, or it has not been seen yet.
        /// </summary>
        private void twainTimer_Tick(object sender, EventArgs e)
        {
            Twain.Timer.Stop();

            if (Twain.ApplicationEvent.HasSignal())
            {
                // Remembering that the signal was seen lets a later tick without the signal treat
                // that as the TWAIN client having gone away.
                Twain.SignaledOnce = true;
                switch (MainProvider.StateMachineProperties.State)
                {
                    case GuiStateType.ScanEmpty:
                        // After a finished autoscan the form closes unless the application runs
                        // resident.
                        if (Twain.Argument == TwainArgumentType.Autoscan && Twain.AutoScanDone && !RunResident)
                        {
                            Close();
                            return;
                        }
                        // Any argument other than UIOnly marks the TWAIN session as attached.
                        if (Twain.Argument != TwainArgumentType.UIOnly)
                            UnattachedTwain = false;
                            
                        // if scanner has changed while waiting then restart the scan
                        if ((Twain.ScannerHandle != 0) && (Twain.ScannerHandle != BusinessEngine.Instance.ScanOperations.ScannerSettings.CurrentScannerHandle))
                        {
                            // The TwainAuto path stores the old scanner handle before changing
                            // scanners. When it differs from the current handle, for example
                            // stored 5 and current 7, the scan restarts once. Clearing the handle
                            // first keeps later ticks from restarting it again. StartScan runs on
                            // a thread-pool task.
                            Twain.ScannerHandle = 0;
                            PresetDropDownMenu.Text = "TwainAutoScanPreset";
                            Task.Run(() => StartScan());
                        }

                        break;

                    case GuiStateType.ScanEdit:
                        if (Twain.Argument == TwainArgumentType.Autoscan && Twain.AutoScanDone && !RunResident)
                        {
                            Close();
                            Twain.AutoScanDone = false;
                            return;
                        }
                        if (Twain.Argument != TwainArgumentType.UIOnly)
                            UnattachedTwain = false;
                        break;
                }

                // Brings the window back from a minimized state only when the tray icon is not in
                // use. SC_RESTORE is sent before Show so the window comes back at its normal size.
                if (!bShowTrayIcon && (WindowState == FormWindowState.Minimized))
                {
                    if (WindowState == FormWindowState.Minimized)
                        User32.SendMessage(Handle, User32.WM_SYSCOMMAND, User32.SC_RESTORE, IntPtr.Zero);

                    Show();
                    TrayNotifyIcon.Visible = false; 
                    Activate();
                    Refresh();
                }

                // Autoscan sets bShowTrayIcon, so the restore block above is skipped on later
                // ticks. Other arguments disable the action panel buttons while the client is
                // attached.
                if(Twain.Argument == TwainArgumentType.Autoscan)
                    bShowTrayIcon = true;
                else
                    ActionPanelHandler.EnableButtons(false);
            }
            else if (Twain.SignaledOnce)
            {
                // The stopwatch starts on the first tick after the TWAIN signal goes away and is
                // only reset on exit, so the 30 second limit counts from that moment.
                if (!Twain.Watch.IsRunning)
                    Twain.Watch.Start();

                bool exit = false;

                // In the idle states ScanEmpty and ScanEdit the form exits at once. In any other
                // state, such as a running scan, it waits until the stopwatch passes 30000 ms.
                switch (MainProvider.StateMachineProperties.State)
                {
                    case GuiStateType.ScanEmpty:
                    case GuiStateType.ScanEdit:
                        exit = true;
                        break;
                    default:
                        exit = (Twain.Watch.ElapsedMilliseconds > 30000);
                        break;
                }

                if (exit)
                {
                    Twain.Watch.Reset();
                    // Close happens only when the tray icon is hidden. When running resident, the
                    // timer is restarted and SignaledOnce is cleared so the next TWAIN client is
                    // awaited. Otherwise the return leaves the timer stopped.
                    if (!TrayNotifyIcon.Visible)
                        Close();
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
                // Before any signal, starting in the tray is handled only while
                // FirstTimeMessagesShown is false. The window is hidden to the tray once, because
                // startIconized is then cleared, and bShowTrayIcon is reset on every such tick.
                if (BusinessEngine.Instance.GeneralOperations != null
                    && !BusinessEngine.Instance.GeneralOperations.PreferenceSettings.FirstTimeMessagesShown.Value)
                {
                    // hide if requested
                    if (bShowTrayIcon && startIconized)
                    {
                        Hide(); 

                        TrayNotifyIcon.Visible = true; 
                        SetTitleAndStatus(); 

                        startIconized = false;
                    }
                    bShowTrayIcon = false;
                }
            }
            Twain.Timer.Start();
        }

        /// <summary>
        /// Twain is disposed first. For an autoscan session the custom preset made for it is then
        /// deleted.
        /// </summary>
        private void TwainCleanup()
        {
            Twain.Dispose();
            if(Twain.Argument == TwainArgumentType.Autoscan)
                BusinessEngine.Instance.ScanOperations.Presets.DeleteCustomPreset("TwainAutoScanPreset");
        }
        #endregion // #region Twain

        #region One Touch

        /// <summary>
        /// Stores whether One Touch messages are acted on, plus an optional first mode and scanner
        /// id. Broadcast messages later overwrite these fields and StartOneTouchAction clears the
        /// last two.
        /// </summary>
        internal void OneTouchInitialize(bool react, ApplicationModes? appKey=null, int? scannerId=null)
        {
            oneTouchEnabled = react;
            startingMode = appKey;
            oneTouchScannerId = scannerId;
        }

        private void HandleBroadcastWndProc(Message m)
        {

            // LParam carries the mode. WParam carries the scanner id for One Touch modes and a
            // process id for TwainError.
            startingMode = (ApplicationModes)m.LParam.ToInt64();
            switch (startingMode)
            {

                // For these three modes only startingMode is recorded.
                case ApplicationModes.SelectTwainAndScan:
                case ApplicationModes.TwainAndScan:
                case ApplicationModes.TwainOnly:
                    break;
                case ApplicationModes.OneTouchPrint:
                case ApplicationModes.OneTouchScan:   
                case ApplicationModes.OneTouchEmail:
                case ApplicationModes.OneTouchStart:
                    OneTouchHandleWndProc(m);
                        break;
                case ApplicationModes.NormalMode:
                    // The tray double-click handler is reused with null arguments to bring the
                    // window up.
                    TrayNotifyIcon_DoubleClick(null, null);
                        break;
                case ApplicationModes.TwainMode:
                    Twain.Argument = TwainArgumentType.Twain;
                    UnattachedTwain = false;
                    TrayNotifyIcon_DoubleClick(null, null);
                        break;
                // Presets are rebuilt and the autoscan preset is selected. If that preset names a
                // different scanner that is not available, the user picks one, and cancelling
                // closes the form. If the scanner must change, the current handle is saved in
                // Twain.ScannerHandle and the method returns without scanning. The twain timer
                // then sees the handle mismatch and starts the scan.
                case ApplicationModes.TwainAuto:
                    Twain.Argument = TwainArgumentType.Autoscan;
                    UnattachedTwain = false;
                    TrayNotifyIcon_DoubleClick(null, null);
                    {    
                        // change preset to twain
                        CtxPresets P = BusinessEngine.Instance.ScanOperations.Presets;
                        // rebuild all presets
                        P.ResetPresets(); 
                        P.CurrentPreset = "TwainAutoScanPreset";
                      
                        // change scanner if in TwainAutoscanPreset custom preset
                        if (P.TwainScanner != "")
                        {
                            string scannerInPreset = P.TwainScanner;
                            string currentScanner = BusinessEngine.Instance.ScanOperations.ScannerSettings.Scanner.Value;
                            if (currentScanner != scannerInPreset)
                            {   // get list of all scanners
                                List<string> x = BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.AvailableScanners;
                                // Find on a list of strings returns null when no name matches.
                                if (x.Find((y)=> {return y == scannerInPreset;}) == null)
                                {   // scanner in custom presetsetting does not exist
                                    using (SelectScannerDialog scannerdiag = new SelectScannerDialog(x))
                                    {
                                        if (scannerdiag.ShowDialog() != DialogResult.OK)
                                        {   // none selected
                                            Close();
                                            return;
                                        }
                                        else
                                        {   // use selected scanner
                                           scannerInPreset = scannerdiag.SelectedScanner;
                                        }
                                    }
                                }

                                // change to new scanner scanner
                                if (BusinessEngine.Instance.ScanOperations.ScannerSettings.Scanner.Value != scannerInPreset)
                                {
                                    PresetDropDownMenu.Text = "TwainAutoScanPreset";
                                    Twain.ScannerHandle = BusinessEngine.Instance.ScanOperations.ScannerSettings.CurrentScannerHandle;
                                    BusinessEngine.Instance.ScanOperations.ScannerSettings.ChangeScanner(scannerInPreset);
                                    return;
                                }
                            }
                        }
                    }
                    PresetDropDownMenu.Text = "TwainAutoScanPreset";
                    StartScan();
                        break;
                case ApplicationModes.TwainUionly:
                    Twain.Argument = TwainArgumentType.UIOnly;
                    UnattachedTwain = true;
                    // Unlike the other modes, this case passes an empty MouseEventArgs instead of
                    // null.
                    TrayNotifyIcon_DoubleClick(null, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
                        break;
                case ApplicationModes.TwainClose:            
                    UnattachedTwain = true;
                        break;
                case ApplicationModes.Terminate:          
                    {
                        // A WM_CLOSE message is built and passed straight to the form's WndProc,
                        // so the normal close handling runs synchronously here.
                        Message mesg = new Message
                        {
                            Msg = User32.WM_CLOSE,
                            HWnd = Handle,
                            LParam = IntPtr.Zero,
                            WParam = IntPtr.Zero
                        };
                        WndProc(ref mesg);
                    }
                    break;
                case ApplicationModes.TwainError:
                    {
                        string processname;

                        // WParam is read as the id of the process that reported the error.
                        // MainWindowTitle is empty for a process without a main window. If the
                        // lookup throws, the text falls back to the id, e.g. "PID (1234)".
                        int id = (int)m.WParam;
                        try
                        {
                            processname = Process.GetProcessById(id).MainWindowTitle;
                        }
                        catch
                        {
                            processname = "PID (" + id +")";
                        };

                        Log.WriteLine(Log.Level.warn, Properties.Resources.TwainError + "\n" + processname);

                        IxroRo.MessageBox.Show(this, Properties.Resources.TwainError + "\n" + processname,
                            Text, MessageBoxButtons.OK, MessageBoxIcon.None);
                    }
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// While a TWAIN session is enabled, the message is handed to RestartAndClose instead.
        /// Otherwise the scanner id and mode are stored first, so they remain set even when the
        /// press is then ignored because One Touch is disabled or the state machine is not in
        /// ScanEmpty or ScanEdit.
        /// </summary>
        private void OneTouchHandleWndProc(Message m)
        {
            // Twain has been initiated
            if (Twain.Enabled)
            {
                RestartAndClose(m);
                return;
            }

            oneTouchScannerId = (int)m.WParam;
            startingMode = (ApplicationModes)m.LParam.ToInt64();
            if (!oneTouchEnabled)
                return;  

            if (BusinessEngine.Instance.StateMachine.CurrentState != StateMachine.StateType.ScanEmpty && BusinessEngine.Instance.StateMachine.CurrentState != StateMachine.StateType.ScanEdit)
                return;

            // Restore the agent if minimized.
            if (TrayNotifyIcon.Visible)
            {
                // Restores the window from the tray before the action starts.
                TrayNotifyIcon_DoubleClick(null, null);
            }

            StartOneTouchAction();  
        }

        private void StartOneTouchAction()
        {
            // Print, Scan and Email map to the AppKey1, AppKey2 and AppKey3 settings, while Start
            // ignores the settings. Both fields are cleared afterwards, so a later call without a
            // new message falls to the default case.
            OneTouchSettings OT = BusinessEngine.Instance.ScanOperations.OneTouchSettings;

            switch (startingMode)
            {
                case ApplicationModes.OneTouchPrint:
                    HandleOneTouch(OT.AppKey1Mode.Value, OT.AppKey1PresetName.Value, oneTouchScannerId);
                    break;
                case ApplicationModes.OneTouchScan:
                    HandleOneTouch(OT.AppKey2Mode.Value, OT.AppKey2PresetName.Value, oneTouchScannerId);
                    break;
                case ApplicationModes.OneTouchEmail:
                    HandleOneTouch(OT.AppKey3Mode.Value, OT.AppKey3PresetName.Value, oneTouchScannerId);
                    break;
                case ApplicationModes.OneTouchStart:
                    HandleOneTouch(OneTouchModeType.Start, "", oneTouchScannerId);
                    break;
                default:
                    break;
            }
            startingMode = null;
            oneTouchScannerId = null;
        }

        /// <summary>
        /// A press is ignored while the previous worker is still busy. Nothing does nothing, and
        /// Start scans at once without touching preset or scanner. Simple and Advanced first switch
        /// the task tab visibility, and any other mode returns.
        /// </summary>
        private void HandleOneTouch(OneTouchModeType mode, string presetName, int? scannerHandle)
        {
            if (workerHandleOneTouch != null && workerHandleOneTouch.IsBusy)
                return;

            if (mode == OneTouchModeType.Nothing)
                return;

            if (mode == OneTouchModeType.Start)
            {
                StartScan();
                return;
            }

            switch (mode)
            {
                case OneTouchModeType.Simple:
                    SetMode(IxnoRel.Settings.TaskTab.Visible.Yes);
                    break;

                case OneTouchModeType.Advanced:
                    SetMode(IxnoRel.Settings.TaskTab.Visible.No);
                    break;

                default:
                    return;
            }

            workerHandleOneTouch = new BackgroundWorker();

            workerHandleOneTouch.DoWork += (_, __) =>
            {
                // Polls up to 50 times at 100 ms, about 5 seconds, for the GUI to reach ScanEmpty
                // or ScanEdit after the mode switch. On timeout the completion handler still runs.
                for (int i = 0; i < 50; i++)
                {
                    switch (MainProvider.StateMachineProperties.State)
                    {
                        case GuiStateType.ScanEmpty:
                        case GuiStateType.ScanEdit:
                            return;
                    }
                    System.Threading.Thread.Sleep(100);
                }
            };

            // Runs after the wait; BackgroundWorker raises this event through the synchronization
            // context captured when RunWorkerAsync was called on the UI thread.
            workerHandleOneTouch.RunWorkerCompleted += (_, __) =>
            {
                if (scannerHandle != null)
                    BusinessEngine.Instance.ScanOperations.ScannerSettings.CurrentScannerHandle = scannerHandle.Value;

                // The changed-since-save flag is saved and restored around the preset switch, so
                // choosing the One Touch preset leaves that flag as it was.
                bool parameterChanged            = BusinessEngine.Instance.ScanOperations.ParameterChangedSinceLastSave;
                // The preset is applied only if its name exists among all presets. An unknown
                // name, or the empty name, leaves the current preset for the scan.
                bool oneTouchPresetIsAvailable   = BusinessEngine.Instance.ScanOperations.Presets.PresetsAll.Any(x => x == presetName);
                if (oneTouchPresetIsAvailable)
                {
                    MainProvider.Presets.CurrentPreset = presetName;
                }
                BusinessEngine.Instance.ScanOperations.ParameterChangedSinceLastSave = parameterChanged;

                BusinessEngine.Instance.Events.FireNotifyOneTouchPressed();

                StartScan();
            };

            workerHandleOneTouch.RunWorkerAsync();
        }

        #endregion // #region One Touch

        #region Drawing

        private void SetModeButtonsPosition()
        {
            // The free width between the help menu and the undo button, less the span of the mode
            // selector separators, is split in half and used as the help menu's right margin.
            // Example: undo left 800, help right 200, separator span 100 gives 500 and a margin of
            // 250.
            int btnSeparatorWidth = RightModeSelectorToolStripSeparator.Bounds.Right - LeftModeSelectorToolStripSeparator.Bounds.Left;
            int middlePanelWidth = UndoButton.Bounds.Left - HelpMenu.Bounds.Right - btnSeparatorWidth;

            HelpMenu.Margin = new Padding(HelpMenu.Margin.Left, HelpMenu.Margin.Top, middlePanelWidth / 2, HelpMenu.Margin.Bottom);
        }

        protected override void OnSizeChanged(EventArgs e)
        { 
            base.OnSizeChanged(e);
            SetModeButtonsPosition();
            // The viewer split container fills the middle row to the right of the left toolbar,
            // starting one pixel inside the toolbar's right edge.
            ViewerSetupPanelSplitContainer.Bounds = new Rectangle(new Point(LeftToolbar.Right - 1, 0),
                new Size (MiddelRowPanel.Width - LeftToolbar.Width, MiddelRowPanel.Height));
            SetViewerSplitBarLocation();
            SetZoomToolbarMargins();
            Invalidate(); 
        }
        #endregion //#region Drawing

        #region mouse wheel

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // Ctrl plus the wheel zooms. A positive delta zooms in and zero or negative zooms out,
            // after the base handling has already run.
            if ((ModifierKeys & Keys.Control) != 0)
            {
                if (e.Delta > 0)
                    ZoomInButtonClick(null, null);
                else
                    ZoomOutButtonClick(null, null);
            }
        }

        #endregion // #region mouse wheel

        #region cleanup

        protected override void Dispose(bool disposing)
        {
            // Container-held components are disposed only on an explicit dispose, not from a
            // finalizer call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion // #region cleanup
    }
} // namespace
