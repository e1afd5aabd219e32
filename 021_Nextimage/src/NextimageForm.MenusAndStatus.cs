/*
 * Handles the main form's menu commands, key routing, title and status text, and the loading of
 * single and multipage files, all against the shared business engine singleton and its state
 * machine. Most menu handlers open a modal dialog and then write settings back or refresh the UI
 * when the dialog is accepted. Several paths attach a one-shot handler to a state-machine
 * notification (edit-scan entry, empty-file entry, importing-file exit) and then queue an Import
 * event; the handler removes itself when it runs. The window title, tray tooltip and status label
 * are built from the input and output status properties, which yield null until the engine
 * instance is ready. The info-label and button helpers read engine state to decide what text to
 * show and which controls to enable.
 */
namespace Nextimage
{
    using Controls;
    using IxroRo;
    using IxnoRel.Primitives;
    using IxnoRel.Settings.Group;
    using IxnoRel.StateMachine;
    using IxnoRel.StateMachine.Multipage;
    using Galretia.SetupPanel.Annotations;
    using CtxLog;
    using VelnoTia;
    using JalreTix;
    using TELSALIA.Logic.IO;
    using TELSALIA.Logic.OS;
    using TELSALIA.Logic.TaskWrapper;
    using INextimage;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Logic = IxnoRel;
    using MessageBox = IxroRo.MessageBox;
    using Visible = IxnoRel.Settings.TaskTab.Visible;

    partial class NextimageForm
    {
        #region Methods

        /// <summary>
        /// Sends each key that reaches command-key processing through the form's KeyDown handler
        /// first, so form-level shortcuts run before the focused control or base processing sees
        /// the key.
        /// </summary>
        protected override Boolean ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The args are built only from keyData, so Handled starts false and turns true only if
            // the KeyDown handler sets it.
            var keyEventArgs = new KeyEventArgs(keyData);

            NextimageForm_KeyDown(this, keyEventArgs);

            // Base processing runs only when the KeyDown handler did not handle the key; a handled
            // key returns true and stops there.
            return keyEventArgs.Handled || base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Sends F9 and F10 releases to the action panel's media-button handler, but only when the
        /// static availability check reports a software media button. Otherwise the key is left
        /// unhandled, and all other keys are ignored.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Code Readability")]
        private void NextimageForm_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F9:
                case Keys.F10:

                    if (Galretia.SetupPanel.ActionPanel.MediaButtonHandler.IsSoftwareMediaButtonAvailable)
                    {
                        this.actionPanel.MediaButtonHandler.OnKeyUp(e.KeyCode);
                        e.Handled = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Enters Scan History mode.
        /// </summary>
        private void EnterScanHistoryMode()
        {
            // The dialog is disposed by the using block whatever it returns; only an OK result
            // changes history state or queues work.
            using (var scanHistoryForm = new Dialogs.ScanHistoryForm())
            {
                // The dialog is filled from the scan history kept by the static history manager,
                // not from this form's own history object.
                scanHistoryForm.Initialize(Logic.StateMachine.ScanHistoryManagement.ScanHistoryManager.ScanHistory);

                scanHistoryForm.ScaleFont();

                if (scanHistoryForm.ShowDialog() == DialogResult.OK)
                {
                    // The selected entry and the Active flag are set before Import is queued,
                    // because the edit-scan handler returns early while Active is false.
                    this.GeneralOperations.History.SelectedScanEntry = scanHistoryForm.SelectedScanEntry;
                    this.GeneralOperations.History.Active = true;
                    // Subscribing before queueing Import ensures the handler is attached before
                    // the queued event is processed. The handler detaches itself, so each accepted
                    // selection adds exactly one subscription.
                    Logic.StateMachine.BusinessEngine.Instance.StateMachine.NotifyEntryEditScan += this.StateMachineOnNotifyEntryEditScan;
                    Logic.StateMachine.BusinessEngine.Instance.StateMachine.QueueEvent(Logic.StateMachine.StateMachine.EventIdType.Import);
                }
            }
        }

        
        /// <summary>
        /// Runs when the state machine enters the edit-scan state after a history import. It
        /// restarts the image-clear timer and then removes itself, so it acts once per accepted
        /// history selection.
        /// </summary>
        private void StateMachineOnNotifyEntryEditScan()
        {
            // While history is inactive the handler returns without unsubscribing, so it stays
            // attached and acts on a later entry once Active is true.
            if (this.GeneralOperations.History.Active == false)
            {
                return;
            }

            this.imageClearHandler.RestartTimer();

            Logic.StateMachine.BusinessEngine.Instance.StateMachine.NotifyEntryEditScan -= this.StateMachineOnNotifyEntryEditScan;
        }

        /// <summary>
        /// Handles the Click event of the PrinterSetupToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void PrinterSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var generalOps = this.GeneralOperations;

            using (var printerForm = new Dialogs.PrinterManagement.ManagePrinterPresets(generalOps.PrinterPropertyInterface))
            {
                printerForm.ScaleFont();

                // Preselects the preset currently named by the printer setting, so the dialog
                // opens on the active preset.
                printerForm.SelectedPreset = generalOps.PrinterSettings.Printer.Value;

                printerForm.ShowDialog();

                // Runs whatever the dialog returned, reloading the preset named by the printer
                // setting so changes made in the dialog to that preset take effect in the printer
                // interface.
                generalOps.PrinterPropertyInterface.LoadPreset(generalOps.PrinterSettings.Printer.Value, true);
            }
        }

        /// <summary>
        /// Handles the Click event of the OneTouchSetupToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        [SuppressMessage("Simplify", "ES007", Justification = "This is not simplified because 'Using Statement' will dispose of the disposable object")]
        private void OneTouchSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the configuration dialog modally and ignores its result; any saving is left to
            // the dialog itself.
            using (var dialog = new Dialogs.OneTouchConfigurationDialog())
            {
                dialog.ScaleFont();

                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Handles the Click event of the RegistrationToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void RegistrationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ShowProductRegistrationDialog();
        }

        /// <summary>
        /// Handles the Click event of the AboutNextimageToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void AboutNEXTImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The about box gets the registration data, scan operations and product info it shows,
            // and is created in the current touch mode.
            var aboutBox = new Dialogs.AboutBox(AppMode.TouchMode)
            {
                UserRegistration = this.userRegistration.Value,
                ScanOperations = this.ScanOperations,
                RegistryInfoProduct = VelnoTiaModule.Nextimage
            };

            aboutBox.ShowDialog(this.Handle);

            // The dialog can request that the embedded application stop; the form then closes via
            // CloseForm(true), while the Exit menu item calls CloseForm(false).
            if (aboutBox.AbortEmbeddedApplication)
            {
                this.CloseForm(true);
            }
        }

        /// <summary>
        /// Handles the Click event of the HelpToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private async void NEXTImageHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The handler is async void so the UI thread is not blocked while the help page is
            // opened.
            await WebsiteHelper.OpenHelp(this);
        }

        /// <summary>
        /// Handles the Click event of the ReleaseNotesToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ReleaseNotesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The release notes are a local readme.htm in the application's startup folder.
            WebsiteHelper.OpenLocal(Path.Combine(Application.StartupPath, "readme.htm"));
        }

        /// <summary>
        /// Handles the Click event of the OptionsToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ShowOptions();
        }

        /// <summary>
        /// Show the Options dialog.
        /// </summary>
        [SuppressMessage("Simplify", "ES007", Justification = "This is not simplified because 'Using Statement' will dispose of the disposable object")]
        private void ShowOptions()
        {
            // Only an OK result saves program settings and re-initializes image clean handling;
            // Cancel leaves both untouched.
            using (var options = new Dialogs.OptionsDialog(this))
            {
                options.ScaleFont();

                if (options.ShowDialog() == DialogResult.OK)
                {
                    Logic.StateMachine.BusinessEngine.Instance.Settings.SaveProgramSettings();
                    this.InitializeImageCleanHandling();
                }
            }

            // The steps from here run after the dialog closes whatever its result: the preset menu
            // is rebuilt, the view mode is checked, and the update setting is applied.
            this.UpdatePresetDropDownMenu();

            // The view is re-laid out only in touch mode and only when the current font scale
            // differs from the touch scale, which avoids a needless relayout.
            if (AppMode.TouchMode && AppMode.CurrentFontScaleFactor != AppMode.TouchFontScaleFactor)
            {
                this.SetViewMode();
            }

            // With automatic updates on, an update check is started; with them off, the message
            // button is hidden.
            if (this.GeneralOperations.PreferenceSettings.AutoSoftwareUpdate.Value)
            {
                MainHelper.RunScannerSoftwareUpdater(MainHelper.SSUActions.Check);
            }
            else
            {
                this.messageButton.Visible = false;
            }
        }

        /// <summary>
        /// Handles the Click event of the ProductImprovementProgramToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ProductImprovementProgramToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The checkbox starts checked for every participation state other than Disabled.
            var dialog = new Dialogs.CustomerImprovemetnProgram(AppMode.TouchMode)
            {
                Participate = UsageStatisticsConfiguration.Participation != CusParticipation.Disabled
            };

            var result = dialog.ShowDialog(this.Handle);

            // ShowDialog returns a nullable bool here; both null and false count as cancel, and
            // nothing is written.
            if (result.HasValue == false || result.Value == false)
            {
                return;
            }

            // Only Enabled or Disabled is written back, so any other prior participation state is
            // replaced on OK.
            UsageStatisticsConfiguration.Participation = dialog.Participate ? CusParticipation.Enabled : CusParticipation.Disabled;
            UsageStatisticsConfiguration.WriteData();
        }

        /// <summary>
        /// Opens the Open menu item click.
        /// </summary>
        /// <param name="sender">The original open.</param>
        /// <param name="e">The event.</param>
        private void OpenMenuItem_Click(object sender, EventArgs e)
        {
            this.OpenFromFile();
        }

        /// <summary>
        /// Exits the menu item click.
        /// </summary>
        /// <param name="sender">The original exit.</param>
        /// <param name="e">The event.</param>
        private void ExitMenuItem_Click(object sender, EventArgs e)
        {
            this.CloseForm(false);
        }

        /// <summary>
        /// Handles the Click event of the TouchModeToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void TouchModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // When the product does not allow touch, the click does nothing, and the check state
            // is left as it is.
            if (Logic.Features.ProductInformation.AllowTouch() == false)
            {
                return;
            }

            // The menu check is toggled first and the app mode follows it, so the two stay in
            // step.
            this.TouchModeToolStripMenuItem.Checked = !this.TouchModeToolStripMenuItem.Checked;
            AppMode.TouchMode = this.TouchModeToolStripMenuItem.Checked;

            if (!AppMode.TouchMode)
            {
                // Leaving touch mode also unchecks the zoom-crop button.
                this.ZoomCropButton.Checked = false;
            }

            // Resets the setup panel's minimum width to the form's default panel width on every
            // toggle.
            this.ViewerSetupPanelSplitContainer.Panel2MinSize = NextimageForm.defaultPanelWidth;

            // Reads the TouchMode setting before the save below updates it, so the test uses the
            // previous mode. When that mode was off and the stored panel width is exactly 290, the
            // splitter is set 200 pixels in from the form's width; for example, a form 1200 wide
            // gets a splitter distance of 1000.
            if (Properties.Settings.Default.SetupPanelWidth == 290 && !Properties.Settings.Default.TouchMode)
            {
                this.ViewerSetupPanelSplitContainer.SplitterDistance = this.Width - 200;
            }

            // SetViewMode is applied after the splitter values so the new layout uses them.
            this.SetViewMode();

            // The new mode is saved right away, so the next start uses it.
            Properties.Settings.Default.TouchMode = AppMode.TouchMode;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Handles the Click event of the ActivateTrialToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ActivateTrialToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The hours-left message is shown on every click, before the expiry check, so an
            // expired trial still shows it and then stops.
            MessageBox.MessageBox.ShowDialog(this, string.Format(Properties.Resources.OptInTrialActivate_HoursLeftText, Logic.Features.ProductInformation.TrialHoursLeft), Properties.Resources.OptInTrialActivate_Title, MessageBoxButtons.OK, MessageBoxIcon.Question);

            // An expired trial ends here, with the menu check and trial state unchanged.
            if (Logic.Features.ProductInformation.TrialExpired)
            {
                return;
            }

            // Task settings for the current mode are saved before the trial state changes and
            // loaded again at the end, after the mode is re-applied.
            Helpers.TaskSettings.Save(MainProvider.StateMachineProperties.Mode, Twain.Enabled);
            this.ActivateTrialToolStripMenuItem.Checked = !this.ActivateTrialToolStripMenuItem.Checked;
            // The opt-in flag follows the toggled menu check, and product information is then
            // recomputed from the scanner's properties.
            Logic.Features.ProductInformation.OptInTrialEnabled = this.ActivateTrialToolStripMenuItem.Checked;
            Logic.Features.ProductInformation.Update(this.ScanOperations.ScannerPropertyInterface);

            // Touch mode may stop being allowed once product information changes, so it is
            // rechecked before the mode is re-applied without history.
            this.DisableTouchModeIfNotAllowed();
            this.SetModeNoHistory(MainProvider.StateMachineProperties.Mode, false);

            Helpers.TaskSettings.Load(MainProvider.StateMachineProperties.Mode, Twain.Enabled);

            // Outside the embedded edition, the trial toggle always turns touch mode off and
            // restores the standard logo.
            if (SystemOptions.IsEmbeddedEdition == false)
            {
                AppMode.TouchMode = false;
                this.LogoPictureBox.Image = Properties.Resources.Logo;
            }
        }

        /// <summary>
        /// Handles the Click event of the RemoteAccessControlToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void RemoteControlControlSetupToolStripMenuItemClick(object sender, EventArgs e)
        {
            // The dialog edits a configuration built from the current preferences; the preferences
            // themselves change only after an accepted dialog and only if a value differs.
            var preferences = this.GeneralOperations.PreferenceSettings;
            var config = new Nextimage.Remote.RemoteConfiguration(preferences);
            var dialog = new Dialogs.RemoteControlSetupDlg(config, AppMode.TouchMode);

            var result = dialog.ShowDialog(this.Handle);

            // A null or false dialog result leaves preferences and the remote service unchanged.
            if (result.HasValue == false || result.Value == false)
            {
                return;
            }

            // The dialog's values are compared with the stored allow flag, IP address and port; a
            // difference in any one of them counts as a change.
            var isConfigOptionModified = !(preferences.RemoteAccessAllowed.Value == dialog.RemoteConfig.AllowRemote
                                && preferences.RemoteIPAddress.Value == dialog.SelectedIPAddress
                                && preferences.RemotePortNo.Value == dialog.RemoteConfig.PortNo);

            if (isConfigOptionModified)
            {
                preferences.RemoteAccessAllowed.Value = dialog.RemoteConfig.AllowRemote;
                preferences.RemoteIPAddress.Value = dialog.RemoteConfig.SelectedIpAddress;
                preferences.RemotePortNo.Value = dialog.RemoteConfig.PortNo;

                // The remote service is restarted only when something changed, so accepting the
                // dialog without edits does not interrupt it.
                this.Remote.Restart();
            }
        }

        /// <summary>
        /// Handles the DropDownOpening event of the ToolsMenu control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="eventArgs">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ToolsMenuOnDropDownOpening(object sender, EventArgs eventArgs)
        {
            // The remote option is enabled only when the scanner family allows remote control and
            // admin settings are not in use.
            var notUsingAdminSettings = !this.GeneralOperations.PreferenceSettings.AdminSettings.UseAdminSettings;
            // The enabled state and the visibility are worked out separately, so on a 64-bit
            // process the item can be visible but disabled.
            var isAllowed = this.ScanOperations.ScannerPropertyInterface.Family.AllowRemoteControl;

            this.RemoteControlOptionsToolStripMenuItem.Enabled = isAllowed && notUsingAdminSettings;
            // Visibility depends only on whether the process is 64-bit, not on the scanner or
            // admin settings.
            this.RemoteControlOptionsToolStripMenuItem.Visible = Environment.Is64BitProcess;
        }

        /// <summary>
        /// Gets the current input status.
        /// </summary>
        /// <value>The current input status.</value>
        private string CurrentInputStatus
        {
            // Returns null until the engine is ready. In file mode it gives the loaded multipage
            // file's original name, or the reader's current file when an image is available, or
            // null. In every other mode, copy included, it gives the selected scanner name.
            [SuppressMessage("Maintainability", "ES110:DeepNest", Justification = "Keeping conditions together")]
            get
            {
                if (Logic.StateMachine.BusinessEngine.IsInstanceReady == false)
                {
                    return null;
                }

                if (MainProvider.StateMachineProperties.IsFileMode)
                {
                    if (Logic.StateMachine.BusinessEngine.Instance.MultipageController.MultipageFileIsLoaded)
                    {
                        return Logic.StateMachine.BusinessEngine.Instance.MultipageController.MultipageOriginalFileName;
                    }

                    if (MainProvider.ImageAvailable)
                    {
                        return Logic.StateMachine.BusinessEngine.Instance.FileOperations.FileReaderInterface.CurrentFile;
                    }
                }
                else
                {
                    return this.ScanOperations.ScannerSettings.Scanner.Value;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the current output status.
        /// </summary>
        /// <value>The current output status.</value>
        private string CurrentOutputStatus
        {
            // Returns null until the engine is ready. In file mode it prefers a non-blank
            // multipage save name, and otherwise gives the first destination file name when an
            // image is available. In scan mode it gives the email label or the first save name.
            // Copy mode and the other cases give null.
            [SuppressMessageAttribute("Microsoft.Practices.ObjectBuilder", "SPC0002", Justification = "Suppress until rewriting proper error handling"), System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "ES110:DeepNest")]
            [SuppressMessage("ReSharper", "PossibleNullReferenceException", Justification = "Suppress until rewriting proper error handling")]
            get
            {
                if (Logic.StateMachine.BusinessEngine.IsInstanceReady == false)
                {
                    return null;
                }

                if (MainProvider.StateMachineProperties.IsFileMode)
                {
                    if (Logic.StateMachine.BusinessEngine.Instance.MultipageController.MultipageFileIsLoaded && !string.IsNullOrWhiteSpace(Logic.StateMachine.BusinessEngine.Instance.MultipageController.FileNameWhenSaving))
                    {
                        return Logic.StateMachine.BusinessEngine.Instance.MultipageController.FileNameWhenSaving;
                    }

                    if (MainProvider.ImageAvailable)
                    {
                        var saveFileNames = Logic.StateMachine.BusinessEngine.Instance.FileOperations.DestinationSettings.SaveFileNames;

                        // An empty list gives an empty string rather than null; SetTitleAndStatus
                        // treats both the same way.
                        return saveFileNames.Count <= 0 ? string.Empty : saveFileNames[0];
                    }
                }
                else if (MainProvider.StateMachineProperties.IsScanMode)
                {
                    // Returning when the list is empty keeps the index below from going out of
                    // range.
                    if (this.ScanOperations.DestinationSettings.SaveFileNames.Count == 0)
                    {
                        return null;
                    }

                    // ReSharper disable once AssignNullToNotNullAttribute
                    return MainProvider.ParamsDestinationCurrent.FileDestination.Value == FileDestinationType.EMAIL
                        ? Properties.Resources.DestinationEmail :
                        this.ScanOperations.DestinationSettings.SaveFileNames?[0];
                }

                return null;
            }
        }

        /// <summary>
        /// Embedded editions always report false. Otherwise the Context "Auto" value is read with a
        /// default of 1, and any value whose text is not "0" counts as true, so a missing key means
        /// true.
        /// </summary>
        public bool RunResident
        {
            get
            {
                if (SystemOptions.IsEmbeddedEdition)
                {
                    return false;
                }

                return UserInfo.Instance.GetValue(UserInfo.SectionType.Context, "Auto", 1)
                    .ToString() != "0";
            }

            set
            {
                // A failed write shows an error box naming the user info file instead of throwing,
                // so the stored value may stay unchanged.
                try
                {
                    UserInfo.Instance.SetValue(UserInfo.SectionType.Context, "Auto", value ? "1" : "0");
                }
                catch
                {
                    MessageBox.MessageBox.Show(this, string.Format(Properties.Resources.Helpers_UnableToWriteFileText, UserInfo.Instance.FileName), Properties.Resources.Helpers_UnableToWriteFileTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Write-only: stores the value under the Context "Parameters" key, handling a failed write
        /// the same way as RunResident.
        /// </summary>
        private string AutoStartParameter
        {
            set
            {
                try
                {
                    UserInfo.Instance.SetValue(UserInfo.SectionType.Context, "Parameters", value);
                }
                catch
                {
                    MessageBox.MessageBox.Show(this, string.Format(Properties.Resources.Helpers_UnableToWriteFileText, UserInfo.Instance.FileName), Properties.Resources.Helpers_UnableToWriteFileTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        public bool UnattachedTwain
        {
            get
            {
                // True whenever the Twain argument is UIOnly, whatever the backing field holds.
                return Twain.Argument == TwainArgumentType.UIOnly || this.unattachedTwain;
            }

            private set
            {
                // The buttons are refreshed only when the stored flag actually changes, so setting
                // the same value twice costs nothing.
                var setButtons = !(this.unattachedTwain == value);
                this.unattachedTwain = value;
                if (setButtons)
                {
                    this.SetButtons(MainProvider.StateMachineProperties);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether a batch is allowed.
        /// </summary>
        private bool IsBatchAllowed
        {
            get
            {
                // All five conditions must hold, checked left to right; the first false one stops
                // the check, and engine readiness is checked first.
                return Logic.StateMachine.BusinessEngine.IsInstanceReady && !Twain.Enabled &&
                    MainProvider.CanBatch && Logic.Features.ProductInformation.AllowBatch() && this.ActionPanelHandler.ActionStateViewModel.IsBatchModeVisible();
            }
        }

        /// <summary>
        /// Sets the displayed title and updates the task bar/status text message (icon popup).
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "ES110:DeepNest", Justification = "Keeping conditionals at the same level.")]
        private void SetTitleAndStatus()
        {
            // The title and status are built from the product name, then the input, then the
            // output. The output is added only when an input exists. For example, product "Prod",
            // input "ScanA" and output "out.pdf" give the title " Prod  -  ScanA  -->  out.pdf"
            // and the status " ScanA  -->  out.pdf".
            var info = VelnoTiaModule.Nextimage;

            var title = " " + info.Product.Trim();
            var status = " ";
            var input = this.CurrentInputStatus;

            if (string.IsNullOrEmpty(input) == false)
            {
                title = string.Concat(title, "  -  ", input.Trim());
                status += input.Trim();

                var output = this.CurrentOutputStatus;

                if (string.IsNullOrEmpty(output) == false)
                {
                    title = string.Concat(title, "  -->  ", output.Trim());
                    status = string.Concat(status, "  -->  ", output.Trim());
                }
            }

            this.Text = title;

            // The tray text is set only while the tray icon is visible; a hidden icon keeps its
            // old text.
            if (this.TrayNotifyIcon.Visible)
            {
                if (Twain.Enabled)
                {
                    // This gives the text "<product> TWAIN  - " with two spaces before the dash,
                    // and the scanner name is appended only when one is set.
                    var trayIconTitle = info.Product.Trim() + " TWAIN ";

                    trayIconTitle += " - ";

                    if (string.IsNullOrEmpty(this.ScanOperations?.ScannerSettings.Scanner.Value) == false)
                    {
                        trayIconTitle += this.ScanOperations.ScannerSettings.Scanner.Value.Trim();
                    }

                    // Text longer than 63 characters is cut to 60 plus "...", so it ends at
                    // exactly 63; a 70-character string becomes 60 characters and "...".
                    if (trayIconTitle.Length > 63)
                    {
                        trayIconTitle = trayIconTitle.Substring(0, 60) + "...";
                    }

                    this.TrayNotifyIcon.Text = trayIconTitle;
                }
                else
                {
                    this.TrayNotifyIcon.Text = info.Product.Trim();
                }
            }

            // The status label gets the status text without the product name; with no input it
            // holds a single space.
            this.InputToolStripStatusLabel.Text = status;
        }

        [SuppressMessage("Microsoft.Maintainability", "ES110:DeepNest", Justification = "Code Readability")]
        private bool LoadFile(string fileName)
        {
            // Returns false for an empty name, a file the reader rejects, or a multipage file; it
            // returns true only after a single-image Import has been queued. The engine instance
            // is read before the name is checked.
            var fileOperations = Logic.StateMachine.BusinessEngine.Instance.FileOperations;

            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }

            // The reader is given the name and then read back; a different value afterwards means
            // it could not load the file.
            fileOperations.FileReaderInterface.CurrentFile = fileName;

            // If there was a problem loading the file.
            if (fileOperations.FileReaderInterface.CurrentFile != fileName)
            {
                return false;
            }

            if (!MainProvider.StateMachineProperties.IsFileMode)
            {
                // Entering the empty file state on the way clears the current file, so it is set
                // again there, before the Import queued below reads it.
                Logic.StateMachine.StateMachine.StateChangeHandler setFileAgain = null;
                setFileAgain = () =>
                {
                    Logic.StateMachine.BusinessEngine.Instance.StateMachine.NotifyEntryEmptyFile -= setFileAgain;
                    fileOperations.FileReaderInterface.CurrentFile = fileName;
                };
                Logic.StateMachine.BusinessEngine.Instance.StateMachine.NotifyEntryEmptyFile += setFileAgain;

                // File mode is entered through the same handler as the toolbar button, with null
                // sender and args.
                this.FileModeButton_Click(null, null);
                // If the switch did not reach file mode, the one-shot handler is removed so a
                // later empty-file entry does not reset the file; loading still goes on in the
                // current mode.
                if (!MainProvider.StateMachineProperties.IsFileMode)
                {
                    Logic.StateMachine.BusinessEngine.Instance.StateMachine.NotifyEntryEmptyFile -= setFileAgain;
                }
            }

            // For multipage files the controller takes the file, the page dialog is shown as for a
            // new file, and the result is false. Any import is queued by the page-load path rather
            // than here.
            if (fileOperations.FileReaderInterface.IsMultipageFile)
            {
                Logic.StateMachine.BusinessEngine.Instance.MultipageController.SetMultipageFile(fileOperations.FileReaderInterface.CurrentFile);

                this.LoadMultipageFile(true);
                this.SetButtons(MainProvider.StateMachineProperties);

                return false;
            }

            // A single image clears any multipage file held by the controller before Import is
            // queued, so multipage state does not carry over.
            Logic.StateMachine.BusinessEngine.Instance.MultipageController.SetMultipageFile(null);

            this.SetButtons(MainProvider.StateMachineProperties);
            Logic.StateMachine.BusinessEngine.Instance.StateMachine.QueueEvent(Logic.StateMachine.StateMachine.EventIdType.Import);

            return true;
        }

        /// <summary>
        /// Loads the multipage file.
        /// </summary>
        /// <param name="isNewMultipageFile">if set to <c>true</c> [is new multipage file].</param>
        [SuppressMessage("Microsoft.Maintainability", "ES110:DeepNest", Justification = "Keeping together.")]
        private void LoadMultipageFile(bool isNewMultipageFile)
        {
            // For an open file, the active page's thumbnail is refreshed before the dialog is
            // shown. An exception while the dialog is shown is logged and the method returns, and
            // a null selection means cancel.
            MultipagePageInfo pageInfo;

            try
            {
                if (!isNewMultipageFile)
                {
                    this.UpdateActivePageThumbnail();
                }

                using (var dialog = new Dialogs.MultipageDialog(Logic.StateMachine.BusinessEngine.Instance.MultipageController, isNewMultipageFile))
                {
                    dialog.ShowDialog(this);

                    pageInfo = dialog.PageSelected;

                    if (pageInfo == null)
                    {
                        return;
                    }
                }
            }
            catch (Exception exception)
            {
                Log.WriteLine(Log.Level.Error, "Failed while showing the multi page dialog:" + exception.Message);
                return;
            }

            // User selected to go back to the current page.
            if (pageInfo.OriginalPageNumber == Logic.StateMachine.BusinessEngine.Instance.FileOperations.FileReaderInterface.PageCurrent && !isNewMultipageFile)
            {
                return;
            }

            if (!isNewMultipageFile)
            {
                // Before leaving the active page, its unsaved-changes flag is copied from the file
                // operations and its preset is saved, so each page keeps its own state.
                Logic.StateMachine.BusinessEngine.Instance.MultipageController.ActivePage.HasUnsavedChanges = Logic.StateMachine.BusinessEngine.Instance.FileOperations.ParameterChangedSinceLastSave;

                Logic.StateMachine.BusinessEngine.Instance.MultipageController.SavePresetForCurrentPage(MainProvider.Presets);
            }

            DoLoadMultipagePage(pageInfo, isNewMultipageFile);
        }

        /// <summary>
        /// Updates the active page thumbnail.
        /// </summary>
        private void UpdateActivePageThumbnail()
        {
            // The thumbnail covers the paper frame's area when the frame is visible, and the whole
            // image otherwise.
            var viewableAreaCoordinates = this.Viewer.Tools.PaperFrame.Visible
                ? this.Viewer.Tools.PaperFrame.ImageCoordinates
                : this.Viewer.Tools.Image.FullCoordinates;

            Logic.StateMachine.BusinessEngine.Instance.MultipageController.UpdateActivePageThumbnail(viewableAreaCoordinates);
        }

        /// <summary>
        /// Does the load multipage page.
        /// </summary>
        /// <param name="pageInfo">The page information.</param>
        /// <param name="isNewMultipageFile">if set to <c>true</c> [is new multipage file].</param>
        private static void DoLoadMultipagePage(MultipagePageInfo pageInfo, bool isNewMultipageFile)
        {
            // A null page is ignored; the one caller already returns earlier on null.
            if (pageInfo == null)
            {
                return;
            }

            // Destination parameters are set for loading a file before the page change, using
            // whether this is a new multipage file.
            Logic.StateMachine.BusinessEngine.Instance.FileOperations.DestinationSettings.SetParametersLoadFile(isNewMultipageFile);

            // Event handler that gets fired when the page is loaded, need to set the combo box and requery the operation.
            Logic.StateMachine.StateMachine.StateChangeHandler loadPagePreset = null;
            // A one-shot handler loads the selected page's preset when the state machine leaves
            // the importing-file state, then removes itself, so the preset is applied after that
            // page's import.
            loadPagePreset = () =>
            {
                Logic.StateMachine.BusinessEngine.Instance.StateMachine.NotifyExitImportingFile -= loadPagePreset;
                Logic.StateMachine.BusinessEngine.Instance.MultipageController.LoadPresetForNewPage(MainProvider.Presets, pageInfo);
            };

            // The order matters: subscribe, then set the page number, then queue Import, so the
            // handler is attached and the reader points at the right page before the import is
            // processed.
            Logic.StateMachine.BusinessEngine.Instance.StateMachine.NotifyExitImportingFile += loadPagePreset;
            Logic.StateMachine.BusinessEngine.Instance.FileOperations.FileReaderInterface.PageCurrent = pageInfo.OriginalPageNumber;
            Logic.StateMachine.BusinessEngine.Instance.StateMachine.QueueEvent(Logic.StateMachine.StateMachine.EventIdType.Import);
        }

        /// <summary>
        /// Sets the mode buttons.
        /// </summary>
        /// <param name="props">The PropertyCollection.</param>
        public void SetModeButtons(Helpers.PropertyCollection props)
        {
            // Null props are ignored. Otherwise each mode button's check state is set directly
            // from the matching mode flag.
            if (props == null)
            {
                return;
            }

            this.ScanModeButton.Checked = props.IsScanMode;
            this.CopyModeButton.Checked = props.IsCopyMode;
            this.FileModeButton.Checked = props.IsFileMode;
        }

        /// <summary>
        /// Sets the button mode.
        /// </summary>
        /// <param name="props">The PropertyCollection.</param>
        private void SetActionButtonsVisible([NotNull] Helpers.PropertyCollection props)
        {
            // Unlike SetModeButtons, null props throws here. The rest refreshes the
            // multipage-related controls and the viewer split bar location.
            if (props == null)
            {
                throw new ArgumentNullException("props");
            }

            this.UpdateCloseMultipageButton();
            this.SetViewerSplitBarLocation();
        }

        /// <summary>
        /// Gets the text to display in the actionPanelInfoText text box based on the selections.
        /// </summary>
        /// <param name="props">The PropertyCollection.</param>
        private string GetInfoLabelText(Helpers.PropertyCollection props)
        {
            // Scan and Copy first show page-count text while a document or set is open and
            // multipage or set output applies, and fall back to book text while a book session is
            // active. File shows page text for a loaded multipage file. Every other case returns
            // null.
            switch (props.Mode)
            {
                case Logic.Settings.TaskTab.Visible.Scan:
                    if (Logic.StateMachine.BusinessEngine.Instance.TaskEngine.IsDocumentOpen && this.ScanOperations.ShouldOutputMultipageOrSet)
                    {
                        return this.GetMultipageScanInfoLabelText(Logic.StateMachine.BusinessEngine.Instance.TaskEngine.PageCount);
                    }

                    if (this.ScanOperations.BookSession != GalretiaScanOperations.BookSessionType.Off)
                    {
                        return this.GetBookInfoLabelText();
                    }

                    break;
                case Logic.Settings.TaskTab.Visible.Copy:

                    if (Logic.StateMachine.BusinessEngine.Instance.SetHandler.IsOpen && this.ScanOperations.ShouldOutputMultipageOrSet)
                    {
                        return this.GetMultipageScanInfoLabelText(Logic.StateMachine.BusinessEngine.Instance.SetHandler.Count);
                    }

                    if (this.ScanOperations.BookSession != GalretiaScanOperations.BookSessionType.Off)
                    {
                        return this.GetBookInfoLabelText();
                    }

                    break;
                case Logic.Settings.TaskTab.Visible.File:
                    if (Logic.StateMachine.BusinessEngine.Instance.MultipageController.MultipageFileIsLoaded)
                    {
                        return this.GetMultipageFileInfoLabelText();
                    }

                    break;
            }

            return null;
        }

        /// <summary>
        /// Gets the multipage file information label text.
        /// </summary>
        private string GetMultipageFileInfoLabelText()
        {
            int currentPage;
            int pageCount;

            // When no page is active or an export is running, the reader's page position and count
            // are used; otherwise the controller's active page and page count are used. Both page
            // numbers are zero-based, hence the +1.
            if (Logic.StateMachine.BusinessEngine.Instance.MultipageController.ActivePage == null || this.ExportingMultipageFile)
            {
                var fileOperations = Logic.StateMachine.BusinessEngine.Instance.FileOperations;

                currentPage = fileOperations.FileReaderInterface.PageCurrent + 1;
                pageCount = fileOperations.FileReaderInterface.PageCount;
            }
            else
            {
                var multipageController = Logic.StateMachine.BusinessEngine.Instance.MultipageController;

                currentPage = multipageController.ActivePage.CurrentPageNumber + 1;
                pageCount = (int)multipageController.ActivePageCount;
            }

            var prefix = this.ExportingMultipageFile ? Properties.Resources.NextimageForm_MultipageInfo_Saving : Properties.Resources.MultipageDialog_Page;

            // The text starts with a line break; for page index 2 of 5 it ends "3 <of-text> 5",
            // with the saving or page prefix in front.
            return $"{Environment.NewLine}{prefix}{currentPage} {Properties.Resources.MultipageDialog_Pageof} {pageCount}";
        }

        /// <summary>
        /// Gets the multipage scan information label text.
        /// </summary>
        /// <param name="pageCount">The scanned page count.</param>
        /// <returns>String.</returns>
        private string GetMultipageScanInfoLabelText(int pageCount)
        {
            // Builds three lines: the scanned-page count, the update hint and the finish hint.
            // Only a count of exactly 1 uses the singular text; 0 uses the plural format with 0,
            // and its update hint is singular because plural needs more than 1 page.
            return (pageCount == 1 ? Properties.Resources.MultipageInfoLabel_PageScanned : string.Format(Properties.Resources.MultipageInfoLabel_PagesScanned, pageCount)) + Environment.NewLine + this.GetUpdateInfoText(pageCount > 1) + Environment.NewLine + this.GetFinishInfoText(this.ActionPanelHandler.ActionStateViewModel.SetModeText.Value);
        }

        /// <summary>
        /// Gets the book information label text.
        /// </summary>
        private string GetBookInfoLabelText()
        {
            var destSettings = this.ScanOperations.DestinationSettings;
            var bookModeText = this.GetFinishInfoText(this.ActionPanelHandler.ActionStateViewModel.BookModeText);

            // With a file destination, the plural update hint comes before the finish line; other
            // destinations show only the finish line.
            return destSettings.Destination.IsFile() ? this.GetUpdateInfoText(true) + Environment.NewLine + bookModeText : bookModeText;
        }

        /// <summary>
        /// Gets the update information text.
        /// </summary>
        /// <param name="multiplePages">if set to <c>true</c> [multiple pages].</param>
        private string GetUpdateInfoText(bool multiplePages)
        {
            // The update hint uses the plural or singular resource and fills in the text of the
            // first option mode.
            return string.Format(multiplePages ? Properties.Resources.MultipageInfoLabel_Updates : Properties.Resources.MultipageInfoLabel_Update, this.ActionPanelHandler.ActionPanelViewModel.Option1Mode.Text);
        }

        /// <summary>
        /// Gets the finish information text.
        /// </summary>
        /// <param name="mode">The mode.</param>
        private string GetFinishInfoText(string mode)
        {
            // The finish hint fills in the finish mode's text and the given mode text.
            return string.Format(Properties.Resources.MultipageInfoLabel_Finish, this.ActionPanelHandler.ActionPanelViewModel.FinishMode.Text, mode);
        }

        /// <summary>
        /// Updates the user registration label.
        /// </summary>
        private void UpdateUserRegistrationLabel()
        {
            // The label is shown only while the logo is visible and the multipage info label is
            // hidden.
            var label = this.UserRegistrationLabel;

            label.SuspendLayout();

            label.Visible = this.LogoPictureBox.Visible && !this.MultipageInfoLabel.Visible;

            if (label.Visible)
            {
                label.Text = this.userRegistration.Value.RegisteredUserLabelText;

                // The label is sized to its measured text plus 5 pixels each way, and placed 4
                // pixels in from the viewer panel's bottom-right corner. For example, text
                // measuring 100×15 in a panel with right 800 and bottom 600 gives a size of 105×20
                // at (691, 576).
                var size = TextRenderer.MeasureText(label.Text, label.Font);

                label.Size = new Size(size.Width + 5, size.Height + 5);

                label.Location = new Point(this.ViewerBorderPanel.Right - label.Width - 4, this.ViewerBorderPanel.Bottom - label.Height - 4);
            }

            label.ResumeLayout();
        }

        /// <summary>
        /// Updates the preview panel information label.
        /// </summary>
        /// <param name="props">The properties.</param>
        private void UpdateInfoLabel(Helpers.PropertyCollection props)
        {
            // The info label is given the viewer panel's client area, then its text; a null text
            // comes from modes with nothing to show.
            this.MultipageInfoLabel.SetParentClientRectangle(this.ViewerBorderPanel.ClientRectangle);
            this.MultipageInfoLabel.SetText(this.GetInfoLabelText(props));

            // This runs after the info text is set, because the registration label's visibility
            // depends on the info label's Visible state.
            this.UpdateUserRegistrationLabel();
        }

        /// <summary>
        /// Updates the multi-page controls.
        /// </summary>
        private void UpdateMultipageControls(Helpers.PropertyCollection props)
        {
            // Nothing is updated until the engine instance is ready.
            if (!Logic.StateMachine.BusinessEngine.IsInstanceReady)
            {
                return;
            }

            this.UpdateInfoLabel(props);
        }

        /// <summary>
        /// Updates the close multi-page button.
        /// </summary>
        private void UpdateCloseMultipageButton()
        {
            // The method returns when state-machine properties are missing or the engine is not
            // ready. Otherwise it refreshes the setup panel, the preset drop-down and the
            // multipage info label in that order.
            if (MainProvider.StateMachineProperties == null ||
                !Logic.StateMachine.BusinessEngine.IsInstanceReady)
            {
                return;
            }

            this.SetupPanel.UpdateEnabled();

            this.PresetDownEnabled();
            this.UpdateMultipageControls(MainProvider.StateMachineProperties);
        }

        /// <summary>
        /// Presets the down enabled.
        /// </summary>
        private void PresetDownEnabled()
        {
            // The preset drop-down is disabled only while the multipage-file option is set and a
            // set or task document is open. Before the engine is ready it stays enabled.
            var multipageDocumentOpen = false;

            if (Logic.StateMachine.BusinessEngine.IsInstanceReady)
            {
                multipageDocumentOpen = this.ActionPanelHandler.MultiPageFile.Value;
                multipageDocumentOpen &= (Logic.StateMachine.BusinessEngine.Instance.SetHandler.IsOpen || Logic.StateMachine.BusinessEngine.Instance.TaskEngine.IsDocumentOpen);
            }

            this.PresetDropDownMenu.Enabled = multipageDocumentOpen == false;
        }

        /// <summary>
        /// Public notification that re-checks only the setup panel's enabled state.
        /// </summary>
        public void StateChanged()
        {
            this.SetupPanel.UpdateEnabled();
        }

        #endregion
    }
}
