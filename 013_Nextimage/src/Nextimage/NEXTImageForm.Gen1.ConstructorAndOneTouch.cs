/*
 * Builds the main window, runs TWAIN polling, and dispatches broadcast and one-touch window
 * messages to scan actions. The constructor loads language, user config, paths and the engine
 * before building controls; in any TWAIN mode it opens a named event and polls it every 500 ms in
 * twainTimer_Tick, which closes, restores or keeps the window alive depending on the state machine
 * state. WndProc holds one incoming broadcast message in messageReceived and starts a one-shot
 * messageDelayTimer; its tick hands the message to HandleBroadcastWndProc or
 * OneTouchHandleWndProc. One-touch presses flow through StartOneTouchAction and HandleOneTouch,
 * which switch the view, wait in a BackgroundWorker for a scan-ready state, then pick the preset
 * and call ScanButton_Click. startingMode and oneTouchScannerId carry the request between these
 * steps and are cleared once it has been dispatched.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Galretia.Cloud;
using Galretia.Cloud.Connections.BoxHelpers;
using IxroRo;
using Galretia.EmbeddedSetup;
using Galretia.FileSystem;
using Galretia.FileSystem.Browse;
using Galretia.FileSystem.Connections;
using IxnoRel.Features.SaveAs;
using IxnoRel.Primitives.ApiHelper;
using IxnoRel.Settings;
using IxnoRel.Settings.Error;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.TaskTab;
using IxnoRel.Settings.TwainScan;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine.TaskDefinition.Passwords;
using Galretia.SetupPanel;
using Galretia.SetupPanel.Actions;
using Galretia.SetupPanel.Actions.Extend;
using Galretia.SetupPanel.Dialogs;
using Ctx.Utilities;
using Ctx.Utilities.FileExtensions;
using CtxEncryption;
using CtxImagingView;
using CtxImagingView.Annotation;
using CtxImagingView.Filters;
using CtxImagingView.IO;
using CtxImagingView.ToolEngine;
using CtxLog;
using CtxNextImageViewerWrapper;
using VelnoTia;
using JalreTix;
using NEXTImage.AppBroadcast;
using NEXTImage.Dialogs;
using NEXTImage.Dialogs.SaveAs;
using NEXTImage.Dialogs.UserRegistration;
using NEXTImage.Helpers;
using NEXTImage.IO;
using NEXTImage.PInvoke;
using Directory = System.IO.Directory;
using Error = CtxErrorHandler.Error;
using File = System.IO.File;
using MenuItem = IxroRo.MenuItem;
using MessageBox = IxroRo.MessageBox;
using Timer = System.Windows.Forms.Timer;
using System.Diagnostics.CodeAnalysis;
using StateMachineToolkit;
using CtxSetup = VelnoTia.CtxSetup;
using INextImageViewer = CtxNextImageViewerWrapper.INextImageViewer;
using Size = System.Drawing.Size;
using Ctx.Utilities.Drawing;
using ThreadState = System.Threading.ThreadState;

namespace NEXTImage
{
    public partial class NEXTImageForm : Form
    {
        #region Members

        /// <summary>
        /// Created here but only added to Controls after InitializeComponent has run in the
        /// constructor.
        /// </summary>
        private PictureBox bufferPictureBox = new System.Windows.Forms.PictureBox();
        private Tools tools = new Tools();
        /// <summary>
        /// Cleared in twainTimer_Tick when no TWAIN signal ever arrived and there are no program
        /// settings, and forced back to true for Autoscan.
        /// </summary>
        private bool bShowTrayIcon = true;
        /// <summary>
        /// Times how long the TWAIN event has been unsignaled after being seen once. Stop only
        /// pauses it, so a later Start continues from the accumulated elapsed time.
        /// </summary>
        private Stopwatch watchTwainTimer = new Stopwatch();

        /// <summary>
        /// Set by OneTouchInitialize, HandleBroadcastWndProc and OneTouchHandleWndProc, and reset
        /// to null by StartOneTouchAction after dispatch.
        /// </summary>
        private ApplicationModes? startingMode = null;
        /// <summary>
        /// Scanner id taken from a one-touch message's WParam; HandleOneTouch copies it to a local
        /// before its worker runs.
        /// </summary>
        private int? oneTouchScannerId = null;

        private String lastOpenenedDirectory = "";
        private bool continuousScanningKeyDownHandled = true;

        private List<Tuple<PresetMenuCommand, string, int>> presetMenuTuples = new List<Tuple<PresetMenuCommand, string, int>>();

        #endregion Members

        /// <summary>
        /// Order matters here: language and the user-config check run before any other setting is
        /// read, paths come before the program-settings check and migration, and the engine is
        /// started before the controls are built.
        /// </summary>
        internal NEXTImageForm(TwainArgumentType twainArgument, bool startIconized)
        {
            TwainArgument = twainArgument;
            this.startIconized = startIconized;

            AutoScaleMode = AutoScaleMode.None;

            // Any TWAIN argument other than Off starts the form unattached.
            UnattachedTwain = !(TwainArgument == TwainArgumentType.Off);


                SelectLanguage();
                // Reads a setting first, so a corrupt user config file is deleted and the app
                // restarted before later settings reads can throw.
                HandleCorruptUserConfig();
                if (startIconized)
            {
                RunResident = true;
            }

            // Any TWAIN start passes "/UIONLY" as the auto-start parameter; a normal start passes
            // an empty string.
            AutoStartParameter = twainArgument != TwainArgumentType.Off ? "/UIONLY" : "";
            SetPaths();
            // twainTimer_Tick uses this to decide whether to keep a tray icon when no TWAIN signal
            // arrives.
            HasProgramSettings = File.Exists(IxnoRelPaths.ProgramSettingsFile);

            Migrate();

            // disconnect all connections on startup
            StoredConnections.Instance.Disconnect().RunSynchronously();


            StartInitializeEngine();

            // InitalizingUI stays true only for the duration of InitializeComponent.
            AppMode.InitalizingUI = true;
            InitializeComponent();
            AppMode.InitalizingUI = false;
            Controls.Add(bufferPictureBox);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);

            if (twainArgument != TwainArgumentType.Off)
            {
                var created = false;

                TrayNotifyIcon.Text = "Nextimage TWAIN";
                // The named event is manual-reset, so once it is set every zero-timeout WaitOne in
                // twainTimer_Tick sees it until it is reset. Whether the event was newly created
                // is not checked.
                g_NIAppEvent = new EventWaitHandle(false, EventResetMode.ManualReset, "CtxNITwainReadyEvent", out created);
                twainTimer = new Timer();
                twainTimer.Tick += twainTimer_Tick;
                // The timer fires every 500 ms; twainTimer_Tick stops it on entry and decides
                // whether to restart it.
                twainTimer.Interval = 500;
                twainTimer.Start();
            }

            try
            {
                // Touch mode needs both the saved setting and
                // MainHelper.AllowTouchEditionFeatures. Any exception while reading falls back to
                // false.
                AppMode.TouchMode = Properties.Settings.Default.TouchMode && MainHelper.AllowTouchEditionFeatures;
            }
            catch
            {
                AppMode.TouchMode = false;
            }

            if (AppMode.TouchMode)
            {
                NetworkNode.UpdateAsync(-1);
            }

            try
            {
                // If the setting cannot be read, a scale factor of 2 is used.
                AppMode.TouchFontScaleFactor = Properties.Settings.Default.TouchFontScaleFactor;
            }
            catch
            {
                AppMode.TouchFontScaleFactor = 2F;
            }

            // Keyboard language initialization.
            try
            {
                // An empty saved culture is seeded from the keyboard's current culture and saved.
                // A name that CultureInfo rejects throws and is overwritten in the catch with that
                // current culture name.
                if (string.IsNullOrEmpty(Properties.Settings.Default.KeyboardCulture))
                {
                    Properties.Settings.Default.KeyboardCulture = KeyboardSingleton.KeyboardCulture.Name;
                    Properties.Settings.Default.Save();
                }

                KeyboardSingleton.KeyboardCulture = new CultureInfo(Properties.Settings.Default.KeyboardCulture);

                if (AppMode.TouchMode)
                {
                    // The system input language is switched only in touch mode.
                    IxroRo.Helper.SetCurrentInputLanguage(KeyboardSingleton.KeyboardCulture);
                }
            }
            catch
            {
                Properties.Settings.Default.KeyboardCulture = KeyboardSingleton.KeyboardCulture.Name;
                Properties.Settings.Default.Save();
            }

            FileMenu.Visible = false;
            TouchModeToolStripMenuItem.Visible = true;
            SetViewMode();

            // R&D features stay off until SetAllowRdFeatures turns them on.
            AppMode.AllowRdFeatures = false;

            Icon = Properties.Resources.SmallLogo;
            LogoPictureBox.Image = EmbeddedOptions.IsEmbeddedEdition ? Properties.Resources.LogoTNS : Properties.Resources.LogoEmpty;

            // The main toolbar starts disabled.
            MainToolbar.Enabled = false;
            MainToolbar.Renderer = new CustomRenderer(new CustomColorTable());
            LeftToolbar.Renderer = new EnhancedToolStripSystemRenderer();
            BottomToolbar.Renderer = new EnhancedToolStripSystemRenderer();

            UndoButton.Enabled = false;
            RedoButton.Enabled = false;

            // The preset drop-down starts fully disabled and confines its menu to the bounds of
            // SetupPanel.
            PresetDropDownMenu.DropDownEnable = false;
            PresetDropDownMenu.Enabled = false;
            PresetDropDownMenu.BoundsControl = SetupPanel;
            BottomToolbar.OverflowButton.DropDown.BackColor = Color.FromArgb(197, 197, 202);
            // The bottom toolbar's overflow button sits on the left and opens upward to the right.
            BottomToolbar.OverflowButton.Alignment = ToolStripItemAlignment.Left;
            BottomToolbar.OverflowButton.DropDownDirection = ToolStripDropDownDirection.AboveRight;

            PresetDropDownMenu.DropDownButtonImage = Properties.Resources.optionsButton_Off;
            PresetDropDownMenu.DropDownButtonImagePressed = Properties.Resources.optionsButton_On;

            PresetDropDownMenu.MenuItemSelectedEvent += PresetDropDownMenu_MenuItemSelectedEvent;

            AboutNEXTImageToolStripMenuItem.Text = String.Format("{0} {1}", Properties.Resources.About, VelnoTiaModule.NextImage.Name);
            NEXTImageHelpToolStripMenuItem.Text = String.Format("{0} {1}...", VelnoTiaModule.NextImage.Name, Properties.Resources.Help);

            StopButton.MouseEnter += StopButton_MouseEnter;
            StopButton.MouseLeave += StopButton_MouseLeave;
            // Scroll buttons are turned off in the embedded edition.
            FlowScrollPanel.AllowScrollButtons = !EmbeddedOptions.IsEmbeddedEdition;
        }

        /// <summary>
        /// Write-only; the value is only stored in openWithFile.
        /// </summary>
        public string OpenWithFile
        {

            set
            {
                openWithFile = value;
            }
        }
        /// <summary>
        /// Static, so it is shared by all form instances. HandleBroadcastWndProc reassigns it when
        /// a TWAIN mode message arrives.
        /// </summary>
        internal static TwainArgumentType TwainArgument { get; set; }

        #region Timer Evens

        /// <summary>
        /// Stops the timer on entry and restarts it at the end. The early returns skip the restart:
        /// the autoscan close paths, and the stop path unless RunResident is set.
        /// </summary>
        void twainTimer_Tick(object sender, EventArgs e)
        {
            twainTimer.Stop();
            // Zero timeout polls the event without blocking the UI thread.
            if(g_NIAppEvent.WaitOne(0, false))
            {
                bSignaledOnce = true;
                switch(MainProvider.StateMachineProperties.State)
                {
                    case GuiStateType.ScanEmpty:
                        // After a finished autoscan, a non-resident instance closes as soon as the
                        // scanner is idle.
                        if(TwainArgument == TwainArgumentType.Autoscan && bTwainAutoScanDone && !RunResident)
                        {
                            Close();
                            return;
                        }
                        if(TwainArgument != TwainArgumentType.UIOnly)
                        {
                            UnattachedTwain = false;
                        }

                        // A saved non-zero TwainScannerHandle that differs from the current handle
                        // means the scanner change started in the TwainAuto branch has taken
                        // effect. Resetting it to 0 makes this fire once. The worker has no DoWork
                        // handler, so its completion callback calls ScanButton_Click through the
                        // UI synchronization context after this tick returns.
                        if(TwainScannerHandle != 0 && TwainScannerHandle != BusinessEngine.Instance.ScanOperations.ScannerSettings.CurrentScannerHandle)
                        {
                            TwainScannerHandle = 0;
                            PresetDropDownMenu.Text = "TwainAutoScanPreset";
                            TwainWorker = new BackgroundWorker();
                            TwainWorker.RunWorkerCompleted += (_, __) => { ScanButton_Click(null, null); };
                            TwainWorker.RunWorkerAsync();
                        }
                        break;

                    case GuiStateType.ScanEdit:
                        // Same autoscan close as for ScanEmpty, but it also clears
                        // bTwainAutoScanDone.
                        if(TwainArgument == TwainArgumentType.Autoscan && bTwainAutoScanDone && !RunResident)
                        {
                            Close();
                            bTwainAutoScanDone = false;
                            return;
                        }
                        if(TwainArgument != TwainArgumentType.UIOnly)
                        {
                            UnattachedTwain = false;
                        }
                        break;

                }

                // When no tray icon is used, a signal brings a minimized window back: SC_RESTORE
                // un-minimizes it, then it is shown, focused and repainted.
                if(!bShowTrayIcon && WindowState == FormWindowState.Minimized)
                {
                    //unminimize
                    if(WindowState == FormWindowState.Minimized)
                    {
                        User32.SendMessage(Handle, User32.WM_SYSCOMMAND, User32.SC_RESTORE, IntPtr.Zero);
                    }

                    Show();

                    TrayNotifyIcon.Visible = false;
                    Activate();
                    this.Refresh();
                }

                // Make sure we always show the tray icon for autoscan
                if (TwainArgument == TwainArgumentType.Autoscan)
                {
                    this.bShowTrayIcon = true;
                }
            }
            else
            {
                // We stop the autoscan timer from running if a certain amount of time 
                // has passed since the autoscan event has stopped being sent, unless
                // this is a state we are to remain active no matter what.
                if(!bSignaledOnce)
                {
                    // We lost the signal before an autoscan ever started...
                    if(!HasProgramSettings)
                    {
                        // There are no program settings so we do not start tray icon.
                        if(bShowTrayIcon && startIconized)
                        {
                            // We have to minimize here to not leave the UI up
                            Hide();
                            // startIconized is cleared so the hide-to-tray step happens only once.
                            TrayNotifyIcon.Visible = true;
                            SetTitleAndStatus();
                            startIconized = false;
                        }
                        // From here on, later signals restore the window instead of relying on a
                        // tray icon.
                        bShowTrayIcon = false;
                    }
                }
                else
                {

                    // Starts on the first unsignaled tick after a signal has been seen.
                    if(!watchTwainTimer.IsRunning)
                    {
                        watchTwainTimer.Start();
                    }
                    bool stopTwainTimer = false;

                    // In ScanEmpty or ScanEdit polling stops at once. In other states it stops
                    // only after more than 30000 ms; for example, a tick at 30500 ms elapsed stops
                    // it, while one at 29500 ms keeps polling.
                    switch(MainProvider.StateMachineProperties.State)
                    {
                        case GuiStateType.ScanEmpty:
                        case GuiStateType.ScanEdit:
                            stopTwainTimer = true;
                            break;
                        default:
                            stopTwainTimer = watchTwainTimer.ElapsedMilliseconds > 30000;
                            break;
                    }
                    if(stopTwainTimer)
                    {
                        watchTwainTimer.Stop();
                        // The window closes only when it is not sitting in the tray. A resident
                        // instance restarts polling and clears bSignaledOnce, so it waits for a
                        // new first signal.
                        if(!TrayNotifyIcon.Visible)
                        {
                            Close();
                        }
                        if(RunResident)
                        {
                            twainTimer.Start();
                            bSignaledOnce = false;
                        }
                        return;
                    }
                }
            }
            twainTimer.Start();
        }

        /// <summary>
        /// Always stops and drops twainTimer. The named event handles are closed only for a TWAIN
        /// start, and the temporary autoscan preset is deleted only for Autoscan.
        /// </summary>
        private void TwainCleanup()
        {
            if(twainTimer != null)
            {
                twainTimer.Stop();
                twainTimer = null;
            }

            if(TwainArgument == TwainArgumentType.Off)
            {
                return;
            }
            if(g_NIBatchEvent != null)
            {
                g_NIBatchEvent.Close();
                g_NIBatchEvent = null;
            }

            if(g_NIAppEvent != null)
            {
                g_NIAppEvent.Close();
                g_NIAppEvent = null;
            }

            if(TwainArgument == TwainArgumentType.Autoscan)
            {
                BusinessEngine.Instance.ScanOperations.Presets.DeleteCustomPreset("TwainAutoScanPreset");
            }
        }
        #endregion

        #region OneTouch support

        /// <summary>
        /// Records whether one-touch presses are acted on, plus an optional starting mode and
        /// scanner, before any message arrives.
        /// </summary>
        internal void OneTouchInitialize(bool react, ApplicationModes? appKey = null, int? scannerId = null)
        {
            oneTouchEnabled = react;
            startingMode = appKey;
            oneTouchScannerId = scannerId;
        }
        /// <summary>
        /// LParam carries the ApplicationModes value. WParam is used directly only by TwainError,
        /// as a process id.
        /// </summary>
        private void HandleBroadcastWndProc(Message m)
        {
            var param = m.LParam;
            startingMode = (ApplicationModes)param.ToInt32();
            switch (startingMode)
            {
                // The four one-touch modes go to OneTouchHandleWndProc, which reads both message
                // parameters again.
                case ApplicationModes.OneTouchPrint:
                case ApplicationModes.OneTouchScan:
                case ApplicationModes.OneTouchEmail:
                case ApplicationModes.OneTouchStart:
                    OneTouchHandleWndProc(m);
                    break;
                case ApplicationModes.NormalMode:
                    TrayNotifyIcon_DoubleClick(null, null);
                    break;
                // An explicit TWAIN request attaches the session and brings the window out of the
                // tray.
                case ApplicationModes.TwainMode:
                    TwainArgument = TwainArgumentType.Twain;
                    UnattachedTwain = false;
                    TrayNotifyIcon_DoubleClick(null, null);
                    break;
                // Starts from reset presets with TwainAutoScanPreset selected. If a stored TWAIN
                // scanner differs from the current scanner, it is looked up among the available
                // scanners; if it is missing the user picks one, and cancelling closes the app.
                // Changing scanner returns without scanning; twainTimer_Tick starts the scan once
                // the handle changes.
                case ApplicationModes.TwainAuto:
                    {
                        TwainArgument = TwainArgumentType.Autoscan;
                        UnattachedTwain = false;
                        TrayNotifyIcon_DoubleClick(null, null);

                        IxnoRel.Settings.Preset.CtxPresets presets = BusinessEngine.Instance.ScanOperations.Presets;
                        presets.ResetPresets();
                        presets.CurrentPreset = "TwainAutoScanPreset";

                        if (presets.TwainScanner != "")
                        {
                            string scanner = presets.TwainScanner;

                            if (BusinessEngine.Instance.ScanOperations.ScannerSettings.Scanner.Value != scanner)
                            {
                                List<string> scanners = BusinessEngine.Instance.ScanOperations.ScannerInterface.AvailableScanners;
                                // Find returns null when the stored name is not among the
                                // available scanners.
                                string match = scanners.Find(x => x == scanner);
                                if (match == null)
                                {
                                    var select = new SelectScannerDialog(scanners);
                                    if (select.ShowDialog() != DialogResult.OK)
                                    {
                                        Close();
                                        return;
                                    }
                                    scanner = select.SelectedScanner;
                                }

                                if (BusinessEngine.Instance.ScanOperations.ScannerSettings.Scanner.Value != scanner)
                                {
                                    PresetDropDownMenu.Text = "TwainAutoScanPreset";
                                    // The pre-change handle is saved so twainTimer_Tick can tell
                                    // when ChangeScanner has switched scanners.
                                    TwainScannerHandle = BusinessEngine.Instance.ScanOperations.ScannerSettings.CurrentScannerHandle;

                                    BusinessEngine.Instance.ScanOperations.ScannerSettings.ChangeScanner(scanner);
                                    return;
                                }
                            }
                        }
                        PresetDropDownMenu.Text = "TwainAutoScanPreset";
                        ScanButton_Click(null, null);
                    }
                    break;
                case ApplicationModes.TwainUionly:
                    TwainArgument = TwainArgumentType.UIOnly;
                    UnattachedTwain = true;
                    // Unlike the other modes, this passes an empty MouseEventArgs instead of null.
                    TrayNotifyIcon_DoubleClick(null, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
                    break;
                case ApplicationModes.TwainClose:
                    UnattachedTwain = true;
                    // TwainClose closes the app only when it is not sitting in the tray.
                    if (!TrayNotifyIcon.Visible)
                    {
                        Close();
                    }
                    break;
                case ApplicationModes.Terminate:
                    // A synthesized WM_CLOSE is fed straight into this form's WndProc, so it is
                    // handled synchronously rather than queued.
                    Message newMsg = new Message();
                    newMsg.Msg = (int)User32.WM_CLOSE;
                    newMsg.HWnd = Handle;
                    newMsg.LParam = (IntPtr)0;
                    newMsg.WParam = (IntPtr)0;
                    WndProc(ref newMsg);
                    break;
                case ApplicationModes.TwainError:
                    // WParam holds the calling process id. If the lookup throws, for example
                    // because the process has exited, "PID (n)" is shown instead of its window
                    // title.
                    int pid = (int)m.WParam;
                    string processName = "";
                    try
                    {
                        Process p = Process.GetProcessById(pid);
                        processName = p.MainWindowTitle;
                    }
                    catch (Exception)
                    {
                        processName = "PID (" + pid + ")";
                    }
                    Log.WriteLine(Log.Level.INFO, Properties.Resources.TwainError + "\n" + processName);
                    MessageBox.Show(this, Properties.Resources.TwainError + "\n" + processName, Text, MessageBoxButtons.OK, MessageBoxIcon.None);
                    break;
            }
        }
        /// <summary>
        /// During a TWAIN session a one-touch message restarts the app through RestartAndClose.
        /// Otherwise the scanner id and mode are stored even when one-touch is disabled, and only
        /// then does the method return.
        /// </summary>
        private void OneTouchHandleWndProc(Message m)
        {
            if (TwainArgument != TwainArgumentType.Off)
            {
                RestartAndClose(m);
                return;
            }

            oneTouchScannerId = m.WParam.ToInt32();
            startingMode = (ApplicationModes)m.LParam.ToInt32();

            if (!oneTouchEnabled)
            {
                return;
            }

            // A window in the tray is restored first so the action runs visibly.
            if (TrayNotifyIcon.Visible)
            {
                // Bring gui out of the tray
                TrayNotifyIcon_DoubleClick(null, null);
            }

            StartOneTouchAction();
        }
        /// <summary>
        /// Validates the one-touch settings before reading them. Print, Scan and Email map to app
        /// keys 1, 2 and 3; Start uses the default mode with no preset. The request state is
        /// cleared afterward, while a worker started by HandleOneTouch keeps its own copy of the
        /// scanner id.
        /// </summary>
        private void StartOneTouchAction()
        {
            BusinessEngine.Instance.GeneralOperations.OneTouchSettings.EnsureValid();
            SettingsOneTouch settings = BusinessEngine.Instance.GeneralOperations.OneTouchSettings;

            switch (startingMode)
            {
                case ApplicationModes.OneTouchPrint:
                    HandleOneTouch(settings.AppKey1Mode.Value, settings.AppKey1PresetName.Value);
                    break;

                case ApplicationModes.OneTouchScan:
                    HandleOneTouch(settings.AppKey2Mode.Value, settings.AppKey2PresetName.Value);
                    break;

                case ApplicationModes.OneTouchEmail:
                    HandleOneTouch(settings.AppKey3Mode.Value, settings.AppKey3PresetName.Value);
                    break;

                case ApplicationModes.OneTouchStart:
                    HandleOneTouch(OneTouchModeType.DefaultMode, "");
                    break;
            }
            startingMode = null;
            oneTouchScannerId = null;
        }
        /// <summary>
        /// Presses are ignored while a previous worker is still busy, and NotUsed is ignored too.
        /// DefaultMode scans at once; Scan switches to the contact sheet and Print to navigate
        /// before scanning. Any other mode is dropped.
        /// </summary>
        private void HandleOneTouch(OneTouchModeType mode, string presetName)
        {
            if (workerHandleOneTouch != null && workerHandleOneTouch.IsBusy)
            {
                return;
            }
            if (mode == OneTouchModeType.NotUsed)
            {
                return;
            }
            if (mode == OneTouchModeType.DefaultMode)
            {
                ScanButton_Click(null, null);
                return;
            }

            switch (mode)
            {
                case OneTouchModeType.Scan:
                    SetMode(IxnoRel.Settings.TaskTab.Visible.ContactSheet);
                    break;
                case OneTouchModeType.Print:
                    SetMode(IxnoRel.Settings.TaskTab.Visible.Navigate);
                    break;
                default:
                    return;
            }

            // Copied because StartOneTouchAction nulls oneTouchScannerId as soon as this method
            // returns, before the completion callback runs.
            int? scannerId = oneTouchScannerId;
            workerHandleOneTouch = new BackgroundWorker();
            // Polls up to 50 times at 100 ms, about 5 seconds at most, and returns as soon as the
            // state is ScanEmpty or ScanEdit. The completion callback runs whether or not that
            // state was reached.
            workerHandleOneTouch.DoWork += (_, __) =>
                               {
                                   for(int i=0; i < 50; i++)
                                   {
                                       switch(MainProvider.StateMachineProperties.State)
                                       {
                                           case GuiStateType.ScanEmpty:
                                           case GuiStateType.ScanEdit:
                                               return;
                                       }
                                       Thread.Sleep(100);
                                   }
                               };

            // Applies the scanner, then switches preset only if the name exists. The
            // unsaved-changes flag is restored so the switch does not mark parameters as changed.
            // Finally it fires the one-touch event and starts the scan.
            workerHandleOneTouch.RunWorkerCompleted += (_, __) =>
                                            {
                                                if (scannerId != null)
                                                {
                                                    BusinessEngine.Instance.ScanOperations.ScannerSettings.CurrentScannerHandle = scannerId.Value;
                                                }
                                                bool parameterChangedSinceLastSave = BusinessEngine.Instance.ScanOperations.ParameterChangedSinceLastSave;
                                                if (BusinessEngine.Instance.ScanOperations.Presets.PresetsAll.Any(x => x == presetName))
                                                {
                                                    MainProvider.Presets.CurrentPreset = presetName;
                                                }
                                                BusinessEngine.Instance.ScanOperations.ParameterChangedSinceLastSave = parameterChangedSinceLastSave;
                                                BusinessEngine.Instance.Events.FireNotifyOneTouchPressed();
                                                ScanButton_Click(null, null);
                                            };

            workerHandleOneTouch.RunWorkerAsync();
        }

        #endregion

        #region User config

        /// <summary>
        /// Reading WindowSize forces the user settings to load. A ConfigurationErrorsException
        /// takes the config file name from its inner exception, deletes that file and restarts the
        /// app.
        /// </summary>
        private static void HandleCorruptUserConfig()
        {
            try
            {
                var setting = Properties.Settings.Default.WindowSize;
            }
            catch (ConfigurationErrorsException ex)
            {
                MessageBox.Show(null, Properties.Resources.CorruptUserSettings, Properties.Resources.CorruptUserSettingsTitle, MessageBoxButtons.OK, MessageBoxIcon.None);

                string filename = ((ConfigurationErrorsException)ex.InnerException).Filename;


                File.Delete(filename);

                // Restart launches a new instance; Kill then ends this process at once, so no
                // further constructor code runs.
                System.Windows.Forms.Application.Restart();
                Process.GetCurrentProcess().Kill();
            }
        }

        #endregion User config

        #region Event handlers

        /// <summary>
        /// A one-shot hide: the window goes to the tray and the title and status are refreshed.
        /// </summary>
        void iconizeTimer_Tick(object sender, EventArgs e)
        {
            iconizeTimer.Stop();
            Hide();
            TrayNotifyIcon.Visible = true;
            SetTitleAndStatus();
        }

        public void SetAllowRdFeatures(bool allowRdFeatures)
        {
            AppMode.AllowRdFeatures = allowRdFeatures;
            RdMenu.Visible = allowRdFeatures;
        }

        #endregion Event handlers

        /// <summary>
        /// Runs once per delayed message. Setting messageDelayTimer to null at the end lets WndProc
        /// accept the next broadcast.
        /// </summary>
        void messageDelayTimer_Tick(object sender, EventArgs e)
        {
            messageDelayTimer.Stop();
            if (messageReceived.Msg == Program.nextimageBroadcastMessage)
            {
                HandleBroadcastWndProc(messageReceived);
            }
            else if (messageReceived.Msg == Program.activationBroadcastMessage)
            {
                // The scanner refresh is skipped while an import is in progress. The search dialog
                // opens only when the window is not in the tray.
                if (!MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionImporting))
                {
                    BusinessEngine.Instance.ScanOperations.ScannerInterface.ForceScannerRefresh(messageReceived.LParam.ToInt32());

                    if (!TrayNotifyIcon.Visible)
                    {
                        RefreshScannerDialog.SearchScanner(this);
                    }
                }
            }
            else if (messageReceived.Msg == 32869)
            {
                // Cleared before OneTouchHandleWndProc runs, so WndProc can hold a new message
                // while it is running.
                messageDelayTimer = null;
                OneTouchHandleWndProc(messageReceived);
            }
            messageDelayTimer = null;
        }

        protected override void WndProc(ref Message m)
        {
            // These four messages bypass default handling. keepScannerAliveQuery is answered at
            // once; the other three are delayed.
            if (m.Msg == Program.nextimageBroadcastMessage || m.Msg == Program.activationBroadcastMessage || m.Msg == Program.keepScannerAliveQuery || m.Msg == 32869)
            {
                if (m.Msg == Program.keepScannerAliveQuery)
                {
                    Process curproc = Process.GetCurrentProcess();
                    // A fixed reply value is returned only when the query names this process id
                    // and the app is in the tray; otherwise the default handling applies.
                    if (curproc.Id == (int)m.WParam && TrayNotifyIcon.Visible)
                    {
                        m.Result = (IntPtr)1112363332;
                    }
                    else
                    {
                        base.WndProc(ref m);
                    }
                }
                else
                {
                    // Only one broadcast is held at a time, so messages arriving while a delay is
                    // pending are dropped.
                    if (messageDelayTimer != null) return;
                    messageReceived = m;
                    messageDelayTimer = new Timer();
                    messageDelayTimer.Tick += new EventHandler(messageDelayTimer_Tick);
                    // The delay is 25 ms when the Scan button is enabled and 2000 ms otherwise.
                    messageDelayTimer.Interval = ScanButton.Enabled ? 25 : 2000;
                    messageDelayTimer.Start();
                }
            }
            else if (m.Msg == Program.ssuUserBroadcastMessage)
            {
                // A non-zero LParam selects the NotifyOff image; zero selects NotifyOn.
                if (m.LParam != IntPtr.Zero)
                {
                    notifyButton.Image = Properties.Resources.NotifyOff;
                }
                else
                {
                    notifyButton.Image = Properties.Resources.NotifyOn;
                }
                // The notify button is shown only when mur exists and either it is time to
                // register or registration is already marked successful.
                if (this.mur != null && (mur.HasTimeComeToRegister() || mur.IsMarkedSuccessfullyRegistered()))
                {
                    Log.WriteLine(Log.Level.DEBUG, "MUR Software updates notification, enable notification button");
                    notifyButton.Visible = true;
                }
                else
                {
                    Log.WriteLine(Log.Level.DEBUG, "MUR Software updates notification, but not enabling notification button");
                }
            }            
            else
            {
                base.WndProc(ref m);
            }
        }
        private String UsageStatisticsOutputPath = "";
    }
}
