/*
 * Startup and wiring code for the main form: it attaches the form's handlers to the business-logic
 * events, the parameter groups, the preset lists and the undo history, and it derives every
 * settings, preset, profile and queue path from the user, admin and predefined roots. It also runs
 * the first-start preferences dialogs, the product registration and activation dialogs, and the
 * usage statistics setup. The cloud upload worker's queue events feed a toolbar button whose image
 * reflects the job count. The parameter handlers keep the file and print ICC settings in step and
 * refresh the viewer and the undo and redo buttons when a parameter changes.
 */
namespace Nextimage
{
    using JalreTix;
    using IxroRo;
    using Ctx.Errors.ETL.Manipulating;
    using Ctx.Errors;
    using Ctx.Log;
    using IxnoRel.AccountingAndCost;
    using IxnoRel.Devices.Twain;
    using IxnoRel.Features;
    using IxnoRel.IO.FileTransfer;
    using IxnoRel.Primitives;
    using IxnoRel.Primitives.History;
    using IxnoRel.Settings.Group;
    using IxnoRel.Settings.Item;
    using IxnoRel.Settings.Preset;
    using IxnoRel.StateMachine;
    using IxnoRel.StateMachine.FileData;
    using IxnoRel.StateMachine.MainProvider;
    using IxnoRel.StateMachine.FileManagement;
    using Ctx.Restrictions.MiddleLayer;
    using Ctx.Restrictions;
    using Galretia.SetupPanel;
    using Ctx.Win32;
    using Ctx.Win7;
    using Ctx;
    using VelnoTia;
    using TELSALIA.GUI.Helpers;
    using TELSALIA.Logic.IO.Cloud.BelmetorCloud;
    using TELSALIA.Logic.IO.Cloud.UploadQueue;
    using TELSALIA.Logic.IO.FileSystem;
    using TELSALIA.Logic.IO;
    using TELSALIA.Logic.OS;
    using Nextimage.Helpers.Thumbnail;
    using Nextimage.Helpers;
    using Nextimage.Viewer;
    using StateMachineToolkit;
    using System;
    using System.Drawing.Printing;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Twain;
    using Nextimage.Properties;
    using TELSALIA.GUI.Viewer;

    public partial class NEXTImageForm
    {
        #region Misc
        /// <summary>
        /// Connects the form to the engine. Each `+=` adds a handler to the existing list, so
        /// running this a second time would attach every handler again and each would then fire
        /// twice.
        /// </summary>
        private void SubscribeToEngineEvents()
        {
            // Business-logic events that ask the user something or report a problem are routed to
            // dialog handlers on this form.
            MainProvider.BusinessLogic.Events.AskUserForOverwritingExistingFile += this.businessLayer_NotifyAskUserForOverwritingExistingFileHandler;
            MainProvider.BusinessLogic.Events.AskUserForOverwritingReadOnlyFile += this.businessLayer_NotifyInformUserThatFileIsReadOnlyHandler;
            MainProvider.BusinessLogic.Events.AskUserToContinueOrCancelDueToScannerAdjusting += this.businessLayer_NotifyScannerAdjustingHandler;
            MainProvider.BusinessLogic.Events.AskUserToContinueSendingLargeEmail += this.businessLayer_NotifyAskUserToContinueSendingLargeEmail;
            MainProvider.BusinessLogic.Events.AskUserToInsertMediaOrCancel += this.businessLayer_NotifyAskUserToInsertMediaOrCancelHandler;
            MainProvider.BusinessLogic.Events.AskUserToReInsertMediaOrCancel += this.businessLayer_NotifyAskUserToReInsertMediaOrCancelHandler;
            MainProvider.BusinessLogic.Events.AskUserToCloseScanner += this.businessLayer_NotifyAskUserToCloseScannerHandler;
            MainProvider.BusinessLogic.Events.AskUserToRetryOrCancelDueToScannerNotReady += this.businessLayer_NotifyScannerNotReadyToScanHandler;
            MainProvider.BusinessLogic.Events.AskUserVerifyOrSetNewFilenameOrCancel += this.businessLayer_NotifyVerifyOrSetNextFilenameHandler;
            MainProvider.BusinessLogic.Events.NotifyPathIsNotWritable += this.businessLayer_NotifyInformUserThatPathIsNotWritable;
            MainProvider.BusinessLogic.Events.AskUserToSupportThickOriginal += this.BusinessLogic_AskUserToSupportThickOriginal;
            MainProvider.BusinessLogic.Events.NotifySavedFileMissing += this.businessLayer_NotifySavedFileMissingHandler;
            MainProvider.BusinessLogic.Events.NotifyScannedFileMissing += this.businessLayer_NotifyScannedFileMissingHandler;
            MainProvider.BusinessLogic.Events.NotifySendEmail += this.businessLayer_NotifySendEmail;
            MainProvider.BusinessLogic.Events.NotifySendEmailFailed += this.businessLayer_NotifySendEmailFailedHandler;
            MainProvider.BusinessLogic.Events.NotifySendEmailFailedPlusQuestion += this.businessLayer_NotifySendEmailFailedPlusQuestionHandler;
            MainProvider.BusinessLogic.Events.NotifyUserToWakeUpScanner += this.businessLayer_AskUserIfScannerShouldWaskeUp;
            MainProvider.BusinessLogic.Events.NotifyUpdateScanCount += this.businessLayer_UpdateCountHandler;

            // The history event lets the form react when undo or redo entries change.
            this.history.HistoryChanged += this.HistoryChanged;

            // Some groups get more than one handler. For example, ParamsOriginalCurrentScan goes
            // to both OnParamChanged_Scan and PresetParameterHasChanged.
            // ParamsScanDestinationCurrent is attached only to ScanDestinationParams_ParamChanged,
            // which forwards to PresetParameterHasChanged itself.
            MainProvider.ParamsOriginalCurrentScan.ParamChanged += this.OnParamChanged_Scan;
            MainProvider.ParamsScanDeviceCurrent.ParamChanged += this.OnParamChanged_Scan;
            MainProvider.ParamsAdjustmentIncludingCurrent.ParamChanged += this.OnParamChanged_File;
            MainProvider.ParamsOriginalCurrent.ParamChanged += this.OnParamChanged_File;
            MainProvider.ParamsDestinationCurrent.ParamChanged += this.FileDestinationParams_ParamChanged;
            MainProvider.ParamsPreferences.ParamChanged += this.PresetParameterHasChanged;
            MainProvider.ParamsDestinationCurrent.ParamChanged += this.PresetParameterHasChanged;
            MainProvider.ParamsScanDestinationCurrent.ParamChanged += this.ScanDestinationParams_ParamChanged;
            MainProvider.ParamsAdjustmentIncludingCurrent.ParamChanged += this.PresetParameterHasChanged;
            MainProvider.ParamsOriginalCurrentScan.ParamChanged += this.PresetParameterHasChanged;
            MainProvider.ParamsScanDeviceCurrent.ParamChanged += this.PresetParameterHasChanged;
            MainProvider.ParamsUserScan.ParamChanged += this.PresetParameterHasChanged;
            MainProvider.ParamsAccountChoices.ParamChanged += this.PresetParameterHasChanged;

            // The preset events are separate for file and scan presets, and separate for a change
            // of the current preset and a change of the preset list.
            MainProvider.ParamsFilePresets.evNotifyCurrentPresetChanged += this.FilePresets_evNotifyCurrentPresetChanged;
            MainProvider.ParamsFilePresets.evNotifyPresetListChanged += this.FilePresets_evNotifyPresetListChanged;
            MainProvider.ParamsScanPresets.evNotifyCurrentPresetChanged += this.ScanPresets_evNotifyCurrentPresetChanged;
            MainProvider.ParamsScanPresets.evNotifyPresetListChanged += this.ScanPresets_evNotifyPresetListChanged;
        }
        #endregion Misc

        #region ReadWriteInformation
        /// <summary>
        /// Runs the one-time first-start sequence. It does nothing once FirstTimeMessagesShown is
        /// true.
        /// </summary>
        private void ShowFirstStartupPreferencesDialogIfNeeded()
        {
            var p = MainProvider.ParamsPreferences;

            if (p.FirstTimeMessagesShown.Value)
            {
                return;
            }

            // The flag is set before any dialog opens, so a later call returns early even if this
            // sequence stops partway.
            p.FirstTimeMessagesShown.Value = true;

            Nextimage.Dialogs.FirstStartupPreferencesDialog.Run(this);

            // The preset import from the older locations is skipped on the embedded OS. The
            // embedded dialogs at the end check IsEmbeddedEdition instead, which is a separate
            // flag.
            if (!SystemOptions.IsEmbeddedOS)
            {
                this.ImportPresetsFromNi4();
            }

            this.ApplyFullScreenMode();
            AppMode.TouchMode = Nextimage.Properties.Settings.Default.TouchMode;

            // This places the splitter so that the right-hand panel keeps a fixed width. For
            // example, with a container 1000 wide, a splitter 4 wide and touch mode off, the
            // distance is 1000 − 4 − 290 = 706. In touch mode, defaultPanelWidth replaces 290.
            this.ViewerSetupPanelSplitContainer.SplitterDistance = this.ViewerSetupPanelSplitContainer.Width
                                                                   - this.ViewerSetupPanelSplitContainer.SplitterWidth
                                                                   - (AppMode.TouchMode ? defaultPanelWidth : 290);

            this.SetViewMode();

            // Only the embedded edition continues to the date/time, sleep timer, network and email
            // setup dialogs, which run one after another in that order.
            if (!SystemOptions.IsEmbeddedEdition)
            {
                return;
            }

            Nextimage.Dialogs.DateTimeSetupDialog.Run(this);
            Nextimage.Dialogs.SleepTimerSetupDialog.Run(this);
            Nextimage.Dialogs.NetworkSetupDialog.Run(this);
            Nextimage.Dialogs.EmailSetupDialog.Run(this);
        }

        /// <summary>
        /// Imports XML presets from the admin and user "Custom Presets" folders. It then reloads
        /// both preset lists and shows the import log if one was written.
        /// </summary>
        private void ImportPresetsFromNi4()
        {
            // The log is deleted first, so that a log found afterwards comes from this run's
            // imports. Errors from the delete are ignored; File.Delete does not throw for a
            // missing file.
            string logPath = Path.Combine(LogicPaths.UserPath, "Preset Import.log");

            try
            {
                File.Delete(logPath);
            }
            catch
            {
            }

            // The common application data folder feeds the admin preset root and the per-user
            // application data folder feeds the user root. Both imports write to the same log.
            ImportPresetsFromNi4(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Ctx", "Nextimage", "Custom Presets"), LogicPaths.PresetsRootPath.Admin, logPath);
            ImportPresetsFromNi4(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Ctx", "Nextimage", "Custom Presets"), LogicPaths.PresetsRootPath.User, logPath);

            // The preset lists are refreshed only after both imports, so they include the newly
            // copied files.
            MainProvider.ParamsScanPresets.UpdatePresets();
            MainProvider.ParamsFilePresets.UpdatePresets();

            // If no log exists here, no dialog is shown.
            if (File.Exists(logPath))
            {
                using (var f = new Nextimage.Dialogs.PresetImportDialog())
                {
                    f.LogPath = logPath;
                    f.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Copies every *.xml below fromPath, including subfolders, into the matching place under
        /// toPath. A source folder that does not exist is skipped without error.
        /// </summary>
        private void ImportPresetsFromNi4(string fromPath, string toPath, string logPath)
        {
            if (Directory.Exists(fromPath))
            {
                foreach (var file in Directory.EnumerateFiles(fromPath, "*.xml", SearchOption.AllDirectories))
                {
                    // The target is built by replacing the source root in the file path. For
                    // example, fromPath "A\Custom Presets" and file "A\Custom Presets\Scan\x.xml"
                    // with toPath "P" give "P\Scan\x.xml", which keeps the subfolder layout.
                    PresetUpdater.Import(file, file.Replace(fromPath, toPath), logPath);
                }
            }
        }

        /// <summary>
        /// Decides from the edition whether to ask for registration. Nothing happens while
        /// Twain.Enabled is true.
        /// </summary>
        private void ShowProductRegistrationDialogIfNeeded()
        {
            if (Twain.Enabled)
            {
                return;
            }

            switch (ProductInformation.Edition)
            {
                case ProductInformation.EditionEnum.ACBlackAndWhite:
                case ProductInformation.EditionEnum.CompleteScanAndPrint:
                    this.ShowProductRegistrationDialog();
                    break;
                // For the opt-in trial, the expiry message is shown once. Clearing
                // OptInTrialEnabled afterwards stops later calls from showing it again.
                case ProductInformation.EditionEnum.ScanOnlyOptInTrial:
                    if (ProductInformation.OptInTrialEnabled)
                    {
                        IxroRo.MessageBox.Show(this,
                            Resources.OptInTrialExpired_Text,
                            Resources.OptInTrialExpired_Title,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                        ProductInformation.OptInTrialEnabled = false;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shows the activation dialog and, on OK, re-applies the current mode under the possibly
        /// changed product state.
        /// </summary>
        private void ShowProductRegistrationDialog()
        {
            // The task settings for the current mode and Twain state are saved before the dialog,
            // so the Load below reads back the same settings after the mode is re-applied.
            Nextimage.Helpers.TaskSettings.Save(MainProvider.StateMachineProperties.Mode, Twain.Enabled);

            // The finally block refreshes the registration label whether the dialog returns OK,
            // returns something else or throws.
            try
            {
                if (Nextimage.Dialogs.ProductActivationDialog.Run(this, this.userRegistration.Value) != DialogResult.OK)
                {
                    return;
                }
            }
            finally
            {
                this.UpdateUserRegistrationLabel();
            }

            // These steps run only when the dialog returned OK. Touch mode is checked first, then
            // the mode is set without a history entry, then the task settings are restored.
            this.DisableTouchModeIfNotAllowed();

            this.SetModeNoHistory(MainProvider.StateMachineProperties.Mode, false);

            Nextimage.Helpers.TaskSettings.Load(MainProvider.StateMachineProperties.Mode, Twain.Enabled);

            // Outside the embedded edition, the logo is reset to the standard resource after
            // activation.
            if (!SystemOptions.IsEmbeddedEdition)
            {
                this.LogoPictureBox.Image = Resources.Logo;
            }
        }
        #endregion ReadWriteInformation

        #region EmbeddedScannerActivationWizard
        /// <summary>
        /// Runs the scanner activation wizard, but only on the embedded edition or the embedded OS.
        /// </summary>
        private void EmbeddedScannerActivationWizard()
        {
            if (!(SystemOptions.IsEmbeddedEdition || SystemOptions.IsEmbeddedOS))
            {
                return;
            }

            var twain = MainProvider.ScanOperations;

            using (var activationWizard = new Nextimage.Dialogs.ActivationWizard.FormActivationWizard())
            {
                // The wizard receives the current scanner handle and the serial number read from
                // the scanner properties. If InvokeWizard returns false, the wizard is not shown
                // and the method ends.
                if (!activationWizard.InvokeWizard(twain.ScannerSettings.CurrentScannerHandle, twain.ScannerPropertyInterface.GetValue<string>("ctxScannerProp_saSerialNumber")))
                {
                    return;
                }

                IxroRo.ControlHelper.ScaleFont(activationWizard);

                // A Retry result closes the application with exit code 7, after touch mode has
                // been switched off.
                if (activationWizard.ShowDialog() == DialogResult.Retry)
                {
                    Environment.ExitCode = 7;
                    AppMode.TouchMode = false;
                    Application.Exit();
                }
            }
        }
        #endregion EmbeddedScannerActivationWizard

        #region UsageStatistics
        /// <summary>
        /// Sets up usage statistics collection. usageStatisticsOutputPath is assigned in SetPaths,
        /// so SetPaths has to run before this method.
        /// </summary>
        private void SetupUsageStatistics()
        {
            // The output path and edition are set before ReadData, and Participation is read only
            // after ReadData.
            UsageStatisticsConfiguration.SetOutputPath(this.usageStatisticsOutputPath);
            UsageStatisticsConfiguration.SetEdition(ProductInformationExtension.GetName(ProductInformation.Edition));
            UsageStatisticsConfiguration.ReadData();

            // Collection starts for any participation state other than Disabled, including
            // Undecided.
            if (UsageStatisticsConfiguration.Participation != CusParticipation.Disabled)
            {
                UsageStatistics.Start(this.usageStatisticsOutputPath);

                // While the user is still undecided and GetDataAge returns 7 or more, the product
                // improvement menu handler is called directly, with null sender and args, to ask
                // the user.
                if (UsageStatisticsConfiguration.Participation == CusParticipation.Undecided && UsageStatistics.GetDataAge() >= 7)
                {
                    this.ProductImprovementProgramToolStripMenuItem_Click(null, null);
                }
            }
        }
        #endregion UsageStatistics

        #region LogicPaths
        /// <summary>
        /// Sets the global paths. Almost every path below is built from UserPath, AdminPath or
        /// PredefinedPath, so those roots have to be final before the derived paths are computed.
        /// </summary>
        private void SetPaths()
        {
            LogicPaths.Executable = Application.StartupPath;

            // On the embedded OS, the admin and user roots are replaced with fixed folders on
            // drive D. Elsewhere, they keep the values they already have.
            if (SystemOptions.IsEmbeddedOS)
            {
                LogicPaths.AdminPath = Path.Combine(@"D:\System\ProgramData\Belmetor\", VelnoTiaModule.Nextimage.Product);
                LogicPaths.UserPath = Path.Combine(@"D:\System\AppData\Belmetor\", VelnoTiaModule.Nextimage.Product);
            }

            // For example, a UserPath of "U" gives "U\Temp", "U\Program Settings" and "U\Program
            // Settings\StoredConnections.xml".
            LogicPaths.Temp = Path.Combine(LogicPaths.UserPath, "Temp");
            LogicPaths.ProgramSettings = Path.Combine(LogicPaths.UserPath, "Program Settings");
            StoredConnections.Instance.Filename = Path.Combine(LogicPaths.ProgramSettings, "StoredConnections.xml");
            StoredFolderInfo.CreateInstance(Path.Combine(LogicPaths.ProgramSettings, "StoredFolders.xml"));
            LogicPaths.Accounts = Path.Combine(LogicPaths.UserPath, "Accounts");
            // Each PathsSet call takes the user, admin and predefined folders in that order.
            LogicPaths.PresetsRootPath.PathsSet(Path.Combine(LogicPaths.UserPath, "Presets"), Path.Combine(LogicPaths.AdminPath, "Presets"), Path.Combine(LogicPaths.PredefinedPath, "Presets"));
            TaskSettings.SetPaths(Path.Combine(LogicPaths.UserPath, "Task Settings"), Path.Combine(LogicPaths.PredefinedPath, "Task Settings"));
            LogicPaths.IccOutputProfiles.PathsSet(Path.Combine(LogicPaths.UserPath, @"Color Management\IccOutput"), Path.Combine(LogicPaths.AdminPath, @"Color Management\IccOutput"), Path.Combine(LogicPaths.PredefinedPath, @"Color Management\IccOutput"));
            LogicPaths.ClcProfiles.PathsSet(Path.Combine(LogicPaths.UserPath, @"Color Management\Clc"), Path.Combine(LogicPaths.AdminPath, @"Color Management\Clc"), Path.Combine(LogicPaths.PredefinedPath, @"Color Management\Clc"));
            LogicPaths.PrinterProfiles.PathsSet(Path.Combine(LogicPaths.UserPath, "Printer Profiles"), Path.Combine(LogicPaths.AdminPath, "Printer Profiles"), Path.Combine(LogicPaths.PredefinedPath, "Printer Profiles"));
            LogicPaths.PaperSeries.PathsSet(Path.Combine(LogicPaths.UserPath, "Paper Series"), Path.Combine(LogicPaths.AdminPath, "Paper Series"), Path.Combine(LogicPaths.PredefinedPath, "Paper Series"));
            LogicPaths.EmailRecipients.PathsSet(Path.Combine(LogicPaths.UserPath, "Email Recipients"), Path.Combine(LogicPaths.AdminPath, "Email Recipients"), Path.Combine(LogicPaths.PredefinedPath, "Email Recipients"));

            // Administrators keep the cloud queue under the admin root, and everyone else keeps it
            // under the user root. The upload job file goes inside that folder.
            LogicPaths.CloudQueue = Path.Combine(SystemOptions.IsAdministrator.Value ? LogicPaths.AdminPath : LogicPaths.UserPath, "CloudQueue");

            UploadWorker.Instance.JobFile = Path.Combine(LogicPaths.CloudQueue, "Queue.xml");
            Command.OneExe = Path.Combine(LogicPaths.Executable, "Qt", "contexcloud.exe");

            // Both upload worker events refresh the cloud button. They may arrive off the UI
            // thread, which UpdateCloudButtonImage handles.
            UploadWorker.Instance.InputNeededEvent += (sender, e) =>
            {
                this.UpdateCloudButtonImage();
            };

            UploadWorker.Instance.JobCountChanged += (sender, e) =>
            {
                this.UpdateCloudButtonImage();
            };

            this.usageStatisticsOutputPath = Path.Combine(LogicPaths.UserPath, "Info");

            SystemOptions.ApplicationName = VelnoTiaModule.Nextimage.Product;

            AlphaKeyboard.LayoutPath = Path.Combine(LogicPaths.PredefinedPath, "Keyboard Layouts");
        }

        /// <summary>
        /// Updates the cloud queue button from the worker's current state.
        /// </summary>
        private void UpdateCloudButtonImage()
        {
            // When called from another thread, the update is queued to the UI thread with
            // BeginInvoke, and this call returns without waiting for it.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(this.UpdateCloudButtonImage));
                return;
            }

            Bitmap bitmap = this.GetCloudImage();
            bool visible = bitmap != null;

            // If GetCloudImage returns null, the button is hidden; otherwise the button is shown
            // with that image.
            this.cloudQueueButton.Visible = visible;
            if (visible)
            {
                this.cloudQueueButton.SetImages(bitmap);
            }
        }

        /// <summary>
        /// Picks the cloud button image, or null to hide the button.
        /// </summary>
        private Bitmap GetCloudImage()
        {
            if (!ProductInformation.AllowCloudFeatures)
            {
                return null;
            }

            // A job that needs input takes priority over the job count and shows the plain cloud
            // image.
            if (UploadWorker.Instance.InputNeeded)
            {
                return Resources.cloud;
            }

            // Counts 1 to 8 each have their own image. With no jobs the button is hidden. Any
            // other count uses cloud_9; for example, 12 jobs show cloud_9.
            switch (UploadWorker.Instance.JobCount)
            {
                case 0: return null;
                case 1: return Resources.cloud_1;
                case 2: return Resources.cloud_2;
                case 3: return Resources.cloud_3;
                case 4: return Resources.cloud_4;
                case 5: return Resources.cloud_5;
                case 6: return Resources.cloud_6;
                case 7: return Resources.cloud_7;
                case 8: return Resources.cloud_8;
                default: return Resources.cloud_9;
            }
        }
        #endregion LogicPaths

        #region Updatefunctions
        /// <summary>
        /// Keeps the print ICC source and the file ICC file equal, whichever of the two changes.
        /// </summary>
        private void FileDestinationParams_ParamChanged(object sender, EventArgsSetting a)
        {
            switch (a.ID)
            {
                // Each case writes only when the values differ. If writing a Value raises
                // ParamChanged again, the other case finds the values equal and stops, so the two
                // settings do not keep updating each other.
                case PARAMETER_ID.DEST_PRINTICCFILESOURCE:
                    if (MainProvider.ParamsDestinationCurrent.PrintIccFileSource.Value != MainProvider.ParamsDestinationCurrent.FileIccFile.Value)
                    {
                        MainProvider.ParamsDestinationCurrent.FileIccFile.Value = MainProvider.ParamsDestinationCurrent.PrintIccFileSource.Value;
                    }

                    // The viewer's ICC source follows the new value only in file mode.
                    if (MainProvider.StateMachineProperties.IsFileMode)
                    {
                        this.Viewer.Tools.Image.IccSource = MainProvider.ParamsDestinationCurrent.FileIccFile.Value;
                    }

                    break;
                case PARAMETER_ID.DEST_FILE_DEVICE_ICC_FILE:
                    if (MainProvider.ParamsDestinationCurrent.FileIccFile.Value != MainProvider.ParamsDestinationCurrent.PrintIccFileSource.Value)
                    {
                        MainProvider.ParamsDestinationCurrent.PrintIccFileSource.Value = MainProvider.ParamsDestinationCurrent.FileIccFile.Value;
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles changes to the scan destination parameters.
        /// </summary>
        private void ScanDestinationParams_ParamChanged(object sender, EventArgsSetting a)
        {
            switch (a.ID)
            {
                case PARAMETER_ID.DEST_SCANMODE:
                case PARAMETER_ID.DEST_PRINTCOLORMANAGEMENTMODE:
                    this.UpdateScanIccInViewer();
                    break;
            }

            // Every scan destination change, whatever its ID, is also passed to
            // PresetParameterHasChanged, because that handler is not attached to this group
            // directly.
            this.PresetParameterHasChanged(sender, a);
        }

        private void UpdateScanIccInViewer()
        {
        }

        /// <summary>Handles ParamChanged-event raised by the file adjustment params group and the file original params group.</summary>
        private void OnParamChanged_File(object sender, EventArgsSetting a)
        {
            // A change to rotation, alignment or mirroring rotates the selected area in the viewer
            // again, using the combined rotation, the mirror flag and the current data size.
            switch (a.ID)
            {
                case PARAMETER_ID.FILE_FIXED_ROTATION:
                case PARAMETER_ID.FILE_ALIGN:
                case PARAMETER_ID.FILE_MIRROR:
                    this.viewerWrapper.RotateSelectedArea(MainProvider.ParamsAdjustmentIncludingCurrent.FullRotation, MainProvider.ParamsAdjustmentIncludingCurrent.Mirror.Value, MainProvider.BusinessLogic.FileOperations.DataSize);
                    break;
            }

            // The undo and redo buttons are refreshed on every file parameter change, not only for
            // the cases above.
            this.UndoButton.Enabled = this.history.UndoEnabled;
            this.RedoButton.Enabled = this.history.RedoEnabled;
        }
        #endregion Updatefunctions
    }
}
