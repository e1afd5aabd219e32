/*
 * Drives the main window's life cycle from first load to final close. Load picks the starting task
 * mode from command-line and saved settings, restores the saved layout and wires input handlers.
 * Shown then makes sure the data cache folder exists before starting scan history and scanner LED
 * tracking. Closing either cancels, hides to the tray when running resident, or tears the business
 * engine down in a fixed order. The remaining handlers cover drag and drop, custom painting,
 * Ctrl+wheel zoom, restoring from the tray and relaunching the executable with a one-touch command
 * line.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using Galretia.Cloud;
using Galretia.Cloud.Authentication;
using Galretia.Cloud.UploadQueue;
using IxroRo;
using IxroRo.AutoComplete;
using IxroRo.TouchSupport;
using Galretia.EmbeddedSetup;
using Ctx.Errors;
using Galretia.FileSystem.Connections;
using IxnoRel.Features;
using IxnoRel.Features.ScanHistoryManagement;
using IxnoRel.Primitives.Cache;
using IxnoRel.Primitives.History;
using IxnoRel.Primitives.Profile;
using IxnoRel.Primitives.Registry;
using IxnoRel.Primitives.Twain;
using IxnoRel.Settings;
using IxnoRel.Settings.ColorTransform;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.FileOperations;
using IxnoRel.TaskEngine.ScanOperations;
using IxnoRel.TaskEngine.ScanOperations.DataProvider;
using Ctx.Native;
using Ctx.Profile;
using Ctx.PropertyClass;
using Ctx.PropertyClass.CHelperClassesNET;
using Ctx.Registry;
using Ctx.Registry.ThirdParty.Kofax;
using Galretia.SetupPanel;
using Galretia.SetupPanel.Dialogs;
using Ctx.ThumbnailViewer;
using CtxLog;
using CtxNextImageViewerWrapper;
using CtxProfile;
using NEXTImage.Properties;
using CtxThumbnailCompLib;
using Item = IxnoRel.Settings.Item;

using NEXTImage.Graphics;
using NEXTImage.Helpers;
using IxroRo = IxroRo;
using CtxHelpers = NEXTImage.Helpers;
using NEXTImage.PInvoke;

namespace NEXTImage
{
    partial class NEXTImageForm
    {
        /// <summary>
        /// Runs the start-up sequence. The state-machine property collection has to exist before
        /// the mode is set and the first state event is queued, and the viewers are initialised
        /// only after that.
        /// </summary>
        private void NEXTImageForm_Load(object sender, EventArgs e)
        {
            // When starting iconized, the window is made fully transparent and a half-second
            // WinForms timer is started. Its tick handler takes over from there.
            if (startIconized)
            {
                Opacity = 0;//I'm invisible!?? better than nailed to the floor any day
                iconizeTimer = new System.Windows.Forms.Timer();
                //Prepare separately so I can run with -s even in the debugger and not lose the actual call to SW_Minimize
                iconizeTimer.Tick += new EventHandler(iconizeTimer_Tick);
                iconizeTimer.Interval = 500;//hard coded half second
                iconizeTimer.Start();
            }
            // Records that Load has run. Other parts of the form can check this flag before
            // touching controls.
            bFormLoaded = true;

            // The cursor is hidden only when both embedded checks are true.
            if (EmbeddedOptions.IsEmbeddedEdition && EmbeddedOptions.IsEmbeddedOS)
            {
                Cursor.Hide();
            }

            InitializeMediaButtonHandler();

            // Everything below reads or writes this collection, including SetModeNoHistory, the
            // state assignments and the closing code, so it must be created first.
            MainProvider.StateMachineProperties = new PropertyCollection(TaskTab.Visible.ScanExport, GuiStateType.None, this);

            UndoButton.Image = Resources.Undo;
            RedoButton.Image = Resources.Redo;
            ButtonHelp.Image = Resources.HelpImage;
            CloseButton.Image = Resources.closeButton_Off;
            historyButton.Image = Resources.ScanHistory;
            UpdateCloudButtonImage();

            InitializeMenuItems();
            TaskTab.Visible startProgramMode;

            // Start-mode precedence: a TWAIN argument or the embedded edition forces ScanExport; a
            // file passed to open forces Edit; otherwise the last saved AppMode is used.
            if (TwainArgument != TwainArgumentType.Off || EmbeddedOptions.IsEmbeddedEdition)
                startProgramMode = TaskTab.Visible.ScanExport;
            else if (!string.IsNullOrEmpty(openWithFile))
                startProgramMode = TaskTab.Visible.Edit;
            else
            {
                try
                {
                    // Any exception while reading the stored setting falls back to ScanExport.
                    startProgramMode = (TaskTab.Visible)Properties.Settings.Default.AppMode;
                }
                catch (Exception)
                {
                    startProgramMode = TaskTab.Visible.ScanExport;
                }
            }
            // Each mode is downgraded to ScanExport when its edition feature is not allowed. For
            // example, a saved Upload mode with cloud features disabled starts in ScanExport.
            if (startProgramMode == TaskTab.Visible.Print &&
                !MainHelper.AllowCopyEditionFeatures)
                startProgramMode = TaskTab.Visible.ScanExport;

            if (startProgramMode == TaskTab.Visible.Edit &&
                !MainHelper.AllowScanEditionFeatures)
                startProgramMode = TaskTab.Visible.ScanExport;

            if (startProgramMode == TaskTab.Visible.Upload &&
                !MainHelper.AllowCloudFeatures)
                startProgramMode = TaskTab.Visible.ScanExport;


            // Switches the visible task tab without recording the change in undo/redo history.
            SetModeNoHistory(startProgramMode, true);

            // The three scan-based modes start in the Scan state and queue ScanInitiated; Edit
            // starts in the File state and queues FileSelected. Any other mode value leaves the
            // state at None and queues nothing.
            switch (startProgramMode)
            {
                case TaskTab.Visible.ScanExport:
                case TaskTab.Visible.Print:
                case TaskTab.Visible.Upload:
                    MainProvider.StateMachineProperties.State = GuiStateType.Scan;
                    BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.ScanInitiated);
                    break;
                case TaskTab.Visible.Edit:
                    MainProvider.StateMachineProperties.State = GuiStateType.File;
                    BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.FileSelected);
                    break;
            }

            ViewersInitialize();
            //restore properties and settings

            Size = SettingsWrapper.WindowSize;


            // Minimum width of the setup panel: 430 pixels in touch mode, 325 otherwise.
            ViewerSetupPanelSplitContainer.Panel2MinSize = AppMode.TouchMode ? 430 : 325; //when maximized


            // The setup panel keeps its saved width and the viewer side gets the rest. For
            // example, a 1200-pixel container with a 4-pixel splitter and a 325-pixel panel gives
            // 871. The result is clamped to at least 25.
            int toolbar_width = ViewerSetupPanelSplitContainer.Width - ViewerSetupPanelSplitContainer.SplitterWidth -
                                SettingsWrapper.SetupPanelWidth;
            toolbar_width = Math.Max(25, toolbar_width);

            ViewerSetupPanelSplitContainer.SplitterDistance = toolbar_width;
            SetViewerSplitBarLocation();

            // An autoscan run without the progress display stays minimized and swaps in the small
            // logo icon.
            if (TwainArgument == TwainArgumentType.Autoscan && SettingsWrapper.ShowTwainProgress == false)
            {
                WindowState = FormWindowState.Minimized;
                Icon = Resources.SmallLogo;
            }
            else
            {
                WindowState = SettingsWrapper.WindowState;
                // A saved Minimized state is restored to normal, so only the autoscan branch above
                // starts minimized.
                if (WindowState == FormWindowState.Minimized) User32.RestoreWindow(Handle);
            }


            ApplyFullScreenMode();

            // Drops are accepted only through the DragEnter filter below.
            this.AllowDrop = true;

            this.DragEnter += new DragEventHandler(NEXTImageForm_DragEnter);
            this.DragDrop += new DragEventHandler(NEXTImageForm_DragDrop);

            // The closing handler is attached here in Load, so closing before Load has run skips
            // the teardown below.
            FormClosing += new FormClosingEventHandler(NEXTImageForm_FormClosing);
            this.KeyDown += new KeyEventHandler(NEXTImageForm_KeyDown);
            this.KeyUp += new KeyEventHandler(NEXTImageForm_KeyUp);


            SetupPanel.ColorPicker += new EventHandler(SetupPanel_ColorPicker);
            SetupPanel.ColorPickerStop += new EventHandler(SetupPanel_ColorPickerStop);
            SetupPanel.AlignedToMeasureTool += new EventHandler(SetupPanel_AlignedToMeasureTool);
            SetupPanel.EnabledChanged += new EventHandler(SetupPanel_EnabledChanged);

            // Tooltips are turned off across the whole control tree in the embedded edition.
            if (EmbeddedOptions.IsEmbeddedEdition)
            {
                DisableToolTips(this);
            }

            InitializeImageCleanHandler();
        }

        /// <summary>
        /// Walks the control tree recursively. The exact full-name comparison matches only plain
        /// ToolStrip instances, so derived strip types keep their tooltips.
        /// </summary>
        private void DisableToolTips(Control parentControl)
        {
            if (parentControl.GetType().FullName.Equals("System.Windows.Forms.ToolStrip"))
            {
                ((ToolStrip)parentControl).ShowItemToolTips = false;
            }

            foreach (Control control in parentControl.Controls)
            {
                DisableToolTips(control);
            }
        }

        /// <summary>
        /// Persists window properties first, then either cancels the close, hides to the tray, or
        /// performs the full teardown. Any exception is logged, and the close is not cancelled by
        /// the catch.
        /// </summary>
        private void NEXTImageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Scan history browsing is stopped the same way the Stop button would stop it.
            if (BusinessEngine.Instance.Session.ScanHistoryMode)
            {
                StopButton_Click(sender, null);
            }

            CtxScanOperations scanOps = BusinessEngine.Instance.ScanOperations;
            CtxFileOperations fileOps = BusinessEngine.Instance.FileOperations;

            // Runs before the exit prompt, so window size, mode and splitter width are saved even
            // if the user then cancels the close.
            StoreProperties();

            string errorMessage;

            try
            {
                // Autoscan runs skip the confirmation. When the user declines, the error owner and
                // log handler are set again and the close is cancelled.
                if (TwainArgument != TwainArgumentType.Autoscan && !VerifyExit(e))
                {
                    ErrorHandler.OwnerForm = this;
                    CtxLog.Log.ErrorOccurred += Log_ErrorOccurred;
                    e.Cancel = true;
                    return;
                }
                ViewerTimerStop();


                PowerManagement.StopMonitoringIdle();

                if (BusinessEngine.IsInstanceReady)
                {
                    // The multipage flag is only touched while the engine instance is ready.
                    scanOps.FileWriterInterface.MultipageFileOpen = false;
                }

                // In resident mode the process survives, so the temporary autoscan preset is
                // deleted, or cleared if it is still current. A non-resident close cleans up TWAIN
                // instead.
                if (RunResident)
                {
                    if (TwainArgument == TwainArgumentType.Autoscan)
                    {
                        BusinessEngine.Instance.ScanOperations.Presets.DeleteCustomPreset("TwainAutoScanPreset");
                    }

                    if (BusinessEngine.Instance.ScanOperations.Presets.CurrentPreset == "TwainAutoScanPreset")
                    {
                        BusinessEngine.Instance.ScanOperations.Presets.CurrentPresetClear();
                    }
                }
                else
                {
                    TwainCleanup();
                }

                // An autoscan session clears its file and scan and reloads the task settings
                // rather than saving them, so the autoscan run leaves nothing in the stored
                // settings.
                if (TwainArgument == TwainArgumentType.Autoscan)
                {
                    if (fileOps != null && fileOps.HaveLoadedFile)
                    {
                        fileOps.ClearCurrentFile();
                    }

                    if (scanOps != null && scanOps.HaveImportedScan)
                    {
                        scanOps.ClearCurrentScan();
                    }

                    TaskSettings.Load(MainProvider.StateMachineProperties.Mode);
                }
                else
                {
                    SaveSettings();
                }

                // Resident mode without a Terminate request never tears down. An edited file is
                // unloaded and the logo is shown. The window goes to the tray if the tray icon is
                // not already visible, and the method returns early.
                if (RunResident && startingMode != ApplicationModes.Terminate)
                {
                    if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionEditing))
                    {
                        BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.UnloadFile);
                        LogoPictureBox.Visible = true;
                        MainViewer.Visible = false;
                        MainViewer.ClearImage();
                    }

                    if (TrayNotifyIcon.Visible == false)
                    {
                        CloseToSystemTray(e);
                    }

                    return;
                }

                // Teardown order for a real exit: save the panel, detach error reporting,
                // disconnect stored connections, reset the state, stop statistics, release the
                // viewers and history, then close the engine.
                SetupPanel.Save();

                CtxLog.Log.ErrorOccurred -= Log_ErrorOccurred;
                ErrorHandler.OwnerForm = null;

                // Runs the disconnect task on this thread, so connections are closed before the
                // engine is shut down.
                StoredConnections.Instance.Disconnect().RunSynchronously();

                MainProvider.StateMachineProperties.State = GuiStateType.None;

                StopUsageStatisticsAndLaunchDaemon();

                MainViewer.Dispose();

                if (multipageThumbnail != null)
                {
                    multipageThumbnail.ClearImageDataProviderChain();
                    multipageThumbnail = null;
                }

                history = null;

                if (ScanHistoryManager.Enabled)
                {
                    ScanHistoryManager.Save();
                }

                BusinessEngine.Instance.ScanOperations.ScannerInterface.LedOn = false;

                UploadWorker.DisposeInstance();
                // The instance is flagged not ready before CloseInstance, so code that checks
                // IsInstanceReady stops using it.
                BusinessEngine.IsInstanceReady = false;
                BusinessEngine.CloseInstance();

                // Orphaned history files are cleared only after the engine has been closed.
                ScanHistoryManager.ClearOrphanFiles();

            }
            catch (Exception exc)
            {
                errorMessage = exc.Message;
                Log.WriteLine(CtxLog.Log.Level.Error, String.Format("FormClosing exception: {0}", errorMessage));
            }

        }



        /// <summary>
        /// A copy effect is offered only for file drops, and only while the state has the
        /// ActionEditing or ViewerEmpty flag. Everything else is refused.
        /// </summary>
        private void NEXTImageForm_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionEditing) || MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ViewerEmpty))
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }

        }



        /// <summary>
        /// Reads the "FileNameW" format. GetUpperBound(0) &gt;= 0 means at least one entry exists,
        /// and only the first dropped file is loaded.
        /// </summary>
        private void NEXTImageForm_DragDrop(object sender, DragEventArgs e)
        {
            string[] fileList = (string[])e.Data.GetData("FileNameW");

            if (fileList != null && fileList.GetUpperBound(0) >= 0)
            {
                LoadFile(fileList[0]);
            }
        }

        /// <summary>
        /// Forces one layout pass, then makes sure the data cache folder exists before history
        /// handling starts, because history is initialised in that folder.
        /// </summary>
        private void NEXTImageForm_Shown(object sender, EventArgs e)
        {
            OnSizeChanged(new EventArgs());

            // Create cache location
            SettingsPreferences settingsPreferences = BusinessEngine.Instance.GeneralOperations.PreferenceSettings;
            string cacheLocation = settingsPreferences.DataCacheLocation;
            // Creation errors are swallowed here. The existence check below decides what happens
            // next.
            if (!Directory.Exists(cacheLocation))
            {
                try
                {
                    DirectoryInfo di = new DirectoryInfo(cacheLocation);
                    di.Create();
                }
                catch
                { }
            }

            // If the folder still does not exist, the user is warned and the options dialog is
            // shown. The location is then read again, since the dialog may have changed it.
            if (!Directory.Exists(cacheLocation))
            {
                IxroRo.MessageBox.Show(
                    this,
                    Resources.NEXTImageForm_DataManageCacheDoesNotExist_Message,
                    Resources.NEXTImageForm_DataManageCacheDoesNotExist_Caption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                ShowOptionsDialog();
                cacheLocation = settingsPreferences.DataCacheLocation;
            }

            // LED handling is set up before history handling; both run after the cache check.
            InitializeLEDHandling();
            InitializeHistoryHandling(settingsPreferences, cacheLocation);

            // Adds touch scrolling to the setup panel, using the window handle that exists by the
            // time Shown runs.
            setupPanelTouchScroll = new TouchScrollSupporter(Handle, SetupPanel);

            UpdateHistoryButton(true);
        }

        /// <summary>
        /// ScanPro and Printers editions have no scan history, so the manager is never initialised
        /// for them.
        /// </summary>
        private void InitializeHistoryHandling(SettingsPreferences settingsPreferences, string cacheLocation)
        {
            if (ProductInformation.Edition == ProductInformation.EditionEnum.ScanPro ||
                ProductInformation.Edition == ProductInformation.EditionEnum.Printers)
            {
                return;
            }

            double minimumFreeSpaceOnDriveGb = settingsPreferences.ScanHistoryMinimumFreeSpaceOnDriveGb.Value;
            int maxScanHistoryEntries = settingsPreferences.ScanHistoryMaxEntries.Value;

            ScanHistoryManager.Initialize(cacheLocation, minimumFreeSpaceOnDriveGb, maxScanHistoryEntries);
            UpdateHistoryButton(true);
        }

        /// <summary>
        /// Unsubscribing before subscribing means repeated calls, here and on tray restore, leave
        /// exactly one handler attached. The LED starts off until the Scan button state changes.
        /// </summary>
        private void InitializeLEDHandling()
        {
            ScanButton.EnabledChanged -= ScanButton_EnabledChanged;
            ScanButton.EnabledChanged += ScanButton_EnabledChanged;

            BusinessEngine.Instance.ScanOperations.ScannerInterface.LedOn = false;
        }

        /// <summary>
        /// The scanner LED is lit only while the Scan button is both enabled and visible.
        /// </summary>
        private void ScanButton_EnabledChanged(object sender, EventArgs e)
        {
            BusinessEngine.Instance.ScanOperations.ScannerInterface.LedOn = ScanButton.Enabled && ScanButton.Visible;
        }

        /// <summary>
        /// A maximum of 0 history entries hides the button whatever show says. The button is
        /// enabled only when at least one history item exists.
        /// </summary>
        private void UpdateHistoryButton(bool show)
        {
            if (ProductInformation.Edition == ProductInformation.EditionEnum.ScanPro ||
                ProductInformation.Edition == ProductInformation.EditionEnum.Printers)
            {
                historyButton.Visible = false;
                return;
            }
           

            historyButton.Visible = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.ScanHistoryMaxEntries.Value == 0 ? false : show;
            historyButton.Enabled = ScanHistoryManager.ScanHistory != null && ScanHistoryManager.ScanHistory.Items.Count > 0;
        }

        /// <summary>
        /// The error handlers and initialisation events are hooked before Initialize, so events
        /// raised during initialisation reach this form. The error-message handler is attached
        /// afterwards.
        /// </summary>
        private void StartInitializeEngine()
        {
            ErrorHandler.OwnerForm = this;
            CtxLog.Log.ErrorOccurred += Log_ErrorOccurred;

            BusinessEngine.Instance.Events.NotifyBusinessLogicInitialized += businessLayer_NotifyBusinessLogicInitializedMessageHandler;
            BusinessEngine.Instance.Events.NotifyFailedToInitialize += businessLayer_NotifyFailedToInitializeHandler;

            BusinessEngineSettings settings = (new BusinessEngineSettings
            {
                InitScanTasks = true,
                InitFileTasks = true,
                HidePrintersWithoutProfile = false
            });

            BusinessEngine.Instance.Initialize(settings);
            BusinessEngine.Instance.Events.NotifyErrorMessage += ErrorHandler.HandleCtxError;

        }

        /// <summary>
        /// Does nothing if the engine is not ready.
        /// </summary>
        private void SaveSettings()
        {
            if (!BusinessEngine.IsInstanceReady)
                return;

            //Save program settings
            CtxScanOperations scanOps = BusinessEngine.Instance.ScanOperations;


            // The preset name is stored only when a preset is current and the settings have not
            // changed from it; otherwise "None" is stored.
            if (scanOps.Presets.CurrentPreset != null && scanOps.Presets.IsChangedFromCurrentPreset == false) //If same as any preset, store the presetname
            {
                BusinessEngine.Instance.GeneralOperations.CustomSettings.CurrentPreset.Value = scanOps.Presets.CurrentPreset;
            }
            else // if not a preset, store "None" as Current Preset and skip storing other program settings (since we restore to presets anyway at startup)
            {
                BusinessEngine.Instance.GeneralOperations.CustomSettings.CurrentPreset.Value = "None";
            }

            // Program settings are written to the program settings file first, then the task
            // settings for the current mode.
            BusinessEngine.Instance.SaveProgramSettings(IxnoRelPaths.ProgramSettingsFile);

            TaskSettings.Save(MainProvider.StateMachineProperties.Mode);
        }

        /// <summary>
        /// Cancels the close and hides to the tray. A running scan import or export is aborted
        /// first.
        /// </summary>
        private void CloseToSystemTray(FormClosingEventArgs e)
        {
            GuiStateType state = MainProvider.StateMachineProperties.State;

            if (state == GuiStateType.ScanImporting || state == GuiStateType.ScanExporting)
            {
                ViewerTimerStop();
                BusinessEngine.Instance.AbortCurrentTask();
            }
            else if (TwainArgument != TwainArgumentType.Off)
            {
                // in resident mode, reset the event to unsignalled
                UnattachedTwain = true;
                // The named manual-reset event is closed and, after a one-second pause, recreated
                // in the unsignalled state under the same name.
                if (g_NIAppEvent != null)
                {
                    g_NIAppEvent.Close();
                    g_NIAppEvent = null;

                    System.Threading.Thread.Sleep(1000);

                    bool createdNew;
                    g_NIAppEvent = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.ManualReset,
                        "CtxNITwainReadyEvent", out createdNew);
                }

            }

            // Hiding the window, showing the tray icon and refreshing the title removes the
            // taskbar entry. The LED is switched off.
            Hide();
            TrayNotifyIcon.Visible = true;
            SetTitleAndStatus(); //to hide taskbar icon            
            e.Cancel = true;
            BusinessEngine.Instance.ScanOperations.ScannerInterface.LedOn = false;


        }

        /// <summary>
        /// Returns false to keep the window open. skipCloseWarning bypasses every prompt.
        /// </summary>
        private bool VerifyExit(FormClosingEventArgs e)
        {
            if (skipCloseWarning)
                return true;

            // During an import or export, only a Yes answer continues, and the running operation
            // is then cancelled.
            if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionImporting) ||
                MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionExporting))
            {
                // not allow exit
                if (IxroRo.MessageBox.Show(this,
                        Resources.CancelOperationDialogText,
                        Resources.CancelOperationDialogTitle,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning) != DialogResult.Yes)
                    return false;

                //Step 2. If user wants to close imidiatlly, break operations
                CancelOperation(e);
            }
            else
            {
                // When idle, unsaved changes are checked first. Touch mode adds a plain close
                // confirmation.
                if (!CheckUnsavedChanges())
                    return false;

                if (AppMode.TouchMode &&
                    IxroRo.MessageBox.Show(this, Resources.WantToClose, Resources.CloseApplicationTitle,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Aborts the current task and pumps messages until the state loses its importing/exporting
        /// flags or the time limit passes, then allows the close.
        /// </summary>
        private void CancelOperation(FormClosingEventArgs e)
        {

            DateTime timestamp = System.DateTime.Now;
            long start = timestamp.Ticks;

            ViewerTimerStop();
            BusinessEngine.Instance.AbortCurrentTask();

            Cursor = System.Windows.Forms.Cursors.WaitCursor;

            while (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionImporting) || MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionExporting))
            {
                Application.DoEvents();
                // 200000 ticks at 100 ns each is 20 ms, so the wait gives up after that even if
                // the flags are still set.
                if ((DateTime.Now.Ticks - start) > 200000)
                {
                    break;
                }
            }

            e.Cancel = false;
        }

        /// <summary>
        /// Saves the mode, window state, size and setup-panel width to the user settings. Any
        /// exception is swallowed.
        /// </summary>
        private void StoreProperties()
        {
            try
            {
                Properties.Settings.Default.AppMode = (int)MainProvider.StateMachineProperties.Mode;

                // In full-screen mode Normal is stored, so the next start does not restore a
                // full-screen window state.
                if (Properties.Settings.Default.FullScreen)
                {
                    Properties.Settings.Default.WindowState = FormWindowState.Normal;
                }
                else
                {
                    Properties.Settings.Default.WindowState = WindowState;
                }
                // Size is saved only in the Normal state, so a maximized close keeps the last
                // normal size.
                if (WindowState == FormWindowState.Normal)
                {
                    Properties.Settings.Default.WindowSize = Size;
                }

                // Inverse of the Load formula: 1200 - 4 - 871 gives back the 325-pixel panel
                // width.
                Properties.Settings.Default.SetupPanelWidth = ViewerSetupPanelSplitContainer.Width - ViewerSetupPanelSplitContainer.SplitterWidth - ViewerSetupPanelSplitContainer.SplitterDistance;
                Properties.Settings.Default.Save();
            }
            catch (Exception e)
            {
                string msg = e.Message;
            }
        }

        /// <summary>
        /// Shows each log error until the user answers No once. After that the dontShowAgain flag
        /// suppresses all further dialogs.
        /// </summary>
        void Log_ErrorOccurred(string logEntry)
        {
            if (dontShowAgain)
                return;

            GainFocus();

            if (DialogResult.No == IxroRo.MessageBox.Show(this, logEntry + "\nDo you want to continue seeing log errors.", "Log_ErrorOccurred", MessageBoxButtons.YesNo, MessageBoxIcon.None))
                dontShowAgain = true;
        }

        /// <summary>
        /// Any active tool except PaperFrame is ended before the colour picker starts in Update
        /// mode.
        /// </summary>
        void SetupPanel_ColorPicker(object sender, EventArgs e)
        {
            if (ActiveTool != CtxHelpers.Tool.PaperFrame) ToolEnd();
            MainViewer.ToolColorPicker.Mode = CtxNextImageViewerWrapper.Tools.ToolMode.Update;
            ToolBegin(CtxHelpers.Tool.ColorPicker);

        }

        private void SetupPanel_ColorPickerStop(object sender, EventArgs e)
        {
            ToolEnd(CtxHelpers.Tool.ColorPicker);
        }

        void SetupPanel_EnabledChanged(object sender, EventArgs e)
        {
            // Update image buttons on resize panels
            SetupPanel.Refresh();
        }

        void SetupPanel_AlignedToMeasureTool(object sender, EventArgs e)
        {
            ToolEnd(CtxHelpers.Tool.Measure);
        }

        private void Toolbar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            KeyboardSingleton.CloseKeyboard();
        }

        private void StopButton_MouseEnter(object sender, EventArgs e)
        {
            SetCursor(null);
        }

        private void StopButton_MouseLeave(object sender, EventArgs e)
        {
            SetCursor(MainProvider.StateMachineProperties);
        }

        /// <summary>
        /// Centres the mode buttons by giving HelpMenu a right margin of half the free space. For
        /// example, separators spanning 300 to 500 give 200; an Undo left edge of 900 and a Help
        /// right edge of 100 leave 600, so the margin is 300.
        /// </summary>
        private void SetModeButtonsPosition()
        {
            //Get the width of the buttons.
            Rectangle rect = this.RightModeSelectorToolStripSeparator.Bounds;
            int buttonsWidth = rect.Right - LeftModeSelectorToolStripSeparator.Bounds.Left;

            rect = this.UndoButton.Bounds;
            int spaceWidth = rect.Left - HelpMenu.Bounds.Right - buttonsWidth;

            HelpMenu.Margin = new System.Windows.Forms.Padding(HelpMenu.Margin.Left, HelpMenu.Margin.Top, spaceWidth / 2, HelpMenu.Margin.Bottom);
        }

        /// <summary>
        /// Below a Left of 13 the rectangle width would be zero or negative, so nothing is drawn.
        /// </summary>
        private void BottomLayoutPanel_Paint(object sender, PaintEventArgs e)
        {
            if (BottomToolbar.Left < 13)
                return;

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // The rounded frame fills the area left of the toolbar, with a 4-pixel inset and 10
            // pixels less than the full height.
            Rectangle rect = new Rectangle(4, 4, BottomToolbar.Left - 13, BottomLayoutPanel.Height - 10);
            GraphicsHelpers.DrawRoundRect(e.Graphics, rect, 0.4f, 9);
        }

        private void BottomToolbar_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = new Rectangle(1, 4, BottomToolbar.Width - 6, BottomToolbar.Height - 10);
            GraphicsHelpers.DrawRoundRect(e.Graphics, rect, 0.4f, 9);

            // The shade over the media-button area is drawn only when the scanner list is not
            // updating, software media buttons are required, and the mode is not Edit.
            if (BusinessEngine.Instance.ScanOperations.ScannerSettings.UpdatingScannerList || MediaButtonHandler.AreSoftwareMediaButtonsRequired == false)
                return;

            if (MainProvider.StateMachineProperties.Mode == TaskTab.Visible.Edit)
                return;

            Rectangle shadowRect = new Rectangle(0, 0, MediaButton.Bounds.Left + 5, BottomToolbar.Height);
            // Alpha 30 of 255 gives a faint white overlay.
            Color shadeColor = Color.FromArgb(30, System.Drawing.Color.WhiteSmoke);
            GraphicsHelper.FillRoundShadedRect(e.Graphics, shadowRect, 0, shadeColor, false);

        }

        /// <summary>
        /// The base call runs first. The split container is then placed one pixel left of the left
        /// toolbar's right edge, filling the middle row's remaining width.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            //Size the viewer and the toolbox panel without any flickering
            SetModeButtonsPosition();
            this.ViewerSetupPanelSplitContainer.Bounds = new Rectangle(new Point(this.LeftToolbarRoundPanel.Right - 1, 0),
                                                                new Size(this.MiddelRowPanel.Width - LeftToolbarRoundPanel.Width,
                                                                         this.MiddelRowPanel.Height));

            this.SetViewerSplitBarLocation();
            this.SetZoomToolbarMargins();
            this.Invalidate();
        }



        /// <summary>
        /// Ctrl plus the wheel zooms. A positive delta zooms in; zero or a negative delta zooms
        /// out. Each step runs only if that zoom direction is currently valid.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            //Zoom only if Ctrl is pressed while scrolling with mouse.
            if ((ModifierKeys & Keys.Control) != 0)
            {
                if (e.Delta > 0)
                {
                    if (ZoomInValid)
                    {
                        this.ZoomInButton_Click(null, null);
                    }
                }
                else
                {
                    if (ZoomOutValid)
                    {
                        this.ZoomOutButton_Click(null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Restores from the tray. The opacity value is clamped to 1.0 by WinForms, which undoes
        /// the transparency set by an iconized start.
        /// </summary>
        private void TrayNotifyIcon_DoubleClick(object sender, EventArgs e)
        {
            this.Opacity = 100.0;

            // Autoscan without progress is minimized and then shown, so it gets a taskbar presence
            // without opening the full window.
            if (TwainArgument != TwainArgumentType.Autoscan || SettingsWrapper.ShowTwainProgress)
            {
                if (WindowState == FormWindowState.Minimized) User32.RestoreWindow(Handle);
                Show();
            }
            else
            {
                User32.MinimizeWindow(Handle);
                HelperClassesWin.ShowWindow(Handle, (int)W32Com.SW.SW_SHOW);
            }

            Activate();

            // Restart LED/check dependencies/Scanner search
            bool searchForScanners = true;
            // A MouseEventArgs with no button pressed comes from a programmatic call made for a
            // command-line start, and the scanner search is skipped in that case.
            if (e != null)
            {
                MouseEventArgs eM = e as MouseEventArgs;
                if (eM.Button == MouseButtons.None)
                {
                    // Started with "true" command line
                    searchForScanners = false;
                }
            }

            // The start-up dialogs, dependency check, statistics and LED setup run only when
            // leaving the tray, not on every call.
            if (TrayNotifyIcon.Visible)
            {
                TrayNotifyIcon.Visible = false;
                ShowFirstStartupPreferencesDialogIfNeeded();
                ShowUpgradeStartupPreferencesDialogIfNeeded();

                if (searchForScanners)
                    RefreshScannerDialog.SearchScanner(this);

                ShowProductRegistrationDialogIfNeeded();

                DependencyCheck.Run(this);
                SetupUsageStatistics();
                InitializeLEDHandling();

                BusinessEngine.Instance.ScanOperations.ScannerInterface.LedOn = true;
            }
        }

        /// <summary>
        /// Builds the application's broadcast message and passes it straight to WndProc, so the
        /// menu exit takes the same path as a message from outside the process.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Message mess = new Message();
            mess.Msg = (int)Program.nextimageBroadcastMessage;
            mess.HWnd = this.Handle;
            mess.LParam = (IntPtr)6;
            mess.WParam = (IntPtr)0;
            WndProc(ref mess);
        }

        /// <summary>
        /// Launches the executable again with the window value and a one-touch switch. For example,
        /// WParam 42 with OneTouchScan gives "-ws:42 -scan". Any other mode leaves a bare trailing
        /// "-".
        /// </summary>
        private void RestartAndClose(Message m)
        {
            ApplicationModes mode = (ApplicationModes)m.LParam.ToInt32();
            string commandLine = "-ws:" + m.WParam.ToString() + " -";
            switch (mode)
            {
                case ApplicationModes.OneTouchEmail:
                    commandLine += "email";
                    break;
                case ApplicationModes.OneTouchScan:
                    commandLine += "scan";
                    break;
                case ApplicationModes.OneTouchPrint:
                    commandLine += "print";
                    break;
                case ApplicationModes.OneTouchStart:
                    commandLine += "start";
                    break;
            }
            Process.Start(Application.ExecutablePath, commandLine);
        }
    }
}
