/*
 * Sets up the main form's startup environment and routes parameter-change events into viewer
 * refreshes. SetPaths builds the per-user, admin and predefined folder trees, and Migrate copies
 * settings from older folders into those trees, so SetPaths has to run first. The cloud upload
 * worker's events drive the cloud toolbar button. The file and scan parameter handlers share the
 * applyingHistoryGroup flags with the history begin and end handlers, so a history group gets one
 * viewer refresh at its end. The business-layer handler waits for the form to load, builds three
 * size policies and hands control back to the UI thread.
 */
using BrightIdeasSoftware;
using Galretia.Cloud;
using Galretia.Cloud.UploadQueue;
using IxroRo;
using Ctx.DocumentHandling.PostProcessing;
using Galretia.EmbeddedSetup;
using Ctx.Errors;
using Galretia.FileSystem.Connections;
using Galretia.FileSystem.INPUT.Common;
using Galretia.FileSystem.Paths;
using IxnoRel;
using IxnoRel.Features;
using IxnoRel.History;
using IxnoRel.Images;
using IxnoRel.Images.Helpers;
using IxnoRel.Images.ScannerInterface;
using IxnoRel.PrintServices;
using IxnoRel.Primitives;
using IxnoRel.Primitives.Enums;
using IxnoRel.Primitives.History;
using IxnoRel.Primitives.IO;
using IxnoRel.Profile;
using IxnoRel.Profile.Sections.Internal;
using IxnoRel.Settings;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.OutputFilter;
using IxnoRel.Settings.SavingApplicationTransfer;
using IxnoRel.Settings.SizePolicy;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.characteristic.EmbeddedFlags;
using IxnoRel.Validate;
using Ctx.NextImageViewerWrapper;
using Galretia.SetupPanel;
using Galretia.SetupPanel.DropDownButtons;
using Ctx.StateMachineToolkit;
using Ctx.ThumbnailCompWrapper;
using VelnoTia;
using JalreTix;
using NEXTImage.Definitions;
using NEXTImage.Dialogs;
using NEXTImage.Dialogs.ActivationWizard;
using NEXTImage.Dialogs.BarcodeDialog;
using NEXTImage.Dialogs.PasswordDialogs;
using NEXTImage.Helpers;
using NEXTImage.Helpers.FormTiles;
using NEXTImage.InfoButton;
using NEXTImage.Properties;
using NEXTImage.Viewers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace NEXTImage
{
    public partial class NEXTImageForm : Form
    {
        #region Private Methods

        private void ShowProductRegistrationDialogIfNeeded()
        {
            // Nothing happens unless the program was started with the Autoscan argument; every
            // other start returns here.
            if (TwainArgument != TwainArgumentType.Autoscan)
            {
                return;
            }
            switch (ProductInformation.Edition)
            {
                case ProductInformation.EditionEnum.Recognition:
                case ProductInformation.EditionEnum.ImageScan:
                    ShowProductRegistrationDialog();
                    break;
                case ProductInformation.EditionEnum.ViewOnly:
                    // Only ViewOnly with the opt-in trial flag set shows the expiry message. The
                    // flag is cleared straight after, so a later call in this run falls through
                    // without a message. Editions not listed do nothing.
                    if (ProductInformation.OptInTrialEnabled)
                    {
                        IxroRo.MessageBox.Show(this, Resources.OptInTrialExpired_Text, Resources.OptInTrialExpired_Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        ProductInformation.OptInTrialEnabled = false;
                    }
                    break;
            }
        }

        private void ShowProductRegistrationDialog()
        {
            // The current mode's task settings are saved before the dialog opens so they can be
            // loaded back after a successful activation.
            TaskSettings.Save(MainProvider.StateMachineProperties.Mode);
            DialogResult registrationResult = ProductActivationDialog.Run(this);
            // A result other than OK leaves the form unchanged. The settings saved above are not
            // reloaded in that case.
            if (registrationResult == DialogResult.OK)
            {
                DisableTouchModeIfNotAllowed();
                // After activation the mode is set again without history and its task settings are
                // reloaded, so the controls match the edition now in effect.
                SetModeNoHistory(MainProvider.StateMachineProperties.Mode, false);
                TaskSettings.Load(MainProvider.StateMachineProperties.Mode);
                if (!EmbeddedOptions.IsEmbeddedEdition)
                {
                    // The logo is chosen from the edition as it reads after activation: ViewOnly
                    // gets the free logo, every other edition the standard one. Embedded editions
                    // keep theirs.
                    LogoPictureBox.Image = ProductInformation.Edition == ProductInformation.EditionEnum.ViewOnly ? Resources.LogoFree : Resources.Logo4_0;
                }
            }
        }

        private void EmbeddedScannerActivationWizard()
        {
            // The wizard is considered when either flag is set. Only when both the embedded
            // edition and the embedded OS flags are false does it return.
            if (!EmbeddedOptions.IsEmbeddedEdition && !EmbeddedOptions.IsEmbeddedOS)
            {
                return;
            }

            FormActivationWizard form = new FormActivationWizard();
            // The wizard gets the current scanner handle and the scanner's serial-number property
            // turned into a string. If InvokeWizard returns false, no dialog is shown.
            if (!form.InvokeWizard(BusinessEngine.Instance.ScanOperations.ScannerSettings.CurrentScannerHandle,
                ((object)BusinessEngine.Instance.ScanOperations.TaskEngine.Properties.GetValue("ctxScannerProp_saSerialNumber")).ToString()))
            {
                return;
            }

            ControlHelper.ScaleFont(form, null);
            // A Retry result ends the program with exit code 7. Touch mode is switched off before
            // Application.Exit.
            if (form.ShowDialog() == DialogResult.Retry)
            {
                Environment.ExitCode = 7;
                AppMode.TouchMode = false;
                Application.Exit();
            }
        }

        private void SetupUsageStatistics()
        {
            // Output path and edition are set before ReadData, so the stored participation data is
            // read with them in place.
            UsageStatisticsConfiguration.SetOutputPath(UsageStatisticsOutputPath);
            UsageStatisticsConfiguration.SetEdition(ProductInformation.Edition.GetName());
            UsageStatisticsConfiguration.ReadData();

            // For any participation value other than 3, statistics collection is started at the
            // output path.
            if (UsageStatisticsConfiguration.Participation != (CusParticipation)3)
            {
                UsageStatistics.Start(UsageStatisticsOutputPath);

                // While participation is still Undefined, the program dialog is opened through its
                // menu handler once GetDataAge reports 7 or more. The handler is called with null
                // sender and args.
                if (UsageStatisticsConfiguration.Participation == CusParticipation.Undefined)
                {
                    if (UsageStatistics.GetDataAge() >= 7)
                    {
                        ProductImprovementProgramToolStripMenuItem_Click(null, null);
                    }
                }
            }
        }

        private void SetPaths()
        {
            // Later paths are built from values assigned here, so the order matters.
            // ProgramSettings must be set before the stored-connection and stored-folder files are
            // placed inside it, and CloudQueue before the queue job file.
            IxnoRelPaths.Executable = Application.StartupPath;

            SystemUser.Temp = Path.Combine(SystemUser.UserPath, "Temp");
            IxnoRelPaths.ProgramSettings = Path.Combine(SystemUser.UserPath, "Program Settings");
            StoredConnections.Instance.Filename = Path.Combine(IxnoRelPaths.ProgramSettings, "StoredConnections.xml");
            StoredFolderInfo.CreateInstance(Path.Combine(IxnoRelPaths.ProgramSettings, "StoredFolders.xml"));
            IxnoRelPaths.Accounts = Path.Combine(SystemUser.UserPath, "Accounts");

            // Most resource kinds get three roots: the user's custom folder, the admin's custom
            // folder and the predefined folder shipped with the program. For example, presets come
            // from UserPath\Custom Presets, AdminPath\Custom Presets and PredefinedPath\Predefined
            // Presets.
            IxnoRelPaths.PresetsRootPath.PathsSet(Path.Combine(SystemUser.UserPath, "Custom Presets"),
                Path.Combine(SystemUser.AdminPath, "Custom Presets"), Path.Combine(SystemUser.PredefinedPath, "Predefined Presets"));
            TaskSettings.SetPaths(Path.Combine(SystemUser.UserPath, "Current Task Settings"), Path.Combine(SystemUser.PredefinedPath, "Predefined Task Settings"));

            IxnoRelPaths.IccOutputProfiles.PathsSet(Path.Combine(SystemUser.UserPath, "Custom Color Management\\IccOutput"),
                Path.Combine(SystemUser.AdminPath, "Custom Color Management\\IccOutput"), Path.Combine(SystemUser.PredefinedPath, "Predefined Color Management\\IccOutput"));
            IxnoRelPaths.ClcProfiles.PathsSet(Path.Combine(SystemUser.UserPath, "Custom Color Management\\Clc"),
                Path.Combine(SystemUser.AdminPath, "Custom Color Management\\Clc"), Path.Combine(SystemUser.PredefinedPath, "Predefined Color Management\\Clc"));
            IxnoRelPaths.PrinterProfiles.PathsSet(Path.Combine(SystemUser.UserPath, "Custom Printer Profiles"),
                Path.Combine(SystemUser.AdminPath, "Custom Printer Profiles"), Path.Combine(SystemUser.PredefinedPath, "Predefined Printer Profiles"));
            IxnoRelPaths.PaperSeries.PathsSet(Path.Combine(SystemUser.UserPath, "Custom Paper Series"),
                Path.Combine(SystemUser.AdminPath, "Custom Paper Series"), Path.Combine(SystemUser.PredefinedPath, "Predefined Paper Series"));
            IxnoRelPaths.EmailRecipients.PathsSet(Path.Combine(SystemUser.UserPath, "Email Recipients"),
                Path.Combine(SystemUser.AdminPath, "Email Recipients"), Path.Combine(SystemUser.PredefinedPath, "Email Recipients"));

            // With admin rights the cloud queue lives under the admin path, otherwise under the
            // user path. The queue file and the cloud executable path are derived from it and from
            // the executable folder.
            IxnoRelPaths.CloudQueue = Path.Combine(SystemUser.HasAdminRights ? SystemUser.AdminPath : SystemUser.UserPath, "CloudQueue");
            UploadWorker.Instance.JobFile = Path.Combine(IxnoRelPaths.CloudQueue, "Queue.xml");
            Galretia.Cloud.One.Command.OneExe = Path.Combine(IxnoRelPaths.Executable, "Qt", "contexcloud.exe");
            // Both worker events refresh the cloud button. They may be raised off the UI thread,
            // which is why UpdateCloudButtonImage marshals itself with BeginInvoke.
            UploadWorker.Instance.InputNeededEvent += (_, __) => UpdateCloudButtonImage();
            UploadWorker.Instance.JobCountChanged += (_, __) => UpdateCloudButtonImage();

            UsageStatisticsOutputPath = Path.Combine(SystemUser.UserPath, "CUS");

            IxnoRelSettings.ApplicationName = VelnoTiaModule.NextImage.Name;
            AlphaKeyboard.LayoutPath = Path.Combine(SystemUser.PredefinedPath, "Keyboard Layouts");
        }

        private void Migrate()
        {
            // MigrateTo_4_3 is the only migration step. It reads TaskSettings.Paths and
            // IxnoRelPaths.ProgramSettings, so SetPaths must already have run.
            MigrateTo_4_3();
        }

        private void MigrateTo_4_3()
        {
            // A legacy folder that does not exist becomes null, and every later step treats null
            // as no source.
            string settingsDir = System.IO.Path.Combine(SystemUser.UserPath, "Settings");

            if (!System.IO.Directory.Exists(settingsDir))
                settingsDir = null;

            string twainSettingsDir = System.IO.Path.Combine(SystemUser.UserPath, "Twain-Settings");

            if (!System.IO.Directory.Exists(twainSettingsDir))
                twainSettingsDir = null;

            string mostRecentSettingsDir;

            //
            // Find out which is the most recent one among "settings" and "twain-settings" folders
            //
            if (twainSettingsDir == null)
                mostRecentSettingsDir = settingsDir;
            else
                if (settingsDir == null)
                    mostRecentSettingsDir = twainSettingsDir;
                else
                {
                    var settingsDirFileDates = new System.IO.DirectoryInfo(settingsDir).EnumerateFiles().Select(x => x.LastWriteTime).OrderByDescending(x => x).ToList();
                    var twainSettingsDirFileDates = new System.IO.DirectoryInfo(twainSettingsDir).EnumerateFiles().Select(x => x.LastWriteTime).OrderByDescending(x => x).ToList();

                    if (settingsDirFileDates.Count == 0)
                        mostRecentSettingsDir = settingsDir;
                    else
                        if (twainSettingsDirFileDates.Count == 0)
                        mostRecentSettingsDir = twainSettingsDir;
                    else
                            if (settingsDirFileDates[0] > twainSettingsDirFileDates[0])
                        mostRecentSettingsDir = settingsDir;
                    else
                        mostRecentSettingsDir = twainSettingsDir;
                }
            //
            // Copy user settings from previous versions
            //
            if (settingsDir != null)
            {
                // Settings feeds the scan and file task folders, Twain-Settings feeds the app task
                // folder, and only the more recent of the two feeds the program settings folder.
                CopyIfEmpty(settingsDir, TaskSettings.Paths[TaskTab.Function.Scan].User);
                CopyIfEmpty(settingsDir, TaskSettings.Paths[TaskTab.Function.File].User);
            }
            if (twainSettingsDir != null)
                CopyIfEmpty(twainSettingsDir, TaskSettings.Paths[TaskTab.Function.App].User);
            if (mostRecentSettingsDir != null)
                CopyIfEmpty(mostRecentSettingsDir, IxnoRelPaths.ProgramSettings);
        }

        private void CopyIfEmpty(string sourceDirectory, string targetDirectory)
        {
            // The target counts as already used once it holds any .xml file, and then nothing is
            // copied, so earlier user settings are never overwritten. Directory.EnumerateFiles
            // throws if the target folder does not exist.
            if (Directory.EnumerateFiles(targetDirectory, "*.xml").Any())
                return;

            FileUtility.CopyFolder(sourceDirectory, targetDirectory);
        }

        private void UpdateCloudButtonImage()
        {
            // When called from a worker thread, the call is queued onto the UI thread and returns
            // at once. The button is changed only on the thread that owns it.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => UpdateCloudButtonImage()));
                return;
            }

            var image = GetCloudImage();

            // A null image hides the button and clears its picture. Any other image is assigned
            // first and then the button is shown.
            if (image == null)
            {
                cloudButton.Visible = false;
                cloudButton.Image = null;
                return;
            }

            cloudButton.Image = image;
            cloudButton.Visible = true;
        }

        private Bitmap GetCloudImage()
        {
            // When cloud features are not allowed, the result is always null, so the button stays
            // hidden whatever the queue holds.
            if (!MainHelper.AllowCloudFeatures)
            {
                return null;
            }

            // A job that needs input takes precedence over the job count and shows the warning
            // image.
            if (UploadWorker.Instance.InputNeeded)
            {
                return Resources.CloudWarning;
            }

            // The count picks an image from Cloud1 to Cloud8. Nine or more jobs all share Cloud9,
            // so 12 jobs show Cloud9, and zero jobs give null and hide the button.
            switch (UploadWorker.Instance.JobCount)
            {
                case 0: return null;
                case 1: return Resources.Cloud1;
                case 2: return Resources.Cloud2;
                case 3: return Resources.Cloud3;
                case 4: return Resources.Cloud4;
                case 5: return Resources.Cloud5;
                case 6: return Resources.Cloud6;
                case 7: return Resources.Cloud7;
                case 8: return Resources.Cloud8;
                default: return Resources.Cloud9;
            }
        }

        private void history_ApplyingHistoryGroupBegin()
        {
            // While this flag is set, the parameter handlers do not refresh the viewer. They only
            // mark applyingHistoryGroupViewerUpdate, so a whole group is drawn once at its end.
            this.applyingHistoryGroup = true;
            this.Cursor = Cursors.WaitCursor;
        }

        private void history_ApplyingHistoryGroupEnd()
        {
            // The flag is cleared before the deferred refresh, so changes raised during that
            // refresh update the viewer directly again.
            this.applyingHistoryGroup = false;

            // The refresh runs only if some change during the group asked for it. The image and
            // paper frame are redrawn only when the main viewer is visible, but the request flag
            // is cleared either way.
            if (this.applyingHistoryGroupViewerUpdate)
            {
                this.Busy = true;

                if (this.MainViewer.Visible)
                {
                    this.MainViewer.UpdateImage();
                    this.MainViewer.UpdatePaperFrame();
                }

                this.Busy = false;
                this.applyingHistoryGroupViewerUpdate = false;
            }

            this.Cursor = Cursors.Default;
        }

        private void FileDestinationParams_ParamChanged(object sender, IxnoRel.Settings.Item.SettingEventArgs e)
        {
            switch (e.ID)
            {
                // The ICC type and profile IDs are matched and do nothing here.
                case PARAMETER_ID.FILE_ICC_OUTPUT_TYPE:
                case PARAMETER_ID.PRINT_ICC_OUTPUT_TYPE:
                case PARAMETER_ID.FILE_ICC_OUTPUT_PROFILE:
                    break;

                case PARAMETER_ID.FILE_ICC_FILE:
                    // The file ICC file and the print ICC source are kept equal. A value that
                    // already matches is not assigned again, so if an assignment raises this event
                    // once more, the mirroring stops after one round.
                    if (MainProvider.ParamsDestinationCurrent.FileIccFile.Value != MainProvider.ParamsDestinationCurrent.PrintIccFileSource.Value)
                    {
                        MainProvider.ParamsDestinationCurrent.PrintIccFileSource.Value = MainProvider.ParamsDestinationCurrent.FileIccFile.Value;
                    }
                    break;

                // This direction copies the print source into the file ICC value and, in file
                // mode, also updates the viewer's input profile.
                case PARAMETER_ID.PRINT_ICC_FILE_SOURCE:
                    if (MainProvider.ParamsDestinationCurrent.PrintIccFileSource.Value != MainProvider.ParamsDestinationCurrent.FileIccFile.Value)
                    {
                        MainProvider.ParamsDestinationCurrent.FileIccFile.Value = MainProvider.ParamsDestinationCurrent.PrintIccFileSource.Value;
                    }
                    // Outside file mode only the value is copied and the viewer's input profile is
                    // left as it is.
                    if (MainProvider.StateMachineProperties.IsFileMode)
                    {
                        this.MainViewer.IccInputSet(MainProvider.ParamsDestinationCurrent.FileIccFile.Value);
                    }
                    break;
            }
        }

        private void ScanDestinationParams_ParamChanged(object sender, IxnoRel.Settings.Item.SettingEventArgs e)
        {
            // Only the three scan ICC IDs call UpdateScanIccInViewer. Every other ID goes straight
            // on.
            switch (e.ID)
            {
                case PARAMETER_ID.SCAN_ICC_OUTPUT_TYPE:
                case PARAMETER_ID.SCAN_ICC_FILE:
                case PARAMETER_ID.SCAN_ICC_OUTPUT_PROFILE:
                    UpdateScanIccInViewer();
                    break;
                default:
                    break;
            }
            // Every scan destination change, ICC or not, is passed on to PresetParameterHasChanged
            // after the switch.
            PresetParameterHasChanged(sender, e);
        }

        private void UpdateScanIccInViewer()
        {
        }

        protected void OnParamChanged_File(object sender, SettingEventArgs e)
        {
            bool bUpdateOtherInputs = false;

            switch (e.ID)
            {
                case PARAMETER_ID.UR_FILE_BACKGROUND_COLOR:
                    // The fill colour setting is an ARGB integer, turned into the viewer's
                    // background colour.
                    MainViewer.colorBackgroundImage = Color.FromArgb(MainProvider.ParamsAdjustCurrent.FillColor.Value);
                    break;
                case PARAMETER_ID.UR_FILE_ROTATION_FIXED:
                case PARAMETER_ID.UR_FILE_ROTATION_ALIGN:
                case PARAMETER_ID.UR_FILE_ROTATION_MIRROR:
                    SetViewersRotationAndMirror();
                    // The viewer centre is turned back into unrotated pixel coordinates using the
                    // rotation stored before this change, then into coordinates for the new
                    // rotation, so the view stays on the same image point. dFilePrevRotation is
                    // updated only after both conversions, ready for the next change.
                    if (MainProvider.ImageAvailable)
                    {
                        int x, y, newX, newY;

                        MainHelper.RotatedPixelPointToPixelPoint(dFilePrevRotation, MainProvider.ParamsAdjustCurrent.Mirror.Value, MainProvider.DataSize.Width, MainProvider.DataSize.Height, MainViewer.ImageCenter.X, MainViewer.ImageCenter.Y, out x, out y);
                        MainHelper.PixelPointToRotatedPixelPoint(x, y, out newX, out newY);
                        dFilePrevRotation = MainProvider.ParamsAdjustCurrent.FixedRotation.Value + MainProvider.ParamsAdjustCurrent.Align.Value;
                        MainViewer.ImageCenter = new Point(newX, newY);
                        bUpdateOtherInputs = true;
                        MainProvider.FileImageCenter = MainViewer.ImageCenter;
                    }
                    break;

                case PARAMETER_ID.UR_FILE_INTERPOLATION_METHOD:
                case PARAMETER_ID.UR_FILE_INTERPOLATION_SUPERSAMPLING:
                    break;
            }

            // When e.Forced is true nothing in this block runs, so a forced change never refreshes
            // the viewer here, whatever the rotation case set above.
            if (!e.Forced)
            {
                // A refresh is requested for every unforced change except while an import is
                // running.
                bUpdateOtherInputs = !MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionImporting);
                // The range test relies on the enum order and excludes both bounds. Inside it, the
                // four static autosize IDs never cause a refresh.
                if (e.ID > PARAMETER_ID.UR_AUTO_DETECTION_TASK && e.ID < PARAMETER_ID.UR_IMAGE_SOURCE)
                {
                    switch (e.ID)
                    {
                        case PARAMETER_ID.UR_STATIC_AUTOSIZE_AUTO_REVERT_TIME:
                        case PARAMETER_ID.UR_STATIC_AUTOSIZE_DETECTION:
                        case PARAMETER_ID.UR_STATIC_AUTOSIZE_ENABLED:
                        case PARAMETER_ID.UR_STATIC_AUTOSIZE_MODE:
                            bUpdateOtherInputs = false;
                            break;
                    }
                }
                if (e.ID == PARAMETER_ID.UR_EX_INDEXED_COLORIMAGE_SHOW)
                {
                    // Showing the indexed colour image causes a refresh only when it is turned on;
                    // turning it off does not.
                    bUpdateOtherInputs = MainProvider.ParamsAdjustCurrent.IndexedColorShowInViewer.Value;
                }

                if (bUpdateOtherInputs)
                {
                    // During a history group the refresh is only noted and is done once by
                    // history_ApplyingHistoryGroupEnd.
                    if (applyingHistoryGroup)
                    {
                        applyingHistoryGroupViewerUpdate = true;
                    }
                    else
                    {
                        this.Busy = true;
                        MainViewer.UpdateImage();
                        MainViewer.UpdatePaperFrame();
                        this.Busy = false;
                    }
                }
            }

            // Undo and redo buttons are re-synced after every change, forced ones included.
            UndoButton.Enabled = history.UndoEnabled;
            RedoButton.Enabled = history.RedoEnabled;
        }

        protected void OnParamChanged_Scan(object sender, SettingEventArgs e)
        {
            bool bUpdateOtherInputs = false;
            PARAMETER_ID paramId = e.ID;
            bool forced = e.Forced;

            switch (paramId)
            {
                case PARAMETER_ID.DEVICE_ID:
                    // A device change moves the state machine to ScanEdit when an image is loaded
                    // and to ScanEmpty when nothing is loaded. During an import it presses Stop
                    // instead, if Stop is enabled, and leaves the state alone.
                    if (MainProvider.ImageAvailable)
                    {
                        MainProvider.StateMachineProperties.State = GuiStateType.ScanEdit;
                    }
                    else if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionImporting))
                    {
                        if (StopButton.Enabled)
                            StopButton_Click(null, null);
                    }
                    else
                    {
                        MainProvider.StateMachineProperties.State = GuiStateType.ScanEmpty;
                    }
                    break;
                case PARAMETER_ID.SCANNER_CONNECTED:
                    // A newly connected scanner sets the scanner family, the logo and the presets
                    // again before the mode and buttons are rebuilt from them.
                    ProductInformation.ScannerFamily = BusinessEngine.Instance.ScanOperations.ScannerInterface.ScannerFamily;
                    if (!EmbeddedOptions.IsEmbeddedEdition)
                    {
                        LogoPictureBox.Image = (ProductInformation.Edition == ProductInformation.EditionEnum.ViewOnly) ? Resources.LogoFree : Resources.Logo4_0;
                    }
                    MainProvider.Presets.ResetPresets();

                    // The mode is set again without history only for unforced notices outside
                    // Autoscan starts.
                    if (!forced && TwainArgument != TwainArgumentType.Autoscan)
                    {
                        SetModeNoHistory(MainProvider.StateMachineProperties.Mode, true);
                    }
                    SetButtons(MainProvider.StateMachineProperties);
                    AdjustBottomToolBarWidth();
                    // Forcing both parameter sets to notify again makes every listener, including
                    // these handlers, catch up with the new scanner's values.
                    BusinessEngine.Instance.ScanOperations.OriginalSettingsScan.ForceNotifyParams();
                    MainProvider.ParamsAdjustCurrent.ForceNotifyParams();
                    SetTitleAndStatus();
                    InitializeMenuItems();
                    // Updater checks and registration monitoring are skipped for the demo scanner.
                    if (!BusinessEngine.Instance.ScanOperations.ScannerInterface.IsDemoScanner)
                    {
                        SoftwareUpdater.BuildXmlFile();
                        StartMonitorUserRegistration();
                        MainHelper.RunScannerSoftwareUpdater(MainHelper.SSUActions.Check);
                    }

                    DisableTouchModeIfNotAllowed();
                    break;
                case PARAMETER_ID.UR_SCAN_BACKGROUND_COLOR:
                    this.MainViewer.colorBackgroundImage = Color.FromArgb(MainProvider.ParamsAdjustCurrent.FillColor.Value);
                    this.MainViewer.UpdateImage(); break;
                case PARAMETER_ID.UR_IMAGE_ROTATION_ALIGN:
                case PARAMETER_ID.UR_IMAGE_ROTATION_MIRROR:
                case PARAMETER_ID.UR_IMAGE_ROTATION_FIXED:
                    SetViewersRotationAndMirror();
                    if (MainProvider.ImageAvailable)
                    {
                        int x, y, newX, newY;

                        // Same centre-keeping step as in the file handler, using the scan rotation
                        // stored before this change. Here the rotation case does matter later,
                        // because the test below also lets forced changes through when it set the
                        // flag.
                        MainHelper.RotatedPixelPointToPixelPoint(dScanPrevRotation, MainProvider.ParamsAdjustCurrent.Mirror.Value, MainProvider.DataSize.Width, MainProvider.DataSize.Height, MainViewer.ImageCenter.X, MainViewer.ImageCenter.Y, out x, out y);
                        MainHelper.PixelPointToRotatedPixelPoint(x, y, out newX, out newY);
                        dScanPrevRotation = MainProvider.ParamsAdjustCurrent.FixedRotation.Value + MainProvider.ParamsAdjustCurrent.Align.Value;
                        MainViewer.ImageCenter = new Point(newX, newY);
                        bUpdateOtherInputs = true;
                        MainProvider.ScanImageCenter = MainViewer.ImageCenter;
                    }
                    break;
                default:
                    break;
            }

            // A forced change gets here only when the rotation case above asked for a refresh. The
            // flag then starts as true and the tests below can switch it off again.
            if (!forced || bUpdateOtherInputs)
            {
                bUpdateOtherInputs = true;
                if ((paramId > PARAMETER_ID.UR_AUTO_DETECTION_TASK && paramId < PARAMETER_ID.UR_IMAGE_SOURCE))
                {
                    switch (paramId)
                    {
                        case PARAMETER_ID.UR_STATIC_AUTOSIZE_AUTO_REVERT_TIME:
                        case PARAMETER_ID.UR_STATIC_AUTOSIZE_DETECTION:
                        case PARAMETER_ID.UR_STATIC_AUTOSIZE_ENABLED:
                        case PARAMETER_ID.UR_STATIC_AUTOSIZE_MODE:
                            bUpdateOtherInputs = false;
                            break;
                    }
                }
                // The && tests bind before the ||. Scanner IDs strictly between SCANNER_START and
                // SANE_START, or strictly between SCANNER_TESTMODE_CH and SCANNER_TESTMODE_END,
                // never refresh the viewer.
                if (paramId > PARAMETER_ID.SCANNER_START && paramId < PARAMETER_ID.SANE_START ||
                    paramId > PARAMETER_ID.SCANNER_TESTMODE_CH && paramId < PARAMETER_ID.SCANNER_TESTMODE_END)
                {
                    bUpdateOtherInputs = false;
                }
                else if (_scanParamsNotToUpdate.Contains(paramId))
                {
                    // IDs listed in _scanParamsNotToUpdate are also kept from refreshing. The
                    // indexed-colour ID is checked only if neither test above matched.
                    bUpdateOtherInputs = false;
                }
                else
                    if (paramId == PARAMETER_ID.UR_EX_INDEXED_COLORIMAGE_SHOW)
                {
                    bUpdateOtherInputs = MainProvider.ParamsAdjustCurrent.IndexedColorShowInViewer.Value;
                }
                if (bUpdateOtherInputs)
                {
                    // As in the file handler, a refresh during a history group is put off until
                    // the group ends.
                    if (applyingHistoryGroup)
                    {
                        applyingHistoryGroupViewerUpdate = true;
                    }
                    else
                    {
                        this.Busy = true;
                        this.MainViewer.UpdateImage();
                        this.MainViewer.UpdatePaperFrame();
                        this.Busy = false;
                    }
                }
            }

            UndoButton.Enabled = history.UndoEnabled;
            RedoButton.Enabled = history.RedoEnabled;
        }

        /// <summary>
        /// Runs off the UI thread: it polls bFormLoaded every 100 ms and then marshals
        /// OnEngineReady back with BeginInvoke. Calling it on the UI thread before the form has
        /// loaded would block that thread forever.
        /// </summary>
        private void businessLayer_NotifyBusinessLogicInitializedMessageHandler()
        {
            // Wait until the main form is loaded and all events has been processed.
            while (!bFormLoaded)
                System.Threading.Thread.Sleep(100);

            // Every setup below is built from the engine's operation objects, which exist once the
            // form has loaded.
            CtxFileOperations fileOps = BusinessEngine.Instance.FileOperations;
            CtxScanOperations scanOps = BusinessEngine.Instance.ScanOperations;
            CtxGeneralOperations general = BusinessEngine.Instance.GeneralOperations;

            // The file policy has no scanner interface and reads sizes through the file reader in
            // file units.
            InputOutputSizePolicy.SizePolicySetup input_setup = new InputOutputSizePolicy.SizePolicySetup()
            {
                FileMode = true,
                FileReaderInterface = fileOps.FileReaderInterface,
                ScannerInterface = null,
                OriginalSettings = fileOps.OriginalSettings,
                DestinationSettings = fileOps.DestinationSettings,
                PaperSeries = general.PaperSeries,
                PreferenceSettings = general.PreferenceSettings,
                DetectionResults = fileOps.DetectionResults,
                Units = CtxUnits.File,
                AlwaysOverwriteOriginalSettings = false
            };
            fileOps.InputOutputSizePolicy = new TIInputOutputSizePolicy(input_setup);

            // The scan and edit policies share the scanner interface, destination settings and
            // detection results. They differ in the original settings used, their units and
            // whether original settings are always overwritten, which only the edit policy does.
            InputOutputSizePolicy.SizePolicySetup scan_setup = new InputOutputSizePolicy.SizePolicySetup()
            {
                FileMode = false,
                FileReaderInterface = null,
                ScannerInterface = scanOps.ScannerInterface,
                OriginalSettings = scanOps.OriginalSettingsScan,
                DestinationSettings = scanOps.DestinationSettings,
                PaperSeries = general.PaperSeries,
                PreferenceSettings = general.PreferenceSettings,
                DetectionResults = scanOps.DetectionResults,
                Units = CtxUnits.Scan,
                AlwaysOverwriteOriginalSettings = false
            };
            scanOps.InputOutputSizePolicyScan = new TIInputOutputSizePolicy(scan_setup);

            InputOutputSizePolicy.SizePolicySetup edit_setup = new InputOutputSizePolicy.SizePolicySetup()
            {
                FileMode = false,
                FileReaderInterface = null,
                ScannerInterface = scanOps.ScannerInterface,
                OriginalSettings = scanOps.OriginalSettingsEdit,
                DestinationSettings = scanOps.DestinationSettings,
                PaperSeries = general.PaperSeries,
                PreferenceSettings = general.PreferenceSettings,
                DetectionResults = scanOps.DetectionResults,
                Units = CtxUnits.ScanEdit,
                AlwaysOverwriteOriginalSettings = true
            };
            scanOps.InputOutputSizePolicyEdit = new TIInputOutputSizePolicy(edit_setup);

            // The ready flag is set before OnEngineReady is queued, so that method and anything it
            // calls already see the engine as ready.
            BusinessEngine.IsInstanceReady = true;

            this.BeginInvoke(new InitializeDelegate(OnEngineReady));
        }

        #endregion Private Methods
    }
}
