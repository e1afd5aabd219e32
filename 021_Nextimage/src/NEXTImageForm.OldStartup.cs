/*
 * Startup wiring for the main form, run once the business engine is available. OnEngineReady fills
 * the scan-parameter exclusion list and attaches engine, state-machine and UI event handlers. It
 * then loads program, task and preference settings and initializes the viewer, panels, state
 * machine and history. Only after that does it open the first-run dialogs and start a TWAIN
 * autoscan, or restore the saved preset and open a file passed in. Viewer events are marshalled
 * onto the UI thread through Invoke, and InitializeViewer must run before any method here that
 * touches viewerWrapper.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Forms;
using IxroRo;
using Ctx.Errors;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Preset;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.ScanHistoryManagement.ScanEntry;
using IxnoRel.TaskEngine;
using IxnoRel.Tools;
using Galretia.SetupPanel;
using Galretia.SetupPanel.ActionPanel;
using Galretia.SetupPanel.Dialogs;
using TELSALIA.GUI.Viewer;
using TELSALIA.GUI.Viewer.ExtensionMethods;
using TELSALIA.Logic.IO;
using TELSALIA.Logic.IO.Cloud.UploadQueue;
using TELSALIA.Logic.IO.Email;
using TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.OS;
using TELSALIA.Logic.TaskWrapper;
using Nextimage.Helpers;
using Nextimage.Nextimage_Deprecated;
using Nextimage.Properties;
using Nextimage.Viewer;
using GalretiaScanOperations = IxnoRel.StateMachine.GalretiaScanOperations;

namespace Nextimage
{
    public partial class NEXTImageForm : Form
    {
        /// <summary>
        /// The order of steps matters: settings must be loaded before preferences and history are
        /// initialized, and presets before the preset menu is enabled. Dialogs and the first scan
        /// or file load come last, once the splash screen is gone.
        /// </summary>
        private void OnEngineReady()
        {
            GalretiaScanOperations scanOperations = BusinessEngine.Instance.ScanOperations;
            GalretiaFileOperations fileOperations = BusinessEngine.Instance.FileOperations;

            // A new list replaces any earlier one, so if this method runs again the parameters are
            // not added twice.
            scanParamsNotToUpdate = new List<PARAMETER_ID>();
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_LIGHT_SOURCE);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_EHA);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_FIXED_ROTATION);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_SOFTLOAD);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_ALE);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_ALIGNMENT_METHOD);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_STITCHINGAB);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_STITCHINGBC);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_STITCHINGCD);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_FULL_LENGTH_AUTOSIZE);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_EXPOSURES_PER_LINE);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_STITCHINGDE);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_STITCHINGEF);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_STITCHINGFG);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_STITCHINGGH);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_VERTICALADJUSTMENTFACTOR);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_LOADPOSITION);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_AUTOPAPERLOAD);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_AUTOLOADDELAY);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_EJECTMETHOD);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_HORIZONTALADJUSTMENTFACTOR);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_HIGHQUALITY);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_TOPOFFSET);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_LEFTOFFSET);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_OFFSETLOAD);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_MANUALLOAD);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_BOTTOMOFFSET);
            scanParamsNotToUpdate.Add(PARAMETER_ID.SCAN_FASTLOAD);

            // The handler is attached before the transition is queued, so a GUI-mode notification
            // raised by that transition is not missed.
            BusinessEngine.Instance.Events.NotifySetGuiMode += SetHistoryMode;
            // The initial transition follows the stored mode: file mode queues ToFile, and every
            // other mode queues ToScan.
            BusinessEngine.Instance.StateMachine.QueueEvent(MainProvider.StateMachineProperties.IsFileMode ? StateMachine.EventIdType.ToFile : StateMachine.EventIdType.ToScan);

            // The lambda reads MainProvider.StateMachineProperties when the event fires, so the
            // action buttons reflect the current state at that moment rather than the state at
            // startup.
            scanOperations.DestinationSettings.FileDestination.ParamChanged += (_, __) => SetActionButtonsVisible(MainProvider.StateMachineProperties);

            InitializeZoomButtons();

            SubscribeToClickEvents();
            SubscribeToMouseMovements();

            if (AppMode.TouchMode)
            {
                cloudQueueButton.BackgroundImage = Resources.close1;
            }

            InitializeViewer();

            SetupPanel.ActionPanelHandler = ActionPanelHandler;
            SetupPanel.EngineInitialized(BusinessEngine.Instance);
            // The callback is registered before the settings are loaded. Any later request for the
            // settings path then resolves from the current mode and the TWAIN flag.
            BusinessEngine.Instance.ScanOperations.ScannerSettings.AskCurrentSettingsPath += () => TaskSettings.GetPath(MainProvider.StateMachineProperties.Mode, Twain.Enabled);
            // Program settings are loaded before the task settings and before
            // InitializePreferences reads PreferenceSettings.
            BusinessEngine.Instance.Settings.LoadProgramSettings(false, LogicPaths.ProgramSettingsFile);
            TaskSettings.Load(MainProvider.StateMachineProperties.Mode, Twain.Enabled);

            InitializePreferences(BusinessEngine.Instance.GeneralOperations.PreferenceSettings);

            // The update check runs only for a non-demo scanner with automatic updates switched
            // on. The XML file is built first, and then the updater is asked to check.
            if (!scanOperations.ScannerPropertyInterface.IsDemoScanner &&
                BusinessEngine.Instance.GeneralOperations.PreferenceSettings.AutoSoftwareUpdate.Value)
            {
                SoftwareUpdater.BuildXmlFile();
                MainHelper.RunScannerSoftwareUpdater(MainHelper.SSUActions.Check);
            }

            // Under TWAIN the destination is forced to Memory, which overrides whatever
            // destination the loaded settings held.
            if (Twain.Enabled)
            {
                scanOperations.DestinationSettings.Destination = DestinationType.Memory;
            }

            ActionPanelHandler.InitializeEngine(BusinessEngine.Instance);

            // Only the embedded edition monitors idle time, and a sleep timeout ends in
            // PowerManagement_SleepTimeout. The shortcut display string is set to a single space.
            if (SystemOptions.IsEmbeddedEdition)
            {
                PowerManagement.SleepTimeout += PowerManagement_SleepTimeout;
                PowerManagement.StartMonitoringIdle();
                MaximizeImageToolStripMenuItem.ShortcutKeyDisplayString = " ";
            }

            // The scanner search dialog opens only when no physical scanner was found, a wide
            // system is present, and the app is neither starting iconized nor in the tray. The
            // splash screen is stopped first so the dialog is not hidden behind it.
            if (!scanOperations.ScannerSettings.PhysicalScannerFound &&
                HasWideSystem &&
                !startIconized &&
                !TrayNotifyIcon.Visible)
            {
                SplashScreen.Stop();
                RefreshScannerDialog.SearchScanner(this, false);
            }

            // The scanner family is recorded before history handling and menu items are
            // initialized.
            ProductInformation.ScannerFamily = BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.Family;
            InitializeHistoryHandling(BusinessEngine.Instance.GeneralOperations.PreferenceSettings);

            if (!SystemOptions.IsEmbeddedEdition)
            {
                LogoPictureBox.Image = Resources.Logo;
            }

            InitializeMenuItems();
            // Touch mode is checked after the menu items are built, because disabling it
            // re-applies the view mode.
            DisableTouchModeIfNotAllowed();
            UpdateCloudButtonImage();
            SetModeNoHistory(MainProvider.StateMachineProperties.Mode, true);

            // The upload worker starts before the sharing panel is initialized.
            UploadWorker.Instance.Start();
            PathCounterTag.Batch = MainProvider.BatchEnabled;

            SetupPanel.InitializeControls();
            freePanel.Initialize();
            sharePanel.Initialize();
            InitializeStateMachine();

            // The history field is set before engine events are subscribed. ClearHistory then runs
            // so that the session starts with an empty undo and redo history.
            history = HistoryActionManager.Instance;
            SubscribeToEngineEvents();
            history.ClearHistory();

            // The preset menu is filled before the toolbar and the menu itself are enabled, so no
            // user input reaches them before presets are loaded.
            UpdatePresetDropDownMenu();

            MainToolbar.Enabled = true;
            PresetDropDownMenu.Enabled = true;

            MainProvider.StateMachineProperties.Mode = MainProvider.StateMachineProperties.Mode; //update the modes
            ActionPanelHandler.BatchMode.IsVisible = false; //make sure the button is updated after it is set visible, by setting it first to invisible
            // The batch button is shown only when batch mode is allowed, and its value mirrors
            // MainProvider.BatchEnabled.
            ActionPanelHandler.BatchMode.IsVisible = IsBatchAllowed;
            ActionPanelHandler.BatchMode.Value = MainProvider.BatchEnabled;
            ActionPanelHandler.BookMode.IsVisible = false; //make sure the button is updated after it is set visible, by setting it first to invisible
            // The book-mode button appears only when the scanner supports book scanning, and its
            // value comes from the BookMode preference.
            ActionPanelHandler.BookMode.IsVisible = BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.BookScanningSupported;
            ActionPanelHandler.BookMode.Value = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.BookMode.Value;

            // File mode starts the viewer in FileMode; every other mode starts it in Initial.
            UpdateViewerState(MainProvider.StateMachineProperties.IsFileMode ? GuiStateType.FileMode : GuiStateType.Initial);

            // The splash screen is stopped before any first-run dialog can appear.
            SplashScreen.Stop();

            // First-run dialogs, the dependency check and the activation wizard run only when the
            // window is shown and the engine instance is ready. Usage statistics are also skipped
            // under TWAIN.
            if (!startIconized && BusinessEngine.IsInstanceReady)
            {
                ShowFirstStartupPreferencesDialogIfNeeded();
                ShowProductRegistrationDialogIfNeeded();
                DependencyCheck.Run(this);
                EmbeddedScannerActivationWizard();

                if (!Twain.Enabled)
                {
                    SetupUsageStatistics();
                }
            }

            Refresh();

            // The TWAIN autoscan branch selects a fixed preset name and starts scanning at once,
            // skipping the one-touch action and any file open. The action panel GUI is initialized
            // in both branches.
            if (scanOperations != null)
            {
                if (Twain.Argument == TwainArgumentType.Autoscan)
                {
                    scanOperations.Presets.CurrentPreset = "TwainAutoScanPreset";
                    PresetDropDownMenu.Text = "TwainAutoScanPreset";
                    StartScan();
                }
                else
                {
                    // The saved preset is restored only if it still appears in PresetsAll. A name
                    // that is no longer present leaves the current preset unchanged.
                    if (BusinessEngine.IsInstanceReady &&
                        scanOperations.Presets.PresetsAll.Contains(BusinessEngine.Instance.GeneralOperations.CustomSettings.CurrentPreset.Value))
                    {
                        scanOperations.Presets.CurrentPreset = BusinessEngine.Instance.GeneralOperations.CustomSettings.CurrentPreset.Value;
                    }

                    StartOneTouchAction();

                    // A file passed in through openWithFile is loaded after the one-touch action
                    // has started.
                    if (!string.IsNullOrEmpty(openWithFile))
                    {
                        LoadFile(openWithFile);
                    }
                }

                actionPanel.InitializeGui(scanOperations.ScannerPropertyInterface);
            }
        }

        /// <summary>
        /// Creates the viewer wrapper and the measure-label handler and subscribes to the viewer
        /// events. Each event is re-dispatched through Control.Invoke, which runs the handler on
        /// the UI thread and blocks the raising thread until it returns.
        /// </summary>
        private void InitializeViewer()
        {
            ViewerHost.VisibleChanged += ViewerHost_VisibleChanged;
            viewerWrapper = new ViewerWrapper(Viewer);
            measureLabelHandler = new MeasureLabelHandler(viewerWrapper, MeasureToolLabel, MeasureToolLabel2);

            viewerWrapper.UpdateTick += (sender, e) => Invoke((Action) (() => ViewerWrapper_UpdateTick(sender, e)));
            viewerWrapper.ZoomChanged += (sender, zoom) => Invoke((Action) (() => ViewerWrapper_ZoomChanged(sender, zoom)));
            viewerWrapper.MeasureLineShown += (sender, e) => Invoke((Action) (() => ViewerWrapper_MeasureLineShown(sender, e)));
            viewerWrapper.MeasureLineHidden += (sender, e) => Invoke((Action) (() => ViewerWrapper_MeasureLineHidden(sender, e)));
            viewerWrapper.MeasureLineUpdate += (sender, e) => Invoke((Action) (() => ViewerWrapper_MeasureLineUpdate(sender, e)));
            viewerWrapper.ColorPickerDone += (sender, result) => Invoke((Action) (() => ViewerWrapper_ColorPickerDone(sender, result)));
            viewerWrapper.ZoomSelectionDone += (sender, e) => Invoke((Action) (() => ViewerWrapper_ZoomSelectionDone(sender, e)));
            viewerWrapper.DragEnter += (sender, e) => Invoke((Action) (() => MainForm_DragEnter(sender, e)));
            viewerWrapper.DragDrop += (sender, e) => Invoke((Action) (() => MainForm_DragDrop(sender, e)));
        }

        /// <summary>
        /// This forwards to the wrapper, so it needs InitializeViewer to have run first; before
        /// that viewerWrapper is null and the call throws.
        /// </summary>
        private void UpdateViewerState(GuiStateType guiState)
        {
            viewerWrapper.UpdateState(guiState);
        }

        /// <summary>
        /// Unchecks the zoom-area toggle once a selection finishes, so the tool does not stay
        /// armed.
        /// </summary>
        private void ViewerWrapper_ZoomSelectionDone(object sender, EventArgs e)
        {
            ZoomAreaButton.Checked = false;
        }

        /// <summary>
        /// Each update of the measure line sends the current angle in degrees to the setup panel
        /// and refreshes both measure labels.
        /// </summary>
        private void ViewerWrapper_MeasureLineUpdate(object sender, EventArgs e)
        {
            SetupPanel.MeasureToolSet(true, viewerWrapper.GetMeasurements().AngleInDegrees);
            measureLabelHandler.Update();
        }

        /// <summary>
        /// Hiding the measure line hides the labels and resets the setup panel's measure tool to
        /// off with an angle of 0.
        /// </summary>
        private void ViewerWrapper_MeasureLineHidden(object sender, EventArgs e)
        {
            measureLabelHandler.Visible = false;
            SetupPanel.MeasureToolSet(false, 0);
        }

        private void ViewerWrapper_MeasureLineShown(object sender, EventArgs e)
        {
            measureLabelHandler.Visible = true;
        }

        /// <summary>
        /// Forwards the picked colour to the active image-adjust view model. The selection is
        /// converted to a Rectangle, and zoom, rotation and mirror are passed on so the view model
        /// can map it to the image.
        /// </summary>
        private void ViewerWrapper_ColorPickerDone(object sender, ColorPickerResult result)
        {
            SetupPanel.CurrentImageAdjustControl.ViewModel.ColorPickerDone(result.Color, result.Selection.ToRectangle(), result.Zoom, result.RotationInDegrees, result.Mirror);
        }

        /// <summary>
        /// The zoom factor is shown as a rounded percentage. For example, 1.25 becomes "125"
        /// followed by Resources.Percent, and 0.125 gives 12.5, which Math.Round rounds to even as
        /// 12. The zoom buttons are then re-enabled for the current state.
        /// </summary>
        private void ViewerWrapper_ZoomChanged(object sender, float zoom)
        {
            ZoomText.Text = $"{Math.Round(100 * zoom)} {Resources.Percent}";
            EnableZoomButtons(MainProvider.StateMachineProperties, false);
        }

        /// <summary>
        /// Only while a file is being imported into the viewer (both the File and ViewerImport
        /// flags set) does each tick show the engine's TaskProgress on the file-load label.
        /// </summary>
        private void ViewerWrapper_UpdateTick(object sender, EventArgs e)
        {
            if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File) &&
                MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ViewerImport))
            {
                FileLoadLabel.Text = string.Format(Resources.FileLoadLabel, BusinessEngine.Instance.TaskProgress);
            }
        }

        /// <summary>
        /// In the file-import state the progress label is shown or hidden with auto-update and
        /// reset to 0. Auto-update on the wrapper is set in every state.
        /// </summary>
        private void EnableViewerAutoUpdate(bool enable)
        {
            if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File) &&
                MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ViewerImport))
            {
                FileLoadLabel.Visible = enable;
                FileLoadLabel.Text = string.Format(Resources.FileLoadLabel, 0);
            }

            viewerWrapper.AutoUpdate = enable;
        }

        /// <summary>
        /// When the viewer host becomes visible and the border panel's display area no longer
        /// matches the host size, the layout is redone, for example after a resize while the host
        /// was hidden.
        /// </summary>
        private void ViewerHost_VisibleChanged(object sender, EventArgs e)
        {
            if (ViewerHost.Visible)
            {
                if (ViewerBorderPanel.DisplayRectangle.Width != ViewerHost.Width || ViewerBorderPanel.DisplayRectangle.Height != ViewerHost.Height )
                {
                    ViewerBorderPanel.PerformLayout();
                }
            }
        }

        #region Initializing Functions

        /// <summary>
        /// Enter and leave share one handler, which reads MouseOver to pick the image.
        /// </summary>
        private void SubscribeToMouseMovements()
        {
            CloseButton.MouseEnter += CloseButton_MouseOver;
            CloseButton.MouseLeave += CloseButton_MouseOver;
        }

        private void CloseButton_MouseOver(object sender, EventArgs e)
        {
            CloseButton.Image = CloseButton.MouseOver ? Resources.close1 : Resources.close1;
        }

        /// <summary>
        /// When touch mode is on but touch-edition features are not allowed, touch mode is switched
        /// off both at runtime and in the saved settings. The view mode is then re-applied.
        /// </summary>
        private void DisableTouchModeIfNotAllowed()
        {
            if (AppMode.TouchMode && !MainHelper.AllowTouchEditionFeatures)
            {
                AppMode.TouchMode = false;
                Settings.Default.TouchMode = false;
                Settings.Default.Save();

                SetViewMode();
            }
        }

        /// <summary>
        /// Lets the system sleep, powers down the scanner, sets the process exit code and closes
        /// the form.
        /// </summary>
        private void PowerManagement_SleepTimeout(object sender, EventArgs e)
        {
            SystemOptions.AllowSleep = true;
            PowerManagement.PowerDownScanner();

            Environment.ExitCode = 4;
            CloseForm(true);
        }

        /// <summary>
        /// Each handler is added with +=, so calling this method a second time would run every
        /// handler twice. The main and left toolbars share Toolbar_ItemClicked.
        /// </summary>
        private void SubscribeToClickEvents()
        {
            ZoomAllButton.Click += ZoomAllButtonClick;
            ZoomAreaButton.CheckedChanged += ZoomAreaButtonCheckedChanged;
            ZoomInButton.Click += ZoomInButtonClick;
            ZoomOutButton.Click += ZoomOutButtonClick;
            Zoom100PercentButton.Click += Zoom100PercentButtonClick;
            ZoomCropButton.CheckedChanged += ZoomCropButtonCheckedChanged;
            ZoomMeasureButton.CheckedChanged += ZoomMeasureButtonCheckedChanged;
            MaximizeImageToolStripMenuItem.Click += MaximizeImageToolStripMenuItem_Click;
            FullScreenToolStripMenuItem.Click += FullScreenToolStripMenuItem_Click;
            PrinterSetupToolStripMenuItem.Click += PrinterSetupToolStripMenuItem_Click;
            oneTouchSetupToolStripMenuItem.Click += OneTouchSetupToolStripMenuItem_Click;
            OptionsToolStripMenuItem.Click += OptionsToolStripMenuItem_Click;
            ProductImprovementProgramToolStripMenuItem.Click += ProductImprovementProgramToolStripMenuItem_Click;
            NEXTImageHelpToolStripMenuItem.Click += NEXTImageHelpToolStripMenuItem_Click;
            ReleaseNotesToolStripMenuItem.Click += ReleaseNotesToolStripMenuItem_Click;
            RegistrationToolStripMenuItem.Click += RegistrationToolStripMenuItem_Click;
            AboutNEXTImageToolStripMenuItem.Click += AboutNEXTImageToolStripMenuItem_Click;
            EnableContinuousScanningMenuItem.Click += EnableContinuousScanningMenuItem_Click;
            Use2ndPassMenuItem.Click += Use2ndPassMenuItem_Click;
            LiveAutoWidthMenuItem.Click += LiveAutoWidthMenuItem_Click;
            RedoButton.Click += RedoButton_Click;
            ScanModeButton.Click += ScanModeButton_Click;
            CopyModeButton.Click += CopyModeButton_Click;
            FileModeButton.Click += FileModeButton_Click;
            ShareModeButton.Click += ShareModeButton_Click;
            UndoButton.Click += UndoButton_Click;
            ButtonHelp.Click += ButtonHelp_Click;
            historyButton.Click += HistoryButton_Click;
            cloudQueueButton.Click += cloudQueueButtonClick;
            messageButton.Click += MessageButtonClick;
            CloseButton.Click += CloseButton_Click;
            CalibrateScannerToolStripMenuItem.Click += CalibrateScannerToolStripMenuItem_Click;
            WideSystemToolStripMenuItem.Click += WideSystemToolStripMenuItem_Click;
            OpenMenuItem.Click += OpenMenuItem_Click;
            ExitMenuItem.Click += ExitMenuItem_Click;
            TouchModeToolStripMenuItem.Click += TouchModeToolStripMenuItem_Click;
            ViewerBorderPanel.SizeChanged += VerticalSplitContainer_Panel1_SizeChanged;
            ViewerSetupPanelSplitContainer.SplitterMoved += VerticalSplitContainer_SplitterMoved;
            ViewerSplitBar.SplitterMoving += ViewerSplitBar_SplitterMoving;
            ViewerSplitBar.SplitterMoved += ViewerSplitBar_SplitterMoved;
            ViewerSplitBar.SplitterExpanded += ViewerSplitBar_SplitterExpanded;
            ViewerSplitBar.SplitterCollapsed += ViewerSplitBar_SplitterCollapsed;
            MainToolbar.ItemClicked += Toolbar_ItemClicked;
            LeftToolbar.ItemClicked += Toolbar_ItemClicked;
            DateTimeToolStripMenuItem.Click += DateTimeToolStripMenuItem_Click;
            NetworkSetupToolStripMenuItem.Click += NetworkSetupToolStripMenuItem_Click;
            SleepTimerSetupMenuItem.Click += SleepTimerSetupMenuItem_Click;
            ServiceToolStripMenuItem.Click += ServiceToolStripMenuItem_Click;
            ExportServiceFilesToolStripMenuItem.Click += ExportServiceFilesToolStripMenuItem_Click;
            SoftwareUpdateToolStripMenuItem.Click += SoftwareUpdateToolStripMenuItem_Click;
            SelectLanguageStripMenuItem.Click += SelectLanguageStripMenuItem_Click;
            EmailSetupToolStripMenuItem.Click += EmailSetupToolStripMenuItem_Click;
        }
        #endregion

    }
}
