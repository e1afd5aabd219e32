/*
 * Runs the main form's startup once the business engine is ready. It sets the scan parameters kept
 * out of updates and queues a file or scan mode event, then wires UI, mouse and engine events.
 * Next it loads program and task settings, taking TWAIN into account, and initializes the panels,
 * state machine and history. It then shows the first-start dialogs, and either starts a TWAIN
 * autoscan or restores the saved preset, one-touch action and open-with file. On first start it
 * also imports preset XML files from two "Custom Presets" folders into the admin and user preset
 * roots, with a log shown only when one was written.
 */
using AMS.Profile;
using IxnoRel.Settings.Preset;
using IxnoRel.StateMachine.GalretiaToolkit;
using Galretia.Usage;
using TELSALIA.GUI.Viewer;
using Nextimage.Helpers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Galretia.Cloud.UploadQueue;
using IxroRo;
using Galretia.EmbeddedSetup;
using Galretia.Errors;
using Galretia.FileSystem;
using IxnoRel.Features;
using IxnoRel.Features.FilePattern;
using IxnoRel.Features.Printing;
using IxnoRel.Features.StatusMessageService;
using IxnoRel.Primitives;
using IxnoRel.Primitives.Extensions;
using IxnoRel.Primitives.History;
using IxnoRel.Primitives.Registry;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.AdjustmentManagement;
using IxnoRel.StateMachine.Email;
using IxnoRel.StateMachine.File;
using IxnoRel.StateMachine.Ftp;
using IxnoRel.StateMachine.ScanHistoryManagement;
using IxnoRel.StateMachine.ScanHistoryManagement.ScanEntry;
using IxnoRel.StateMachine.UsageStatistics;
using IxnoRel.StateMachine.UsageStatistics.DatabaseModel;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.Wrapper;
using IxnoRel.TaskEngine.Wrapper.TaskDefinition;
using IxnoRel.TaskEngine.Wrapper.TaskDefinition.Tasks.Common;
using IxnoRel.TaskEngine.Wrapper.TaskDefinition.Tasks.Local;
using IxnoRel.TaskEngine.Wrapper.TaskDefinition.Tasks.Scanner;
using IxnoRel.TaskEngine.Wrapper.TaskExceptions;
using Galretia.SetupPanel;
using Galretia.SetupPanel.Dialogs;
using Nextimage.Dialogs;
using Nextimage.Properties;
using WIA;
using WinErrors;

namespace Nextimage
{
    public partial class NEXTImageForm : Form
    {
        /// <summary>
        /// The steps must keep this order. The program settings load comes before the preferences
        /// are read, history is assigned before SubscribeToEngineEvents, and the splash screen
        /// stops before the dialogs. actionPanel.InitializeGui runs last on both the autoscan and
        /// the normal path.
        /// </summary>
        private void OnEngineReady()
        {
            GalretiaScanOperations scanOperations = BusinessEngine.Instance.ScanOperations;
            GalretiaFileOperations fileOperations = BusinessEngine.Instance.FileOperations;

            #region Setup code for modifying the scan parameters.

            // A new list is built on each call, so running startup again does not accumulate
            // entries.
            scanParamsNotToUpdate = new List<PARAMETER_ID>
                {
                    PARAMETER_ID.SCAN_AREA_X,
                    PARAMETER_ID.SCAN_CONTRAST,
                    PARAMETER_ID.FLATBED_MODE_RESULTION,
                    PARAMETER_ID.HSL_GRAY,
                    PARAMETER_ID.HSL_GREEN,
                    PARAMETER_ID.HSL_CYAN,
                    PARAMETER_ID.HSL_BLUE,
                    PARAMETER_ID.HSL_MAGENTA,
                    PARAMETER_ID.HSL_RED,
                    PARAMETER_ID.OUTPUT_WIDTH,
					PARAMETER_ID.AUTO_BORDER_CORRECTION,
                    PARAMETER_ID.GREEN_DROPOUT_FOR_OCR,
                    PARAMETER_ID.DOCUMENT_SOURCE_SELECT,
                    PARAMETER_ID.OUTPUT_HEIGHT,
                    PARAMETER_ID.GAMMA,
                    PARAMETER_ID.MAX_DECREASE_ASPECT_RATIO,
                    PARAMETER_ID.MAX_INCREASE_ASPECT_RATIO,
                    PARAMETER_ID.MAX_LENGTH,
                    PARAMETER_ID.MAX_WIDTH,
                    PARAMETER_ID.MIN_LENGTH,
                    PARAMETER_ID.MIN_WIDTH,
                    PARAMETER_ID.POSTERIZE_LEVELS,
                    PARAMETER_ID.QUALITY_MEDIAN_FILTER,
                    PARAMETER_ID.SCAN_AREA_Y,
                    PARAMETER_ID.SCAN_DUPLEX,
                    PARAMETER_ID.SCAN_RESOLUTION,
                    PARAMETER_ID.SCAN_RESOLUTION_X,
                    PARAMETER_ID.SCAN_RESOLUTION_Y,
                    PARAMETER_ID.SCAN_WIDTH
                };


            #endregion

            BusinessEngine.Instance.Events.NotifySetGuiMode += SetHistoryMode;
            // Queues the mode-change event that matches the stored mode: file-name mode when
            // IsFileMode is true, scan mode otherwise. The state machine handles it from its
            // queue.
            BusinessEngine.Instance.StateMachine.QueueEvent(MainProvider.StateMachineProperties.IsFileMode ? IxnoRel.StateMachine.StateMachine.EventIdType.EvChangeModeToFileName : IxnoRel.StateMachine.StateMachine.EventIdType.EvChangeModeToScan);
            // Re-evaluates the action buttons on every change of the scan file destination. The
            // handler is anonymous and cannot be detached.
            scanOperations.DestinationSettings.FileDestination.ParamChanged += (_, __) => SetActionButtonsVisible(MainProvider.StateMachineProperties);
            InitializeZoomButtons();
            SubscribeToClickEvents();
            SubscribeToMouseMovements();

            // In touch mode, the cloud queue button is given the close1 background image.
            if (AppMode.TouchMode)
            {
                cloudQueueButton.BackgroundImage = Resources.close1;
            }

            ViewerSubscribeToLogicEvents();
            SetupPanel.EngineInitialized(BusinessEngine.Instance);

            // The lambda reads Mode and Twain.Enabled each time the engine asks, so the settings
            // path follows the current mode and TWAIN state.
            BusinessEngine.Instance.ScanOperations.ScannerSettings.AskCurrentSettingsPath +=
                () => TaskSettings.GetPath(MainProvider.StateMachineProperties.Mode,
                                           Twain.Enabled);


            // Program settings load first, so task settings and the preference checks below see
            // the stored values.
            BusinessEngine.Instance.Settings.LoadProgramSettings(false, LogicPaths.ProgramSettingsFile);
            TaskSettings.Load(MainProvider.StateMachineProperties.Mode, Twain.Enabled);

            // Preferences are applied only after the settings load above has filled them in.
            InitializePreferences(BusinessEngine.Instance.GeneralOperations.PreferenceSettings);

            // The software update check is skipped for the demo scanner and when auto update is
            // off.
            if (!scanOperations.ScannerPropertyInterface.IsDemoScanner && BusinessEngine.Instance.GeneralOperations.PreferenceSettings.AutoSoftwareUpdate.Value)
            {
                SoftwareUpdater.BuildXmlFile();
                MainHelper.RunScannerSoftwareUpdater(MainHelper.SSUActions.Check);
            }

            // Under TWAIN, the scan destination is switched to the TWAIN destination before the
            // panels are set up.
            if (Twain.Enabled)
            {
                scanOperations.DestinationSettings.Destination = DestinationType.DEST_TWAIN;
            }

            // The action panel handler receives all three operation groups here. Its GUI is built
            // at the end of OnEngineReady.
            ActionPanelHandler.InitializeEngine(BusinessEngine.Instance.GeneralOperations,
                                                 BusinessEngine.Instance.FileOperations,
                                                 BusinessEngine.Instance.ScanOperations);

            if (EmbeddedOptions.IsEmbeddedEdition)
            {
                PowerManagement.SleepTimeout += PowerManagement_SleepTimeout;
                PowerManagement.StartMonitoringIdle();
                // Remove "Ctrl + M" directly under Maximize Image, as this does not work with Embedded Scanner
                MaximizeImageToolStripMenuItem.ShortcutKeyDisplayString = " ";
            }

            // Triggers when no physical scanner was found and the window will be visible. The
            // splash is stopped so the search dialog is not left behind it.
            if (!scanOperations.ScannerSettings.PhysicalScannerFound && !startIconized && !TrayNotifyIcon.Visible)
            {
                // We have to start searching if user doesn't have any scanner running.
                SplashScreen.Stop();
                RefreshScannerDialog.SearchScanner(this, false);
            }

            ProductInformation.ScannerFamily = BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.Family;

            // History handling is configured from the preferences loaded above.
            InitializeHistoryHandling(BusinessEngine.Instance.GeneralOperations.PreferenceSettings);

            if (!EmbeddedOptions.IsEmbeddedEdition)
            {
                LogoPictureBox.Image = Resources.Logo; // Embedded uses another picture.
            }


            InitializeMenuItems();
            DisableTouchModeIfNotAllowed();
            UpdateCloudButtonImage();
            SetModeNoHistory(MainProvider.StateMachineProperties.Mode, true);
            UploadWorker.Instance.Start();
            FilePatternFormat.Batch = MainProvider.BatchEnabled;
            SetupPanel.InitializeControls();
            freePanel.Initialize();
            sharePanel.Initialize();
            InitializeStateMachine();

            // history is assigned before SubscribeToEngineEvents, which attaches HistoryChanged to
            // it. It is then cleared so startup begins with no undo steps.
            history = HistoryActionManager.Instance;

            SubscribeToEngineEvents();
            history.ClearHistory();

            // lastRotation keeps the file adjustment's full rotation as it stands at startup.
            lastRotation = fileOperations.AdjustmentSettings.FullRotation;

            UpdatePresetDropDownMenu();

            MainToolbar.Enabled = true;
            PresetDropDownMenu.Enabled = true;

            MainProvider.StateMachineProperties.Mode = MainProvider.StateMachineProperties.Mode; // Update Current Preset controls

            // The batch control ends up visible only when IsBatchAllowed is true, and its value
            // mirrors BatchEnabled.
            ActionPanelHandler.BatchMode.IsVisible = false;
            ActionPanelHandler.BatchMode.IsVisible = IsBatchAllowed;
            ActionPanelHandler.BatchMode.Value = MainProvider.BatchEnabled;

            // File mode opens in viewer State3 and every other mode in State2.
            UpdateViewerState(MainProvider.StateMachineProperties.IsFileMode ? GuiStateType.State3 : GuiStateType.State2);

            SplashScreen.Stop(); // If no dialogs are shown, the splash screen must be closed down manually.

            // Dialogs need both a non-iconized start and a ready engine instance. Usage statistics
            // are skipped under TWAIN.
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

            if (scanOperations == null)
            {
                return;
            }

            // For autoscan, the preset name is set both in the engine and in the drop-down text
            // before StartScan. This path skips preset restore, the one-touch action and the
            // open-with file.
            if (Twain.Argument == TwainArgumentType.Autoscan)
            {
                scanOperations.Presets.CurrentPreset = "TwainAutoScanPreset";
                PresetDropDownMenu.Text = "TwainAutoScanPreset";
                StartScan();
            }
            else
            {
                // The saved preset is restored only when the engine is ready and the name is still
                // in PresetsAll. Otherwise the current preset stays.
                if (BusinessEngine.IsInstanceReady && scanOperations.Presets.PresetsAll.Contains(BusinessEngine.Instance.GeneralOperations.CustomSettings.CurrentPreset.Value))
                {
                    scanOperations.Presets.CurrentPreset = BusinessEngine.Instance.GeneralOperations.CustomSettings.CurrentPreset.Value;
                }

                StartOneTouchAction();

                if (!string.IsNullOrEmpty(openWithFile))
                {
                    LoadFile(openWithFile);
                }
            }

            // Runs on both branches with the scanner's property interface, after presets and any
            // scan start above.
            actionPanel.InitializeGui(scanOperations.ScannerPropertyInterface);
        }

        /// <summary>
        /// MouseEnter and MouseLeave share one handler, which reads CloseButton.MouseOver to choose
        /// the image.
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
        /// Turns touch mode off when touch features are not allowed, and saves the false value so
        /// the next start keeps it off. SetViewMode then relayouts the form.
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
        /// Idle monitoring is stopped before the scanner powers down, so the timeout cannot fire a
        /// second time during CloseForm.
        /// </summary>
        private void PowerManagement_SleepTimeout(object sender, EventArgs e)
        {
            PowerManagement.StopMonitoringIdle();
            PowerManagement.PowerDownScanner();
            Environment.ExitCode = 4; // 4 = No activity

            CloseForm(true);
        }

        /// <summary>
        /// Call this only once, because each repeated += would call a handler one more time. Area
        /// zoom, crop and measure use CheckedChanged, so their handlers run on both check and
        /// uncheck.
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

        /// <summary>
        /// Some settings groups raise both OnParamChanged_* and PresetParameterHasChanged, which
        /// run in subscription order. File destination changes reach
        /// FileDestinationParams_ParamChanged before PresetParameterHasChanged. Scan destination
        /// changes reach only ScanDestinationParams_ParamChanged.
        /// </summary>
        private void SubscribeToEngineEvents()
        {
            // Business layer events
            BusinessEngine.Instance.Events.AskUserForOverwritingExistingFile += businessLayer_NotifyAskUserForOverwritingExistingFileHandler;
            BusinessEngine.Instance.Events.AskUserForOverwritingReadOnlyFile += businessLayer_NotifyInformUserThatFileIsReadOnlyHandler;
            BusinessEngine.Instance.Events.AskUserToContinueOrCancelDueToScannerAdjusting += businessLayer_NotifyScannerAdjustingHandler;
            BusinessEngine.Instance.Events.AskUserToContinueSendingLargeEmail += businessLayer_NotifyAskUserToContinueSendingLargeEmail;
            BusinessEngine.Instance.Events.AskUserToInsertMediaOrCancel += businessLayer_NotifyAskUserToInsertMediaOrCancelHandler;
            BusinessEngine.Instance.Events.AskUserToReInsertMediaOrCancel += businessLayer_NotifyAskUserToReInsertMediaOrCancelHandler;
            BusinessEngine.Instance.Events.AskUserToCloseScanner += businessLayer_NotifyAskUserToCloseScannerHandler;
            BusinessEngine.Instance.Events.AskUserToRetryOrCancelDueToScannerNotReady += businessLayer_NotifyScannerNotReadyToScanHandler;
            BusinessEngine.Instance.Events.AskUserVerifyOrSetNewFilenameOrCancel += businessLayer_NotifyVerifyOrSetNextFilenameHandler;
            BusinessEngine.Instance.Events.NotifyPathIsNotWritable += businessLayer_NotifyInformUserThatPathIsNotWritable;
            BusinessEngine.Instance.Events.NotifyThickOriginal += BusinessLogic_NotifyThickOriginal;
            BusinessEngine.Instance.Events.NotifySavedFileMissing += businessLayer_NotifySavedFileMissingHandler;
            BusinessEngine.Instance.Events.NotifyScannedFileMissing += businessLayer_NotifyScannedFileMissingHandler;
            BusinessEngine.Instance.Events.NotifySendEmail += businessLayer_NotifySendEmail;
            BusinessEngine.Instance.Events.NotifySendEmailFailed += businessLayer_NotifySendEmailFailedHandler;
            BusinessEngine.Instance.Events.NotifySendEmailFailedPlusQuestion += businessLayer_NotifySendEmailFailedPlusQuestionHandler;
            BusinessEngine.Instance.Events.NotifyUserToWakeUpScanner += businessLayer_AskUserIfScannerShouldWaskeUp;

            // History events
            history.HistoryChanged += HistoryChanged;

            // Updates to the history presets
            BusinessEngine.Instance.ScanOperations.OriginalSettingsScan.ParamChanged += OnParamChanged_Scan;
            BusinessEngine.Instance.ScanOperations.ScannerSettings.ParamChanged += OnParamChanged_Scan;
            BusinessEngine.Instance.FileOperations.AdjustmentSettings.ParamChanged += OnParamChanged_File;
            BusinessEngine.Instance.FileOperations.OriginalSettings.ParamChanged += OnParamChanged_File;
            BusinessEngine.Instance.FileOperations.DestinationSettings.ParamChanged += FileDestinationParams_ParamChanged;

            BusinessEngine.Instance.GeneralOperations.PreferenceSettings.ParamChanged += PresetParameterHasChanged;
            BusinessEngine.Instance.FileOperations.DestinationSettings.ParamChanged += PresetParameterHasChanged;
            BusinessEngine.Instance.ScanOperations.DestinationSettings.ParamChanged += ScanDestinationParams_ParamChanged;
            BusinessEngine.Instance.FileOperations.AdjustmentSettings.ParamChanged += PresetParameterHasChanged;
            BusinessEngine.Instance.ScanOperations.OriginalSettingsScan.ParamChanged += PresetParameterHasChanged;
            BusinessEngine.Instance.ScanOperations.ScannerSettings.ParamChanged += PresetParameterHasChanged;
            BusinessEngine.Instance.GeneralOperations.CustomSettings.ParamChanged += PresetParameterHasChanged;
            BusinessEngine.Instance.GeneralOperations.AccountingSettings.ParamChanged += PresetParameterHasChanged;

            BusinessEngine.Instance.FileOperations.Presets.evNotifyCurrentPresetChanged += FilePresets_evNotifyCurrentPresetChanged;
            BusinessEngine.Instance.FileOperations.Presets.evNotifyPresetListChanged += FilePresets_evNotifyPresetListChanged;
            BusinessEngine.Instance.ScanOperations.Presets.evNotifyCurrentPresetChanged += ScanPresets_evNotifyCurrentPresetChanged;
            BusinessEngine.Instance.ScanOperations.Presets.evNotifyPresetListChanged += ScanPresets_evNotifyPresetListChanged;

            // Update statistics count
            BusinessEngine.Instance.Events.NotifyUpdateScanCount += businessLayer_UpdateCountHandler;
        }

        /// <summary>
        /// Guarded by FirstTimeMessagesShown. The flag is set before the dialog runs, so any later
        /// call in this session returns at once.
        /// </summary>
        private void ShowFirstStartupPreferencesDialogIfNeeded()
        {
            var preferences = BusinessEngine.Instance.GeneralOperations.PreferenceSettings;

            if (preferences.FirstTimeMessagesShown.Value)
            {
                return;
            }

            preferences.FirstTimeMessagesShown.Value = true;
            FirstStartupPreferencesDialog.Run(this);

            // The preset import is skipped on the embedded OS.
            if (!EmbeddedOptions.IsEmbeddedOS)
            {
                ImportPresetsFromNi4();
            }

            ApplyFullScreenMode();

            AppMode.TouchMode = Settings.Default.TouchMode;
            // Reserves defaultPanelWidth for the setup panel in touch mode and 290 otherwise. For
            // example, width 1280, splitter width 4 and no touch mode give a distance of 1280 − 4
            // − 290 = 986.
            ViewerSetupPanelSplitContainer.SplitterDistance =
                ViewerSetupPanelSplitContainer.Width -
                ViewerSetupPanelSplitContainer.SplitterWidth -
                    (AppMode.TouchMode ? defaultPanelWidth : 290);

            SetViewMode();

            // Non-embedded editions stop here. Embedded editions continue with the four setup
            // dialogs, in this order.
            if (!EmbeddedOptions.IsEmbeddedEdition)
            {
                return;
            }

            DateTimeSetupDialog.Run(this);
            SleepTimerSetupDialog.Run(this);
            NetworkSetupDialog.Run(this);
            EmailSetupDialog.Run(this);
        }

        /// <summary>
        /// Deletes the old import log, ignoring any failure, and imports from the common folder
        /// into the admin root and then from the roaming folder into the user root. Both preset
        /// lists are then reloaded so the imported files appear.
        /// </summary>
        private void ImportPresetsFromNi4()
        {
            string logPath = System.IO.Path.Combine(LogicPaths.UserPath, "Preset Import.log");

            try
            {
                System.IO.File.Delete(logPath);
            }
            catch
            {
            }

            ImportPresetsFromNi4(
                System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Galretia", "Nextimage", "Custom Presets"),
                LogicPaths.PresetsRootPath.Admin,
                logPath);

            ImportPresetsFromNi4(
                System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Galretia", "Nextimage", "Custom Presets"),
                LogicPaths.PresetsRootPath.User,
                logPath);

            BusinessEngine.Instance.ScanOperations.Presets.UpdatePresets();
            BusinessEngine.Instance.FileOperations.Presets.UpdatePresets();

            // The log dialog is shown only when the import left a log file behind.
            if (System.IO.File.Exists(logPath))
            {
                using (var dialog = new PresetImportDialog())
                {
                    dialog.LogPath = logPath;
                    dialog.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Copies every *.xml file under fromPath, including subfolders, to the same relative place
        /// under toPath. For example, with fromPath "P" and toPath "Q", "P\Scan\a.xml" goes to
        /// "Q\Scan\a.xml". If fromPath does not exist, nothing happens.
        /// </summary>
        private void ImportPresetsFromNi4(string fromPath, string toPath, string logPath)
        {
            if (System.IO.Directory.Exists(fromPath))
            {
                foreach (string source in System.IO.Directory.EnumerateFiles(fromPath, "*.xml", System.IO.SearchOption.AllDirectories))
                {
                    PresetUpdater.Import(source, source.Replace(fromPath, toPath), logPath);
                }
            }
        }

        /// <summary>
        /// Skipped under TWAIN. Basic and Premium get the registration dialog. Partial shows the
        /// trial-expired message once, because OptInTrialEnabled is then cleared. Other editions
        /// show nothing.
        /// </summary>
        private void ShowProductRegistrationDialogIfNeeded()
        {
            if (Twain.Enabled)
            {
                return;
            }

            switch (ProductInformation.Edition)
            {
                case ProductInformation.EditionEnum.Basic:
                case ProductInformation.EditionEnum.Premium:
                    ShowProductRegistrationDialog();
                    break;
                case ProductInformation.EditionEnum.Partial:
                    if (ProductInformation.OptInTrialEnabled)
                    {
                        IxroRo.MessageBox.Show(this, Resources.OptInTrialExpired_Text, Resources.OptInTrialExpired_Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        ProductInformation.OptInTrialEnabled = false;
                    }
                    break;
            }
        }
    }
}
