/*
 * Runs the form's startup once the business engine is ready. It fills _scanParamsNotToUpdate with
 * a fixed set of parameter IDs and attaches UI click handlers and engine and history events. It
 * then loads program and task settings and picks the destination, mode, viewer and preset, and
 * shows the startup dialogs. The order matters: settings load before menus and panels are
 * initialized, history is assigned before SubscribeToEngineEvents attaches to it, and the splash
 * screen is stopped before the startup dialogs. Helper methods turn touch mode off when it is not
 * allowed, start one registration monitor through the mur field, shut down after the embedded idle
 * timeout, and show dialogs on first start or when the history limit is negative.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AxCtxNextImageViewerLib;
using Galretia.Cloud.UploadQueue;
using NEXTImage.Dialogs;
using NEXTImage.Dialogs.UserRegistration;
using System.Drawing;
using ParameterId = IxnoRel.Settings.Item.PARAMETER_ID;

namespace NEXTImage {
  public partial class NEXTImageForm : Form {
    #region NEXTImageForm Constructor
    /// <summary>
    /// Performs the whole startup sequence in a fixed order. The TWAIN autoscan branch returns
    /// early, so the stored preset, the one-touch action and the open-with file are skipped in that
    /// case.
    /// </summary>
    private void OnEngineReady() {
      var scanOperations = IxnoRel.StateMachine.BusinessEngine.Instance.ScanOperations;
      var fileOperations = IxnoRel.StateMachine.BusinessEngine.Instance.FileOperations;
      // The list is replaced on every call, so running startup again does not pile up duplicate
      // entries.
      _scanParamsNotToUpdate = new List<IxnoRel.Settings.Item.PARAMETER_ID>();
      // The 29 IDs are cast from plain integers. They are added to the list below in this same
      // array order.
      var scanParamsNotToUpdate = new ParameterId[] {
        (ParameterId)580, (ParameterId)604, (ParameterId)584, (ParameterId)585, (ParameterId)586,
        (ParameterId)587, (ParameterId)588, (ParameterId)589, (ParameterId)590, (ParameterId)591,
        (ParameterId)592, (ParameterId)593, (ParameterId)594, (ParameterId)595, (ParameterId)582,
        (ParameterId)596, (ParameterId)597, (ParameterId)598, (ParameterId)599, (ParameterId)600,
        (ParameterId)601, (ParameterId)602, (ParameterId)603, (ParameterId)544, (ParameterId)545,
        (ParameterId)566, (ParameterId)564, (ParameterId)572, (ParameterId)608
      };
      foreach (IxnoRel.Settings.Item.PARAMETER_ID scanParamNotToUpdate in scanParamsNotToUpdate) {
        _scanParamsNotToUpdate.Add(scanParamNotToUpdate);
      }
      IxnoRel.StateMachine.BusinessEngine.Instance.Events.SetGuiMode += SetHistoryMode;
      // The lambda re-checks which action buttons are visible each time the scan file destination
      // changes. Because it is anonymous, it cannot be unsubscribed later.
      scanOperations.DestinationSettings.FileDestination.ParamChanged += (_, __) => { SetActionButtonsVisible(MainProvider.StateMachineProperties); };
      SubscribeToClickEvents();
      SetupPanel.EngineInitialized();
      // The engine asks for the settings path through this callback, and the lambda reads Mode at
      // each request. The path therefore follows the current mode, not the mode at startup.
      IxnoRel.StateMachine.BusinessEngine.Instance.ScanOperations.ScannerSettings.AskCurrentSettingsPath +=() => Helpers.TaskSettings.GetPath(MainProvider.StateMachineProperties.Mode);

      // Program settings must be loaded before task settings, and before the AutoSoftwareUpdate
      // preference is read on the next lines.
      IxnoRel.StateMachine.BusinessEngine.Instance.LoadProgramSettings(false, IxnoRel.StateMachine.IxnoRelPaths.ProgramSettingsFile);
      Helpers.TaskSettings.Load(MainProvider.StateMachineProperties.Mode); 
      // Only a real scanner with auto update enabled gets the update check and early registration
      // monitoring. StartMonitorUserRegistration is called again later for every case, and its
      // null check keeps it to a single monitor.
      if (!scanOperations.ScannerInterface.IsDemoScanner && IxnoRel.StateMachine.BusinessEngine.Instance.GeneralOperations.PreferenceSettings.AutoSoftwareUpdate.Value) {
        SoftwareUpdater.BuildXmlFile();
        StartMonitorUserRegistration();
        MainHelper.RunScannerSoftwareUpdater(MainHelper.SSUActions.Check);
      }
      // Unless the form was started with the TWAIN Open argument, the scan destination is forced
      // to Edit.
      if ((TwainArgument != TwainArgumentType.Open)) {
        scanOperations.DestinationSettings.Destination.Value = IxnoRel.Settings.Group.DestinationType.Edit;
      }
      // On the embedded edition, idle monitoring is started; it can end in
      // PowerManagement_SleepTimeout. The shortcut text of the maximize menu item is set to a
      // single space.
      if (Galretia.EmbeddedSetup.EmbeddedOptions.IsEmbeddedEdition) {
        PowerManagement.SleepTimeout += PowerManagement_SleepTimeout;
        PowerManagement.StartMonitoringIdle();
        MaximizeImageToolStripMenuItem.ShortcutKeyDisplayString = " ";
      }

      // When no scanner is found and the form is going to be shown, the splash screen is stopped
      // first. The scanner search then runs with this form as its owner.
      if (!scanOperations.ScannerSettings.ScannerFound && !startIconized && !TrayNotifyIcon.Visible) {
        if (SplashScreen.Instance != null) { SplashScreen.Instance.Stop(); }
        Galretia.SetupPanel.Dialogs.RefreshScannerDialog.SearchScanner(this);
      }
      // The scanner family is read after any scanner search above has run.
      IxnoRel.Features.ProductInformation.ScannerFamily = IxnoRel.StateMachine.BusinessEngine.Instance.ScanOperations.ScannerInterface.ScannerFamily;
      if (!Galretia.EmbeddedSetup.EmbeddedOptions.IsEmbeddedEdition) {
        // The logo depends on the edition: Free gets LogoFree and every other edition gets
        // Logo4_0. On the embedded edition the picture box keeps whatever image it already has.
        LogoPictureBox.Image =
          IxnoRel.Features.ProductInformation.Edition == IxnoRel.Features.ProductInformation.EditionEnum.Free
          ? Properties.Resources.LogoFree
          : Properties.Resources.Logo4_0;
      }
      InitializeMenuItems();
      DisableTouchModeIfNotAllowed();
      SetModeNoHistory(MainProvider.StateMachineProperties.Mode, true);
      UploadWorker.Instance.Start();
      IxnoRel.Features.FilePattern.FilePatternFormat.Batch = MainProvider.BatchEnabled;
      SetupPanel.InitializeControls();
      quickPanel.Initialize();
      sharePanel.Initialize();
      InitializeStateMachine();
      // history must be assigned before SubscribeToEngineEvents, which attaches HistoryChanged and
      // the group begin/end handlers to it. Clearing comes after subscribing, so those handlers
      // are already attached when the history is emptied.
      history = IxnoRel.Primitives.History.HistoryActionManager.Instance;
      SubscribeToEngineEvents();
      history.ClearHistory();
      // FillColor holds an ARGB integer that is turned into the viewer's background Color.
      MainViewer.colorBackgroundImage = Color.FromArgb(MainProvider.ParamsAdjustCurrent.FillColor.Value);
      // These rotation baselines are the sum of the fixed rotation and the align value. For
      // example, FixedRotation 90 with Align 2 gives 92.
      dFilePrevRotation = fileOperations.AdjustmentSettings.FixedRotation.Value + fileOperations.AdjustmentSettings.Align.Value;
      dScanPrevRotation = scanOperations.ScannerSettings.FixedRotation.Value + scanOperations.ScannerSettings.Align.Value;
      UpdatePresetDropDownMenu();
      MainToolbar.Enabled = true;
      PresetDropDownMenu.Enabled = true;
      // Assigns Mode to itself, so whatever the setter does runs again with the current value.
      MainProvider.StateMachineProperties.Mode = MainProvider.StateMachineProperties.Mode;
      BatchButton.Checked = MainProvider.BatchEnabled;
      // Opens the file viewer in file mode and the scan viewer otherwise.
      if (MainProvider.StateMachineProperties.IsFileMode) {
        OnSwitchToFileViewer();
      }
      else {
        OnSwitchToScanViewer();
      }
      // Stops the splash screen on the path where the scanner search above did not run. The null
      // check covers a splash screen that is absent or already gone.
      if (SplashScreen.Instance != null) { SplashScreen.Instance.Stop(); }

      // Startup dialogs are shown only when the form is not starting iconized. Usage statistics
      // are set up only for the TWAIN Open argument.
      if (!startIconized) {
        ShowFirstStartupPreferencesDialogIfNeeded();
        ShowUpgradeStartupPreferencesDialogIfNeeded();
        ShowProductRegistrationDialogIfNeeded();
        DependencyCheck.Run(this);
        EmbeddedScannerActivationWizard();
        if (TwainArgument == TwainArgumentType.Open) {
          SetupUsageStatistics();
        }
      }

      StartMonitorUserRegistration();
      Refresh();
      if (scanOperations == null) {
        return;
      }
      // Autoscan selects the fixed "TwainAutoScanPreset" preset and fires the scan button handler
      // with null sender and args. It then returns, skipping preset restore, the one-touch action
      // and the open-with file.
      if (TwainArgument == TwainArgumentType.Autoscan) {
        scanOperations.Presets.CurrentPreset = "TwainAutoScanPreset";
        ScanButton_Click(null, null);
        return;
      }
      else if (scanOperations.Presets.PresetsAll.Contains(IxnoRel.StateMachine.BusinessEngine.Instance.GeneralOperations.CustomSettings.CurrentPreset.Value)) {
        scanOperations.Presets.CurrentPreset = IxnoRel.StateMachine.BusinessEngine.Instance.GeneralOperations.CustomSettings.CurrentPreset.Value;
      }
      StartOneTouchAction();
      // openWithFile is loaded last, after the one-touch action has started.
      if (!string.IsNullOrEmpty(openWithFile))
        LoadFile(openWithFile);
    }

    /// <summary>
    /// Turns touch mode off when touch features are not allowed. The false value is also saved to
    /// the user settings so the next start does not turn it back on, and SetViewMode relayouts the
    /// view.
    /// </summary>
    private void DisableTouchModeIfNotAllowed() {
      if ((IxroRo.AppMode.TouchMode) && (!MainHelper.AllowTouchEditionFeatures)) {
        IxroRo.AppMode.TouchMode = false;
        Properties.Settings.Default.TouchMode = false;
        Properties.Settings.Default.Save();
        SetViewMode();
      }
    }

    /// <summary>
    /// Shows the notify button with the "on" image. This is skipped while a user registration is
    /// already in progress or when the button does not exist.
    /// </summary>
    private void UserRegistrationAllowedEvent(object sender, EventArgs e) {
      if ((notifyButton != null && (!isBusyUserRegistration))) {
        notifyButton.Image = Properties.Resources.NotifyOn;
        notifyButton.Visible = true;
      }
    }

    /// <summary>
    /// Creates the registration monitor lazily. Later calls do nothing, so each form has at most
    /// one monitor and one event subscription.
    /// </summary>
    private void StartMonitorUserRegistration() {
      if (mur == null) {
        mur = new MonitorUserRegistration();
        mur.UserRegistrationAllowed += UserRegistrationAllowedEvent;
        mur.Start();
      }
    }

    /// <summary>
    /// Idle monitoring is stopped before the scanner is powered down, so the timeout cannot fire
    /// again while the form closes. The process exit code is set to 4 before CloseForm(true).
    /// </summary>
    private void PowerManagement_SleepTimeout(object sender, System.EventArgs e) {
      PowerManagement.StopMonitoringIdle();
      PowerManagement.PowerDownScanner();
      Environment.ExitCode = 4;
      CloseForm(true);
    }

    /// <summary>
    /// Attaches every button, menu, splitter and paint handler. It must run only once, because each
    /// repeated += would call the handler one more time. All three toolbars share
    /// Toolbar_ItemClicked.
    /// </summary>
    private void SubscribeToClickEvents() {
      ZoomAllButton.Click += ZoomAllButton_Click;
      ZoomSelectButton.Click += ZoomSelectButton_Click;
      ZoomInButton.Click += ZoomInButton_Click;
      ZoomOutButton.Click += ZoomOutButton_Click;
      Zoom100PercentButton.Click += Zoom100PercentButton_Click;
      CropButton.Click += CropButton_Click;
      MeasureButton.Click += MeasureButton_Click;
      ScanButton.Click += ScanButton_Click;
      SaveButton.Click += SaveButton_Click;
      PrintButton.Click += PrintButton_Click;
      StopButton.Click += StopButton_Click;
      PreviewButton.Click += PreviewButton_Click;
      OpenButton.Click += OpenButton_Click;
      BatchButton.Click += BatchButton_Click;
      CloseMultipageButton.Click += CloseMultipageButton_Click;
      MultiPageDialogButton.Click += MultiPageDialogButton_Click;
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
      cloudButton.Click += cloudButton_Click;
      notifyButton.Click += NotifyButton_Click;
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
      BottomLayoutPanel.Paint += BottomLayoutPanel_Paint;
      BottomToolbar.Paint += BottomToolbar_Paint;
      BottomToolbar.ItemClicked += Toolbar_ItemClicked;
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
    /// history must already be assigned, or the history subscriptions below fail. Several settings
    /// groups raise both an OnParamChanged_* handler and PresetParameterHasChanged, and they run in
    /// the order they are subscribed here. The scan destination group is the exception: it gets
    /// only ScanDestinationParams_ParamChanged.
    /// </summary>
    private void SubscribeToEngineEvents() {
      IxnoRel.StateMachine.BusinessEngine.Instance.Events.AskUserForOverwritingExistingFile += businessLayer_NotifyAskUserForOverwritingExistingFileHandler;
      IxnoRel.StateMachine.BusinessEngine.Instance.Events.AskUserForOverwritingReadOnlyFile += businessLayer_NotifyInformUserThatFileIsReadOnlyHandler;
      IxnoRel.StateMachine.BusinessEngine.Instance.Events.AskUserToContinueOrCancelDueToLowDiskSpace += businessLayer_NotifyLowDiskSpaceHandler;
      IxnoRel.StateMachine.BusinessEngine.Instance.Events.AskUserToContinueOrCancelDueToScannerAdjusting += businessLayer_NotifyScannerAdjustingHandler;
      IxnoRel.StateMachine.BusinessEngine.Instance.Events.AskUserToContinueSendingLargeEmail += businessLayer_NotifyAskUserToContinueSendingLargeEmail;
      IxnoRel.StateMachine.BusinessEngine.Instance.Events.AskUserToInsertMediaOrCancel += businessLayer_NotifyAskUserToInsertMediaOrCancelHandler;
      IxnoRel.StateMachine.BusinessEngine.Instance.Events.AskUserToReInsertMediaOrCancel += businessLayer_NotifyAskUserToReInsertMediaOrCancelHandler;
      IxnoRel.StateMachine.BusinessEngine.Instance.Events.AskUserToCloseScanner += businessLayer_NotifyAskUserToCloseScannerHandler;
      IxnoRel.StateMachine.BusinessEngine.Instance.Events.AskUserToRetryOrCancelDueToScannerNotReady += businessLayer_NotifyScannerNotReadyToScanHandler;
      IxnoRel.StateMachine.BusinessEngine.Instance.Events.AskUserVerifyOrSetNewFilenameOrCancel += businessLayer_NotifyVerifyOrSetNextFilenameHandler;
      IxnoRel.StateMachine.BusinessEngine.Instance.Events.NotifyPathIsNotWritable += businessLayer_NotifyInformUserThatPathIsNotWritable;
      IxnoRel.StateMachine.BusinessEngine.Instance.Events.NotifyThickOriginal += BusinessLogic_NotifyThickOriginal;
      IxnoRel.StateMachine.BusinessEngine.Instance.Events.NotifySavedFileMissing += businessLayer_NotifySavedFileMissingHandler;
      IxnoRel.StateMachine.BusinessEngine.Instance.Events.NotifyScannedFileMissing += businessLayer_NotifyScannedFileMissingHandler;
      IxnoRel.StateMachine.BusinessEngine.Instance.Events.NotifySendEmail += businessLayer_NotifySendEmail;
      IxnoRel.StateMachine.BusinessEngine.Instance.Events.NotifySendEmailFailed += businessLayer_NotifySendEmailFailedHandler;
      IxnoRel.StateMachine.BusinessEngine.Instance.Events.NotifySendEmailFailedPlusQuestion += businessLayer_NotifySendEmailFailedPlusQuestionHandler;
      IxnoRel.StateMachine.BusinessEngine.Instance.Events.NotifyUserToWakeUpScanner += businessLayer_AskUserIfScannerShouldWaskeUp;
      IxnoRel.StateMachine.BusinessEngine.Instance.Events.OnRetrieveViewerZoomFactor += businessLayer_NotifyRetrieveViewerZoomFactorHandler;
      IxnoRel.StateMachine.BusinessEngine.Instance.Events.NotifyUpdateScanCount += businessLayer_UpdateCountHandler;
      history.HistoryChanged += HistoryChanged;
      history.ApplyingHistoryGroupBegin += history_ApplyingHistoryGroupBegin;
      history.ApplyingHistoryGroupEnd += history_ApplyingHistoryGroupEnd;

      IxnoRel.StateMachine.BusinessEngine.Instance.ScanOperations.OriginalSettingsScan.ParamChanged += OnParamChanged_Scan;
      IxnoRel.StateMachine.BusinessEngine.Instance.ScanOperations.ScannerSettings.ParamChanged += OnParamChanged_Scan;
      IxnoRel.StateMachine.BusinessEngine.Instance.FileOperations.AdjustmentSettings.ParamChanged += OnParamChanged_File;
      IxnoRel.StateMachine.BusinessEngine.Instance.FileOperations.OriginalSettings.ParamChanged += OnParamChanged_File;

      IxnoRel.StateMachine.BusinessEngine.Instance.FileOperations.DestinationSettings.ParamChanged += FileDestinationParams_ParamChanged;
      IxnoRel.StateMachine.BusinessEngine.Instance.GeneralOperations.PreferenceSettings.ParamChanged += PresetParameterHasChanged;
      IxnoRel.StateMachine.BusinessEngine.Instance.ScanOperations.BatchSettings.ParamChanged += PresetParameterHasChanged;
      IxnoRel.StateMachine.BusinessEngine.Instance.FileOperations.DestinationSettings.ParamChanged += PresetParameterHasChanged;
      IxnoRel.StateMachine.BusinessEngine.Instance.ScanOperations.DestinationSettings.ParamChanged += ScanDestinationParams_ParamChanged;  
      IxnoRel.StateMachine.BusinessEngine.Instance.FileOperations.AdjustmentSettings.ParamChanged += PresetParameterHasChanged;
      IxnoRel.StateMachine.BusinessEngine.Instance.ScanOperations.OriginalSettingsScan.ParamChanged += PresetParameterHasChanged;
      IxnoRel.StateMachine.BusinessEngine.Instance.ScanOperations.ScannerSettings.ParamChanged += PresetParameterHasChanged;
      IxnoRel.StateMachine.BusinessEngine.Instance.GeneralOperations.CustomSettings.ParamChanged += PresetParameterHasChanged;
      IxnoRel.StateMachine.BusinessEngine.Instance.Parameters.ParamChanged += PresetParameterHasChanged;
      IxnoRel.StateMachine.BusinessEngine.Instance.GeneralOperations.AccountingSettings.ParamChanged += PresetParameterHasChanged;      

      IxnoRel.StateMachine.BusinessEngine.Instance.FileOperations.Presets.evNotifyCurrentPresetChanged += FilePresets_evNotifyCurrentPresetChanged;
      IxnoRel.StateMachine.BusinessEngine.Instance.FileOperations.Presets.evNotifyPresetListChanged += FilePresets_evNotifyPresetListChanged;      

      IxnoRel.StateMachine.BusinessEngine.Instance.ScanOperations.Presets.evNotifyCurrentPresetChanged += ScanPresets_evNotifyCurrentPresetChanged;
      IxnoRel.StateMachine.BusinessEngine.Instance.ScanOperations.Presets.evNotifyPresetListChanged += ScanPresets_evNotifyPresetListChanged;
    }

    /// <summary>
    /// With existing program settings, the embedded edition resets the scan history limit to 1000
    /// on every start. Otherwise this is the first start: the flag is set, the preferences dialog
    /// runs, and full-screen and touch mode are applied from the saved settings.
    /// </summary>
    private void ShowFirstStartupPreferencesDialogIfNeeded() {
      if (HasProgramSettings) {
        if (Galretia.EmbeddedSetup.EmbeddedOptions.IsEmbeddedEdition)
          IxnoRel.StateMachine.BusinessEngine.Instance.GeneralOperations.PreferenceSettings.ScanHistoryMaxEntries.Value = 1000;
      }
      else {
        HasProgramSettings = true;
        FirstStartupPreferencesDialog.Run(this);
        ApplyFullScreenMode();
        IxroRo.AppMode.TouchMode = Properties.Settings.Default.TouchMode;
        // Reserves 430 pixels for the setup panel in touch mode and 290 otherwise. For example,
        // width 1600, splitter width 4 and touch mode give a distance of 1600 − 4 − 430 = 1166.
        ViewerSetupPanelSplitContainer.SplitterDistance = ViewerSetupPanelSplitContainer.Width - ViewerSetupPanelSplitContainer.SplitterWidth - (IxroRo.AppMode.TouchMode ? 430 : 290);
        SetViewMode();

        // On a first start, the embedded edition then runs the date/time, sleep timer, network and
        // email setup dialogs in that order.
        if (Galretia.EmbeddedSetup.EmbeddedOptions.IsEmbeddedEdition) {
          DateTimeSetupDialog.Run(this);
          SleepTimerSetupDialog.Run(this);
          NetworkSetupDialog.Run(this);
          EmailSetupDialog.Run(this);
        }
      }
    }

    /// <summary>
    /// Shows the dialog only when ScanHistoryMaxEntries is negative and the edition is not Free.
    /// For example, −1 on Premium shows it, while 0 on any edition skips it.
    /// </summary>
    private void ShowUpgradeStartupPreferencesDialogIfNeeded() {
      var scanHistoryMaxEntries = IxnoRel.StateMachine.BusinessEngine.Instance.GeneralOperations.PreferenceSettings.ScanHistoryMaxEntries.Value;
      if (scanHistoryMaxEntries >= 0 || IxnoRel.Features.ProductInformation.Edition == IxnoRel.Features.ProductInformation.EditionEnum.Free)
        return;
      NewScanHistoryFeatureStartupDialog.Run(this);
    }
    #endregion
  }
}
