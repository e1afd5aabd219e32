/*
 * Sets up the form's storage paths, product registration, usage statistics and cloud upload
 * indicator, and reacts to parameter changes and requests from the business engine. SetPaths fills
 * LogicPaths and related singletons from the user, admin and predefined roots. It also hooks
 * upload-worker events, which refresh the cloud button through UpdateCloudButtonImage and
 * GetCloudImage. The file and scan parameter handlers keep the file and print ICC values in step,
 * re-center the view after rotation or mirroring, move the GUI state when the feeder changes and
 * refresh the undo and redo buttons. businessLayer_OnBusinessLogicInitialized waits for the form
 * to load, attaches the viewer and posts OnEngineReady to the UI thread. Most of the other
 * handlers show a modal prompt and hand the user's choice back to the engine as a bool.
 */
namespace Nextimage
{
    #region "Usings"
    using System;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using Galretia.Cloud.One;
    using Galretia.Cloud.UploadQueue;
    using IxroRo;
    using Galretia.EmbeddedSetup;
    using Ctx.Errors;
    using Galretia.FileSystem.Connections;
    using IxnoRel.Features;
    using IxnoRel.Primitives;
    using IxnoRel.Primitives.IO;
    using IxnoRel.Settings.Group;
    using IxnoRel.Settings.Item;
    using IxnoRel.StateMachine;
    using IxnoRel.StateMachine.Mail;
    using IxnoRel.TaskEngine;
    using Galretia.SetupPanel.DropDownButtons;
    using JalreTix;
    using TELSALIA.GUI.Viewer;
    using TELSALIA.GUI.Viewer.ExtensionMethods;
    using Nextimage.Dialogs;
    using Nextimage.Helpers;
    using Nextimage.Properties;
    using MessageBox = IxroRo.MessageBox;
    using SaveFileDialog = Nextimage.Dialogs.SaveFileDialog;
    #endregion

    #region "Class"
    public partial class NEXTImageForm : Form
    {
        #region "Methods"

        private void ShowProductRegistrationDialog()
        {
            // Task settings for the current mode and Twain state are saved before the dialog
            // opens, so the Load at the end of a successful activation restores them after the
            // mode has been re-applied.
            TaskSettings.Save(MainProvider.StateMachineProperties.Mode, Twain.Enabled);

            // The finally block refreshes the registration label whether the dialog returns OK,
            // returns something else, or throws.
            try
            {
                if (ProductActivationDialog.Run(this, userRegistration.Value) != DialogResult.OK)
                {
                    // Any result other than OK leaves the mode, touch mode and task settings as
                    // they were; only the label refresh in finally runs.
                    return;
                }
            }
            finally
            {
                UpdateUserRegistrationLabel();
            }
            // After a successful activation, touch mode is checked again, the current mode is
            // re-applied without history, and the settings saved above are loaded back in that
            // order.
            DisableTouchModeIfNotAllowed();
            SetModeNoHistory(MainProvider.StateMachineProperties.Mode, false);
            TaskSettings.Load(MainProvider.StateMachineProperties.Mode, Twain.Enabled);

            // The embedded edition keeps its current logo; every other edition gets the standard
            // logo resource.
            if (EmbeddedOptions.IsEmbeddedEdition)
            {
                return;
            }

            LogoPictureBox.Image = Resources.Logo;
        }

        private void EmbeddedScannerActivationWizard()
        {
            // The wizard runs only on the embedded edition or an embedded OS; on a desktop edition
            // this returns at once.
            if (!EmbeddedOptions.IsEmbeddedEdition && !EmbeddedOptions.IsEmbeddedOS)
            {
                return;
            }

            var scanOperations = BusinessEngine.Instance.ScanOperations;
            using (var dialog = new Nextimage.Dialogs.ActivationWizard.FormActivationWizard())
            {
                // InvokeWizard gets the current scanner handle and the scanner's serial-number
                // property; when it returns false, no dialog is shown.
                if (!dialog.InvokeWizard(scanOperations.ScannerSettings.CurrentScannerHandle,
                                         scanOperations.ScannerPropertyInterface.GetValue<string>("ctxScannerProp_saSerialNumber")))
                {
                    return;
                }

                ControlHelper.ScaleFont(dialog, null);
                // A Retry result ends the application with exit code 7 and touch mode switched off
                // before Application.Exit is called.
                if (dialog.ShowDialog() == DialogResult.Retry)
                {
                    Environment.ExitCode = 7;
                    AppMode.TouchMode = false;
                    Application.Exit();
                }
            }
        }

        private void SetupUsageStatistics()
        {
            // usageStatisticsOutputPath is assigned in SetPaths, so this method expects SetPaths
            // to have run first; otherwise it reads whatever value the field held before.
            UsageStatisticsConfiguration.SetOutputPath(usageStatisticsOutputPath);
            UsageStatisticsConfiguration.SetEdition(ProductInformation.Edition.GetName());
            UsageStatisticsConfiguration.ReadData();

            // Collection starts for every participation value except Opted_Out, which includes the
            // Not_Set case.
            if (UsageStatisticsConfiguration.Participation != CusParticipation.Opted_Out)
            {
                UsageStatistics.Start(usageStatisticsOutputPath);
                // When the user has not chosen yet and GetDataAge returns 7 or more, the program
                // menu handler is called directly with null sender and arguments to ask the user.
                if (UsageStatisticsConfiguration.Participation == CusParticipation.Not_Set && UsageStatistics.GetDataAge() >= 7)
                {
                    ProductImprovementProgramToolStripMenuItem_Click(null, null);
                }
            }
        }

        private void SetPaths()
        {
            LogicPaths.Executable = Application.StartupPath;
            // On an embedded OS the admin and user roots are replaced with fixed paths built from
            // the product name; otherwise whatever LogicPaths already holds is kept. Every later
            // path derives from these roots, so this override must come first.
            if (EmbeddedOptions.IsEmbeddedOS)
            {
                LogicPaths.AdminPath = System.IO.Path.Combine("D:\\System\\ProgramData\\Belmetor\\", VelnoTia.VelnoTiaModule.NextImage.Product);
                LogicPaths.UserPath = System.IO.Path.Combine("D:\\System\\AppData\\Belmetor\\", VelnoTia.VelnoTiaModule.NextImage.Product);
            }
            LogicPaths.Temp = System.IO.Path.Combine(LogicPaths.UserPath, "Temp");

            LogicPaths.ProgramSettings = System.IO.Path.Combine(LogicPaths.UserPath, "Program Settings");
            // The stored-connection and stored-folder files live under ProgramSettings, so these
            // lines must follow its assignment just above.
            StoredConnections.Instance.Filename = System.IO.Path.Combine(LogicPaths.ProgramSettings, "StoredConnections.xml");
            StoredFolderInfo.CreateInstance(System.IO.Path.Combine(LogicPaths.ProgramSettings, "StoredFolders.xml"));
            LogicPaths.Accounts = System.IO.Path.Combine(LogicPaths.UserPath, "Accounts");

            // Each PathsSet call receives three roots in the order user, admin, predefined;
            // TaskSettings below gets only the user and predefined roots.
            LogicPaths.PresetsRootPath.PathsSet(System.IO.Path.Combine(LogicPaths.UserPath, "Presets"),
                                                System.IO.Path.Combine(LogicPaths.AdminPath, "Presets"),
                                                System.IO.Path.Combine(LogicPaths.PredefinedPath, "Presets"));
            TaskSettings.SetPaths(System.IO.Path.Combine(LogicPaths.UserPath, "Task Settings"),
                                  System.IO.Path.Combine(LogicPaths.PredefinedPath, "Task Settings"));

            LogicPaths.IccOutputProfiles.PathsSet(System.IO.Path.Combine(LogicPaths.UserPath, "Color Management\\IccOutput"),
                                                  System.IO.Path.Combine(LogicPaths.AdminPath, "Color Management\\IccOutput"),
                                                  System.IO.Path.Combine(LogicPaths.PredefinedPath, "Color Management\\IccOutput"));
            LogicPaths.ClcProfiles.PathsSet(System.IO.Path.Combine(LogicPaths.UserPath, "Color Management\\Clc"),
                                            System.IO.Path.Combine(LogicPaths.AdminPath, "Color Management\\Clc"),
                                            System.IO.Path.Combine(LogicPaths.PredefinedPath, "Color Management\\Clc"));
            LogicPaths.PrinterProfiles.PathsSet(System.IO.Path.Combine(LogicPaths.UserPath, "Printer Profiles"),
                                                System.IO.Path.Combine(LogicPaths.AdminPath, "Printer Profiles"),
                                                System.IO.Path.Combine(LogicPaths.PredefinedPath, "Printer Profiles"));
            LogicPaths.PaperSeries.PathsSet(System.IO.Path.Combine(LogicPaths.UserPath, "Paper Series"),
                                            System.IO.Path.Combine(LogicPaths.AdminPath, "Paper Series"),
                                            System.IO.Path.Combine(LogicPaths.PredefinedPath, "Paper Series"));
            LogicPaths.EmailRecipients.PathsSet(System.IO.Path.Combine(LogicPaths.UserPath, "Email Recipients"),
                                                System.IO.Path.Combine(LogicPaths.AdminPath, "Email Recipients"),
                                                System.IO.Path.Combine(LogicPaths.PredefinedPath, "Email Recipients"));

            // The cloud queue sits under the admin root when the user has admin rights and under
            // the user root otherwise. For example, with admin rights the job file becomes
            // AdminPath\CloudQueue\Queue.xml.
            LogicPaths.CloudQueue = System.IO.Path.Combine(SystemUser.HasAdminRights ? LogicPaths.AdminPath : LogicPaths.UserPath, "CloudQueue");
            UploadWorker.Instance.JobFile = System.IO.Path.Combine(LogicPaths.CloudQueue, "Queue.xml");
            Command.OneExe = System.IO.Path.Combine(LogicPaths.Executable, "Qt", "contexcloud.exe");
            // UpdateCloudButtonImage moves itself onto the UI thread when needed, so these upload
            // events can be raised from any thread.
            UploadWorker.Instance.InputNeededEvent += (_, __) => UpdateCloudButtonImage();
            UploadWorker.Instance.JobCountChanged += (_, __) => UpdateCloudButtonImage();

            // This path is the one SetupUsageStatistics passes to the statistics configuration and
            // to UsageStatistics.Start.
            usageStatisticsOutputPath = System.IO.Path.Combine(LogicPaths.UserPath, "Info");
            SystemUser.ApplicationName = VelnoTia.VelnoTiaModule.NextImage.Product;
            AlphaKeyboard.LayoutPath = System.IO.Path.Combine(LogicPaths.PredefinedPath, "Keyboard Layouts");
        }

        private void UpdateCloudButtonImage()
        {
            // When called off the UI thread, the method re-posts itself with BeginInvoke and
            // returns, so the button is touched only on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(UpdateCloudButtonImage));
                return;
            }
            var image = GetCloudImage();
            // A null image hides the button; any other image shows it and sets it as the button's
            // images.
            var show = image != null;
            cloudQueueButton.Visible = show;
            if (show)
            {
                cloudQueueButton.SetImages(image);
            }
        }

        private Bitmap GetCloudImage()
        {
            // Precedence: with cloud features off the button stays hidden; with input needed, the
            // plain cloud image shows whatever the job count; otherwise the count picks the image.
            if (!ProductInformation.AllowCloudFeatures)
            {
                return null;
            }
            if (UploadWorker.Instance.InputNeeded)
            {
                return Resources.cloud;
            }
            // Counts 1 to 8 map to their numbered images, and any other value reaches default. For
            // example, 12 queued jobs show the cloud_9 image.
            switch (UploadWorker.Instance.JobCount)
            {
                case 0: return null; // hide the button is better in this case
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

        private void FileDestinationParams_ParamChanged(object sender, EventArgsSetting a)
        {
            switch (a.ID)
            {
                case PARAMETER_ID.ctxParamDestFile_Printer:
                    break;
                case PARAMETER_ID.ctxParamDestFile_NoOfCopies:
                    break;
                case PARAMETER_ID.ctxParamDestFile_ApplicationOtherAppId:
                    // An application-id change copies the file ICC value into the print ICC
                    // source; the comparison skips the write when both already match.
                    if (MainProvider.ParamsDestinationCurrent.FileIccFile.Value != MainProvider.ParamsDestinationCurrent.PrintIccFileSource.Value)
                    {
                        MainProvider.ParamsDestinationCurrent.PrintIccFileSource.Value = MainProvider.ParamsDestinationCurrent.FileIccFile.Value;
                    }
                    break;
                case PARAMETER_ID.ctxParamDestFile_PrinterIccFile:
                    // A printer ICC change copies in the opposite direction, print source into
                    // file ICC, so either edit leaves the two values equal.
                    if (MainProvider.ParamsDestinationCurrent.PrintIccFileSource.Value != MainProvider.ParamsDestinationCurrent.FileIccFile.Value)
                    {
                        MainProvider.ParamsDestinationCurrent.FileIccFile.Value = MainProvider.ParamsDestinationCurrent.PrintIccFileSource.Value;
                    }
                    // The viewer's ICC source is updated only in file mode; in scan mode the new
                    // value is stored but not shown.
                    if (MainProvider.StateMachineProperties.IsFileMode)
                    {
                        Viewer.Tools.Image.IccSource = MainProvider.ParamsDestinationCurrent.FileIccFile.Value;
                    }
                    break;
            }
        }

        private void ScanDestinationParams_ParamChanged(object sender, EventArgsSetting a)
        {
            switch (a.ID)
            {
                // Both IDs route to UpdateScanIccInViewer, and every change, whatever its ID, is
                // then passed on to PresetParameterHasChanged.
                case PARAMETER_ID.ctxParamDestFile_PrinterIccFile:
                case PARAMETER_ID.ctxParamDestFile_ApplicationOtherAppId:
                    UpdateScanIccInViewer();
                    break;
            }

            PresetParameterHasChanged(sender, a);
        }

        private void UpdateScanIccInViewer()
        {
        }

        private void OnParamChanged_File(object sender, EventArgsSetting a)
        {
            switch (a.ID)
            {
                // Mirror, rotation and manual rotation changes re-center the view using the
                // file-operation adjustment settings and the file data size.
                case PARAMETER_ID.ctxParamAdj_Mirror:
                case PARAMETER_ID.ctxParamAdj_Rotation:
                case PARAMETER_ID.ctxParamAdj_ManualRotation:
                    RotateSelectedArea(BusinessEngine.Instance.FileOperations.AdjustmentSettings.FullRotation,
                                       BusinessEngine.Instance.FileOperations.AdjustmentSettings.Mirror.Value,
                                       BusinessEngine.Instance.FileOperations.DataSize);
                    break;
            }

            // The undo and redo buttons are refreshed after every file parameter change, including
            // IDs the switch ignores.
            UndoButton.Enabled = history.UndoEnabled;
            RedoButton.Enabled = history.RedoEnabled;
        }

        private void RotateSelectedArea(double rotation, bool mirror, Size aDataSize)
        {
            // The viewers' rotation and mirror are set even when no image is loaded; the
            // re-centering below runs only when an image is available.
            SetViewersRotationAndMirror();
            if (MainProvider.ImageAvailable)
            {
                PointF center = Viewer.Tools.Image.ViewedCoordinates.GetCenter();
                // The old center is converted from lastRotation to the new rotation, taking mirror
                // and data size into account, so this must run before lastRotation is overwritten
                // below.
                center = RotationHelper.RecalculateCenter(center, lastRotation, rotation, mirror, aDataSize);
                UpdatePaperFrame();
                Viewer.CenterImage(center);
                Viewer.UpdateData(MemoryViewer.UpdateMethodFlags.UpdateContent);
                // lastRotation is updated only when an image was available, so the next call still
                // converts from the last rotation that was applied to an image.
                lastRotation = rotation;
            }
        }

        private void OnParamChanged_Scan(object sender, EventArgsSetting a)
        {
            switch (a.ID)
            {
                case PARAMETER_ID.ctxParamState_isFeederReady:
                    // Feeder changes act only while the state has the Scan flag: with an image the
                    // state becomes ScanEdit, and with no image and no import running it becomes
                    // ScanEmpty.
                    if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.Scan))
                    {
                        if (MainProvider.ImageAvailable)
                        {
                            MainProvider.StateMachineProperties.State = GuiStateType.ScanEdit;
                        }
                        else if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionImporting))
                        {
                            // During an action import with no image yet, the scan is stopped only
                            // when finish mode is enabled; otherwise the state is left unchanged.
                            if (actionPanel.ViewModel.FinishMode.IsEnabled)
                            {
                                StopScan();
                            }
                        }
                        else
                        {
                            MainProvider.StateMachineProperties.State = GuiStateType.ScanEmpty;
                        }
                    }
                    break;
                case PARAMETER_ID.ctxParamScanner_OnAfterConnect:
                    // After a scanner connects, its family is recorded and the presets are reset
                    // before the mode and buttons are refreshed for the new scanner.
                    ProductInformation.ScannerFamily = BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.Family;
                    if (!EmbeddedOptions.IsEmbeddedEdition)
                    {
                        LogoPictureBox.Image = Resources.Logo;
                    }
                    MainProvider.Presets.ResetPresets();

                    // The current mode is re-applied unless the event was forced or the Twain
                    // argument requests Autoscan.
                    if (!a.Forced && Twain.Argument != TwainArgumentType.Autoscan)
                    {
                        SetModeNoHistory(MainProvider.StateMachineProperties.Mode, true);
                    }
                    SetButtons(MainProvider.StateMachineProperties);
                    // Forcing notifications on the original scan settings and the current adjust
                    // parameters re-raises their change events, so listeners pick up the new
                    // scanner's values.
                    BusinessEngine.Instance.ScanOperations.OriginalSettingsScan.ForceNotifyParams();
                    MainProvider.ParamsAdjustCurrent.ForceNotifyParams();
                    SetTitleAndStatus();
                    InitializeMenuItems();

                    // The updater file is built and the update check runs only for a real scanner;
                    // a demo scanner skips both.
                    if (!BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.IsDemoScanner)
                    {
                        SoftwareUpdater.BuildXmlFile();
                        MainHelper.RunScannerSoftwareUpdater(MainHelper.SSUActions.Check);
                    }
                    DisableTouchModeIfNotAllowed();
                    break;
                case PARAMETER_ID.ctxParamScanSt_Rotation:
                case PARAMETER_ID.ctxParamScanSt_Mirror:
                case PARAMETER_ID.ctxParamScanSt_ManualRotation:
                    // Scan-side rotation and mirror changes work like the file case but use the
                    // scanner settings and the scan data size.
                    RotateSelectedArea(BusinessEngine.Instance.ScanOperations.ScannerSettings.FullRotation,
                                       BusinessEngine.Instance.ScanOperations.ScannerSettings.Mirror.Value,
                                       BusinessEngine.Instance.ScanOperations.DataSize);
                    break;
            }

            UndoButton.Enabled = history.UndoEnabled;
            RedoButton.Enabled = history.RedoEnabled;
        }

        private void businessLayer_OnBusinessLogicInitialized(TaskError error)
        {
            // On a failed initialization the form is brought forward and the error handler is told
            // to exit the application. The code below still runs afterwards.
            if (error.Result != CtxResult.OK)
            {
                GainFocus();
                ErrorHandler.ExitApplication = true;
                ErrorHandler.Handle(error);
            }
            BusinessEngine.Instance.Events.NotifyErrorMessage += (_, e) => ErrorHandler.Handle(e);

            // This polls in 100 ms steps until bFormLoaded becomes true, so the viewer is attached
            // only after the form has loaded.
            while (!bFormLoaded)
            {
                Thread.Sleep(100);
            }
            AttachViewer();

            // The ready flag is set before OnEngineReady is posted, so that method already sees
            // the engine as ready when it runs on the UI thread.
            BusinessEngine.IsInstanceReady = true;

            BeginInvoke(new InitializeDelegate(OnEngineReady));
        }

        private void AttachViewer()
        {
            // Wait blocks until the viewer is attached to the engine's GS engine, so ViewerUpdater
            // receives the viewer interface only after attachment has finished.
            Viewer.Attach(BusinessEngine.Instance.TaskEngine.GetGSEngine()).Wait();
            BusinessEngine.Instance.ViewerUpdater.Attach(Viewer.GetInterface());
        }

        private bool businessLayer_NotifyAskUserToReInsertMediaOrCancelHandler()
        {
            GainFocus();
            // Returns true only for OK; Cancel or closing the box returns false.
            return System.Windows.Forms.DialogResult.OK == MessageBox.Show(this, Resources.ReInsertMedieText,
                                                                                 Resources.ReInsertMedieTitle,
                                                                                 MessageBoxButtons.OKCancel,
                                                                                 MessageBoxIcon.Warning);
        }

        private bool businessLayer_NotifyAskUserToCloseScannerHandler()
        {
            GainFocus();
            // As with the re-insert prompt, only OK counts as consent.
            return System.Windows.Forms.DialogResult.OK == MessageBox.Show(this, Resources.LogicEvent_CloseScannerText,
                                                                              Resources.LogicEvent_CloseScannerTitle,
                                                                              MessageBoxButtons.OKCancel,
                                                                              MessageBoxIcon.Warning);
        }

        private bool businessLayer_NotifyAskUserToContinueSendingLargeEmail(long sizeInBytes)
        {
            GainFocus();
            // The attachment size is formatted by GetFileSizeString into the text; only Yes
            // returns true.
            return DialogResult.Yes == MessageBox.Show(this, string.Format(Resources.LargeAttachmentText, sizeInBytes.GetFileSizeString()),
                                                             Resources.LargeAttachmentTitle,
                                                             MessageBoxButtons.YesNo,
                                                             MessageBoxIcon.Warning);
        }

        void BusinessLogic_NotifyThickOriginal(object sender, EventArgs e)
        {
            GainFocus();
            // This notice returns nothing to the engine; the user can only acknowledge it.
            MessageBox.Show(this, Resources.PrescanNotAllowedText,
                                  Resources.PrescanNotAllowedTitle,
                                  MessageBoxButtons.OK,
                                  MessageBoxIcon.Information);
        }

        private bool businessLayer_NotifyScannerNotReadyToScanHandler(string message)
        {
            GainFocus();
            // The engine's message is shown as given; true only when the user chooses Retry.
            return DialogResult.Retry == MessageBox.Show(this, message,
                                                               Resources.ScannerIsNotReadyDialogTitle,
                                                               MessageBoxButtons.RetryCancel,
                                                               MessageBoxIcon.Warning);
        }

        private bool businessLayer_NotifyScannerAdjustingHandler()
        {
            GainFocus();
            // Only Yes returns true; No or closing the box returns false.
            return DialogResult.Yes == MessageBox.Show(this, Resources.ScannerAdjustingText,
                                                             Resources.ScannerAdjustingTitle,
                                                             MessageBoxButtons.YesNo,
                                                             MessageBoxIcon.Warning);
        }

        private void businessLayer_NotifyScannedFileMissingHandler(object sender, EventArgs e)
        {
            GainFocus();
            // A null save name is replaced with an empty string so the formatted message always
            // receives a value.
            string filename = BusinessEngine.Instance.ScanOperations.DestinationSettings.SaveFileName ?? string.Empty;
            MessageBox.Show(this, string.Format(Resources.OutputFileNotFound, filename),
                                  Resources.FileNotFound,
                                  MessageBoxButtons.OK,
                                  MessageBoxIcon.Error);
        }

        void businessLayer_NotifySendEmailFailedHandler(object sender, EventArgs e)
        {
            GainFocus();
            MessageBox.Show(this, Smtp.SendFailedText,
                                  Smtp.SendFailedTitle,
                                  MessageBoxButtons.OK,
                                  MessageBoxIcon.Error);
        }

        void businessLayer_NotifySendEmailFailedPlusQuestionHandler(object sender, EventArgs e)
        {
            GainFocus();
            // The install question is appended on a new line after the standard failure text.
            MessageBox.Show(this, Smtp.SendFailedText + "\r\n" + Smtp.TextInstallMAPIQuestion,
                                  Smtp.SendFailedTitle,
                                  MessageBoxButtons.OK,
                                  MessageBoxIcon.Error);
        }
        
        private void businessLayer_NotifySavedFileMissingHandler(object sender, EventArgs e)
        {
            GainFocus();
            // This reads the file-operation save name, whereas the scanned-file handler above
            // reads the scan-operation one.
            string filename = BusinessEngine.Instance.FileOperations.DestinationSettings.SaveFileName ?? string.Empty;
            MessageBox.Show(this, string.Format(Resources.OutputFileNotFound, filename),
                                  Resources.FileNotFound,
                                  MessageBoxButtons.OK,
                                  MessageBoxIcon.Error);
        }

        private bool businessLayer_NotifyInformUserThatFileIsReadOnlyHandler(string filename)
        {
            GainFocus();
            bool hasSetNormalAttriute;
            // Returns true only when the user answers Yes and the attributes are reset to Normal.
            // A No answer returns false without touching the file, and any exception from
            // SetAttributes shows an error and returns false.
            if (DialogResult.Yes == MessageBox.Show(this, string.Format(Resources.OverwriteReadOnlyFile, filename),
                                                    Resources.FileIsReadOnly,
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Warning))
            {
                try
                {
                    File.SetAttributes(filename, FileAttributes.Normal);
                    hasSetNormalAttriute = true;
                }
                catch (Exception)
                {
                    MessageBox.Show(this, Resources.ReadOnlyAttributeError,
                                          Resources.FileIsReadOnly,
                                          MessageBoxButtons.OK,
                                          MessageBoxIcon.Error);
                    hasSetNormalAttriute = false;
                }
            }
            else
            {
                return false;
            }
            return hasSetNormalAttriute;
        }

        void businessLayer_NotifyInformUserThatPathIsNotWritable(object sender, string filename)
        {
            GainFocus();
            // The sender is ignored. This handler is also called directly from the next-filename
            // handler when a renamed path is rejected.
            MessageBox.Show(this, string.Format(Resources.PathIsNotWritable, filename),
                                Resources.PathIsNotWritableCaption,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
        }

        private bool businessLayer_NotifyVerifyOrSetNextFilenameHandler(string filename, bool bIsBatch)
        {
            GainFocus();
            string defaultExtension;
            string fileFormat;
            // The format and extension come from the file operations when the state has the File
            // flag, and from the scan operations otherwise.
            if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File))
            {
                CtxFileOperations vFiles = BusinessEngine.Instance.FileOperations;
                defaultExtension = vFiles.DestinationSettings.FileFormat.Value.GetExtension();
                fileFormat = vFiles.DestinationSettings.FileFormat.ValueLocalized;
            }
            else
            {
                CtxScanOperations cso = BusinessEngine.Instance.ScanOperations;
                defaultExtension = cso.DestinationSettings.FileFormat.Value.GetExtension();
                fileFormat = cso.DestinationSettings.FileFormat.ValueLocalized;
            }
            // The filter label is the localized format name up to its first space, or the
            // extension when there is no space. For example, a name of "JPEG image" with extension
            // jpg gives the filter "JPEG|*.jpg".
            string filter = fileFormat.IndexOf(" ", StringComparison.Ordinal) != -1 ? fileFormat.Substring(0, fileFormat.IndexOf(" ", StringComparison.Ordinal)) : defaultExtension;

            using (var dialog = new SaveFileDialog())
            {
                dialog.Extension = defaultExtension;
                dialog.ExtensionFilter = filter + "|*." + defaultExtension;
                dialog.Action = ActionEnum.NewFileName;
                dialog.FileName = Path.GetFileName(filename);
                dialog.Folder = Path.GetDirectoryName(filename);
                dialog.FileMode = MainProvider.StateMachineProperties.IsFileMode;
                ControlHelper.ScaleFont(dialog, null);
                // Any OK result returns true whichever action was chosen; every other dialog
                // result returns false.
                if (DialogResult.OK == dialog.ShowDialog())
                {
                    if (dialog.Action == ActionEnum.Rename)
                    {
                        // Trailing separators are trimmed from the folder and leading ones from
                        // the file name, so exactly one separator joins them. For example, folder
                        // "C:\Scans\" and name "\a.tif" give "C:\Scans\a.tif".
                        string name = dialog.Folder;
                        name = name.TrimEnd(new char[] { Path.DirectorySeparatorChar });
                        name += Path.DirectorySeparatorChar + dialog.FileName.TrimStart(new char[] { Path.DirectorySeparatorChar });
                        // The path is rejected if it is not a legal name, lies on a CD or DVD
                        // drive, or its root fails the DirectoryExists check with 1000 as the
                        // second argument. A rejected path is reported as not writable and returns
                        // false.
                        if (string.IsNullOrEmpty(name) || !FileUtility.IsLegalFileName(name) || FileUtility.IsCdDvdDrive(name) || !FileUtility.DirectoryExists(Path.GetPathRoot(name), 1000))
                        {
                            businessLayer_NotifyInformUserThatPathIsNotWritable(this, name);
                            return false;
                        }

                        // Only the folder and the base name are stored; the extension is left to
                        // the destination's file format.
                        MainProvider.ParamsDestinationCurrent.FilePath.Value = Path.GetDirectoryName(name);
                        MainProvider.ParamsDestinationCurrent.FileNameWithoutExtension.Value = Path.GetFileNameWithoutExtension(name);
                    }
                    else if (dialog.Action == ActionEnum.Overwrite)
                    {
                        MainProvider.ParamsDestinationCurrent.IfFileExists.Value = IfFileExistsType.Overwrite;
                    }
                    else
                    {
                        // Any action other than Rename or Overwrite sets Backup, including
                        // NewFileName when the dialog leaves the action it was given.
                        MainProvider.ParamsDestinationCurrent.IfFileExists.Value = IfFileExistsType.Backup;
                    }
                    return true;
                }
            }
            return false;
        }

        private bool businessLayer_NotifyAskUserToInsertMediaOrCancelHandler()
        {
            using (var dialog = new MediaInsertDialog())
            {
                GainFocus();
                ControlHelper.ScaleFont(dialog, null);
                // Every dialog result other than Cancel counts as the media being inserted.
                return !(DialogResult.Cancel == dialog.ShowDialog());
            }
        }
        #endregion
    }
    #endregion
}
