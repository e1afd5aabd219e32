/*
 * Finishes the main window's start-up once the scan engine is ready. OnEngineReady is the central
 * sequence: it records which scan parameters to exclude from updates, moves the state machine into
 * file or scan mode, loads settings, and wires viewer, menu and engine events. It then sets up the
 * history, preset and action-panel state, shows first-run dialogs, starts the remote interface,
 * and runs an automatic scan, one-touch action or file load. The helper methods attach handlers
 * and relay viewer callbacks onto the form's thread, so OnEngineReady has to run once, after the
 * form and its controls exist.
 */
using IxroRo;
using TELSALIA.GUI.Viewer;
using TELSALIA.Logic.IO;
using TELSALIA.Logic.OS;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Preset;
using IxnoRel.StateMachine;
using Galretia.SetupPanel.ActionPanel;
using Nextimage.Helpers;
using Nextimage.Remote;
using Nextimage.Viewer;

namespace Nextimage
{
    public partial class NextimageForm : Form
    {
        private void OnEngineReady()
        {
            ProductInformation.Update(ScanOperations.ScannerPropertyInterface);
            // The list is replaced on each call, so these parameter IDs never pile up as
            // duplicates; the loop below copies the 30 listed IDs into it one by one.
            scanParamsNotToUpdate = new List<PARAMETER_ID>();
            foreach (PARAMETER_ID item in new PARAMETER_ID[30]
            {
            PARAMETER_ID.SCAN_LIGHT_SOURCE,
            PARAMETER_ID.SCAN_EHA,
            PARAMETER_ID.SCAN_FIXED_ROTATION,
            PARAMETER_ID.SCAN_SOFTLOAD,
            PARAMETER_ID.SCAN_ALE,
            PARAMETER_ID.SCAN_ALIGNMENT_METHOD,
            PARAMETER_ID.SCAN_STITCHINGAB,
            PARAMETER_ID.SCAN_STITCHINGBC,
            PARAMETER_ID.SCAN_STITCHINGCD,
            PARAMETER_ID.SCAN_FULL_LENGTH_AUTOSIZE,
            PARAMETER_ID.SCAN_EXPOSURES_PER_LINE,
            PARAMETER_ID.SCAN_STITCHINGDE,
            PARAMETER_ID.SCAN_STITCHINGEF,
            PARAMETER_ID.SCAN_STITCHINGFG,
            PARAMETER_ID.SCAN_STITCHINGGH,
            PARAMETER_ID.SCAN_VERTICALADJUSTMENTFACTOR,
            PARAMETER_ID.SCAN_LOADPOSITION,
            PARAMETER_ID.SCAN_AUTOPAPERLOAD,
            PARAMETER_ID.SCAN_AUTOLOADDELAY,
            PARAMETER_ID.SCAN_EJECTMETHOD,
            PARAMETER_ID.SCAN_OPTION_SETTINGS_IN_PRESET,
            PARAMETER_ID.SCAN_HORIZONTALADJUSTMENTFACTOR,
            PARAMETER_ID.SCAN_HIGHQUALITY,
            PARAMETER_ID.SCAN_TOPOFFSET,
            PARAMETER_ID.SCAN_LEFTOFFSET,
            PARAMETER_ID.SCAN_OFFSETLOAD,
            PARAMETER_ID.SCAN_MANUALLOAD,
            PARAMETER_ID.SCAN_BOTTOMOFFSET,
            PARAMETER_ID.SCAN_FASTLOAD,
            PARAMETER_ID.SCAN_SCANSPEEDLIMITUSB
            })
            {
                scanParamsNotToUpdate.Add(item);
            }
            // The GUI-mode handler is attached before the first state machine event is queued, so
            // a mode notification raised by that transition can already reach SetHistoryMode.
            BusinessEngine.Instance.Events.NotifySetGuiMode += new EventHandler<IxnoRel.StateMachine.ScanHistoryManagement.ScanEntry.ScanModeEnum>(SetHistoryMode);
            // Picks the starting transition from the stored mode: file mode queues ToFile,
            // anything else queues ToScan.
            BusinessEngine.Instance.StateMachine.QueueEvent(MainProvider.StateMachineProperties.IsFileMode ? StateMachine.EventIdType.ToFile : StateMachine.EventIdType.ToScan);
            // Any change to the file destination re-evaluates which action buttons are visible for
            // the current state.
            ScanOperations.DestinationSettings.FileDestination.ParamChanged += delegate
            {
                SetActionButtonsVisible(MainProvider.StateMachineProperties);
            };
            InitializeContinuousScanningSleepEntries();
            InitializeZoomButtons();
            SubscribeToClickEvents();
            SubscribeToMouseMovements();
            InitializeViewer();
            SetupPanel.ActionPanelHandler = ActionPanelHandler;
            SetupPanel.EngineInitialized(BusinessEngine.Instance);
            // This callback is registered before the settings load below, so the settings path can
            // already be resolved from the current mode and whether TWAIN is enabled.
            ScanOperations.ScannerSettings.AskCurrentSettingsPath += () => TaskSettings.GetPath(MainProvider.StateMachineProperties.Mode, Twain.Enabled);
            // Program-wide settings load first, then the task settings for the current mode and
            // TWAIN state, and only then are preferences applied from them.
            BusinessEngine.Instance.Settings.LoadProgramSettings(notify: true, LogicPaths.ProgramSettingsFile);
            TaskSettings.Load(MainProvider.StateMachineProperties.Mode, Twain.Enabled);
            InitializePreferences(BusinessEngine.Instance.GeneralOperations.PreferenceSettings);
            // The update check runs only for a real scanner and only when the AutoSoftwareUpdate
            // preference is on; the XML file is built before the updater is started with the Check
            // action.
            if (!ScanOperations.ScannerPropertyInterface.IsDemoScanner && BusinessEngine.Instance.GeneralOperations.PreferenceSettings.AutoSoftwareUpdate.Value)
            {
                SoftwareUpdater.BuildXmlFile();
                MainHelper.RunScannerSoftwareUpdater(MainHelper.SSUActions.Check);
            }
            // Under TWAIN the destination is forced to Twain, whatever was loaded from settings.
            if (Twain.Enabled)
            {
                ScanOperations.DestinationSettings.Destination = IxnoRel.Settings.Group.DestinationType.Twain;
            }
            ActionPanelHandler.InitializeEngine(BusinessEngine.Instance);
            // In the embedded edition idle monitoring starts and the sleep-timeout handler is
            // attached, and the maximize item's shortcut text is set to a single space.
            if (SystemOptions.IsEmbeddedEdition)
            {
                PowerManagement.SleepTimeout += PowerManagement_SleepTimeout;
                PowerManagement.StartMonitoringIdle();
                MaximizeImageToolStripMenuItem.ShortcutKeyDisplayString = " ";
            }
            // When no physical scanner was found on a wide system and the window starts visible
            // rather than iconized or in the tray, the splash is stopped before the scanner search
            // dialog opens; on this path SplashScreen.Stop is called again further down.
            if (!ScanOperations.ScannerSettings.PhysicalScannerFound && HasWideSystem && !StartIconized && !TrayNotifyIcon.Visible)
            {
                SplashScreen.Stop();
                Galretia.SetupPanel.Dialogs.RefreshScannerDialog.SearchScanner(this, false);
            }
            InitializeHistoryHandling(BusinessEngine.Instance.GeneralOperations.PreferenceSettings);
            if (!SystemOptions.IsEmbeddedEdition)
            {
                LogoPictureBox.Image = Nextimage.Properties.Resources.Logo;
            }
            InitializeMenuItems();
            DisableTouchModeIfNotAllowed();
            // Applies the stored mode without recording a history entry.
            SetModeNoHistory(MainProvider.StateMachineProperties.Mode, true);
            TELSALIA.Logic.IO.FileSystem.PathCounterTag.Batch = MainProvider.BatchEnabled;
            SetupPanel.ScanOperations = ScanOperations;
            SetupPanel.InitializeControls();
            freePanel.Initialize();
            InitializeStateMachine();
            // The shared history manager is taken, engine events are subscribed, and only then is
            // the history cleared.
            history = HistoryActionManager.Instance;
            SubscribeToEngineEvents();
            history.ClearHistory();
            UpdatePresetDropDownMenu();
            MainToolbar.Enabled = true;
            PresetDropDownMenu.Enabled = true;
            // Assigning Mode to itself runs the property setter again with the current value, now
            // that the state machine and panels have been set up.
            MainProvider.StateMachineProperties.Mode = MainProvider.StateMachineProperties.Mode;
            ActionPanelHandler.BatchMode.IsVisible = false;
            ActionPanelHandler.BatchMode.IsVisible = IsBatchAllowed;
            ActionPanelHandler.BatchMode.Value = MainProvider.BatchEnabled;
            ActionPanelHandler.BookMode.IsVisible = false;
            ActionPanelHandler.BookMode.IsVisible = ScanOperations.ScannerPropertyInterface.BookScanningSupported;
            ActionPanelHandler.BookMode.Value = GeneralOperations.PreferenceSettings.BookMode.Value;
            // Viewer state follows the mode: File in file mode, Scan otherwise; this needs
            // viewerWrapper, which InitializeViewer created earlier in this method.
            UpdateViewerState(MainProvider.StateMachineProperties.IsFileMode ? GuiStateType.File : GuiStateType.Scan);
            SplashScreen.Stop();
            // First-start preferences, registration and dependency dialogs appear only when the
            // window is not starting iconized and the engine instance is ready; usage statistics
            // are also skipped under TWAIN.
            if (!StartIconized && BusinessEngine.IsInstanceReady)
            {
                ShowFirstStartupPreferencesDialogIfNeeded();
                ShowProductRegistrationDialogIfNeeded(true, true);
                DependencyCheck.Run(this);
                if (!Twain.Enabled)
                {
                    SetupUsageStatistics();
                }
            }
            // The remote interface gets the engine, both operation objects, the action-panel view
            // model, the set handler and this form as owner.
            Remote.Start(new Nextimage.Remote.Remote.Options
            {
                BusinessEngine = BusinessEngine.Instance,
                GeneralOperations = BusinessEngine.Instance.GeneralOperations,
                ScanOperations = ScanOperations,
                ActionPanelViewModel = ActionPanelHandler.ActionPanelViewModel,
                SetHandler = BusinessEngine.Instance.SetHandler,
                Owner = this
            });
            Refresh();
            if (ScanOperations != null)
            {
                // A TWAIN Autoscan start selects the auto-scan preset, shows its name in the
                // preset menu and starts scanning at once.
                if (Twain.Argument == TwainArgumentType.Autoscan)
                {
                    ScanOperations.Presets.CurrentPreset = GalretiaPresets.AutoScanPresetName;
                    PresetDropDownMenu.Text = GalretiaPresets.AutoScanPresetName;
                    StartScan();
                }
                else
                {
                    // The stored preset is restored only if it is still among all presets;
                    // otherwise the current preset is left unchanged.
                    if (BusinessEngine.IsInstanceReady && ScanOperations.Presets.PresetsAll.Contains(BusinessEngine.Instance.GeneralOperations.CustomSettings.CurrentPreset.Value))
                    {
                        ScanOperations.Presets.CurrentPreset = BusinessEngine.Instance.GeneralOperations.CustomSettings.CurrentPreset.Value;
                    }
                    StartOneTouchAction();
                    // A file passed in openWithFile is loaded after the one-touch action; an empty
                    // or null name loads nothing.
                    if (!string.IsNullOrEmpty(openWithFile))
                    {
                        LoadFile(openWithFile);
                    }
                }
                // The action panel is set up from the scanner properties on both branches.
                actionPanel.InitializeGui(ScanOperations.ScannerPropertyInterface);
            }
        }

        /// <summary>
        /// Binds the sleep combo box to continuousScanningSleepEntries, showing each entry's Text
        /// and using its Value; DataSource is set last, after the member names are in place, and
        /// the combo box shares the form's BindingContext.
        /// </summary>
        private void InitializeContinuousScanningSleepEntries()
        {
            ContinuousScanningSleepMenuItem.ComboBox.BindingContext = base.BindingContext;
            ContinuousScanningSleepMenuItem.ComboBox.DisplayMember = "Text";
            ContinuousScanningSleepMenuItem.ComboBox.ValueMember = "Value";
            ContinuousScanningSleepMenuItem.ComboBox.DataSource = continuousScanningSleepEntries;
        }

        /// <summary>
        /// Creates viewerWrapper and the measure-label helper and attaches the viewer handlers.
        /// Each handler goes through Invoke, so it runs synchronously on the form's UI thread
        /// whichever thread raised the viewer event. Calling this twice would create a second
        /// wrapper and attach every handler again.
        /// </summary>
        private void InitializeViewer()
        {
            ViewerHost.VisibleChanged += ViewerHost_VisibleChanged;
            viewerWrapper = new ViewerWrapper(Viewer);
            measureLabelHandler = new MeasureLabelHandler(viewerWrapper, MeasureToolLabel, MeasureToolLabel2);
            viewerWrapper.ZoomChanged += ((object sender, float zoom) => Invoke(new Action(delegate
            {
                ViewerWrapper_ZoomChanged(sender, zoom);
            })));
            viewerWrapper.MeasureLineShown += ((object sender, EventArgs e) => Invoke(new Action(delegate
            {
                ViewerWrapper_MeasureLineShown(sender, e);
            })));
            viewerWrapper.MeasureLineHidden += ((object sender, EventArgs e) => Invoke(new Action(delegate
            {
                ViewerWrapper_MeasureLineHidden(sender, e);
            })));
            viewerWrapper.MeasureLineUpdate += ((object sender, EventArgs e) => Invoke(new Action(delegate
            {
                ViewerWrapper_MeasureLineUpdate(sender, e);
            })));
            viewerWrapper.ColorPickerDone += ((object sender, ColorPickerResult result) => Invoke(new Action(delegate
            {
                ViewerWrapper_ColorPickerDone(sender, result);
            })));
            viewerWrapper.ZoomSelectionDone += ((object sender, EventArgs e) => Invoke(new Action(delegate
            {
                ViewerWrapper_ZoomSelectionDone(sender, e);
            })));
            // The drag events carry WPF System.Windows.DragEventArgs and are passed unchanged to
            // the form's drag handlers.
            viewerWrapper.DragEnter += ((object sender, System.Windows.DragEventArgs e) => Invoke(new Action(delegate
            {
                MainForm_DragEnter(sender, e);
            })));
            viewerWrapper.DragDrop += ((object sender, System.Windows.DragEventArgs e) => Invoke(new Action(delegate
            {
                MainForm_DragDrop(sender, e);
            })));
        }

        /// <summary>
        /// Unlike EnableViewerAutoUpdate, this does not check viewerWrapper for null, so it needs
        /// InitializeViewer to have run first.
        /// </summary>
        private void UpdateViewerState(GuiStateType guiState)
        {
            viewerWrapper.UpdateState(guiState);
        }

        private void ViewerWrapper_ZoomSelectionDone(object sender, EventArgs e)
        {
            ZoomAreaButton.Checked = false;
        }

        /// <summary>
        /// On each update the current angle in degrees is passed to the setup panel with the tool
        /// on, and the measure labels are refreshed.
        /// </summary>
        private void ViewerWrapper_MeasureLineUpdate(object sender, EventArgs e)
        {
            SetupPanel.MeasureToolSet(on: true, viewerWrapper.GetMeasurements().AngleInDegrees);
            measureLabelHandler.Update();
        }

        /// <summary>
        /// Hiding the line hides the labels and switches the setup panel's measure tool off with an
        /// angle of 0.0.
        /// </summary>
        private void ViewerWrapper_MeasureLineHidden(object sender, EventArgs e)
        {
            measureLabelHandler.Visible = false;
            SetupPanel.MeasureToolSet(on: false, 0.0);
        }

        private void ViewerWrapper_MeasureLineShown(object sender, EventArgs e)
        {
            measureLabelHandler.Visible = true;
        }

        /// <summary>
        /// Passes the picked color, the selection as a rectangle, and the viewer's zoom, rotation
        /// in degrees and mirror state to the view model of the image-adjust control that is
        /// current.
        /// </summary>
        private void ViewerWrapper_ColorPickerDone(object sender, ColorPickerResult result)
        {
            var selection = result.Selection;
            var imageAdjust = SetupPanel.CurrentImageAdjustControl;
            var color = result.Color;
            var rectangle = selection.ToRectangle();
            var viewModel = imageAdjust.ViewModel;
            viewModel.ColorPickerDone(color, rectangle, result.Zoom, result.RotationInDegrees, result.Mirror);
        }

        private void ViewerWrapper_ZoomChanged(object sender, float zoom)
        {
            // The zoom factor becomes a rounded percentage: 1.25 gives 125 and 0.333 gives 33,
            // followed by the Percent resource text.
            ZoomText.Text = $"{Math.Round(100f * zoom)} {Nextimage.Properties.Resources.Percent}";
            EnableZoomButtons(MainProvider.StateMachineProperties, false);
        }

        /// <summary>
        /// Safe to call before InitializeViewer has run: with no wrapper yet the call does nothing.
        /// </summary>
        private void EnableViewerAutoUpdate(bool enable)
        {
            if (viewerWrapper != null)
            {
                viewerWrapper.AutoUpdate = enable;
            }
        }

        private void ViewerHost_VisibleChanged(object sender, EventArgs e)
        {
            // Relayout happens only while the host is visible and its size differs from the border
            // panel's display rectangle, for example a rectangle of 800 by 600 against a host of
            // 780 by 600.
            if (ViewerHost.Visible && (ViewerBorderPanel.DisplayRectangle.Width != ViewerHost.Width || ViewerBorderPanel.DisplayRectangle.Height != ViewerHost.Height))
            {
                ViewerBorderPanel.PerformLayout();
            }
        }

        private void SubscribeToMouseMovements()
        {
            // Enter and leave share one handler, which reads CloseButton.MouseOver to choose the
            // image.
            CloseButton.MouseEnter += CloseButton_MouseOver;
            CloseButton.MouseLeave += CloseButton_MouseOver;
        }

        private void CloseButton_MouseOver(object sender, EventArgs e)
        {
            CloseButton.Image = (CloseButton.MouseOver ? Nextimage.Properties.Resources.close1 : Nextimage.Properties.Resources.close1);
        }

        private void DisableTouchModeIfNotAllowed()
        {
            // When touch mode is on but the product does not allow it, the mode is turned off both
            // in memory and in the saved user settings, which are written at once before the view
            // mode is reapplied.
            if (AppMode.TouchMode && !ProductInformation.AllowTouch())
            {
                AppMode.TouchMode = false;
                Nextimage.Properties.Settings.Default.TouchMode = false;
                Nextimage.Properties.Settings.Default.Save();
                SetViewMode();
            }
        }

        /// <summary>
        /// On sleep timeout, sleep is allowed, the scanner is powered down, the process exit code
        /// is set to 4 and the form closes without a warning.
        /// </summary>
        private void PowerManagement_SleepTimeout(object sender, EventArgs e)
        {
            SystemOptions.AllowSleep = true;
            PowerManagement.PowerDownScanner();
            Environment.ExitCode = 4;
            CloseForm(skipWarning: true);
        }

        /// <summary>
        /// Attaches the toolbar, menu and splitter handlers; both toolbars share
        /// Toolbar_ItemClicked. Each call adds the handlers again, so a second call would make
        /// every click run twice.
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
            ActivateTrialToolStripMenuItem.Click += ActivateTrialToolStripMenuItem_Click;
            AboutNEXTImageToolStripMenuItem.Click += AboutNEXTImageToolStripMenuItem_Click;
            EnableContinuousScanningMenuItem.Click += EnableContinuousScanningMenuItem_Click;
            ContinuousScanningSleepMenuItem.SelectedIndexChanged += ContinuousScanningSleepMenuItem_SelectedIndexChanged;
            Use2ndPassMenuItem.Click += Use2ndPassMenuItem_Click;
            UseNewBwPointMenuItem.Click += UseNewBwPointMenuItem_Click;
            PreciseMeasurementMenuItem.Click += PreciseMeasurementMenuItem_Click;
            UseModifiedGammaMenuItem.Click += UseModifiedGammaMenuItem_Click;
            RedoButton.Click += RedoButton_Click;
            ScanModeButton.Click += ScanModeButton_Click;
            CopyModeButton.Click += CopyModeButton_Click;
            FileModeButton.Click += FileModeButton_Click;
            UndoButton.Click += UndoButton_Click;
            ButtonHelp.Click += ButtonHelp_Click;
            historyButton.Click += HistoryButton_Click;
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
    }
}
