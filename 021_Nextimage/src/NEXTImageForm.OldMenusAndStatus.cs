/*
 * Part of the main form that handles the old menu items, the command keys, the title and status
 * text, and multipage file loading. Menu handlers show modal dialogs, scaling their fonts first.
 * They then write the results into settings or the BusinessEngine singleton, or queue state
 * machine events. SetTitleAndStatus builds the window, tray and status bar text from the
 * CurrentInputStatus and CurrentOutputStatus properties. LoadFile, LoadMultipageFile and
 * DoLoadMultipagePage form one path: select a file, choose a page, then load that page's preset
 * once the state machine leaves file import. The info label methods build page-count hints and
 * place the labels in the viewer's bottom-right corner.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AMS.Profile;
using CtxLog;
using CtxModalDialogWhileScanning;
using VelnoTia;
using JalreTix;
using TELSALIA.GUI.Viewer;
using TELSALIA.GUI.Viewer.Tools;
using TELSALIA.Logic.IO;
using TELSALIA.Logic.OS;
using TELSALIA.Logic.TaskWrapper;
using Nextimage.Action;
using Nextimage.Annotations;
using Nextimage.Dialogs;
using Nextimage.Helpers;
using Nextimage.Properties;
using IxroRo;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.Settings;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.InputSpecific;
using IxnoRel.Settings.Item;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.Multipage;
using IxnoRel.StateMachine.ScanHistoryManagement;
using Galretia.SetupPanel;
using Galretia.SetupPanel.ActionPanel;
using Nextimage.Dialogs.ActivationWizard;
using Event = IxnoRel.StateMachine.StateMachine.EventIdType;
using Timer = System.Threading.Timer;

namespace Nextimage
{
    /// <summary>
    /// NEXTImage Form Class
    /// </summary>
    public partial class NEXTImageForm : Form
    {
        #region UI creating/handling
        #region File Loading

        /// <summary>
        /// track the current software update aspect
        /// </summary>
        private void SoftwareUpdateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Any answer other than Yes, including closing the box, returns without changing
            // anything.
            if (DialogResult.Yes != IxroRo.MessageBox.Show(this,
                    Properties.Resources.MenuItem_SoftwareUpdateText,
                    Properties.Resources.MenuItem_SoftwareUpdateTitle,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question)) return;

            // The exit code is set before CloseForm so it is already in place when the process
            // ends; this path and the About box Abort path call CloseForm with true, while the
            // Exit menu item passes false.
            Environment.ExitCode = 3;
            CloseForm(true);
        }

        /// <summary>
        /// Every command key goes through the form's KeyDown handler first, so shortcuts work even
        /// when a child control has focus. The KeyEventArgs built here is separate from the
        /// message, so only its Handled flag comes back. When it is set, returning true stops the
        /// base WinForms processing.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var args = new KeyEventArgs(keyData);
            NEXTImageForm_KeyDown(this, args);
            if (args.Handled)
                return true;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Only F9 and F10 are handled, and only when a software media button is available; the key
        /// release is then forwarded to the action panel's media button handler and marked handled,
        /// and all other keys pass through untouched.
        /// </summary>
        private void NEXTImageForm_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F9:
                case Keys.F10:
                    if (MediaButtonHandler.IsSoftwareMediaButtonAvailable)
                    {
                        actionPanel.MediaButtonHandler.OnKeyUp(e.KeyCode);
                        e.Handled = true;
                    }
                    break;
            }
        }

        #endregion

        #region Menus

        /// <summary>
        /// On OK the chosen entry is stored and history becomes active. The one-shot edit-scan
        /// handler is subscribed before TaskTabSelected is queued, so it is in place when the state
        /// machine reaches that state. Cancel leaves the history state as it was.
        /// </summary>
        private void EnterScanHistoryMode()
        {
            GalretiaGeneralOperations generalOps = BusinessEngine.Instance.GeneralOperations;

            using (ScanHistoryForm scanHistoryForm = new ScanHistoryForm())
            {
                scanHistoryForm.Initialize(ScanHistoryManager.ScanHistory);
                ControlHelper.ScaleFont(scanHistoryForm, null);

                if (scanHistoryForm.ShowDialog() == DialogResult.OK)
                {
                    generalOps.History.SelectedScanEntry = scanHistoryForm.SelectedScanEntry;
                    generalOps.History.Active = true;
                    BusinessEngine.Instance.StateMachine.NotifyEntryEditScan += StateMachineOnNotifyEntryEditScan;
                    BusinessEngine.Instance.StateMachine.QueueEvent(Event.TaskTabSelected);
                }
            }
        }

        /// <summary>
        /// Runs on each edit-scan notification. While history is inactive it returns and stays
        /// subscribed. Otherwise it restarts the image clear timer and unsubscribes itself, so each
        /// EnterScanHistoryMode call leads to at most one restart.
        /// </summary>
        private void StateMachineOnNotifyEntryEditScan()
        {
            if (!BusinessEngine.Instance.GeneralOperations.History.Active)
                return;

            imageClearHandler.ReStartClearImageTimer();
            BusinessEngine.Instance.StateMachine.NotifyEntryEditScan -= StateMachineOnNotifyEntryEditScan;
        }

        /// <summary>
        /// The dialog opens on the preset currently chosen in the printer settings.
        /// </summary>
        private void PrinterSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var generalOps = BusinessEngine.Instance.GeneralOperations;
            using (Dialogs.PrinterManagement.ManagePrinterPresets dlg = new Dialogs.PrinterManagement.ManagePrinterPresets(generalOps.PrinterPropertyInterface))
            {
                ControlHelper.ScaleFont(dlg, null);
                dlg.SelectedPreset = generalOps.PrinterSettings.Printer.Value;
                dlg.ShowDialog();
                // Runs after the dialog closes whatever its result, reloading the chosen preset
                // with true so edits made in the dialog reach the printer property interface.
                generalOps.PrinterPropertyInterface.LoadPreset(generalOps.PrinterSettings.Printer.Value, true);
            }
        }

        private void OneTouchSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (OneTouchConfigurationDialog dlg = new OneTouchConfigurationDialog())
            {
                ControlHelper.ScaleFont(dlg, null);
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// In the embedded edition the activation wizard gets the current scanner handle and the
        /// serial number property read from the task engine. It is switched to upgrade mode when
        /// the scanner already reports activation. A Retry result sets exit code 7, turns touch
        /// mode off and exits the application. Other editions show the product registration dialog
        /// instead.
        /// </summary>
        private void RegistrationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SystemOptions.IsEmbeddedEdition)
            {
                using (var frmSW = new FormActivationWizard())
                {
                    frmSW.InvokeWizard(BusinessEngine.Instance.ScanOperations.ScannerSettings.CurrentScannerHandle, BusinessEngine.Instance.TaskEngine.PropertyInterface.GetValue<string>("ctxScannerProp_saSerialNumber"));
                    if (BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.CobraActivated)
                    {
                        frmSW.SetUpgradeMode();
                    }

                    ControlHelper.ScaleFont(frmSW, null);

                    if (frmSW.ShowDialog() == DialogResult.Retry)
                    {
                        Environment.ExitCode = 7;
                        AppMode.TouchMode = false;
                        Application.Exit();
                    }
                }
            }
            else
            {
                ShowProductRegistrationDialog();
            }
        }

        /// <summary>
        /// The About box depends on the edition, and only the non-embedded one receives the user
        /// registration value; either one is disposed by the using block below.
        /// </summary>
        private void AboutNEXTImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Form dlg;
            if (!SystemOptions.IsEmbeddedEdition)
            {
                dlg = new AboutBox(userRegistration.Value);
            }
            else
            {
                dlg = new AboutBoxEmbedded();
            }

            using (dlg)
            {
                ControlHelper.ScaleFont(dlg, null);

                // An Abort result from either About box closes the main form.
                if (dlg.ShowDialog() == DialogResult.Abort)
                    CloseForm(true);
            }
        }

        private void NEXTImageHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GalretiaHelpProvider.ShowHelp(this, "Help.htm", "");
        }

        private void ReleaseNotesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GalretiaHelpProvider.ShowReleaseNotes(this, "");
        }

        private void OptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowOptions();
        }

        /// <summary>
        /// Program settings are saved only on OK, but everything after the using block runs
        /// whatever the result. The preset drop-down is refreshed. In touch mode the view mode is
        /// reapplied when the current font scale differs from the touch scale. With auto software
        /// update on, an update check starts; otherwise the message button is hidden.
        /// </summary>
        private void ShowOptions()
        {
            using (OptionsDialog dlg = new OptionsDialog())
            {
                ControlHelper.ScaleFont(dlg, null);

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    BusinessEngine.Instance.Settings.SaveProgramSettings();
                }
            }
            UpdatePresetDropDownMenu();

            if (AppMode.TouchMode)
            {
                if (AppMode.CurrentFontScaleFactor != AppMode.TouchFontScaleFactor)
                {
                    this.SetViewMode();
                }
            }

            if (BusinessEngine.Instance.GeneralOperations.PreferenceSettings.AutoSoftwareUpdate.Value)
                MainHelper.RunScannerSoftwareUpdater(MainHelper.SSUActions.Check);
            else
                messageButton.Visible = false;
        }

        private void ProductImprovementProgramToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                CustomerImprovementProgramDialog dlg = new CustomerImprovementProgramDialog();
                ControlHelper.ScaleFont(dlg, null);

                // The checkbox starts checked for every participation value except Disabled.
                dlg.ParticipateInProgram = UsageStatisticsConfiguration.Participation != CusParticipation.Disabled;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Whatever the earlier value, only Enabled or Disabled is written back, and it
                    // is persisted at once.
                    UsageStatisticsConfiguration.Participation = dlg.ParticipateInProgram ? CusParticipation.Enabled : CusParticipation.Disabled;
                    UsageStatisticsConfiguration.WriteData();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the dialog or the configuration write is logged at error
                // level with its stack trace and not rethrown, so the menu action just ends.
                Log.WriteLine(Log.Level.ERROR, ex.Message + "\r\n   Stacktrace:\r\n" + ex.StackTrace);
            }
        }

        #endregion
        #endregion

        #region Button Bar

        private void OpenMenuItem_Click(object sender, EventArgs e)
        {
            OpenFromFile();
        }

        private void ExitMenuItem_Click(object sender, EventArgs e)
        {
            CloseForm(false);
        }

        /// <summary>
        /// Does nothing unless touch edition features are allowed. Otherwise the menu check is
        /// flipped and becomes the new touch mode. The new mode is saved to application settings
        /// only at the end, after the layout has been updated.
        /// </summary>
        private void TouchModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!MainHelper.AllowTouchEditionFeatures)
                return;

            TouchModeToolStripMenuItem.Checked = !TouchModeToolStripMenuItem.Checked;
            AppMode.TouchMode = TouchModeToolStripMenuItem.Checked;

            // Leaving touch mode also unchecks the zoom crop button.
            if (!AppMode.TouchMode)
                ZoomCropButton.Checked = false;

            ViewerSetupPanelSplitContainer.Panel2MinSize = defaultPanelWidth;

            // Reads the saved settings before they are overwritten below. The splitter moves only
            // while the saved panel width is still 290 and the saved touch mode is off. For
            // example, a form 1200 wide gets a splitter distance of 1000.
            if (Settings.Default.SetupPanelWidth == 290 && !Settings.Default.TouchMode)
                ViewerSetupPanelSplitContainer.SplitterDistance = this.Width - 200;

            SetViewMode();

            Settings.Default.TouchMode = AppMode.TouchMode;
            Settings.Default.Save();
        }
        
        /// <summary>
        /// Until the trial has started, the user must confirm; No returns with nothing changed. The
        /// trial flag is toggled between a save and a load of the current mode's task settings. In
        /// between, SetModeNoHistory rebuilds the mode under the new product state, and the
        /// settings are reloaded afterwards.
        /// </summary>
        private void ActivateTrialToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!ProductInformation.OptInTrialStarted)
            {
                if (IxroRo.MessageBox.Show(this, Resources.OptInTrialActivate_Text, Resources.OptInTrialActivate_Title, MessageBoxButtons.YesNo,
                                     MessageBoxIcon.Question) == DialogResult.No)
                    return;
            }

            // Saved before the trial flag changes so they can be restored by the Load call after
            // the mode is rebuilt.
            TaskSettings.Save(MainProvider.StateMachineProperties.Mode, Twain.Enabled);

            ActivateTrialToolStripMenuItem.Checked = !ActivateTrialToolStripMenuItem.Checked;
            ProductInformation.OptInTrialEnabled = ActivateTrialToolStripMenuItem.Checked;
            DisableTouchModeIfNotAllowed();
            SetModeNoHistory(MainProvider.StateMachineProperties.Mode, false);
            TaskSettings.Load(MainProvider.StateMachineProperties.Mode, Twain.Enabled);

            // The embedded edition stops here; other editions also force touch mode off and
            // restore the standard logo.
            if (SystemOptions.IsEmbeddedEdition)
                return;
            
            AppMode.TouchMode = false;
            LogoPictureBox.Image = Resources.Logo;
        }

        #endregion

        #region Panels

        /// <summary>
        /// Input side of the title: null until the business engine is ready. In file mode it is the
        /// original multipage file name when one is loaded. Failing that it is the current file
        /// when an image is available, and otherwise null. In every other mode it is the selected
        /// scanner value, which may itself be empty.
        /// </summary>
        private static string CurrentInputStatus
        {
            get
            {
                if (!BusinessEngine.IsInstanceReady)
                    return null;

                if (MainProvider.StateMachineProperties.IsFileMode)
                {
                    if (BusinessEngine.Instance.MultipageController.MultipageFileIsLoaded)
                        return BusinessEngine.Instance.MultipageController.MultipageOriginalFileName;

                    if (MainProvider.ImageAvailable)
                        return BusinessEngine.Instance.FileOperations.FileReaderInterface.CurrentFile;
                }
                else
                {
                    return BusinessEngine.Instance.ScanOperations.ScannerSettings.Scanner.Value;
                }

                return null;
            }
        }

        /// <summary>
        /// Output side of the title: null until the engine is ready. In file mode it is the
        /// multipage save name when a multipage file is loaded and that name is not blank.
        /// Otherwise it is the first destination save name when an image is available, or an empty
        /// string when that list is empty. In scan mode it is null with no save names, else the
        /// email resource or the first save name. Other modes give null.
        /// </summary>
        private static string CurrentOutputStatus
        {
            get
            {
                if (!BusinessEngine.IsInstanceReady)
                    return null;

                if (MainProvider.StateMachineProperties.IsFileMode)
                {
                    if (BusinessEngine.Instance.MultipageController.MultipageFileIsLoaded &&
                        !string.IsNullOrWhiteSpace(BusinessEngine.Instance.MultipageController.FileNameWhenSaving))
                    {
                        return BusinessEngine.Instance.MultipageController.FileNameWhenSaving;
                    }

                    if (MainProvider.ImageAvailable)
                    {
                        var saveFileNames = BusinessEngine.Instance.FileOperations.DestinationSettings.SaveFileNames;
                        return saveFileNames.Count > 0 ? saveFileNames[0] : "";
                    }
                }
                else
                {
                    if (MainProvider.StateMachineProperties.IsScanMode)
                    {
                        if (BusinessEngine.Instance.ScanOperations.DestinationSettings.SaveFileNames.Count == 0)
                            return null;
                        // The count check above ensures element 0 exists; an EMAIL destination
                        // shows the email resource text instead of a file name.
                        return MainProvider.ParamsDestinationCurrent.FileDestination.Value == FileDestinationType.EMAIL ? Resources.DestinationEmail :
                                                                                 BusinessEngine.Instance.ScanOperations.DestinationSettings.SaveFileNames?[0];
                    }
                }
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Whether or not to leave the app running in the notification area when on
        /// </summary>
        public static bool RunResident
        {
            // The embedded edition never runs resident. Otherwise the "Auto" value is read with a
            // default of 1, so a missing entry counts as resident, and any stored value other than
            // "0" gives true.
            get
            {
                if (SystemOptions.IsEmbeddedEdition)
                    return false;

                return UserInfo.Instance.GetValue(UserInfo.SectionType.Main, "Auto", 1).ToString() != "0";
            }

            set
            {
                // Stored as "1" or "0", matching the comparison with "0" in the getter.
                UserInfo.Instance.SetValue(UserInfo.SectionType.Main, "Auto", (value ? "1" : "0"));
            }
        }

        /// <summary>
        /// True if received TWAIN image that is in the process of being
        /// transferred.
        /// </summary>
        public bool UnattachedTwain
        {
            get
            {
                // A UIOnly TWAIN argument makes this true whatever the backing field holds.
                return Twain.Argument == TwainArgumentType.UIOnly || unattachedTwain;
            }
            private set
            {
                // Buttons are refreshed only when the backing field actually changes, so repeating
                // a value costs no extra refresh.
                var updateButtons = unattachedTwain != value;
                unattachedTwain = value;
                if (updateButtons)
                    SetButtons(MainProvider.StateMachineProperties);
            }
        }

        /// <summary>
        /// True if batch scanning support is available.
        /// </summary>
        private bool IsBatchAllowed { get { return BusinessEngine.IsInstanceReady && !Twain.Enabled && MainProvider.CanBatch && !ProductInformation.IsFreeEdition && ActionPanelHandler.ActionStateViewModel.IsBatchModeVisible(); } }

        /// <summary>
        /// Sets task text and tray text
        /// </summary>
        private void SetTitleAndStatus()
        {
            // The window title starts as a space plus the trimmed product name, and the status
            // text starts as a single space.
            string programName = " " + VelnoTiaModule.Nextimage.Product.Trim();
            string statusText = " ";
            
            // Output status is looked up and appended only when there is an input status. For
            // example, input "Scanner A" and output "out.pdf" give the title " P  -  Scanner A
            // -->  out.pdf" (P being the product name) and the status " Scanner A  -->  out.pdf".
            var inputStatus = CurrentInputStatus;
            if (!string.IsNullOrEmpty(inputStatus))
            {
                programName += "  -  " + inputStatus.Trim();
                statusText += inputStatus.Trim();
                var outputStatus = CurrentOutputStatus;
                if (!string.IsNullOrEmpty(outputStatus))
                {
                    programName += "  -->  " + outputStatus.Trim();
                    statusText += "  -->  " + outputStatus.Trim();
                }
            }

            Text = programName;

            // Tray text is changed only while the tray icon is visible.
            if (TrayNotifyIcon.Visible)
            {
                string notifyText;
                if (Twain.Enabled)
                {
                    notifyText = VelnoTiaModule.Nextimage.Product.Trim() + " TWAIN ";
                    notifyText += " - ";
                    if(!string.IsNullOrEmpty(BusinessEngine.Instance.ScanOperations.ScannerSettings.Scanner.Value))
                        notifyText += BusinessEngine.Instance.ScanOperations.ScannerSettings.Scanner.Value.Trim();
                    // tray text may have 64 character limit
                    if (notifyText.Length > 63)
                    {
                        // Cutting to 60 characters and adding "..." gives 63, so a 70-character
                        // text becomes its first 60 characters plus "..."; a text of exactly 63 is
                        // kept whole.
                        notifyText = notifyText.Substring(0, 60) + "...";
                    }
                    TrayNotifyIcon.Text = notifyText;
                }
                else
                {
                    notifyText = VelnoTiaModule.Nextimage.Product.Trim();
                    TrayNotifyIcon.Text = notifyText;
                }
            }

            // With no input status the status bar shows only the single leading space.
            InputToolStripStatusLabel.Text = statusText;
        }

        /// <summary>
        /// Loads the specified file and performs the necessary actions for
        /// multipage files.
        /// </summary>
        /// <param name="fileName">full path of file to load</param>
        /// <returns>true if loaded file is not multipage, 
        /// and other image loading actions (like error reporting) should resume in  LoadImage().</returns>
        [Localizable(false)]
        private bool LoadFile(string fileName)
        {
            // Returns false for a null or empty name, or when the reader does not keep the
            // assigned file name. Switches to file mode when needed. A multipage file runs the
            // page selection flow and returns false. A single-page file clears the multipage file,
            // queues TaskTabSelected and returns true, so the caller goes on with its own image
            // handling.
            GalretiaFileOperations fileOps = BusinessEngine.Instance.FileOperations;

            if (string.IsNullOrEmpty(fileName))
                return false;

            fileOps.FileReaderInterface.CurrentFile = fileName;
            // The comparison is ordinal, so any difference in the name read back, including letter
            // case, makes the load fail.
            if (fileOps.FileReaderInterface.CurrentFile != fileName)
                return false;

            // The mode button's click handler is called directly, with null arguments, to switch
            // the form into file mode.
            if (!MainProvider.StateMachineProperties.IsFileMode)
                FileModeButton_Click(null, null);

            if (fileOps.FileReaderInterface.IsMultipageFile)
            {
                BusinessEngine.Instance.MultipageController.SetMultipageFile(fileOps.FileReaderInterface.CurrentFile);
                LoadMultipageFile(true);
                
                SetButtons(MainProvider.StateMachineProperties);
            }
            else
            {
                BusinessEngine.Instance.MultipageController.SetMultipageFile(null);
                SetButtons(MainProvider.StateMachineProperties);

                BusinessEngine.Instance.StateMachine.QueueEvent(Event.TaskTabSelected);
                return true;
            }

            return false;
        }

        #region Multipage File Related Handling

        /// <summary>
        /// Loads a multipage file into the main interface.  Shows the multipage
        /// dialog and returns with appropriate behaviors.
        /// </summary>
        /// <param name="isNewMultipageFile">true if new multi-page file (ie don't need to save per page preset)</param>
        private void LoadMultipageFile(bool isNewMultipageFile)
        {
            // For a page switch within an open file, the current thumbnail is saved before the
            // dialog opens. A null selection, or any exception while showing the dialog, returns
            // without loading a page; the exception is logged as a warning.
            MultipagePageInfo pageInfo;
            try
            {
                // save current page thumbnail
                if (!isNewMultipageFile)
                {
                    UpdateActivePageThumbnail();
                }
                using (MultipageDialog multipagedlg = new MultipageDialog(BusinessEngine.Instance.MultipageController, isNewMultipageFile))
                {
                    multipagedlg.ShowDialog(this);
                    pageInfo = multipagedlg.PageSelected;

                    if (pageInfo == null)
                        return;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(Log.Level.WARNING, "Failed while showing the multi page dialog:" + ex.Message);
                return;
            }

            // Choosing the page that is already showing in an open file does nothing more; for a
            // new file the same page number still has to be loaded.
            if (pageInfo.OriginalPageNumber == BusinessEngine.Instance.FileOperations.FileReaderInterface.PageCurrent && !isNewMultipageFile)
                return;

            // The unsaved-changes flag and the preset are stored for the active page before
            // DoLoadMultipagePage changes the current page, so they are still stored against the
            // page being left.
            if (!isNewMultipageFile)
            {
                // mark current page info as having unsaved changes if applicable
                BusinessEngine.Instance.MultipageController.ActivePage.HasUnsavedChanges = BusinessEngine.Instance.FileOperations.ParameterChangedSinceLastSave;
                // save settings for current page
                BusinessEngine.Instance.MultipageController.SavePresetForCurrentPage(MainProvider.Presets);
            }
            DoLoadMultipagePage(pageInfo, isNewMultipageFile);
        }

        /// <summary>
        /// Updates the previous page in the multipage thumbnail bank with
        /// the current viewer image.  Note that this should only be done
        /// after the current main preset (that is being saved to previous page)
        /// has been applied to the viewer scaling.
        /// </summary>
        private void UpdateActivePageThumbnail()
        {
            // Need to save image (if it has been rotated)
            var rotatedCoordinates = Viewer.Tools.PaperFrame.Visible ? Viewer.Tools.PaperFrame.ImageCoordinates : Viewer.Tools.Image.FullCoordinates;
            // Uses the paper frame's image coordinates when the frame is visible, otherwise the
            // image's full coordinates.
            BusinessEngine.Instance.MultipageController.UpdateActivePageThumbnail(rotatedCoordinates);
        }

        /// <summary>
        /// A null page is ignored. The handler is subscribed to NotifyExitImportingFile before the
        /// page number is set and TaskTabSelected is queued, so it is already attached when the
        /// import ends. It removes itself on its first call, then loads the new page's preset.
        /// </summary>
        private static void DoLoadMultipagePage(MultipagePageInfo pageInfo, bool isNewMultipageFile)
        {
            if (pageInfo == null)
                return;

            BusinessEngine.Instance.FileOperations.DestinationSettings.SetParametersLoadFile(isNewMultipageFile);

            // Once the page is imported, set the state machine to load the page preset
            StateMachine.StateChangeHandler action = null;
            // The variable is declared and set to null first so the lambda can capture it and
            // unsubscribe itself.
            action = () =>
            {
                BusinessEngine.Instance.StateMachine.NotifyExitImportingFile -= action;
                BusinessEngine.Instance.MultipageController.LoadPresetForNewPage(MainProvider.Presets, pageInfo);
            };
            BusinessEngine.Instance.StateMachine.NotifyExitImportingFile += action;

            BusinessEngine.Instance.FileOperations.FileReaderInterface.PageCurrent = pageInfo.OriginalPageNumber;
            BusinessEngine.Instance.StateMachine.QueueEvent(Event.TaskTabSelected);
        }

        #endregion

        /// <summary>
        /// Null properties leave the buttons as they are; each of the four mode buttons mirrors its
        /// own property, so they are exclusive only as far as the properties are.
        /// </summary>
        public void SetModeButtons(PropertyCollection props)
        {
            if (props == null)
                return;

            ScanModeButton.Checked = props.IsScanMode;
            CopyModeButton.Checked = props.IsCopyMode;
            FileModeButton.Checked = props.IsFileMode;
            ShareModeButton.Checked = props.IsShareMode;
        }

        /// <summary>
        /// Sets the visibility of the action buttons for the given properties
        /// </summary>
        /// <param name="props">Props object that maintains all the properties for the current mode and state</param>
        private void SetActionButtonsVisible([NotNull]PropertyCollection props)
        {
            // The NotNull attribute does not stop a null at run time, so null is rejected here
            // with an exception.
            if (props == null)
                throw new ArgumentNullException("props");

            // Refreshes the setup panel, the preset menu and the multipage controls, then places
            // the viewer split bar.
            UpdateCloseMultipageButton();
            SetViewerSplitBarLocation();
        }

        #region Multipage control implementation
        /// <summary>
        /// In scan and set modes, an open document or set whose output is multipage or a set gives
        /// the page-count text. Otherwise an active book session gives the book text. In file mode
        /// a loaded multipage file gives the page position. Anything else returns null, which hides
        /// the info label.
        /// </summary>
        private string GetInfoLabelText(PropertyCollection props)
        {
            var so = BusinessEngine.Instance.ScanOperations;
            switch (props.Mode)
            {
                case TaskTab.Visible.ScanMode:
                    if (BusinessEngine.Instance.TaskEngine.IsDocumentOpen)
                    {
                        if (so.ShouldOutputMultipageOrSet)
                            return GetMultipageScanInfoLabelText(BusinessEngine.Instance.TaskEngine.PageCount);
                    }

                    if (so.BookSession != GalretiaScanOperations.BookSessionType.Off)
                        return GetBookInfoLabelText();
                    break;
                case TaskTab.Visible.SetMode:
                    if (BusinessEngine.Instance.SetHandler.IsOpen)
                    {
                        if (so.ShouldOutputMultipageOrSet)
                            return GetMultipageScanInfoLabelText(BusinessEngine.Instance.SetHandler.Count);
                    }

                    if (so.BookSession != GalretiaScanOperations.BookSessionType.Off)
                        return GetBookInfoLabelText();
                    break;
                case TaskTab.Visible.FileMode:
                    if (BusinessEngine.Instance.MultipageController.MultipageFileIsLoaded)
                        return GetMultipageFileInfoLabelText();
                    break;
            }
            return null;
        }

        /// <summary>
        /// The format puts the prefix, the one-based page, the "of" text and the count together;
        /// for example, zero-based page 2 of 5 shows as prefix, 3, "of", 5. While exporting, or
        /// with no active page, the reader's page numbers are used; otherwise the active page and
        /// the controller's page count are used.
        /// </summary>
        private string GetMultipageFileInfoLabelText()
        {
            string savingText = ExportingMultipageFile
                                ? Resources.NEXTImageForm_MultipageInfo_Saving
                                : Resources.MultipageDialog_Page;
            GalretiaFileOperations fileOps = BusinessEngine.Instance.FileOperations;

            if (BusinessEngine.Instance.MultipageController.ActivePage == null)
            {
                return string.Format("{2}{0} {3} {1}",
                                     fileOps.FileReaderInterface.PageCurrent + 1,
                                     fileOps.FileReaderInterface.PageCount,
                                     savingText,
                                     Resources.MultipageDialog_Pageof);
            }

            // This condition implies the file is currently being saved in viewer. At this point ActivePage is not updated yet, will be updated after the save is done.
            if (ExportingMultipageFile)
            {
                return string.Format("{2}{0} {3} {1}",
                                     fileOps.FileReaderInterface.PageCurrent + 1,
                                     fileOps.FileReaderInterface.PageCount,
                                     savingText,
                                     Resources.MultipageDialog_Pageof);
            }

            return string.Format("{2}{0} {3} {1}",
                                 BusinessEngine.Instance.MultipageController.ActivePage.CurrentPageNumber + 1,
                                 BusinessEngine.Instance.MultipageController.ActivePageCount,
                                 savingText,
                                 Resources.MultipageDialog_Pageof);
        }

        /// <summary>
        /// Exactly one page uses the singular resource, and any other count, zero included, uses
        /// the plural one formatted with the count. The three lines are the count, the update hint
        /// (plural when more than one page) and the finish hint with the set mode text.
        /// </summary>
        private string GetMultipageScanInfoLabelText(int pageCount)
        {
            return (pageCount == 1 ?
                    Resources.MultipageInfoLabel_PageScanned :
                    string.Format(Resources.MultipageInfoLabel_PagesScanned, pageCount)
                    ) +
                   Environment.NewLine +
                   GetUpdateInfoText(pageCount > 1) +
                   Environment.NewLine +
                   GetFinishInfoText(ActionPanelHandler.ActionStateViewModel.SetModeText.Value);
        }

        /// <summary>
        /// The update hint is added above the finish hint only when the destination is a file.
        /// </summary>
        private string GetBookInfoLabelText()
        {
            var dest = BusinessEngine.Instance.ScanOperations.DestinationSettings;
            string finishText = GetFinishInfoText(ActionPanelHandler.ActionStateViewModel.BookModeText);
            if (dest.Destination.IsFile())
            {
                return GetUpdateInfoText(true) + Environment.NewLine + finishText;
            }
            return finishText;
        }

        /// <summary>
        /// The chosen resource is formatted with the action panel's first option text.
        /// </summary>
        private string GetUpdateInfoText(bool multiplePages)
        {
            return string.Format(
                multiplePages ? Resources.MultipageInfoLabel_Updates : Resources.MultipageInfoLabel_Update,
                ActionPanelHandler.ActionPanelViewModel.Option1Mode.Text);
        }

        /// <summary>
        /// The finish resource is formatted with the finish mode text first and the given mode text
        /// second.
        /// </summary>
        private string GetFinishInfoText(string mode)
        {
            return string.Format(
                Resources.MultipageInfoLabel_Finish,
                ActionPanelHandler.ActionPanelViewModel.FinishMode.Text,
                mode);
        }

        /// <summary>
        /// The registration label shows only while the logo is visible and the multipage info label
        /// is hidden. It is sized to its text plus 5 pixels and kept 4 pixels in from the viewer
        /// border panel's bottom-right corner. For example, text measuring 100x20 gives a 105x25
        /// label at Right-109, Bottom-29.
        /// </summary>
        private void UpdateUserRegistrationLabel()
        {
            var infoLabel = UserRegistrationLabel;
            infoLabel.SuspendLayout();
            infoLabel.Visible = LogoPictureBox.Visible && !MultipageInfoLabel.Visible;
            if (infoLabel.Visible)
            {
                infoLabel.Text = userRegistration.Value.RegisteredUserLabelText;
                Size labelSize = TextRenderer.MeasureText(infoLabel.Text, infoLabel.Font);
                infoLabel.Size = new Size(labelSize.Width + 5, labelSize.Height + 5);
                infoLabel.Location = new Point(ViewerBorderPanel.Right - infoLabel.Width - 4, ViewerBorderPanel.Bottom - infoLabel.Height - 4);
            }
            infoLabel.ResumeLayout();
        }

        /// <summary>
        /// The label is hidden when there is no text. When there is text it gets the same size and
        /// corner placement as the registration label. The registration label is updated last
        /// because its visibility depends on this label.
        /// </summary>
        private void UpdateInfoLabel(PropertyCollection props)
        {
            MultipageInfoLabel.SuspendLayout();
            var text = GetInfoLabelText(props);
            MultipageInfoLabel.Visible = !string.IsNullOrEmpty(text);
            if (!string.IsNullOrEmpty(text))
            {
                Size labelSize = TextRenderer.MeasureText(text, MultipageInfoLabel.Font);
                MultipageInfoLabel.Width = labelSize.Width + 5;
                MultipageInfoLabel.Height = labelSize.Height + 5;
                MultipageInfoLabel.Left = ViewerBorderPanel.Right - MultipageInfoLabel.Width - 4;
                MultipageInfoLabel.Top = ViewerBorderPanel.Bottom - MultipageInfoLabel.Height - 4;
                MultipageInfoLabel.Text = text;
            }
            MultipageInfoLabel.ResumeLayout();
            
            UpdateUserRegistrationLabel();
        }

        private void UpdateMultipageControls(PropertyCollection props)
        {
            if (!BusinessEngine.IsInstanceReady)
                return;

            UpdateInfoLabel(props);
        }

        #region Change File Callback

        /// <summary>
        /// Updates the setup panel, the preset menu and the multipage controls for the current state
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000", Justification = "Well disposed")]
        private void UpdateCloseMultipageButton()
        {
            // Does nothing while the state machine properties are null or the engine is not ready.
            if (MainProvider.StateMachineProperties == null || !BusinessEngine.IsInstanceReady)
                return;

            SetupPanel.UpdateEnabled();
            PresetDownEnabled();
            UpdateMultipageControls(MainProvider.StateMachineProperties);
        }

        /// <summary>
        /// The preset drop-down is disabled only when the action panel's multipage flag is set and
        /// a set or scan document is open; before the engine is ready it stays enabled.
        /// </summary>
        private void PresetDownEnabled()
        {
            bool enabled = false;
            if (BusinessEngine.IsInstanceReady)
            {
                enabled = ActionPanelHandler.MultipageFile.Value;
                enabled &= BusinessEngine.Instance.SetHandler.IsOpen ||
                           BusinessEngine.Instance.TaskEngine.IsDocumentOpen;
            }
            PresetDropDownMenu.Enabled = !enabled;
        }

        #endregion

        #endregion

        /// <summary>
        /// A state change only refreshes which setup panel controls are enabled.
        /// </summary>
        public void StateChanged()
        {
            SetupPanel.UpdateEnabled();
        }
    }
}
