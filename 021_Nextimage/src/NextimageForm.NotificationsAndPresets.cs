/*
 * Turns engine notifications into modal prompts and runs the preset drop-down for the main form.
 * Each notification handler first calls GainFocus, then shows a message box or dialog. Where a
 * bool is returned, it carries the user's choice, and some handlers also write destination
 * parameters or clear file attributes. UpdatePresetDropDownMenu rebuilds the menu and records each
 * entry's command, text and menu index in presetMenuTuples. UpdatePresetDropDownItemState and
 * PresetDropDownMenu_MenuItemSelected look entries up by those indices, so the list and the menu
 * must always be rebuilt together. The presetChanging flag blocks title updates while a selection
 * is being handled, and the title is refreshed once at the end.
 */
namespace Nextimage
{
    using AMS.Profile;
    using IxroRo;
    using IxnoRel.Features;
    using IxnoRel.Primitives.History;
    using IxnoRel.Settings;
    using IxnoRel.Settings.Group;
    using IxnoRel.Settings.Item;
    using IxnoRel.Settings.Preset;
    using IxnoRel.StateMachine;
    using IxnoRel.TaskEngine;
    using IxnoRel.TaskEngine.ExtensionMethods;
    using TELSALIA.Logic.IO.Email;
    using TELSALIA.Logic.IO.FileSystem;
    using Nextimage.Helpers;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using MessageBox = IxroRo.MessageBox.MessageBox;

    /// <summary>
    /// Main GUI and business engine related logic
    /// </summary>
    public partial class NextimageForm
    {
        /// <summary>
        /// Ask user
        /// </summary>
        /// <returns>true to continue, false otherwise</returns>
        private bool BusinessLogic_AskUserToSupportThickOriginal()
        {
            // Only the scan-button branch assigns this; the other paths return before it is read.
            bool scanConfirmed;
            // A scanner with a scan button gets the thick-original dialog, at most once while the
            // notify flag stays set. Any other scanner gets an information box and processing
            // continues.
            if (BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.HasScanButton)
            {
                // After the first call clears the flag, later calls return true at once without
                // asking.
                if (!this.NotifyThickOriginalNextTime)
                {
                    return true;
                }

                // The flag is cleared before the dialog opens, so a cancelled or throwing dialog
                // is not shown again either.
                this.NotifyThickOriginalNextTime = false;
                this.GainFocus();
                try
                {
                    // Scan Thick Original needs a dialog box with "Scan" button
                    var thickOriginalDialogScan = new NextimageDll.Dialogs.ThickOriginalWarningDialog();
                    // While the dialog is open, invoking redirectScanEvent closes it with a true
                    // result, which counts as a confirmed scan.
                    this.redirectScanEvent = (_, __) => thickOriginalDialogScan.CloseDialog(true);
                    // A null dialog result is treated as not confirmed, so the caller gets false.
                    scanConfirmed = thickOriginalDialogScan.ShowDialog(this.Handle) ?? false;
                }
                finally
                {
                    // Clearing the handler in finally means a later invocation cannot reach this
                    // dialog after it closes, even when ShowDialog throws.
                    this.redirectScanEvent = null;
                }
            }
            else
            {
                // Without a scan button the box is informational only; the method returns true
                // whatever the user clicks.
                this.GainFocus();
                MessageBox.ShowDialog(
                    this,
                    Nextimage.Properties.Resources.PrescanNotAllowedText,
                    Nextimage.Properties.Resources.PrescanNotAllowedTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return true;
            }

            return scanConfirmed;
        }

        private bool businessLayer_NotifyScannerNotReadyToScanHandler(string message)
        {
            this.GainFocus();
            // Only Retry returns true; Cancel or closing the box returns false.
            return System.Windows.Forms.DialogResult.Retry == MessageBox.ShowDialog(this, message, Nextimage.Properties.Resources.ScannerIsNotReadyDialogTitle, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
        }

        private bool businessLayer_NotifyScannerAdjustingHandler()
        {
            this.GainFocus();
            // True only when the user answers Yes.
            return System.Windows.Forms.DialogResult.Yes == MessageBox.ShowDialog(this, Nextimage.Properties.Resources.ScannerAdjustingText, Nextimage.Properties.Resources.ScannerAdjustingTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
        }

        private void businessLayer_NotifyScannedFileMissingHandler(object sender, EventArgs e)
        {
            this.GainFocus();
            // Takes the first scan destination save file name; when the list is null the message
            // shows an empty name.
            string filename = ScanOperations.DestinationSettings.SaveFileNames?[0] ?? string.Empty;
            MessageBox.ShowDialog(this, string.Format(Nextimage.Properties.Resources.OutputFileNotFound, filename), Nextimage.Properties.Resources.FileNotFound, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        private void businessLayer_NotifySendEmailFailedHandler(object sender, EventArgs e)
        {
            this.GainFocus();
            MessageBox.ShowDialog(this, Nextimage.Properties.Resources.SendMailFailed_Text, Nextimage.Properties.Resources.SendMailFailed_Title, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        private void businessLayer_NotifySendEmailFailedPlusQuestionHandler(object sender, EventArgs e)
        {
            this.GainFocus();
            // The failure text and the MAPI hint are joined with a newline, so they appear as two
            // lines in one box.
            MessageBox.ShowDialog(this, Nextimage.Properties.Resources.SendMailFailed_Text + Environment.NewLine +
                                        Nextimage.Properties.Resources.SendMailFailed_InstallMAPI,
                Nextimage.Properties.Resources.SendMailFailed_Title, MessageBoxButtons.OK,
                MessageBoxIcon.Stop);
        }

        // previewphase: we only have the file name of the saved file
        private void businessLayer_NotifySavedFileMissingHandler(object sender, EventArgs e)
        {
            this.GainFocus();
            // Same message as the scan case, but the name comes from the file-operations
            // destination settings.
            string filename = BusinessEngine.Instance.FileOperations.DestinationSettings.SaveFileNames?[0] ?? string.Empty;
            MessageBox.ShowDialog(this, string.Format(Nextimage.Properties.Resources.OutputFileNotFound, filename), Nextimage.Properties.Resources.FileNotFound, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        private bool businessLayer_NotifyInformUserThatFileIsReadOnlyHandler(string filename)
        {
            this.GainFocus();
            bool attributesCleared;
            // Declining returns false at once; Yes tries to make the file writable and returns
            // whether that worked.
            if (MessageBox.ShowDialog(this, string.Format(Nextimage.Properties.Resources.OverwriteReadOnlyFile, filename), Nextimage.Properties.Resources.FileIsReadOnly, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
            {
                try
                {
                    // Setting Normal replaces all attributes, so ReadOnly is cleared together with
                    // any others the file had.
                    File.SetAttributes(filename, FileAttributes.Normal);

                    attributesCleared = true;
                }
                catch (Exception)
                {
                    // Any failure shows an error and reports false, so the caller must not assume
                    // the file is writable.
                    MessageBox.ShowDialog(this, Nextimage.Properties.Resources.ReadOnlyAttributeError, Nextimage.Properties.Resources.FileIsReadOnly, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    attributesCleared = false;
                }
            }
            else
            {
                return false;
            }

            return attributesCleared;
        }

        private void businessLayer_NotifyInformUserThatPathIsNotWritable(object sender, string filename)
        {
            this.GainFocus();
            MessageBox.ShowDialog(this, string.Format(Nextimage.Properties.Resources.PathIsNotWritable, filename), Nextimage.Properties.Resources.PathIsNotWritableCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        /// <summary>
        /// Returns true when the user picked a new name, overwrite or rename, and false on cancel
        /// or an unusable path.
        /// </summary>
        private bool businessLayer_NotifyVerifyOrSetNextFilenameHandler(string filename, bool bIsBatch)
        {
            this.GainFocus();

            string extension;
            string extDescription;
            // In the File GUI state the format comes from the file-operations destination,
            // otherwise from the scan destination.
            if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File))
            {
                var fileOps = BusinessEngine.Instance.FileOperations;
                extension = fileOps.DestinationSettings.FileFormat.Value.GetExtension();
                extDescription = fileOps.DestinationSettings.FileFormat.ValueLocalized;
            }
            else
            {
                extension = ScanOperations.DestinationSettings.FileFormat.Value.GetExtension();
                extDescription = ScanOperations.DestinationSettings.FileFormat.ValueLocalized;
            }

            // The filter label is the localized description up to its first space, or the bare
            // extension when there is no space. For example, description "TIFF image" with
            // extension "tif" gives the filter "TIFF|*.tif".
            string desiredExtension = extDescription.IndexOf(" ", StringComparison.Ordinal) != -1 ? extDescription.Substring(0, extDescription.IndexOf(" ", StringComparison.Ordinal)) : extension;
            // The dialog starts on the NewFileName action with the given path split into folder
            // and file name.
            var saveDialog = new Dialogs.SaveFileDialog(AppMode.TouchMode) { Extension = extension, ExtensionFilter = $"{desiredExtension}|*.{extension}", Action = Dialogs.ActionEnum.NewFileName, FileName = Path.GetFileName(filename), Folder = Path.GetDirectoryName(filename) };
            // A null dialog result is treated the same as a cancel.
            if (!(saveDialog.ShowDialog(this.Handle) ?? false))
            {
                // User has cancelled.
                return false;
            }

            // The action is read back after the dialog closes, so it reflects whatever the user
            // chose inside it.
            switch (saveDialog.Action)
            {
                case Dialogs.ActionEnum.NewFileName:
                    string path = Path.Combine(saveDialog.Folder, saveDialog.FileName);
                    // An empty path, an illegal name, an optical drive or a root that
                    // DirectoryExists does not find all count as not writable. Each of these
                    // reports the path and returns false.
                    if (string.IsNullOrEmpty(path) || !FileUtility.IsLegalFileName(path) || FileUtility.IsCdDvdDrive(path) || !FileUtility.DirectoryExists(Path.GetPathRoot(path), 1000))
                    {
                        // When outputing to the scanner's panel, GetPathRoot returns null
                        this.businessLayer_NotifyInformUserThatPathIsNotWritable(this, path);
                        return false;
                    }

                    // The chosen path is stored as folder plus name without extension; the
                    // extension stays tied to the selected format.
                    MainProvider.ParamsDestinationCurrent.FilePath.Value = Path.GetDirectoryName(path);
                    MainProvider.ParamsDestinationCurrent.FileNameWithoutExtension.Value = Path.GetFileNameWithoutExtension(path);
                    break;
                case Dialogs.ActionEnum.Overwrite:
                    // Overwrite keeps the current name and only changes the existing-file policy.
                    MainProvider.ParamsDestinationCurrent.IfFileExists.Value = IfFileExistsType.OVERWRITE;
                    break;
                default:
                    // Any other action falls back to renaming.
                    MainProvider.ParamsDestinationCurrent.IfFileExists.Value = IfFileExistsType.RENAME;
                    break;
            }

            return true;
        }

        // User interaction needed while processing
        private bool businessLayer_NotifyAskUserToInsertMediaOrCancelHandler()
        {
            // The dialog is disposed when the using block ends, after its result has been read.
            using (var dialog = new Dialogs.MediaInsertDialog(this.Remote.StatusController))
            {
                this.GainFocus();
                dialog.ScaleFont();
                // Cancelled = processing aborted
                return dialog.ShowDialog() != DialogResult.Cancel;
            }
        }

        private bool businessLayer_NotifyAskUserForOverwritingExistingFileHandler(string filename)
        {
            this.GainFocus();
            // True only on Yes, which allows the existing file to be overwritten.
            return MessageBox.ShowDialog(this, string.Format(Nextimage.Properties.Resources.FilenameConfirmOverwriteText, filename), Nextimage.Properties.Resources.FilenameConfirmOverwriteTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
        }

        private void businessLayer_AskUserIfScannerShouldWakeUp(object sender, EventArgs e)
        {
            this.GainFocus();
            // Shows an information box with only OK and hands no answer back to the caller.
            MessageBox.ShowDialog(this, Nextimage.Properties.Resources.ScannerInStandByDlgText, Nextimage.Properties.Resources.ScannerInStandByDlgTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        // event from BE
        private void businessLayer_UpdateCountHandler(object sender, EventArgs e)
        {
            // Refreshes the multipage controls from the current state-machine properties.
            this.UpdateMultipageControls(MainProvider.StateMachineProperties);
        }

        // event from BE
        private void businessLayer_NotifySendEmail(object sender, string filename)
        {
            // Server, port, credentials and sender come from preferences; recipient, subject and
            // body come from the scan destination settings.
            var prefs = this.GeneralOperations.PreferenceSettings;
            var dest = this.ScanOperations.DestinationSettings;
            // A port value that is not an integer makes int.Parse throw before any send is
            // attempted.
            if (!SMTP.Send(new SMTP.Setup
                           {
                               Host = prefs.SmtpServer.Value,
                               Port = int.Parse(prefs.Port.Value),
                               User = prefs.UserName.Value,
                               Password = prefs.Password.Value,
                               SSL = prefs.EnableSsl.Value,
                               FromAddress = prefs.FromAddress.Value,
                               FromName = prefs.DisplayName.Value,
                               To = new List<string> { dest.ToAddress.Value },
                               Subject = dest.Subject.Value,
                               Body = dest.Message.Value,
                               Attachments = new List<string> { filename }
                           }))
            {
                // A failed send shows the plain failure box, not the variant with the MAPI hint.
                this.businessLayer_NotifySendEmailFailedHandler(this, null);
            }

            // The attachment file is deleted whether or not the send succeeded.
            File.Delete(filename);
        }

        // event from BE preset parameter class
        private void ScanPresets_evNotifyPresetListChanged(object sender, EventArgs a)
        {
            // Scan preset events rebuild the menu only outside file mode, while the file preset
            // handlers below act only in file mode. This way only the active mode's presets drive
            // the menu.
            if (!MainProvider.StateMachineProperties.IsFileMode)
            {
                this.UpdatePresetDropDownMenu();
            }
        }

        // event from BE preset parameter class
        private void ScanPresets_evNotifyCurrentPresetChanged(object sender, EventArgs a)
        {
            if (!MainProvider.StateMachineProperties.IsFileMode)
            {
                this.UpdatePresetDropDownMenu();
            }
        }

        // event from BE preset parameter class
        private void FilePresets_evNotifyPresetListChanged(object sender, EventArgs a)
        {
            // Mirror of the scan handlers: a file preset list change matters only while in file
            // mode.
            if (MainProvider.StateMachineProperties.IsFileMode)
            {
                this.UpdatePresetDropDownMenu();
            }
        }

        // event from BE preset parameter class
        private void FilePresets_evNotifyCurrentPresetChanged(object sender, EventArgs a)
        {
            // A file preset current-selection change also rebuilds the menu only in file mode.
            if (MainProvider.StateMachineProperties.IsFileMode)
            {
                this.UpdatePresetDropDownMenu();
            }
        }

        // event from BE preset parameters
        private void PresetParameterHasChanged(object sender, EventArgsSetting a)
        {
            // A change to the action-mode preference also refreshes the close-multipage button.
            if (a.ID == IxnoRel.Settings.Item.PARAMETER_ID.PREF_SET_ACTION_MODE)
            {
                this.UpdateCloseMultipageButton();
            }

            // The title is refreshed for every change, including forced ones.
            this.UpdatePresetTitle();
            // Forced notifications skip both the menu rebuild and the Save/Delete state update.
            if (!a.Forced)
            {
                // Only size-method and resolution changes rebuild the whole menu; other IDs just
                // re-evaluate which items are enabled.
                if ((a.ID == IxnoRel.Settings.Item.PARAMETER_ID.ORIGINAL_SIZEMETHOD) ||
                    (a.ID == IxnoRel.Settings.Item.PARAMETER_ID.SCAN_RESOLUTION))
                {
                    this.UpdatePresetDropDownMenu();
                }

                this.UpdatePresetDropDownItemState();
            }
        }

        private void HistoryChanged(object sender, HistoryEventArgs e)
        {
            // The buttons mirror the history's undo and redo availability after every history
            // change.
            this.UndoButton.Enabled = this.history.UndoEnabled;
            this.RedoButton.Enabled = this.history.RedoEnabled;
        }

        private void GainFocus()
        {
            // Stops the splash screen and activates the form; each handler here that shows a box
            // calls this first.
            SplashScreen.Stop();
            this.Activate();
        }

        private void UpdatePresetDropDownMenu()
        {
            // not inside our lifetime  - skip this
            if (!BusinessEngine.IsInstanceReady)
            {
                // Returns without touching the menu when the engine instance is not ready.
                return;
            }
            // The function depends on the state-machine mode and on whether TWAIN is disabled,
            // since the negated flag is passed.
            var function = TaskTab.GetTabFunction(MainProvider.StateMachineProperties.Mode, !this.Twain.Enabled);
            MainProvider.Presets.UpdatePresetPaths(function);
            // The tuple list is emptied before the menu is refilled, so stale indices never point
            // into the new menu.
            this.presetMenuTuples.Clear();
            if (MainProvider.Presets.PresetsAll.Count > 0)
            {
                var items = new List<string>();
                items.AddRange(MainProvider.Presets.PresetsAll);
                // Sorting a copy orders the menu alphabetically, independent of the order of
                // PresetsAll.
                items.Sort();

                this.PresetDropDownMenu.MenuItemsClear();

                foreach (var item in items)
                {
                    // Presets for which HasNonDeletable is true are listed only when the
                    // ShowPredefinedPresets preference is on.
                    if (!MainProvider.Presets.HasNonDeletable(item) || BusinessEngine.Instance.GeneralOperations.PreferenceSettings.ShowPredefinedPresets.Value)
                    {
                        // The stored index is MenuItemsCount just before the add, which is the
                        // index the new item receives. For example, three visible presets get
                        // indices 0, 1 and 2.
                        this.presetMenuTuples.Add(new Tuple<PresetMenuCommand, string, int>(PresetMenuCommand.Preset, item, this.PresetDropDownMenu.MenuItemsCount));
                        this.PresetDropDownMenu.MenuItemsAdd(item, true, MenuItemStyle.RadioButton);
                    }
                }
            }
            else
            {
                // With no presets at all the menu is still cleared, so only the commands below
                // remain.
                this.PresetDropDownMenu.MenuItemsClear();
            }

            // combined and COPY
            if (function == TaskTab.Function.File || function == TaskTab.Function.Scan || function == TaskTab.Function.Twain)
            {
                // A separator goes in only when preset entries come before the commands.
                if (this.PresetDropDownMenu.MenuItemsCount > 0)
                {
                    this.PresetDropDownMenu.MenuItemsAddSeparator();
                }

                var dropDownCommands = new List<Tuple<PresetMenuCommand, string>>
                {
                    { new Tuple<PresetMenuCommand, string>(PresetMenuCommand.Save, Nextimage.Properties.Resources.DropDownItemSave) },
                    { new Tuple<PresetMenuCommand, string>(PresetMenuCommand.SaveAs, Nextimage.Properties.Resources.DropDownSaveAs) },
                    { new Tuple<PresetMenuCommand, string>(PresetMenuCommand.Delete, Nextimage.Properties.Resources.DropDownDelete) },
                };
                foreach (var item in dropDownCommands)
                {
                    this.presetMenuTuples.Add(new Tuple<PresetMenuCommand, string, int>(item.Item1, item.Item2, this.PresetDropDownMenu.MenuItemsCount));
                    this.PresetDropDownMenu.MenuItemsAdd(item.Item2, true, MenuItemStyle.RadioButton);
                }
            }

            // Reset always follows a separator, even when nothing precedes it.
            this.PresetDropDownMenu.MenuItemsAddSeparator();

            // Note: Reset is valid even for READ modes.

            this.presetMenuTuples.Add(new Tuple<PresetMenuCommand, string, int>(PresetMenuCommand.ResetAllSettings, Nextimage.Properties.Resources.DropDownReset, this.PresetDropDownMenu.MenuItemsCount));
            this.PresetDropDownMenu.MenuItemsAdd(Nextimage.Properties.Resources.DropDownReset, true, MenuItemStyle.RadioButton);

            // Item states and title are recomputed here because the rebuild has just assigned new
            // indices.
            this.UpdatePresetDropDownItemState();
            this.UpdatePresetTitle();
        }

        // title changes if settings are different from selected preset - or if no preset selected or does not exist
        private void UpdatePresetTitle()
        {
            // Skipped while a menu selection is being handled; the selection handler calls this
            // again after clearing the flag.
            if (this.presetChanging)
            {
                return;
            }

            // "No preset" means an empty name, or a name that no longer exists unless it is the
            // auto-scan preset name.
            if (string.IsNullOrEmpty(MainProvider.Presets.CurrentPreset) || (!MainProvider.Presets.Exists(MainProvider.Presets.CurrentPreset) && MainProvider.Presets.CurrentPreset != GalretiaPresets.AutoScanPresetName))
            {
                this.PresetDropDownMenu.SelectedIndex = -1;
                // The placeholder text differs depending on whether any preset exists at all.
                this.PresetDropDownMenu.Text = MainProvider.Presets.PresetsAll.Count > 0 ? Nextimage.Properties.Resources.PresetTitleWhenNoPresetSelected : Nextimage.Properties.Resources.CreatePreset;
                this.PresetDropDownMenu.MarkedText = false;
            }
            else
            {
                // Modified settings deselect the item but keep the preset name as the text;
                // unmodified settings only clear MarkedText.
                if (MainProvider.Presets.IsChangedFromCurrentPreset)
                {
                    this.PresetDropDownMenu.SelectedIndex = -1;
                }
                else
                {
                    this.PresetDropDownMenu.MarkedText = false;
                }

                this.PresetDropDownMenu.Text = MainProvider.Presets.CurrentPreset;
            }
        }

        private void UpdatePresetDropDownItemState()
        {
            // Any exception from the lookup or from menu access is swallowed, leaving the items'
            // enabled states unchanged.
            try
            {
                // Commands are found by type to get their menu index; they are absent when the
                // menu was built for a function without them.
                if (this.presetMenuTuples.Any(x => x.Item1 == PresetMenuCommand.Delete))
                {
                    int ix = this.presetMenuTuples.Find(x => x.Item1 == PresetMenuCommand.Delete).Item3;
                    // Delete is enabled only for a preset that is not non-deletable and that
                    // IsDeletable accepts.
                    this.PresetDropDownMenu.MenuItemsGetByIndex(ix).Enabled = !MainProvider.Presets.HasNonDeletable(MainProvider.Presets.CurrentPreset) && MainProvider.Presets.IsDeletable(MainProvider.Presets.CurrentPreset);
                }

                if (this.presetMenuTuples.Any(x => x.Item1 == PresetMenuCommand.Save))
                {
                    int ix = this.presetMenuTuples.Find(x => x.Item1 == PresetMenuCommand.Save).Item3;
                    // Save is enabled only for a preset that is not non-deletable and whose
                    // settings have changed.
                    this.PresetDropDownMenu.MenuItemsGetByIndex(ix).Enabled = !MainProvider.Presets.HasNonDeletable(MainProvider.Presets.CurrentPreset) && MainProvider.Presets.IsChangedFromCurrentPreset;
                }
            }
            catch (Exception)
            {
            }
        }

        private static void PresetSave(IWin32Window parent, string currentPresetName)
        {
            // CheckPresetGroups fills this through ref before it is used.
            PresetGroups presetGroup = default;

            // Make current settings group enabling as intended and then save settings, to make disabled states come into effect.
            MainProvider.Presets.CheckPresetGroups(currentPresetName, ref presetGroup);
            // Groups are checked even for a non-deletable preset, but that preset is never
            // overwritten; a stop box is shown instead.
            if (MainProvider.Presets.HasNonDeletable(currentPresetName))
            {
                MessageBox.ShowDialog(parent, Nextimage.Properties.Resources.PresetOverwritePredefinedWarningDialogText, Nextimage.Properties.Resources.PresetOverwritePredefinedWarningDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            else
            {
                MainProvider.Presets.CreatePreset(currentPresetName, presetGroup);
            }
        }

        private static void PresetDelete(IWin32Window parent, string currentPresetName)
        {
            // The confirmation appends the quoted name and a question mark to the resource text.
            // For example, name "Office" ends the message with " 'Office'?".
            string msg = string.Format(Nextimage.Properties.Resources.PresetDeleteMsgBoxConfirm + " '{0}'?", currentPresetName);

            // Question: Delete preset?
            if (MessageBox.ShowDialog(parent, msg, Nextimage.Properties.Resources.MessageboxTitlePresetConfirmDelete, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                // After DeleteCustomPreset, a name that is still listed in PresetsAll is set as
                // the current preset again.
                MainProvider.Presets.DeleteCustomPreset(currentPresetName);
                if (MainProvider.Presets.PresetsAll.Contains(currentPresetName))
                {
                    // At least one preset must be selected if they exist, but if it's the last, nothing is selected.
                    MainProvider.Presets.CurrentPreset = currentPresetName;
                }
            }
        }

        private void PresetSaveAs(string currentPresetName)
        {
            using (var dialog = new Nextimage.Dialogs.PresetDialog())
            {
                // The dialog receives the mode, edition, current name and its own copy of the
                // existing names.
                dialog.IsFileMode = MainProvider.StateMachineProperties.IsFileMode;
                dialog.IsCopyEdition = ProductInformation.AllowCopyTask();
                dialog.PresetName = currentPresetName;
                dialog.ExistingNames = new List<string>(MainProvider.Presets.PresetsAll);

                PresetGroups groups = default;
                // With a null name the groups default to all image groups on, with InputSize and
                // Resolution on only outside the File state.
                if (currentPresetName != null)
                {
                    // preset exists - if it's named TwainAutoScanPreset, groups will be undefined
                    MainProvider.Presets.CheckPresetGroups(currentPresetName, ref groups);
                }
                else
                {
                    groups.InputSize = !MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File);
                    groups.Resolution = !MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File);
                    groups.ImageType = true;
                    groups.LevelsAndThresholding = true;
                    groups.ColorAndPalette = true;
                    groups.SharpenAndBlur = true;
                }

                dialog.PresetGroup = groups;
                dialog.ScaleFont();
                dialog.ShowDialog();
                // Only OK creates a preset, using the name and groups taken back from the dialog.
                if (dialog.DialogResult == DialogResult.OK)
                {
                    groups = dialog.PresetGroup;
                    MainProvider.Presets.CreatePreset(dialog.PresetName, groups);
                    // The menu is checked for the new name only to log a miss; nothing else reacts
                    // to it.
                    if (!this.PresetDropDownMenu.MenuItemsContains(dialog.PresetName))
                    {
                        CtxLog.Log.WriteLine(CtxLog.Log.Level.Info, "The preset just created, has not been successfully added to the preset list. Presetname: " + dialog.PresetName + ")");
                    }
                }
            }
        }

        private void PresetDropDownMenu_MenuItemSelected(object sender, int index)
        {
            // A negative selected index or a re-entrant call is ignored.
            if (this.PresetDropDownMenu.SelectedIndex < 0 || this.presetChanging)
            {
                return;
            }

            // The flag holds off title updates until every command below has finished.
            this.presetChanging = true;
            var curPresetName = MainProvider.Presets.CurrentPreset;
            // The command is found by the menu's selected index, not by the index argument.
            var currentPresetMenuTuple = this.presetMenuTuples.Find(x => x.Item3 == this.PresetDropDownMenu.SelectedIndex);
            switch (currentPresetMenuTuple.Item1)
            {
                case PresetMenuCommand.Preset:
                    // If protectPresetSet is already raised, the preset is not set again.
                    if (!this.protectPresetSet)
                    {
                        this.protectPresetSet = true; // setting preset will write current parameters and we don't want this to happen
                        MainProvider.Presets.CurrentPreset = currentPresetMenuTuple.Item2;
                        this.protectPresetSet = false;
                    }

                    // The changed event will signal complete UI update
                    break;
                case PresetMenuCommand.Save:
                    PresetSave(this, curPresetName);
                    break;
                case PresetMenuCommand.SaveAs:
                    this.PresetSaveAs(curPresetName);
                    break;
                case PresetMenuCommand.Delete:
                    // Delete checks IsDeletable again before asking, so a disabled item cannot
                    // delete anything.
                    if (MainProvider.Presets.IsDeletable(curPresetName))
                    {
                        PresetDelete(this, curPresetName);
                    }

                    break;
                case PresetMenuCommand.ResetAllSettings:
                    // Reset asks for confirmation itself and resets only the current mode's
                    // settings.
                    ResetAllSettings();
                    break;
                default:
                    // Any command value not handled above throws.
                    throw new ArgumentOutOfRangeException();
            }

            // The flag is cleared first so the following title update is not skipped.
            this.presetChanging = false;
            this.UpdatePresetTitle();
        }

        private void ResetAllSettings()
        {
            // Question: Revert to default settings - all settings will be reset to their default values?
            if (MessageBox.ShowDialog(this, Nextimage.Properties.Resources.ResetAllSettingsText, Nextimage.Properties.Resources.ResetAllSettingsTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                // Automatic updates are turned off for the whole reset and turned back on only
                // after all resets finish.
                SetAutoUpdateState(false); // Don't do it in between - wait until end
                // The File GUI state resets the file collections; any other state resets the scan
                // settings.
                if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File))
                {
                    this.ResetFileSettings();
                }
                else
                {
                    this.ResetScanSettings();
                }

                SetAutoUpdateState(true);
            }
        }

        private void ResetFileSettings()
        {
            // no preset has to be selected
            var collections = new CollectionBaseSettings[] { BusinessEngine.Instance.FileOperations.OriginalSettings, BusinessEngine.Instance.FileOperations.AdjustmentSettings, BusinessEngine.Instance.FileOperations.DestinationSettings };
            foreach (var current in collections)
            {
                // Each collection is reset and then force-notified before the next one is touched.
                current.Reset();
                current.ForceNotifyParams();
            }

            // Asynchronous (eventing) force notify must be attended here.
            BusinessEngine.Instance.Settings.ResetFileParameters(true);
        }

        private void ResetScanSettings()
        {
            // Asynchronous (eventing) force notify must be attended here.
            TaskSettings.LoadPredefined(MainProvider.StateMachineProperties.Mode, this.Twain.Enabled);
            // The predefined task settings are loaded first, then the scan/copy parameters are
            // reset with forced notification.
            BusinessEngine.Instance.Settings.ResetScanCopyParameters(true);
        }

        /// <summary>
        /// File passed to open with
        /// </summary>
        public string OpenWithFile
        {
            set
            {
                // The property is write-only; the value is only stored here for later use.
                this.openWithFile = value;
            }
        }

        /// <summary>
        /// Starts empty.
        /// </summary>
        private string usageStatisticsOutputPath = "";

        /// <summary>
        /// Pairs each label with its delay, in ascending order from no delay to one hour.
        /// </summary>
        private List<ContinuousScanningSleepEntry> continuousScanningSleepEntries = new List<ContinuousScanningSleepEntry>
        {
            new ContinuousScanningSleepEntry { Text = "Immediately", Value = TimeSpan.Zero },
            new ContinuousScanningSleepEntry { Text = "10 seconds sleep", Value = TimeSpan.FromSeconds(10d) },
            new ContinuousScanningSleepEntry { Text = "1 minute sleep", Value = TimeSpan.FromMinutes(1d) },
            new ContinuousScanningSleepEntry { Text = "5 minutes sleep", Value = TimeSpan.FromMinutes(5d) },
            new ContinuousScanningSleepEntry { Text = "10 minutes sleep", Value = TimeSpan.FromMinutes(10d) },
            new ContinuousScanningSleepEntry { Text = "30 minutes sleep", Value = TimeSpan.FromMinutes(30d) },
            new ContinuousScanningSleepEntry { Text = "1 hour sleep", Value = TimeSpan.FromHours(1d) },
        };

        /// <summary>
        /// Starts true, so the first thick-original check shows the dialog.
        /// </summary>
        private bool NotifyThickOriginalNextTime = true;

        /// <summary>Set while a dialog takes the scanner's scan button (see OneTouchHandleWndProc).</summary>
        private EventHandler redirectScanEvent;

        /// <summary>
        /// Each tuple holds a menu command, its text and its menu index, as recorded during the
        /// menu rebuild.
        /// </summary>
        private readonly List<Tuple<PresetMenuCommand, string, int>> presetMenuTuples = new List<Tuple<PresetMenuCommand, string, int>>();

        private readonly PictureBox snapshot = new PictureBox();

        /// <summary>
        /// Its StatusController is handed to the media insert dialog.
        /// </summary>
        internal Nextimage.Remote.Remote Remote = new Nextimage.Remote.Remote();

        /// <summary>
        /// Its Enabled flag selects the tab function for the preset menu and is passed when
        /// predefined scan settings load.
        /// </summary>
        internal TwainHelper Twain { get; } = new TwainHelper();

        private bool bShowTrayIcon = true;

        private string lastOpenedDirectory = string.Empty;

        /// <summary>
        /// UserRegistration is created with its parameterless constructor on the first Value
        /// access.
        /// </summary>
        private readonly Lazy<UserRegistration> userRegistration = new Lazy<UserRegistration>();
    }
}
