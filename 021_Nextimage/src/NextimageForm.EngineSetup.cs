/*
 * Connects the main form to the business engine and runs the startup checks that depend on it.
 * When engine setup finishes, businessLayer_OnBusinessLogicInitialized reports any error, waits in
 * a loop for bFormLoaded, attaches the viewer, stores the engine's ScanOperations and
 * GeneralOperations, and posts OnEngineReady to the UI thread. SubscribeToEngineEvents sends the
 * engine's questions to modal message boxes whose answers return as bools. It also sends
 * settings-change events to handlers that keep the viewer, undo buttons, ICC profiles and presets
 * in step. SetPaths derives every data folder from UserPath, AdminPath and PredefinedPath, so it
 * has to run before anything reads those folders.
 */
#region

using IxroRo;
using IxroRo.MessageBox;
using Galretia.Errors;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Preset;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;
using Galretia.SetupPanel;
using JalreTix;
using TELSALIA.GUI.Viewer;
using TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.OS;
using Nextimage.Dialogs;
using Nextimage.ExtensionMethods;
using Nextimage.Helpers;
using Nextimage.Properties;
using Nextimage.Remote;
using Nextimage.Viewer;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Serialization;
using MessageBox = IxroRo.MessageBox.MessageBox;

#endregion

namespace Nextimage {
  public partial class NextimageForm : Form {
    /// <summary>
    /// Needs the ScanOperations member to be set already, because four of the subscriptions go
    /// through it. Some settings groups get two handlers: one for that group plus
    /// PresetParameterHasChanged.
    /// </summary>
    private void SubscribeToEngineEvents() {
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
      BusinessEngine.Instance.Events.AskUserToSupportThickOriginal += BusinessLogic_AskUserToSupportThickOriginal;
      BusinessEngine.Instance.Events.NotifySavedFileMissing += businessLayer_NotifySavedFileMissingHandler;
      BusinessEngine.Instance.Events.NotifyScannedFileMissing += businessLayer_NotifyScannedFileMissingHandler;
      BusinessEngine.Instance.Events.NotifySendEmail += businessLayer_NotifySendEmail;
      BusinessEngine.Instance.Events.NotifySendEmailFailed += businessLayer_NotifySendEmailFailedHandler;
      BusinessEngine.Instance.Events.NotifySendEmailFailedPlusQuestion += businessLayer_NotifySendEmailFailedPlusQuestionHandler;
      BusinessEngine.Instance.Events.NotifyUserToWakeUpScanner += businessLayer_AskUserIfScannerShouldWakeUp;
      BusinessEngine.Instance.Events.NotifyUpdateScanCount += businessLayer_UpdateCountHandler;
      // Undo and redo buttons follow the history object. The param handlers also refresh them
      // after every change.
      history.HistoryChanged += HistoryChanged;
      ScanOperations.OriginalSettingsScan.ParamChanged += OnParamChanged_Scan;
      ScanOperations.ScannerSettings.ParamChanged += OnParamChanged_Scan;
      BusinessEngine.Instance.FileOperations.AdjustmentSettings.ParamChanged += OnParamChanged_File;
      BusinessEngine.Instance.FileOperations.OriginalSettings.ParamChanged += OnParamChanged_File;
      BusinessEngine.Instance.FileOperations.DestinationSettings.ParamChanged += FileDestinationParams_ParamChanged;
      BusinessEngine.Instance.GeneralOperations.PreferenceSettings.ParamChanged += PresetParameterHasChanged;
      // The file destination settings feed both the ICC sync handler and the preset handler.
      BusinessEngine.Instance.FileOperations.DestinationSettings.ParamChanged += PresetParameterHasChanged;
      // Scan destination changes get only this handler, because it calls PresetParameterHasChanged
      // itself. Subscribing that handler here as well would run it twice for each change.
      ScanOperations.DestinationSettings.ParamChanged += ScanDestinationParams_ParamChanged;
      BusinessEngine.Instance.FileOperations.AdjustmentSettings.ParamChanged += PresetParameterHasChanged;
      ScanOperations.OriginalSettingsScan.ParamChanged += PresetParameterHasChanged;
      ScanOperations.ScannerSettings.ParamChanged += PresetParameterHasChanged;
      BusinessEngine.Instance.GeneralOperations.CustomSettings.ParamChanged += PresetParameterHasChanged;
      BusinessEngine.Instance.GeneralOperations.AccountingSettings.ParamChanged += PresetParameterHasChanged;
      BusinessEngine.Instance.FileOperations.Presets.evNotifyCurrentPresetChanged += FilePresets_evNotifyCurrentPresetChanged;
      BusinessEngine.Instance.FileOperations.Presets.evNotifyPresetListChanged += FilePresets_evNotifyPresetListChanged;
      ScanOperations.Presets.evNotifyCurrentPresetChanged += ScanPresets_evNotifyCurrentPresetChanged;
      ScanOperations.Presets.evNotifyPresetListChanged += ScanPresets_evNotifyPresetListChanged;
    }

    /// <summary>
    /// Runs the first-start sequence: preferences, an optional preset import, layout and view mode,
    /// then extra setup dialogs on the embedded edition only.
    /// </summary>
    private void ShowFirstStartupPreferencesDialogIfNeeded() {
      PreferencesSettings PreferenceParams = BusinessEngine.Instance.GeneralOperations.PreferenceSettings;

      // Do not show if used previously
      if (PreferenceParams.FirstTimeMessagesShown.Value) {
        return;
      }

      // The flag is set before any dialog opens, so a later call returns at once even if this
      // sequence is interrupted.
      PreferenceParams.FirstTimeMessagesShown.Value = true;

      FirstStartupPreferencesDialog.Run(this);

      if (!SystemOptions.IsEmbeddedOS) {
        // Preset import is skipped on the embedded OS.
        ImportPresetsFromNi4();
      }

      ApplyFullScreenMode();

      AppMode.TouchMode = Settings.Default.TouchMode;
      // SplitterDistance is the width of the left pane, so subtracting the splitter and the panel
      // width leaves the right pane at exactly that width. For example, with Width 1200,
      // SplitterWidth 4 and touch mode off, the distance is 1200 - 4 - 290 = 906, which leaves a
      // 290-pixel setup panel.
      ViewerSetupPanelSplitContainer.SplitterDistance = ViewerSetupPanelSplitContainer.Width - ViewerSetupPanelSplitContainer.SplitterWidth - (AppMode.TouchMode ? defaultPanelWidth : 290);

      SetViewMode();

      // IsEmbeddedEdition is checked separately from IsEmbeddedOS above. Only the embedded edition
      // goes on to the date, sleep, network and email dialogs.
      if (!SystemOptions.IsEmbeddedEdition) {
        return;
      }

      // Embedded installation: Way more information is required from customer

      // Date and time ------------
      DateTimeSetupDialog.Run(this);

      // Sleep time-out ------------
      SleepTimerSetupDialog.Run(this);

      // Network settings ------------
      NetworkSetupDialog.Run(this);

      // Email setup -----------
      EmailSetupDialog.Run(this);
    }

    /// <summary>
    /// The log is deleted first, so if it exists after the imports it holds only entries written
    /// during this run (as long as the delete worked). The admin folder is imported before the user
    /// folder. Both preset lists are reloaded before the result dialog is shown.
    /// </summary>
    private void ImportPresetsFromNi4() {
      string LogFilePath = Path.Combine(LogicPaths.UserPath, "Preset Import.log");

      // Delete old log file
      try { File.Delete(LogFilePath); } catch { }

      // Import admin presets
      ImportPresetsFromNi4(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Ctx", "Nextimage", "Custom Presets"), LogicPaths.PresetsRootPath.Admin, LogFilePath);
      // The per-user source is the roaming ApplicationData folder, and its target is the user
      // preset root.
      ImportPresetsFromNi4(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Ctx", "Nextimage", "Custom Presets"), LogicPaths.PresetsRootPath.User, LogFilePath);

      // Update preset list
      ScanOperations.Presets.UpdatePresets();
      // File presets are reloaded here too, because imported files can land in either preset tree.
      BusinessEngine.Instance.FileOperations.Presets.UpdatePresets();

      // Show dialog?
      if (File.Exists(LogFilePath)) {
        // The dialog is shown only when an import wrote to the log.
        using (PresetImportDialog dlg = new PresetImportDialog()) {
          dlg.LogPath = LogFilePath;
          dlg.ShowDialog();
        }
      }
    }

    /// <summary>
    /// Walks every *.xml file under fromPath, subfolders included. The target path is built by
    /// putting toPath in place of fromPath, which keeps the relative layout. For example,
    /// fromPath\Scan\a.xml becomes toPath\Scan\a.xml. If fromPath does not exist, nothing is
    /// imported.
    /// </summary>
    private void ImportPresetsFromNi4(string fromPath, string toPath, string logPath) {
      if (Directory.Exists(fromPath)) {
        foreach (var oldFile in Directory.EnumerateFiles(fromPath, "*.xml", SearchOption.AllDirectories)) {
          PresetUpdater.Import(oldFile, oldFile.Replace(fromPath, toPath), logPath);
        }
      }
    }

    /// <summary>
    /// The current edition is stored first so the view mode can be refreshed when registration
    /// changes it.
    /// </summary>
    private void ShowProductRegistrationDialogIfNeeded(bool requireForTrial = true, bool forceUpdateViewMode = true) {
      ProductInformation.EditionEnum prevEdition = ProductInformation.Edition;

      // Update scanner data
      if (!ProductInformation.Update(BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface)) {
        // This runs when ProductInformation.Update returns false for the current scanner's
        // property interface.
        DependencyCheck.ShowFirmwareUpdateRequiredDialogAndExit(this);
      }

      // Edition None always opens registration. Trial opens it only when requireForTrial is true.
      // Other editions never open it from here.
      switch (ProductInformation.Edition) {
        case ProductInformation.EditionEnum.None:
          ShowProductRegistrationDialog();
          break;

        case ProductInformation.EditionEnum.Trial:
          if (requireForTrial) {
            ShowProductRegistrationDialog();
          }
          break;

        case ProductInformation.EditionEnum.Free:
          // When an opt-in trial has ended in the Free edition, the notice is shown once, and
          // clearing the flag stops it from showing again.
          if (ProductInformation.OptInTrialEnabled) {
            MessageBox.ShowDialog(this, Resources.OptInTrialExpired_Text, Resources.OptInTrialExpired_Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
            ProductInformation.OptInTrialEnabled = false;
          }
          break;
      }

      // If forceUpdateViewMode is false, the view mode is refreshed only when the edition changed,
      // for example from Trial to a registered edition.
      if (forceUpdateViewMode || ProductInformation.Edition != prevEdition) {
        SetViewMode();
      }
    }

    /// <summary>
    /// Task settings for the current mode are saved before the dialog and loaded again after the
    /// mode is reset, so the user's task settings survive the edition change.
    /// </summary>
    private void ShowProductRegistrationDialog() {
      // Task Settings always knows the right mode
      TaskSettings.Save(MainProvider.StateMachineProperties.Mode, Twain.Enabled);

      try {
        if (ProductActivationDialog.Run(this, BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface, userRegistration.Value) != DialogResult.OK) {
          return;
        }
      }
      finally {
        // The finally block updates the registration label even when the dialog is cancelled or
        // throws.
        UpdateUserRegistrationLabel();
      }

      // The steps below run only after an OK result. A cancelled dialog leaves the mode, touch
      // mode and logo as they were.
      DisableTouchModeIfNotAllowed();

      SetModeNoHistory(MainProvider.StateMachineProperties.Mode, false);

      TaskSettings.Load(MainProvider.StateMachineProperties.Mode, Twain.Enabled);

      if (SystemOptions.IsEmbeddedEdition) {
        return;
      }

      LogoPictureBox.Image = Resources.Logo;
    }

    /// <summary>
    /// Uses usageStatisticsOutputPath, so SetPaths must run first.
    /// </summary>
    private void SetupUsageStatistics() {
      // Configure
      UsageStatisticsConfiguration.SetOutputPath(usageStatisticsOutputPath);

      string name = ProductInformation.Edition.GetName();
      UsageStatisticsConfiguration.SetEdition(name);

      UsageStatisticsConfiguration.ReadData();

      // Ask? - Every week or longer
      if (UsageStatisticsConfiguration.Participation != CusParticipation.Disabled) {
        UsageStatistics.Start(usageStatisticsOutputPath);

        // Collection starts unless participation is Disabled. The participation prompt opens only
        // for Undecided users whose data age is 7 or more, the week in the comment above. It is
        // opened by calling the menu handler directly with null arguments.
        if (UsageStatisticsConfiguration.Participation == CusParticipation.Undecided && 7 <= UsageStatistics.GetDataAge()) {
          ProductImprovementProgramToolStripMenuItem_Click(null, null);
        }
      }
    }

    private void SetPaths() {
      LogicPaths.Executable = Application.StartupPath;

      // On the embedded OS, the admin and user roots are replaced with fixed folders on drive D.
      // Otherwise the values set earlier are kept.
      if (SystemOptions.IsEmbeddedOS) {
        LogicPaths.AdminPath = Path.Combine("D:\\System\\ProgramData\\Belmetor\\", VelnoTia.VelnoTiaModule.Nextimage.Product);
        LogicPaths.UserPath = Path.Combine("D:\\System\\AppData\\Belmetor\\", VelnoTia.VelnoTiaModule.Nextimage.Product);
      }

      // Everything from here on is derived from UserPath, so it has to come after the override
      // above.
      LogicPaths.Temp = Path.Combine(LogicPaths.UserPath, "Temp");
      LogicPaths.ProgramSettings = Path.Combine(LogicPaths.UserPath, "Program Settings");

      // Both stored-data files go under ProgramSettings, so the line above must run first.
      StoredConnections.Instance.Filename = Path.Combine(LogicPaths.ProgramSettings, "StoredConnections.xml");
      StoredFolderInfo.CreateInstance(Path.Combine(LogicPaths.ProgramSettings, "StoredFolders.xml"));

      LogicPaths.Accounts = Path.Combine(LogicPaths.UserPath, "Accounts");

      // Each resource tree takes three roots in this order: user, admin, predefined.
      LogicPaths.PresetsRootPath.PathsSet(Path.Combine(LogicPaths.UserPath, "Presets"), Path.Combine(LogicPaths.AdminPath, "Presets"), Path.Combine(LogicPaths.PredefinedPath, "Presets"));

      // Task settings get only user and predefined roots, with no admin level.
      TaskSettings.SetPaths(Path.Combine(LogicPaths.UserPath, "Task Settings"), Path.Combine(LogicPaths.PredefinedPath, "Task Settings"));

      LogicPaths.IccOutputProfiles.PathsSet(Path.Combine(LogicPaths.UserPath, "Color Management\\IccOutput"), Path.Combine(LogicPaths.AdminPath, "Color Management\\IccOutput"), Path.Combine(LogicPaths.PredefinedPath, "Color Management\\IccOutput"));
      LogicPaths.ClcProfiles.PathsSet(Path.Combine(LogicPaths.UserPath, "Color Management\\Clc"), Path.Combine(LogicPaths.AdminPath, "Color Management\\Clc"), Path.Combine(LogicPaths.PredefinedPath, "Color Management\\Clc"));
      LogicPaths.PrinterProfiles.PathsSet(Path.Combine(LogicPaths.UserPath, "Printer Profiles"), Path.Combine(LogicPaths.AdminPath, "Printer Profiles"), Path.Combine(LogicPaths.PredefinedPath, "Printer Profiles"));
      LogicPaths.PaperSeries.PathsSet(Path.Combine(LogicPaths.UserPath, "Paper Series"), Path.Combine(LogicPaths.AdminPath, "Paper Series"), Path.Combine(LogicPaths.PredefinedPath, "Paper Series"));
      LogicPaths.EmailRecipients.PathsSet(Path.Combine(LogicPaths.UserPath, "Email Recipients"), Path.Combine(LogicPaths.AdminPath, "Email Recipients"), Path.Combine(LogicPaths.PredefinedPath, "Email Recipients"));

      // Usage statistics are written under UserPath\Info, which SetupUsageStatistics reads later.
      usageStatisticsOutputPath = Path.Combine(LogicPaths.UserPath, "Info");

      LogicPaths.Remote = Path.Combine(LogicPaths.UserPath, "Remote");

      SystemOptions.ApplicationName = VelnoTia.VelnoTiaModule.Nextimage.Product;

      IxroRo.AlphaKeyboard.LayoutPath = Path.Combine(LogicPaths.PredefinedPath, "Keyboard Layouts");
    }

    /// <summary>
    /// Keeps the print ICC profile and the file-device ICC profile equal: whichever one changes is
    /// copied to the other.
    /// </summary>
    private void FileDestinationParams_ParamChanged(object sender, EventArgsSetting a) {
      switch (a.ID) {
        // Always use print settings if profile changed
        case PARAMETER_ID.DEST_PRINTICCFILESOURCE:
          // The inequality check stops the two cases from setting each other forever. If the copy
          // raises ParamChanged again, the values already match and nothing more is written.
          if (MainProvider.ParamsDestinationCurrent.FileDeviceIccFile.Value != MainProvider.ParamsDestinationCurrent.PrintIccFileSource.Value) {
            MainProvider.ParamsDestinationCurrent.FileDeviceIccFile.Value = MainProvider.ParamsDestinationCurrent.PrintIccFileSource.Value;
          }
          break;

        // Always use file settings if profile changed
        case PARAMETER_ID.DEST_FILE_DEVICE_ICC_FILE:
          if (MainProvider.ParamsDestinationCurrent.PrintIccFileSource.Value != MainProvider.ParamsDestinationCurrent.FileDeviceIccFile.Value) {
            MainProvider.ParamsDestinationCurrent.PrintIccFileSource.Value = MainProvider.ParamsDestinationCurrent.FileDeviceIccFile.Value;
          }
          break;
      }
    }

    /// <summary>
    /// Changing the ICC file, CALS orientation or BMP direction moves a remote client from the data
    /// viewer back to the settings view. Every change, whichever ID, still reaches the preset
    /// handler.
    /// </summary>
    private void ScanDestinationParams_ParamChanged(object sender, EventArgsSetting a) {
      if (a.ID == PARAMETER_ID.DEST_FILE_DEVICE_ICC_FILE || a.ID == PARAMETER_ID.DEST_FILE_CALS_ORIENTATION || a.ID == PARAMETER_ID.DEST_FILE_BMP_DIRECTION) {
        if (Remote.CurrentState == RemoteHandler.StateType.DataViewer) {
          Remote.CurrentState = RemoteHandler.StateType.Settings;
        }
      }

      PresetParameterHasChanged(sender, a);
    }

    /// <summary>
    /// Rotation, mirror and alignment changes rotate the viewer's selected area again, using the
    /// file adjustment state and the file data size.
    /// </summary>
    private void OnParamChanged_File(object sender, EventArgsSetting a) {
      switch (a.ID) {
        case PARAMETER_ID.FILE_FIXED_ROTATION:
        case PARAMETER_ID.FILE_MIRROR:
        case PARAMETER_ID.FILE_ALIGN:
          viewerWrapper.RotateSelectedArea(BusinessEngine.Instance.FileOperations.AdjustmentSettings.FullRotation, BusinessEngine.Instance.FileOperations.AdjustmentSettings.Mirror.Value, BusinessEngine.Instance.FileOperations.DataSize);
          break;
      }

      // Undo and redo availability is refreshed after every file setting change, not only the
      // cases above.
      UndoButton.Enabled = history.UndoEnabled;
      RedoButton.Enabled = history.RedoEnabled;
    }

    /// <summary>
    /// Handles scan setting changes. A resolution change moves the GUI state, a scanner change
    /// triggers a full refresh, and geometry changes rotate the selection again.
    /// </summary>
    private void OnParamChanged_Scan(object sender, EventArgsSetting a) {
      switch (a.ID) {
        case PARAMETER_ID.SCAN_RESOLUTION:
          // This only applies while a scan state flag is set. An existing image moves to ScanEdit.
          // A running import is stopped only if its finish action is enabled. Otherwise the state
          // becomes ScanEmpty.
          if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.Scan)) {
            if (MainProvider.ImageAvailable) {
              MainProvider.StateMachineProperties.State = GuiStateType.ScanEdit;
            }
            else if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionImporting)) {
              if (actionPanel.ViewModel.FinishMode.IsEnabled) {
                StopScan();
              }
            }
            else {
              MainProvider.StateMachineProperties.State = GuiStateType.ScanEmpty;
            }
          }

          break;

        case PARAMETER_ID.SCAN_SCANNER:
          // A new scanner can mean a different edition, so registration is checked again before
          // the presets, mode, buttons and menus are rebuilt.
          ShowProductRegistrationDialogIfNeeded();

          if (!SystemOptions.IsEmbeddedEdition) {
            LogoPictureBox.Image = Resources.Logo;
          }

          MainProvider.Presets.ResetPresets();

          // Forced changes and TWAIN autoscan runs keep the current mode. Other runs reset it
          // without recording history.
          if (!a.Forced && Twain.Argument != TwainArgumentType.Autoscan) {
            SetModeNoHistory(MainProvider.StateMachineProperties.Mode, true);
          }

          SetButtons(MainProvider.StateMachineProperties);

          // Resends the original-scan and adjustment parameters so their listeners pick up the new
          // scanner's values.
          ScanOperations.OriginalSettingsScan.ForceNotifyParams();
          MainProvider.ParamsAdjustCurrent.ForceNotifyParams();

          SetTitleAndStatus();

          InitializeMenuItems();

          // The demo scanner skips building the update file and checking for scanner software
          // updates.
          if (!ScanOperations.ScannerPropertyInterface.IsDemoScanner) {
            SoftwareUpdater.BuildXmlFile();
            MainHelper.RunScannerSoftwareUpdater(MainHelper.SSUActions.Check);
          }

          DisableTouchModeIfNotAllowed();

          break;

        case PARAMETER_ID.SCAN_MIRROR:
        case PARAMETER_ID.SCAN_FIXED_ROTATION:
        case PARAMETER_ID.SCAN_ALIGN:
          viewerWrapper.RotateSelectedArea(ScanOperations.ScannerSettings.FullRotation, ScanOperations.ScannerSettings.Mirror.Value, ScanOperations.DataSize);
          break;
      }

      UndoButton.Enabled = history.UndoEnabled;
      RedoButton.Enabled = history.RedoEnabled;
    }

    /// <summary>
    /// Called when engine setup ends. An error result sets ExitApplication before the error is
    /// handled, so the handler treats it as fatal.
    /// </summary>
    protected virtual void businessLayer_OnBusinessLogicInitialized(TaskError error) {
      // ...failed: User is informed and program will close
      if (error.Result != GalretiaResult.OK) {
        this.GainFocus();
        ErrorHandler.ExitApplication = true;
        ErrorHandler.Handle(error);
      }

      // From here on, engine error messages are sent to the same ErrorHandler.
      BusinessEngine.Instance.Events.NotifyErrorMessage += (_, e) => {ErrorHandler.Handle(e); };

      // Wait until form is loaded
      while (!bFormLoaded) {
        Thread.Sleep(100);
      }

      this.AttachViewer();

      // The instance is marked ready only after the viewer is attached.
      BusinessEngine.IsInstanceReady = true;

      // OK
      BusinessEngine be = BusinessEngine.Instance;

      ScanOperations = be.ScanOperations;
      GeneralOperations = be.GeneralOperations;

      // This must run on main thread
      BeginInvoke(new InitializeDelegate(OnEngineReady));
    }

    /// <summary>
    /// Attaches the viewer to the engine's GS engine and blocks until that finishes. Only then does
    /// the engine's viewer updater get the viewer interface.
    /// </summary>
    private void AttachViewer() {
      var attach_result = Viewer.Attach(BusinessEngine.Instance.TaskEngine.GetGSEngine());
      attach_result.Wait();

      BusinessEngine.Instance.ViewerUpdater.Attach(Viewer.GetInterface());
    }

    /// <summary>
    /// Returns true only when the user clicks OK. Cancel or closing the box returns false.
    /// </summary>
    private bool businessLayer_NotifyAskUserToReInsertMediaOrCancelHandler() {
      GainFocus();
      return MessageBox.ShowDialog(this, Resources.ReInsertMedieText, Resources.ReInsertMedieTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK;
    }

    /// <summary>
    /// True only for OK, so cancelling or closing the box returns false.
    /// </summary>
    private bool businessLayer_NotifyAskUserToCloseScannerHandler() {
      GainFocus();
      return DialogResult.OK == MessageBox.ShowDialog(this, Resources.LogicEvent_CloseScannerText, Resources.LogicEvent_CloseScannerTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
    }

    /// <summary>
    /// The byte count is shown as a readable size in the text. Only Yes returns true.
    /// </summary>
    private bool businessLayer_NotifyAskUserToContinueSendingLargeEmail(long sizeInBytes) {
      GainFocus();

      return MessageBox.ShowDialog(this, string.Format(Resources.LargeAttachmentText, ControlHelper.GetFileSizeString(sizeInBytes)), Resources.LargeAttachmentTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes;
    }
  }
}
