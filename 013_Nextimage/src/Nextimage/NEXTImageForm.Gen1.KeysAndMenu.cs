/*
 * Routes form-level key presses and menu clicks to the form's own button and menu handlers, and
 * holds the busy, close and status-text members the form uses. KeyDown maps keys to the same Click
 * handlers the toolbar uses, calling each with null sender and args only when its button is
 * usable, and KeyUp finishes the F9/F10 media-button presses that KeyDown starts. The menu
 * handlers open modal dialogs and act on their result: they save settings, queue a state-machine
 * event, exit, or close the form. The user-registration prompts run through the shared mur object
 * in a fixed order: notify button, welcome dialog, registration dialog, then software updater. The
 * status properties build input and output text from BusinessEngine and MainProvider state and
 * return null until the engine is ready.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;
using AMS.Profile;
using Galretia.Cloud;
using Galretia.Cloud.Utilities;
using Ctx.Common;
using IxroRo;
using Ctx.Errors;
using IxnoRel.Features;
using Galretia.EmbeddedSetup;
using IxnoRel.Features.ScanHistoryManagement;
using IxnoRel.Settings;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;
using IxnoRel.Primitives;
using CtxEncryption;
using CtxLog;
using CtxNextImageViewerWrapper.Tools;
using VelnoTia;
using VelnoTia.RegUrl;
using CtxSetupPanel;
using JalreTix;
using CtxWinErrorsWrapper;
using NEXTImage.Dialogs;
using NEXTImage.Dialogs.ActivationWizard;
using NEXTImage.Dialogs.PrinterManagement;
using NEXTImage.Dialogs.UserRegistration;
using NEXTImage.Helpers;
using NEXTImage.Properties;
using NEXTImage.Viewers;
using CtxProductInformation = IxnoRel.Features.ProductInformation;
using CustomMessageBox = IxroRo.MessageBox;

namespace NEXTImage
{
    public partial class NEXTImageForm : Form
    {
        /// <summary>
        /// Each shortcut runs the handler only when its button is enabled, and for most keys also
        /// visible, so the keyboard cannot start an action the UI has turned off. Setting e.Handled
        /// marks the key as consumed. Keys that match no case, or fail a check, stay unhandled.
        /// </summary>
        private void NEXTImageForm_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Ctrl+1 jumps to the numeric-keypad Divide case, so both run the 100% zoom. A
                // plain 1 just breaks and stays unhandled.
                case Keys.D1:
                    if (e.Control) goto case Keys.Divide;
                    break;
                case Keys.Divide:
                    if (Zoom100PercentButton.Enabled && Zoom100PercentButton.Visible)
                    {
                        Zoom100PercentButton_Click(null, null);
                        e.Handled = true;
                    }
                    break;
                // Ctrl+A and numeric-keypad Multiply share the ZoomAllButton path through goto
                // case.
                case Keys.A:
                    if (e.Control) goto case Keys.Multiply;
                    break;
                case Keys.Multiply:
                    if (ZoomAllButton.Enabled && ZoomAllButton.Visible)
                    {
                        ZoomAllButton_Click(null, null);
                        e.Handled = true;
                    }
                    break;
                case Keys.B:
                    break;
                case Keys.C:
                    if (e.Control)
                    {
                        if (CropButton.Enabled && CropButton.Visible)
                        {
                            // Passes the opposite of the button's current check state, so repeated
                            // Ctrl+C presses switch crop mode on and off.
                            SetCropMode(!CropButton.Checked);
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.H:
                    if (e.Alt)
                    {
                        if (HelpMenu.Enabled)
                        {
                            HelpMenu.ShowDropDown();
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.I:
                    break;
                case Keys.J:
                    break;
                case Keys.K:
                    break;
                case Keys.L:
                    break;
                case Keys.M:
                    if (e.Control)
                    {
                        if (MeasureButton.Enabled && MeasureButton.Visible)
                        {
                            MeasureButton_Click(null, null);
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.N:
                    break;
                case Keys.O:
                    // Ctrl+O shares the F2 path. That path also needs the state machine's State to
                    // include the File flag, so opening runs only in file state.
                    if (e.Control) goto case Keys.F2;
                    break;
                case Keys.F2:
                    if (OpenButton.Enabled && MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File))
                    {
                        OpenButton_Click(null, null);
                        e.Handled = true;
                    }
                    break;
                case Keys.P:
                    if (e.Control) goto case Keys.F7;
                    break;
                case Keys.F7:
                    // Ctrl+P shares this path. The print handler is not run again while the button
                    // is checked.
                    if (PrintButton.Enabled && !PrintButton.Checked && PrintButton.Visible)
                    {
                        PrintButton_Click(null, null);
                        e.Handled = true;
                    }
                    break;
                case Keys.Q:
                    break;
                case Keys.R:
                    break;
                case Keys.S:
                    if (e.Control) goto case Keys.F8;
                    break;
                case Keys.F8:
                    if (SaveButton.Enabled && !SaveButton.Checked && SaveButton.Visible)
                    {
                        SaveButton_Click(null, null);
                        e.Handled = true;
                    }
                    break;
                case Keys.T:
                    if (e.Alt)
                    {
                        if (ToolsMenu.Enabled)
                        {
                            ToolsMenu.ShowDropDown();
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.U:
                    break;
                case Keys.V:
                    if (e.Alt)
                    {
                        if (ViewMenu.Enabled)
                        {
                            ViewMenu.ShowDropDown();
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.W:
                    if (e.Control)
                    {
                        if (ZoomSelectButton.Enabled && ZoomSelectButton.Visible)
                        {
                            ZoomSelectButton_Click(null, null);
                            // After the handler runs, the button is set to checked no matter what
                            // the handler left it as.
                            ZoomSelectButton.Checked = true;
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.X:
                    break;
                case Keys.Y:
                    if (e.Control)
                    {
                        if (RedoButton.Enabled && RedoButton.Visible)
                        {
                            RedoButton_Click(null, null);
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.Z:
                    if (e.Control)
                    {
                        if (UndoButton.Enabled && UndoButton.Visible)
                        {
                            UndoButton_Click(null, null);
                            e.Handled = true;
                        }
                    }
                    break;
                // The numeric-keypad and main-keyboard plus keys both need Ctrl to zoom in.
                case Keys.Add:
                case Keys.Oemplus:
                    if (e.Control)
                    {
                        if (ZoomInButton.Enabled && ZoomInButton.Visible)
                        {
                            ZoomInButton_Click(null, null);
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.Subtract:
                case Keys.OemMinus:
                    if (e.Control)
                    {
                        if (ZoomOutButton.Enabled && ZoomOutButton.Visible)
                        {
                            ZoomOutButton_Click(null, null);
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.Tab:
                    if (e.Control)
                    {
                        // modeList and modeButtons are parallel: index i names the same mode in
                        // both. Ctrl+Tab steps forward from the current mode to the next mode
                        // whose button is visible and enabled. For example, from Copy (1) with
                        // File (2) hidden, it checks 2 and then picks Share (3). If the current
                        // mode is not in the list, IndexOf gives -1 and the first step lands on 0.
                        List<TaskTab.Visible> modeList = new List<TaskTab.Visible>(new[] { TaskTab.Visible.ScanToFile, TaskTab.Visible.Copy, TaskTab.Visible.File, TaskTab.Visible.Share });
                        ToolStripButton[] modeButtons = new[] { ScanModeButton, CopyModeButton, FileModeButton, ShareModeButton };
                        int newModeIndex = modeList.IndexOf(MainProvider.StateMachineProperties.Mode);
                        bool modeFound = false;
                        // The loop runs Count times, so it wraps all the way back to the current
                        // mode. The current mode is chosen only when no other button qualifies.
                        for (int i = 0; i < modeList.Count; ++i)
                        {
                            // The modulo wraps the index: from Share (3), (3 + 1) % 4 = 0 gives
                            // ScanToFile.
                            newModeIndex = (newModeIndex + 1) % modeList.Count;
                            if (modeButtons[newModeIndex].Visible && modeButtons[newModeIndex].Enabled)
                            {
                                modeFound = true;
                                break;
                            }
                        }
                        // If no mode qualifies, the method returns and the key stays unhandled.
                        if (!modeFound) return;
                        SetMode(modeList[newModeIndex]);
                        e.Handled = true;
                    }
                    break;
                case Keys.F1:
                    // F1 is consumed here without running any action.
                    e.Handled = true;
                    break;
                case Keys.F3:
                    // F3 starts a scan only when the state lacks the File flag.
                    if (ScanButton.Enabled && !MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File))
                    {
                        ScanButton_Click(null, null);
                        e.Handled = true;
                    }
                    // This flag is set on every F3 or Space that gets here, even when the scan
                    // button was disabled.
                    continuousScanningKeyDownHandled = true;
                    break;
                case Keys.Space:
                    // While a TextBox has focus, Space is left to the text box. Otherwise it acts
                    // like F3.
                    if (ControlHelper.GetFocusControl() is TextBox)
                        break;
                    goto case Keys.F3;
                case Keys.F4:
                    if (StopButton.Enabled)
                    {
                        StopButton_Click(null, null);
                        e.Handled = true;
                    }
                    break;
                case Keys.F5:
                    if (PreviewButton.Enabled && !PreviewButton.Checked && PreviewButton.Visible)
                    {
                        PreviewButton_Click(null, null);
                        e.Handled = true;
                    }
                    break;
                case Keys.F6:
                    // F6 closes the multipage file but does not mark the key handled.
                    if (CloseMultipageButton.Enabled)
                    {
                        CloseMultipageButton_Click(null, null);
                    }
                    break;
                case Keys.Escape:
                    // Escape first stops a running operation. If nothing is running and a tool is
                    // active, it ends the tool and returns to the PaperFrame tool in the mode
                    // GetToolModeChange gives. The key is consumed in every case.
                    if (StopButton.Enabled)
                    {
                        StopButton_Click(null, null);
                    }
                    else if (ActiveTool != Tool.None)
                    {
                        ToolsEnd();
                        ToolBegin(Tool.PaperFrame);
                        MainViewer.PaperFrame.Mode = GetToolModeChange();
                    }
                    e.Handled = true;
                    break;
                case Keys.Return:
                    if (e.Alt)
                    {
                        if (FullScreenToolStripMenuItem.Enabled)
                        {
                            // Flips the check mark and then runs the item's click handler, as a
                            // menu click would.
                            FullScreenToolStripMenuItem.Checked = !FullScreenToolStripMenuItem.Checked;
                            FullScreenToolStripMenuItem_Click(null, null);
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.F9:
                    // F9 and F10 stand for the lower and upper halves of the software media
                    // button. When software media buttons are not required, the method returns and
                    // the key stays unhandled.
                    if (!MediaButtonHandler.AreSoftwareMediaButtonsRequired)
                        return;

                    // The button is drawn pressed on key down, and KeyUp draws it released again.
                    MediaButton.LookLowerHalfPushed();
                    mediaButtonHandler.OnKeyDown(e.KeyCode);
                    e.Handled = true;
                    break;
                case Keys.F10:
                    if (!MediaButtonHandler.AreSoftwareMediaButtonsRequired)
                        return;

                    MediaButton.LookUpperHalfPushed();
                    mediaButtonHandler.OnKeyDown(e.KeyCode);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Pairs with the F9/F10 branches of KeyDown: it restores the unpushed look and passes the
        /// release to the same mediaButtonHandler.
        /// </summary>
        private void NEXTImageForm_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F9:
                case Keys.F10:
                    if (!MediaButtonHandler.AreSoftwareMediaButtonsRequired)
                        return;

                    MediaButton.LookUnPushed();
                    mediaButtonHandler.OnKeyUp(e.KeyCode);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Shows the scan history modally. On OK it stores the chosen entry, turns on the session's
        /// ScanHistoryMode and queues NextSession so the state machine moves to a new session in
        /// history mode. Any other result changes nothing.
        /// </summary>
        private void EnterScanHistoryMode()
        {
            ScanHistoryForm scanHistoryForm = new ScanHistoryForm();
            scanHistoryForm.Initialize(ScanHistoryManager.ScanHistory);
            ControlHelper.ScaleFont(scanHistoryForm, null);
            DialogResult result = scanHistoryForm.ShowDialog();

            if (result == DialogResult.OK)
            {
                ScanHistoryManager.SelectedScanEntry = scanHistoryForm.SelectedScanEntry;
                BusinessEngine.Instance.Session.ScanHistoryMode = true;
                BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.NextSession);
            }
        }

        /// <summary>
        /// Picks the printer interface from the file or the scan operations, depending on the File
        /// state flag. The two branches are otherwise the same.
        /// </summary>
        private void PrinterSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File)) {
                var fileOperations = BusinessEngine.Instance.FileOperations;
                ManagePrinterPresets printerPresetForm = new ManagePrinterPresets(fileOperations.PrinterInterface);
                ControlHelper.ScaleFont(printerPresetForm, null);
                printerPresetForm.SelectedPreset = MainProvider.ParamsDestinationCurrent.PrinterName.Value;
                printerPresetForm.ShowDialog();
                // After the preset dialog closes, the preset named by the current destination
                // printer is loaded again with the true flag, so edits made in the dialog reach
                // the interface in use.
                fileOperations.PrinterInterface.LoadPreset(MainProvider.ParamsDestinationCurrent.PrinterName.Value, true);
            } else {
                var scanOperations = BusinessEngine.Instance.ScanOperations;
                ManagePrinterPresets printerPresetForm = new ManagePrinterPresets(scanOperations.PrinterInterface);
                ControlHelper.ScaleFont(printerPresetForm, null);
                printerPresetForm.SelectedPreset = MainProvider.ParamsDestinationCurrent.PrinterName.Value;
                printerPresetForm.ShowDialog();
                scanOperations.PrinterInterface.LoadPreset(MainProvider.ParamsDestinationCurrent.PrinterName.Value, true);
            }            
        }

        private void OneTouchSetupToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            var form = new OneTouchConfigurationDialog();
            ControlHelper.ScaleFont(form, null);
            form.ShowDialog();
        }

        private void RegistrationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The embedded edition runs the activation wizard with the current scanner handle and
            // the serial number read from the task engine's properties. Other editions show the
            // product registration dialog instead.
            if (EmbeddedOptions.IsEmbeddedEdition)
            {
                FormActivationWizard activationWizard = new FormActivationWizard();
                activationWizard.InvokeWizard(BusinessEngine.Instance.ScanOperations.ScannerSettings.CurrentScannerHandle,
                    BusinessEngine.Instance.ScanOperations.TaskEngine.Properties.GetValue("ctxScannerProp_saSerialNumber").ToString());
                if (BusinessEngine.Instance.ScanOperations.ScannerInterface.CobraActivated)
                {
                    activationWizard.SetUpgradeMode();
                }
                ControlHelper.ScaleFont(activationWizard, null);
                // A Retry result ends the application with exit code 7 and touch mode turned off.
                if (activationWizard.ShowDialog() == DialogResult.Retry)
                {
                    Environment.ExitCode = 7;
                    AppMode.TouchMode = false;
                    Application.Exit();
                }
            }
            else
            {
                ShowProductRegistrationDialog();
            }
        }

        private void AboutNEXTImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (EmbeddedOptions.IsEmbeddedEdition)
            {
                AboutBoxEmbedded aboutBoxEmbedded = new AboutBoxEmbedded();
                ControlHelper.ScaleFont(aboutBoxEmbedded, null);
                // In both editions, an Abort result from the about box closes the form with the
                // close warning skipped.
                if (aboutBoxEmbedded.ShowDialog() == DialogResult.Abort)
                {
                    CloseForm(true);
                }
            }
            else
            {
                var aboutBox = new AboutBox();
                ControlHelper.ScaleFont(aboutBox, null);
                if (aboutBox.ShowDialog() == DialogResult.Abort) 
                {
                    CloseForm(true);                    
                }
            }
        }

        private void NEXTImageHelpToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            CtxHelpProvider.ShowHelp(this, "Main.htm", "");
        }

        private void ReleaseNotesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CtxHelpProvider.ShowReleaseNotes(this, "");
        }

        private void OptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowOptionsDialog();
        }

        /// <summary>
        /// Reads AutoSoftwareUpdate before the dialog opens, so an off-to-on change can be detected
        /// afterwards. Settings are saved only on OK, but the preset menu refresh and the view-mode
        /// check run whatever the result.
        /// </summary>
        private void ShowOptionsDialog()
        {
            bool oldAutoUpdate = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.AutoSoftwareUpdate.Value;
            var optionsDialog = new OptionsDialog();
            ControlHelper.ScaleFont(optionsDialog, null);
            // The auto-update option is shown only when mur exists and is marked as successfully
            // registered.
            optionsDialog.MakeVisibleAutoUpdate(mur != null && (mur == null || mur.IsMarkedSuccessfullyRegistered()));
            if (optionsDialog.ShowDialog() == DialogResult.OK)
            {
                BusinessEngine.Instance.SaveProgramSettings(IxnoRelPaths.ProgramSettingsFile);
            }
            UpdatePresetDropDownMenu();
            // In touch mode, the view is rebuilt when the current font scale no longer matches the
            // touch scale.
            if (AppMode.TouchMode && AppMode.CurrentFontScaleFactor != AppMode.TouchFontScaleFactor)
            {
                SetViewMode();
            }

            // Turning auto-update from off to on starts registration monitoring and an updater
            // check. If it was already on, nothing runs. If it is now off, the notify button is
            // hidden.
            if (BusinessEngine.Instance.GeneralOperations.PreferenceSettings.AutoSoftwareUpdate.Value)
            {
                if (oldAutoUpdate == false)
                {
                    StartMonitorUserRegistration();
                    MainHelper.RunScannerSoftwareUpdater(MainHelper.SSUActions.Check);
                }
            }
            else
            {
                notifyButton.Visible = false;
            }

        }

        private void ProductImprovementProgramToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var cusdialog = new CustomerImprovementProgramDialog();
                ControlHelper.ScaleFont(cusdialog, null);
                // Any participation value other than OptedOut, including one never chosen, shows
                // in the dialog as participating.
                cusdialog.ParticipateInProgram = UsageStatisticsConfiguration.Participation != CusParticipation.OptedOut;
                // Only OK writes a value, and it writes either OptedIn or OptedOut. Any exception
                // in this handler is logged as a warning with its stack trace and is not rethrown.
                if (cusdialog.ShowDialog(this) == DialogResult.OK)
                {
                    if (cusdialog.ParticipateInProgram)
                        UsageStatisticsConfiguration.Participation = CusParticipation.OptedIn;
                    else
                        UsageStatisticsConfiguration.Participation = CusParticipation.OptedOut;
                    UsageStatisticsConfiguration.WriteData();
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine(Log.Level.Warning, ex.Message + "\r\n   Stacktrace:\r\n" + ex.StackTrace);
            }
        }

        private void OpenMenuItem_Click(object sender, EventArgs e)
        {
            OpenButton_Click(sender, e);
        }

        private void ExitMenuItem_Click(object sender, EventArgs e)
        {
            CloseForm(false);
        }
        
        private void TouchModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Does nothing unless touch-edition features are allowed.
            if (!MainHelper.AllowTouchEditionFeatures) return;

            TouchModeToolStripMenuItem.Checked = !TouchModeToolStripMenuItem.Checked;
            AppMode.TouchMode = TouchModeToolStripMenuItem.Checked;
            // Touch mode needs a wider right panel: the minimum is 430 instead of 325.
            ViewerSetupPanelSplitContainer.Panel2MinSize = AppMode.TouchMode ? 430 : 325;
            SetViewMode();
            // The choice is saved in application settings, so it is kept between runs.
            Settings.Default.TouchMode = AppMode.TouchMode;
            Settings.Default.Save();
        }
        
        private void ActivateTrialToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The confirmation prompt appears only until the opt-in trial has started. Answering
            // No leaves everything unchanged.
            if (!CtxProductInformation.OptInTrialStarted)
            {
                DialogResult result = CustomMessageBox.Show(
                    this,
                    Resources.OptInTrialActivate_Text,
                    Resources.OptInTrialActivate_Title,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);
                
                if (result == DialogResult.No) return;
            }

            // The current mode's task settings are saved before the edition flag changes, and
            // loaded again after SetModeNoHistory rebuilds the mode, so the user's settings
            // survive the switch.
            TaskSettings.Save(MainProvider.StateMachineProperties.Mode);
            ActivateTrialToolStripMenuItem.Checked = !ActivateTrialToolStripMenuItem.Checked;
            CtxProductInformation.OptInTrialEnabled = ActivateTrialToolStripMenuItem.Checked;
            // Touch mode is switched off when the new edition state does not allow it. This
            // happens before the mode is set again.
            DisableTouchModeIfNotAllowed();
            SetModeNoHistory(MainProvider.StateMachineProperties.Mode, false);
            TaskSettings.Load(MainProvider.StateMachineProperties.Mode);
            if (!EmbeddedOptions.IsEmbeddedEdition)
            {
                // The logo follows the edition: the Free logo for the free edition, and the full
                // logo otherwise.
                LogoPictureBox.Image = CtxProductInformation.Edition == CtxProductInformation.EditionEnum.Free ? Resources.LogoFree : Resources.Logo4_0;
            }
        }

        #region Busy

        /// <summary>
        /// The setter keeps KeyboardSingleton.Busy equal to the form's busy flag.
        /// </summary>
        public bool Busy
        {
            get { return busy; }
            set
            {
                busy = value;
                // Clearing Busy raises processingDone, which is what closes a waiting BusyDialog.
                if (!busy && processingDone != null) processingDone(this, null);

                KeyboardSingleton.Busy = busy;
            }
        }

        /// <summary>
        /// Returns false when idle, so the caller goes on. When busy, it shows a modal BusyDialog
        /// subscribed to ProcessingDone and returns true once that dialog closes.
        /// </summary>
        private bool CheckBusyState()
        {
            if (!Busy) return false;

            var busyDialog = new BusyDialog();
            this.ProcessingDone += busyDialog.ProcessingDone;
            ControlHelper.ScaleFont(busyDialog, null);
            busyDialog.ShowDialog();
            return true;
        }

        #endregion Busy

        #region Close

        /// <summary>
        /// The flag is stored in the field before Close() is called, so it is already set when
        /// closing runs. The continuous-scanning timer, the on-screen keyboard and an open preset
        /// drop-down are shut first.
        /// </summary>
        private void CloseForm(bool skipCloseWarning)
        {
            this.skipCloseWarning = skipCloseWarning;
            ContinuousScanningTimer.Enabled = false;
            KeyboardSingleton.CloseKeyboard();

            ClosePossibleOpenControls();
            Close();
        }

        #endregion Close

        private void ClosePossibleOpenControls()
        {
            // Only an open preset drop-down is hidden.
            if (PresetDropDownMenu.IsDropedDown)
            {
                PresetDropDownMenu.HideItNow();
            }
        }

        private void HistoryButton_Click(object sender, EventArgs e)
        {
            // If a history session is already running, it is stopped before a new one is chosen.
            // If not, the current mode's settings are saved first, as the existing comment notes.
            if (BusinessEngine.Instance.Session.ScanHistoryMode)
            {
                StopButton_Click(sender, null);
            }
            else
            {
                // If entering in the history task, save all the setting from current task
                TaskSettings.Save(MainProvider.StateMachineProperties.Mode);
            }

            // The task engine's cancel flag is cleared before history mode starts, so it is false
            // when the new session begins.
            BusinessEngine.Instance.ScanOperations.TaskEngine.TaskCanceled = false;
            EnterScanHistoryMode();
        }

        /// <summary>
        /// Hides the button, then checks the connection and the scanner before showing any
        /// registration dialog. Both failures mark ask-later, but only a missing connection shows
        /// the failure message.
        /// </summary>
        private void NotifyButton_Click(object sender, EventArgs e)
        {
            notifyButton.Visible = false;

            if (!mur.CheckForInternetConnectionToBelmetor())
            {
                mur.MarkAskLater();
                ShowRegistrationFailed();
                return;
            }

            if (!mur.IsValidScanner())
            {
                mur.MarkAskLater();
                return;
            }

            // isBusyUserRegistration stays true while the welcome or updater dialogs are open.
            isBusyUserRegistration = true;
            // Not yet decided shows the welcome dialog. Registered shows the software updater.
            // Marked never-register is logged as an error.
            if (!mur.IsMarkedNeverRegister() && !mur.IsMarkedSuccessfullyRegistered())
            {
                ShowWelcomeDialog();
            }
            else if (mur.IsMarkedSuccessfullyRegistered() && !mur.IsMarkedNeverRegister())
            {
                ShowSoftwareUpdaterDialog();
            }
            else
            {
                Log.WriteLine(Log.Level.Error, "MUR NotifyButton_Click -  what happened here?");
            }

            isBusyUserRegistration = false;
        }

        private void ShowWelcomeDialog()
        {
            // Returns without showing anything when mur is null or the user has already registered
            // or refused.
            if ((mur == null) || mur.IsMarkedSuccessfullyRegistered() || mur.IsMarkedNeverRegister())
            {
                return;
            }

            var welcomeDialog = new UserWelcomeDialog();
            DialogResult result = welcomeDialog.ShowDialog();
            // OK goes on to registration. No stops mur and marks never-register. Any other result,
            // such as closing the dialog, marks ask-later.
            switch (result)
            {
                case DialogResult.OK:
                    ShowRegistrationDialog();
                    break;
                case DialogResult.No:
                    mur.Stop();
                    mur.MarkNeverRegister();
                    break;
                default:
                    mur.MarkAskLater();
                    break;
            }
        }

        private void ShowRegistrationDialog()
        {
            // Uses the same early-return guard as ShowWelcomeDialog, so a decided state never
            // reopens registration.
            if ((mur == null) || mur.IsMarkedNeverRegister() || mur.IsMarkedSuccessfullyRegistered())
            {
                return;
            }
            
            var registrationDialog = new UserRegistrationDialog1();
            DialogResult result = registrationDialog.ShowDialog();
            switch (result)
            {
                // A successful registration is marked, confirmed to the user, and followed by a
                // software-update check. Any other result marks ask-later and shows the failure
                // message.
                case DialogResult.OK:
                    mur.MarkSuccessfullyRegistered();
                    ShowRegistrationSucces();
                    isBusyUserRegistration = false;
                    MainHelper.RunScannerSoftwareUpdater(MainHelper.SSUActions.Check);
                    break;
                default:
                    mur.MarkAskLater();
                    ShowRegistrationFailed();
                    break;
            }
        }

        private void ShowSoftwareUpdaterDialog()
        {
            var softwareUpdateDialog = new SoftwareUpdateDialog();
            // The notify button is hidden only when the update dialog returns OK.
            if (DialogResult.OK != softwareUpdateDialog.ShowDialog())
            {
                return;
            }
            notifyButton.Visible = false;
        }

        private void ShowRegistrationSucces()
        {
            CustomMessageBox.Show(
                    this,
                    Resources.UserRegistration_Success,
                    Resources.UserRegistration_Title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
        }

        private void ShowRegistrationFailed()
        {
            CustomMessageBox.Show(
                    this,
                    Resources.UserRegistration_Failed,
                    Resources.UserRegistration_Title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
        }

        private void InitializeImageCleanHandler()
        {
            imageClearHandler = new ImageClearHandler(this);
        }

        private void InitializeMediaButtonHandler()
        {
            mediaButtonHandler = new MediaButtonHandler(MediaButton);
            mediaButtonHandler.InitializeMediaButtons();
        }

        /// <summary>
        /// Returns null until BusinessEngine is ready. In file mode, a loaded multipage file's
        /// original name comes before the single-file name, and the result is null when neither is
        /// present. Outside file mode, it returns the selected scanner's value.
        /// </summary>
        private static string CurrentInputStatus
        {
            get
            {
                if (!BusinessEngine.IsInstanceReady)
                {
                    return null;
                }

               if (MainProvider.StateMachineProperties.IsFileMode)
               {
                   if (BusinessEngine.Instance.MultipageController.MultipageFileIsLoaded)
                   {
                       return BusinessEngine.Instance.MultipageController.MultipageOriginalFileName;
                   }
                   
                   if (MainProvider.ImageAvailable)
                   {
                       return BusinessEngine.Instance.FileOperations.FileReaderInterface.CurrentFile;
                   }
               }
               else
               {
                   return BusinessEngine.Instance.ScanOperations.ScannerSettings.Scanner.Value;
               }

               return null;
            }
        }

        /// <summary>
        /// In file mode, a loaded multipage file with a non-blank save name uses that name.
        /// Otherwise the file save name is used when an image is available, else null.
        /// </summary>
        private static string CurrentOutputStatus
        {
            get
            {
                if (!BusinessEngine.IsInstanceReady)
                {
                    return null;
                }
                if (MainProvider.StateMachineProperties.IsFileMode)
                {
                    if (BusinessEngine.Instance.MultipageController.MultipageFileIsLoaded &&
                        !string.IsNullOrWhiteSpace(BusinessEngine.Instance.MultipageController.FileNameWhenSaving))
                    {
                        return BusinessEngine.Instance.MultipageController.FileNameWhenSaving;
                    }

                    return MainProvider.ImageAvailable
                               ? BusinessEngine.Instance.FileOperations.DestinationSettings.SaveFileName
                               : null;
                }
                // In scan mode, an empty save name gives null, and an Email destination shows the
                // email text in place of the file name. Any other mode gives null.
                if (MainProvider.StateMachineProperties.IsScanMode)
                {
                    if (string.IsNullOrEmpty(BusinessEngine.Instance.ScanOperations.DestinationSettings.SaveFileName))
                        return null;

                    if (MainProvider.ParamsDestinationCurrent.FileDestination.Value == FileDestinationType.Email)
                        return Resources.DestinationEmail;

                    return BusinessEngine.Instance.ScanOperations.DestinationSettings.SaveFileName;
                }
                return null;
            }
        }

        #region ClientConfiguration

        /// <summary>
        /// Always false in the embedded edition. Otherwise the "Auto" value is read with a default
        /// of 1, so only a stored "0" turns it off, and a missing entry counts as on.
        /// </summary>
        public static bool RunResident
        {
            get
            {
                if (EmbeddedOptions.IsEmbeddedEdition) return false;
                return (UserInfo.Instance.GetValue(UserInfo.SectionType.General, "Auto", 1).ToString() == "0" ? false : true);
            }
            set
            {
                UserInfo.Instance.SetValue(UserInfo.SectionType.General, "Auto", value ? "1" : "0");
            }
        }
        /// <summary>
        /// Write-only: it stores the text under "Parameters" in the General section.
        /// </summary>
        public static string AutoStartParameter
        {
            set
            {
                UserInfo.Instance.SetValue(UserInfo.SectionType.General, "Parameters", value);
            }
        }

        #endregion ClientConfiguration

        #region Unattached Twain


        /// <summary>
        /// With the UIOnly TWAIN argument, the getter returns true whatever the stored field holds.
        /// The setter still stores the value and refreshes the buttons only when the stored value
        /// actually changes.
        /// </summary>
        public bool UnattachedTwain 
        {
            get
            {
                if (TwainArgument == TwainArgumentType.UIOnly)
                {
                    return true;
                }
                return unattachedTwain;
            }
            set
            {
                bool unattachedChanged = unattachedTwain != value;
                unattachedTwain = value;
                if (unattachedChanged)
                {
                    SetButtons(MainProvider.StateMachineProperties);
                }
            }
        }
        #endregion Unattached Twain

        /// <summary>
        /// Uses strict comparisons, so zoom out is invalid at exactly MinZoom and zoom in is
        /// invalid at exactly MaxZoom.
        /// </summary>
        private bool ZoomOutValid
        {
            get
            {
                return MainViewer.Zoom > ViewerMain.MinZoom;
            }
        }

        private bool ZoomInValid
        {
            get
            {
                return MainViewer.Zoom < ViewerMain.MaxZoom;
            }
        }

        private bool HasProgramSettings { get; set; }
    }
}
