/*
 * Handles the business engine's notifications and the preset drop-down menu for the main form.
 * Most notification handlers first call GainFocus, which stops any splash screen and activates the
 * form, and then show a message box or dialog; where the engine needs a decision, they return the
 * user's answer as a bool. UpdatePresetDropDownMenu rebuilds the menu and the presetMenuTuples
 * list, which maps each menu index to a command and its text. UpdatePresetDropDownItemState,
 * UpdatePresetTitle and the selection handler all read that list, and the presetChanging flag
 * keeps a selection from re-entering itself. ResetAllSettings restores either the file-mode or the
 * scan-mode settings, depending on the GUI state.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Primitives.IO;
using IxnoRel.Settings;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Preset;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.Mail;
using IxnoRel.TaskEngine;
using CtxSetupPanel;
using NEXTImage.Dialogs;
using NEXTImage.Helpers;
using NEXTImage.Properties;
using NEXTImage.Viewers;
using NEXTImage.Controls;
using MessageBox = IxroRo.MessageBox;
using SaveFileDialog = NEXTImage.Dialogs.SaveFileDialog;

namespace NEXTImage
{
    #region GUI

    public partial class NEXTImageForm : Form
    {
        #region Old logic

        // *****************
        // Error Notification
        // *****************
        private void businessLayer_NotifyFailedToInitializeHandler(string message, uint errno)
        {
            // Brings the form forward and stops any splash screen, then passes the message and
            // error number to ErrorHandler.
            GainFocus();
            ErrorHandler.HandleCtxErrorAndExit(message, errno, true);
        }

        // **************
        // Disk Space
        // **************
        private bool businessLayer_NotifyLowDiskSpaceHandler()
        {
            // show message box
            GainFocus();
            // Only OK returns true, so the engine continues despite low disk space; any other
            // result returns false.
            DialogResult result = MessageBox.Show(this, Resources.DiskSpaceIsLowText, Resources.DiskSpaceIsLowTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            return (result == DialogResult.OK);
        }

        // **************
        // Re-Insert dialog
        // **************
        private bool businessLayer_NotifyAskUserToReInsertMediaOrCancelHandler()
        {
            GainFocus();
            // Returns true only when the user answers OK, meaning the media was reinserted.
            DialogResult result = MessageBox.Show(this, Resources.ReInsertMedieText, Resources.ReInsertMedieTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            return (result == DialogResult.OK);
        }

        // **************************
        // prompt user to close scanner after detection of Thick-original during prescan
        // **************************
        private bool businessLayer_NotifyAskUserToCloseScannerHandler()
        {
            GainFocus();
            // Returns true only on OK, after the user is asked to close the scanner.
            return DialogResult.OK == MessageBox.Show(this, Resources.LogicEvent_CloseScannerText, Resources.LogicEvent_CloseScannerTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
        }

        // ***********************
        // prompt user to continue sending large email attachment
        // ***********************
        private bool businessLayer_NotifyAskUserToContinueSendingLargeEmail(long sizeInBytes)
        {

         
            GainFocus();
            // The byte count is turned into readable text by ControlHelper.GetFileSizeString and
            // put into the resource text; only Yes lets the large attachment be sent.
            DialogResult result = MessageBox.Show(this, string.Format(Resources.LargeAttachmentText, ControlHelper.GetFileSizeString(sizeInBytes)), Resources.LargeAttachmentTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            return (result == DialogResult.Yes);
        }

        // *****************
        // Tell user that pre-scan is not allowed for Thick original
        // *****************
        private void BusinessLogic_NotifyThickOriginal()
        {
            GainFocus();
            // This is only information, so no answer goes back to the caller.
            MessageBox.Show(this, Resources.PrescanNotAllowedText, Resources.PrescanNotAllowedTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);            
        }

        // *********************
        // Ask the user what to do when the scanner is not ready to scan
        // *********************
        private bool businessLayer_NotifyScannerNotReadyToScanHandler(string message)
        {
            GainFocus();
            // The message text comes from the caller and only the title comes from resources;
            // Retry returns true and Cancel returns false.
            DialogResult result = MessageBox.Show(this, message, Resources.ScannerIsNotReadyDialogTitle, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
            return (result == DialogResult.Retry);
        }

        // *********************
        // asks the user if we should continue adjusting after getting Insufficient paper error 
        // *********************
        private bool businessLayer_NotifyScannerAdjustingHandler()
        {
            GainFocus();
            // Yes returns true, which tells the engine to keep adjusting after the
            // insufficient-paper error.
            DialogResult result = MessageBox.Show(this, Resources.ScannerAdjustingText, Resources.ScannerAdjustingTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            return (result == DialogResult.Yes);
        }

        // ***************
        // Show messageBox if output file was not found after scan.
        // ***************
        private void businessLayer_NotifyScannedFileMissingHandler()
        {
            GainFocus();
            // Reads the scan destination's file name, using an empty string in place of null, for
            // the not-found message.
            string outputFileName = BusinessEngine.Instance.ScanOperations.DestinationSettings.SaveFileName == null ? string.Empty : BusinessEngine.Instance.ScanOperations.DestinationSettings.SaveFileName;
            MessageBox.Show(this, string.Format(Resources.OutputFileNotFound, outputFileName), Resources.FileNotFound, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // **************
        // Email
        // **************
        private void businessLayer_NotifySendEmailFailedHandler()
        {
            GainFocus();
            // Shows the fixed SMTP failure text; nothing is returned to the engine.
            MessageBox.Show(this, Smtp.SendFailedText, Smtp.SendFailedTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // **************
        private void businessLayer_NotifySendEmailFailedPlusQuestionHandler()
        {

            GainFocus();
            // Adds the MAPI question on a new line below the failure text; the box offers only OK,
            // and the handler returns nothing.
            MessageBox.Show(this, Smtp.SendFailedText + "\r\n" + Smtp.TextInstallMAPIQuestion, Smtp.SendFailedTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }


        // **************
        // Save To File
        // **************
        private void businessLayer_NotifySavedFileMissingHandler()
        {
            GainFocus();
            // Same as the scan case, but it reads the file name from the file operations'
            // destination settings.
            string outputFileName = BusinessEngine.Instance.FileOperations.DestinationSettings.SaveFileName == null ? string.Empty : BusinessEngine.Instance.FileOperations.DestinationSettings.SaveFileName;
            MessageBox.Show(this, string.Format(Resources.OutputFileNotFound, outputFileName), Resources.FileNotFound, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // *************
        // File is read only
        // *************
        private bool businessLayer_NotifyInformUserThatFileIsReadOnlyHandler(string filename)
        {
            GainFocus();
            // A Yes answer tries to clear the file's attributes so the caller can write over it;
            // true means the attributes were changed.
            DialogResult result = MessageBox.Show(this, string.Format(Resources.OverwriteReadOnlyFile, filename), Resources.FileIsReadOnly, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (result == DialogResult.Yes)
            {
                try
                {
                    // FileAttributes.Normal replaces every attribute on the file, not only
                    // ReadOnly.
                    File.SetAttributes(filename, FileAttributes.Normal);
                }
                catch (Exception)
                {
                    // If the attributes cannot be changed, the user is told and false is returned,
                    // so the caller does not write the file.
                    MessageBox.Show(this, Resources.ReadOnlyAttributeError, Resources.FileIsReadOnly, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                return true;
            }
            // A No answer leaves the file as it is and returns false.
            return false;
        }

        /// <summary>
        /// Reports a path that cannot be written to; NotifyVerifyOrSetNextFilenameHandler also
        /// calls it when it rejects a chosen path.
        /// </summary>
        private void businessLayer_NotifyInformUserThatPathIsNotWritable(string filename)
        {
            GainFocus();
            MessageBox.Show(this, string.Format(Resources.PathIsNotWritable, filename), Resources.PathIsNotWritableCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Shows the save dialog filled in from filename, with a filter built from the current
        /// destination file format. On OK it stores a new folder and name, or an if-file-exists
        /// rule, in ParamsDestinationCurrent and returns true. It returns false on cancel or when
        /// the chosen path is rejected.
        /// </summary>
        protected bool businessLayer_NotifyVerifyOrSetNextFilenameHandler(string filename, bool bIsBatch)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            GainFocus();

            // Filter information
            string ext, name, type;

            // The File flag in the GUI state picks between file operations and scan operations as
            // the source of the format.
            if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File))
            {
                CtxFileOperations fileOp = BusinessEngine.Instance.FileOperations;
                // Formats and Extensions are read as parallel lists: the position of the current
                // format in Formats selects its extension.
                int idx = fileOp.FileWriterInterface.Formats.IndexOf(fileOp.DestinationSettings.FileFormat.Value);
                ext = fileOp.FileWriterInterface.Extensions[idx];
                type = fileOp.DestinationSettings.FileFormat.ValueLocalized;
            }
            else
            {
                CtxScanOperations scanOp = BusinessEngine.Instance.ScanOperations;
                int idx = scanOp.FileWriterInterface.Formats.IndexOf(scanOp.DestinationSettings.FileFormat.Value);
                ext = scanOp.FileWriterInterface.Extensions[idx];
                type = scanOp.DestinationSettings.FileFormat.ValueLocalized;
            }
            // The filter label is the localized type up to its first space, or the extension when
            // there is no space. For example, "JPEG Image" with extension "jpg" gives the filter
            // "JPEG|*.jpg".
            int index = type.IndexOf(" ");
            if (index != -1)
                name = type.Substring(0, type.IndexOf(" "));
            else
                name = ext;

            dlg.Extension = ext;
            dlg.ExtensionFilter = name + "|*." + ext;
            // Action starts as NewFileName; after the dialog closes, its value decides which of
            // the three branches below runs.
            dlg.Action = ActionEnum.NewFileName;
            dlg.FileName = Path.GetFileName(filename);
            dlg.Folder = Path.GetDirectoryName(filename);
            dlg.FileMode = MainProvider.StateMachineProperties.IsFileMode;                      
            dlg.ScaleFont();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                if (dlg.Action == ActionEnum.NewFileName)
                {
                    // Trims trailing separators from the folder and leading separators from the
                    // name, so the joined path has exactly one separator. For example, "C:\Scans\"
                    // and "\page.jpg" become "C:\Scans\page.jpg".
                    string tmpFilename = dlg.Folder;
                    tmpFilename = tmpFilename.TrimEnd(Path.DirectorySeparatorChar);

                    tmpFilename += Path.DirectorySeparatorChar + dlg.FileName.TrimStart(Path.DirectorySeparatorChar);

                    // Rejects an empty or illegal name, a CD/DVD drive, or a root that
                    // FileUtility.DirectoryExists does not confirm when given 1000.
                    if (string.IsNullOrEmpty(tmpFilename) ||
                        !FileUtility.IsLegalFileName(tmpFilename) ||
                        FileUtility.IsCdDvdDrive(tmpFilename) ||
                        !FileUtility.DirectoryExists(Path.GetPathRoot(tmpFilename), 1000))
                    {
                        businessLayer_NotifyInformUserThatPathIsNotWritable(tmpFilename);
                        
                        return false;
                    }
                    // Directory and base name are stored separately without an extension, because
                    // the extension follows from the file format.
                    MainProvider.ParamsDestinationCurrent.FilePath.Value = Path.GetDirectoryName(tmpFilename);
                    MainProvider.ParamsDestinationCurrent.FileNameWithoutExtension.Value = Path.GetFileNameWithoutExtension(tmpFilename);
                }
                else if (dlg.Action == ActionEnum.Overwrite)
                {
                    // Overwrite maps to the Replace rule for existing files.
                    MainProvider.ParamsDestinationCurrent.IfFileExists.Value = IfFileExistsType.Replace;
                }
                else
                {
                    // Any other action maps to creating a new file with a higher page counter.
                    MainProvider.ParamsDestinationCurrent.IfFileExists.Value = IfFileExistsType.CreateNew_IncreasePageCounter;
                }

                return true;
            }
            return false;
        }

        protected bool businessLayer_NotifyAskUserToInsertMediaOrCancelHandler()
        {
            MediaInsertDialog dlg = new MediaInsertDialog();
            GainFocus();
            dlg.ScaleFont();
            // Every result except Cancel counts as media inserted.
            return dlg.ShowDialog() != DialogResult.Cancel;
        }

        protected bool businessLayer_NotifyAskUserForOverwritingExistingFileHandler(string filename)
        {
            GainFocus();
            // Yes allows the existing file to be overwritten; No returns false.
            DialogResult result = MessageBox.Show(this, string.Format(Resources.FilenameConfirmOverwriteText, filename), Resources.FilenameConfirmOverwriteTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            return (result == DialogResult.Yes);
        }

        protected void businessLayer_AskUserIfScannerShouldWaskeUp()
        {
            GainFocus();
            // Only informs the user that the scanner is in standby; nothing is returned.
            MessageBox.Show(this, Resources.ScannerInStandByDlgText, Resources.ScannerInStandByDlgTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private double businessLayer_NotifyRetrieveViewerZoomFactorHandler()
        {
            // Gives the engine the main viewer's interpolated zoom.
            return MainViewer.ZoomInterpolated;
        }

        private void businessLayer_UpdateCountHandler()
        {
            // Refreshes the multipage controls from the current state-machine properties.
            UpdateMultipageControls(MainProvider.StateMachineProperties);
        }

        #endregion

        #region Preset

        /// <summary>
        /// Sends the file as a single attachment; a failure shows the SMTP error box instead of
        /// passing the exception on.
        /// </summary>
        private void businessLayer_NotifySendEmail(string filename)
        {
            try
            {
                Smtp.SendAttachedScan(new[] { filename });
            }
            catch (Exception)
            {
                MessageBox.Show(this, Smtp.SendFailedText, Smtp.SendFailedTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The delete runs whether sending succeeded or failed, so the file is treated as
            // temporary.
            File.Delete(filename);
        }

       
        /// <summary>
        /// Scan preset events rebuild the menu only outside file mode, so only the active mode's
        /// presets are shown.
        /// </summary>
        private void ScanPresets_evNotifyPresetListChanged(object sender, EventArgs a)
        {
            if (!MainProvider.StateMachineProperties.IsFileMode)
            {
                UpdatePresetDropDownMenu();
            }
        }

        private void ScanPresets_evNotifyCurrentPresetChanged(object sender, EventArgs a)
        {
            if (!MainProvider.StateMachineProperties.IsFileMode)
            {
                UpdatePresetDropDownMenu();
            }
        }

        /// <summary>
        /// File preset events rebuild the menu only in file mode, which mirrors the scan preset
        /// handlers.
        /// </summary>
        private void FilePresets_evNotifyPresetListChanged(object sender, EventArgs a)
        {
            if (MainProvider.StateMachineProperties.IsFileMode)
            {
                UpdatePresetDropDownMenu();
            }
        }

        private void FilePresets_evNotifyCurrentPresetChanged(object sender, EventArgs a)
        {
            if (MainProvider.StateMachineProperties.IsFileMode)
            {
                UpdatePresetDropDownMenu();
            }
        }

        /// <summary>
        /// Reacts to a change in any preset parameter by updating the related button, the title
        /// and, for changes that are not forced, the menu.
        /// </summary>
        protected void PresetParameterHasChanged(object sender, SettingEventArgs a)
        {
            switch (a.ID)
            {
                // Only the CloseOnMultiPageScan parameter changes the close-multipage button.
                case PARAMETER_ID.CloseOnMultiPageScan:
                    UpdateCloseMultipageButton();
                    break;
            }

            // The title is refreshed for every change, forced or not.
            UpdatePresetTitle();
                                  
            // Only changes that are not forced rebuild the menu or recompute the Save and Delete
            // states.
            if (!a.Forced)
            {  
                 // The save directory and the preset location level can change which presets are
                 // found, so the menu is rebuilt for these two.
                 if ( (a.ID == PARAMETER_ID.SaveDirectoryFullPath ) ||  (a.ID == PARAMETER_ID.PresetLocationLevel) )
                 { 
                     UpdatePresetDropDownMenu();                     
                 }

                 UpdatePresetDropDownItemState();
            }   
         }
        #endregion

        #region History

        protected void HistoryChanged(object sender, IxnoRel.Primitives.History.HistoryEventArgs e)
        {
            // The Undo and Redo buttons mirror the history object's state after each change.
            UndoButton.Enabled = history.UndoEnabled;
            RedoButton.Enabled = history.RedoEnabled;
        }
        #endregion

        #region action methods

        private void GainFocus()
        {
            // The splash screen is stopped first so that it cannot cover the dialog that follows;
            // Activate then brings the form forward.
            if (SplashScreen.Instance != null)
            {
                SplashScreen.Instance.Stop();
            }
            Activate();
        } 

        private void UpdatePresetDropDownMenu()
        {
            // Does nothing until the business engine is ready, because the steps below read its
            // settings.
            if (!BusinessEngine.IsInstanceReady)
            {
                return;
            }

            // The task function depends on the current mode and on whether TwainArgument is Off;
            // it decides the preset paths and which commands appear.
            var function =  TaskTab.GetTabFunction(MainProvider.StateMachineProperties.Mode, TwainArgument == TwainArgumentType.Off);

            // Preset paths are updated before PresetsAll is read, so the list matches the current
            // function.
            MainProvider.Presets.UpdatePresetPaths(function);

            // The tuple list is rebuilt together with the menu so that its stored indices stay in
            // step with the menu items.
            presetMenuTuples.Clear();

            if (MainProvider.Presets.PresetsAll.Count > 0)
            {
                List<string> presetNames = new List<string>();
                presetNames.AddRange(MainProvider.Presets.PresetsAll);
                // Works on a sorted copy, so PresetsAll itself keeps its order.
                presetNames.Sort();

                // Add presets
                PresetDropDownMenu.MenuItemsClear();

                foreach (var presetName in presetNames)
                {
                    // if show predefined preset
                    if (!MainProvider.Presets.HasNonDeletable(presetName) || BusinessEngine.Instance.GeneralOperations.PreferenceSettings.ShowPredefinedPresets.Value)
                    {
                        // The index is read before the item is added, so it equals the new item's
                        // position; for example, the first preset shown gets 0.
                        presetMenuTuples.Add(new Tuple<PresetMenuCommand, string, int> (PresetMenuCommand.Preset, presetName, PresetDropDownMenu.MenuItemsCount));
                        PresetDropDownMenu.MenuItemsAdd(presetName, true, MenuItemStyle.Bold);
                    }
                }
             
            }
            else
            {
                PresetDropDownMenu.MenuItemsClear();
            }

            // Only the Fax, NEXTImage and Presentation functions get Save, Save As and Delete;
            // other functions show only the presets and Reset.
            switch (function)
            {
                case TaskTab.Function.Fax:
                case TaskTab.Function.NEXTImage:
                case TaskTab.Function.Presentation:

                    // The separator is added only when items already exist, so an empty menu does
                    // not start with one.
                    if (PresetDropDownMenu.MenuItemsCount > 0) // if no presets exists skip the separator
                    {
                        PresetDropDownMenu.MenuItemsAddSeparator();
                    }

                    List<Tuple<PresetMenuCommand, string>> t = new List<Tuple<PresetMenuCommand, string>>();
                    {
                        t.Add(new Tuple<PresetMenuCommand, string>(PresetMenuCommand.Save, Resources.DropDownItemSave)); 
                        t.Add(new Tuple<PresetMenuCommand, string>(PresetMenuCommand.SaveAs, Resources.DropDownSaveAs));                       
                        t.Add(new Tuple<PresetMenuCommand, string>(PresetMenuCommand.Delete, Resources.DropDownDelete));
                    }

                    foreach (var preset in t)
                    {
                        presetMenuTuples.Add(new Tuple<PresetMenuCommand, string, int>(preset.Item1, preset.Item2, PresetDropDownMenu.MenuItemsCount));
                        PresetDropDownMenu.MenuItemsAdd(preset.Item2, true, MenuItemStyle.Bold);
                    }

                    break;
            }
           
            // Tools/Settings
            PresetDropDownMenu.MenuItemsAddSeparator();
            // Reset is always added last, after a separator, for every function.
            presetMenuTuples.Add(new Tuple<PresetMenuCommand, string, int>(PresetMenuCommand.ResetAllSettings, Resources.DropDownReset, PresetDropDownMenu.MenuItemsCount));
            PresetDropDownMenu.MenuItemsAdd(Resources.DropDownReset, true, MenuItemStyle.Bold);   
            
            // Item states and title are recomputed once the menu and the tuple list agree again.
            UpdatePresetDropDownItemState();
            UpdatePresetTitle();
          
        }

        private void UpdatePresetTitle()
        {
            // While a menu selection is being handled, the title is left alone; the selection
            // handler calls this again after clearing the flag.
            if (presetChanging)
            {
                return;
            }

            // With no current preset, or one that does not exist and is not "TwainAutoScanPreset",
            // the selection is cleared. The text then asks the user to pick a preset if any exist,
            // or to create one.
            if (string.IsNullOrEmpty(MainProvider.Presets.CurrentPreset) ||
                ((!MainProvider.Presets.Exists(MainProvider.Presets.CurrentPreset)) && (MainProvider.Presets.CurrentPreset != "TwainAutoScanPreset")))
            {
                PresetDropDownMenu.SelectedIndex = -1;
                PresetDropDownMenu.Text = MainProvider.Presets.PresetsAll.Count > 0 ? Resources.PresetTitleWhenNoPresetSelected : Resources.CreatePreset;
                PresetDropDownMenu.MarkedText = false;
                return;
            }

            // If user has changed settings outside presets dialog, deselect the item until the preset is selected again
            if (MainProvider.Presets.IsChangedFromCurrentPreset)
            {
                PresetDropDownMenu.SelectedIndex = -1;
            }
            else
            {
                // MarkedText is cleared only when the settings match the preset; in the changed
                // case it is left as it was.
                PresetDropDownMenu.MarkedText = false;
            }

            // The menu text shows the current preset's name whether or not the settings have
            // changed.
            PresetDropDownMenu.Text = MainProvider.Presets.CurrentPreset;
        }

        private void UpdatePresetDropDownItemState()
        {
            try
            {
                // Delete and Save exist only for some functions, so each lookup first checks that
                // the entry is present.
                if (presetMenuTuples.Any(x => x.Item1 == PresetMenuCommand.Delete))
                {
                    int pos = presetMenuTuples.Find(x => x.Item1 == PresetMenuCommand.Delete).Item3;

                    // Delete is enabled only for a current preset that is not non-deletable and
                    // that IsDeletable accepts.
                    PresetDropDownMenu.MenuItemsGetByIndex(pos).Enabled = !MainProvider.Presets.HasNonDeletable(MainProvider.Presets.CurrentPreset) &&
                                                                                MainProvider.Presets.IsDeletable(MainProvider.Presets.CurrentPreset);
                }

                if (presetMenuTuples.Any(x => x.Item1 == PresetMenuCommand.Save))
                {
                    int pos = presetMenuTuples.Find(x => x.Item1 == PresetMenuCommand.Save).Item3;

                    // Save is enabled only when the current preset is not non-deletable and the
                    // settings have changed from it.
                    PresetDropDownMenu.MenuItemsGetByIndex(pos).Enabled = !MainProvider.Presets.HasNonDeletable(MainProvider.Presets.CurrentPreset)
                                                                            && MainProvider.Presets.IsChangedFromCurrentPreset;
                }  
              }
            catch (Exception)
            {
                // If preset list is empty
            }
        }

        /// <summary>
        /// Finds which groups the named preset covers, then saves the current settings under the
        /// same name. A non-deletable preset is refused with an error box.
        /// </summary>
        private static void PresetSave(IWin32Window parent, string currentPresetName)
        {
            PresetGroups selected = new PresetGroups();
            MainProvider.Presets.CheckPresetGroups(currentPresetName, ref selected);

            if (MainProvider.Presets.HasNonDeletable(currentPresetName))
            {
                MessageBox.Show(parent, Resources.PresetOverwritePredefinedWarningDialogText, Resources.PresetOverwritePredefinedWarningDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error); 
                return;
            }

            MainProvider.Presets.CreatePreset(currentPresetName, selected);            
        }

        private static void PresetDelete(IWin32Window parent, string currentPresetName)
        {
            // The preset name is appended in quotes to the resource confirmation text.
            string message = string.Format(Resources.PresetDeleteMsgBoxConfirm + " '{0}'?", currentPresetName);

            DialogResult result = MessageBox.Show(parent, message, Resources.MessageboxTitlePresetConfirmDelete, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (result == DialogResult.Yes)
            {
                // After DeleteCustomPreset, if the name is still in PresetsAll, it is made the
                // current preset again.
                MainProvider.Presets.DeleteCustomPreset(currentPresetName);

                if (MainProvider.Presets.PresetsAll.Contains(currentPresetName))
                {
                    MainProvider.Presets.CurrentPreset = currentPresetName;
                }
            }
        }

        private void PresetSaveAs(string currentPresetName)
        {
            // The dialog is disposed when this block ends, whatever the result.
            using (PresetDialog dlg = new PresetDialog())
            {
                dlg.IsFileMode = MainProvider.StateMachineProperties.IsFileMode;
                dlg.IsCopyEdition = MainHelper.AllowCopyEditionFeatures;

                dlg.PresetName = currentPresetName;
                // The dialog receives a copy of the existing names together with the current name.
                dlg.ExistingNames = new List<string>(MainProvider.Presets.PresetsAll);
                PresetGroups group = new PresetGroups();

                // With a current preset, the groups come from that preset. Otherwise the four
                // image groups are on, and input size and resolution are on only outside the File
                // state.
                if (currentPresetName != null)
                {
                    MainProvider.Presets.CheckPresetGroups(currentPresetName, ref group);
                }
                else
                {
                    group.InputSize = !MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File);
                    group.Resolution = !MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File);
                    group.ImageType = true;
                    group.LevelsAndThresholding = true;
                    group.ColorAndPalette = true;
                    group.SharpenAndBlur = true;
                }

                dlg.PresetGroup = group;
                dlg.ScaleFont();
                dlg.ShowDialog();
                // A preset is created only on OK, using the name and groups the dialog returns.
                if (dlg.DialogResult == DialogResult.OK)
                {
                    group = dlg.PresetGroup;
                    MainProvider.Presets.CreatePreset(dlg.PresetName, group);

                                       
                    // Checks that the new name has reached the menu; if it has not, the only
                    // result is a verbose log line.
                    if (!PresetDropDownMenu.MenuItemsContains(dlg.PresetName))
                    {
                        // log prompt trace: why the preset made, did not end up in the combobox list.
                        CtxLog.Log.WriteLine(CtxLog.Log.Level.Verbose, "The preset just created, has not been successfully added to the preset list. Presetname: " + dlg.PresetName + ")");
                    }
                }
            }
        }

        private void PresetDropDownMenu_MenuItemSelectedEvent(object sender, EventArgs e)
        {
            // Negative indices and selections made while a command is already running are ignored.
            if (PresetDropDownMenu.SelectedIndex < 0 || presetChanging)
            {
                return;
            }



            // The flag blocks re-entry and title updates while the command runs; it is cleared
            // after the switch.
            presetChanging = true;

            // Finds the command through the menu index stored in the tuple when the menu was
            // built.
            Tuple<PresetMenuCommand, string, int> tuple = presetMenuTuples.Find(x => x.Item3 == PresetDropDownMenu.SelectedIndex);

            switch (tuple.Item1)
            {
                case PresetMenuCommand.Preset:
                    // protectPresetSet keeps a nested selection from setting CurrentPreset again
                    // while one assignment is still in progress.
                    if (!protectPresetSet)
                    {
                        protectPresetSet = true;
                        MainProvider.Presets.CurrentPreset = tuple.Item2;
                        protectPresetSet = false;
                    }
                    break;

                case PresetMenuCommand.Save:
                    PresetSave(this, MainProvider.Presets.CurrentPreset);
                    break;

                case PresetMenuCommand.SaveAs:
                    PresetSaveAs(MainProvider.Presets.CurrentPreset);
                    break;

                case PresetMenuCommand.Delete:
                    // Delete checks again that the current preset can be deleted before asking for
                    // confirmation.
                    if (MainProvider.Presets.IsDeletable(MainProvider.Presets.CurrentPreset))
                    {
                        PresetDelete(this, MainProvider.Presets.CurrentPreset);
                    }
                    break;

                case PresetMenuCommand.ResetAllSettings:
                    ResetAllSettings();
                    break;

                default:
                    // A command with no case here throws.
                    throw new ArgumentOutOfRangeException();
            }

            presetChanging = false;

            // The title is refreshed only after the flag is cleared, because UpdatePresetTitle
            // returns early while it is set.
            UpdatePresetTitle();
        }

        private void ResetAllSettings()
        {
            // Nothing is reset unless the user answers Yes.
            if (MessageBox.Show(this, Resources.ResetAllSettingsText, Resources.ResetAllSettingsTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                // Automatic updates are turned off during the reset and turned back on afterwards.
                SetAutoUpdateState(false);

                // The File state resets the file-mode settings; any other state resets the scan
                // settings.
                if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File))
                {
                    ResetFileSettings();
                }
                else
                {
                    ResetScanSettings();
                }

                SetAutoUpdateState(true);
            }
        }

        private void ResetFileSettings()
        {
            SettingsCollectionBase[] collections = new SettingsCollectionBase[]
                                            {
                                                BusinessEngine.Instance.FileOperations.OriginalSettings,
                                                BusinessEngine.Instance.FileOperations.AdjustmentSettings,
                                                BusinessEngine.Instance.FileOperations.DestinationSettings                                              
                                            };

            // Each collection (original, adjustment, destination) is reset and then forced to
            // notify its parameters, in that order.
            foreach (var collection in collections)
            {
                collection.Reset();
                collection.ForceNotifyParams();
            }

            // After the collections, the engine's file parameters are reset with true.
            BusinessEngine.Instance.Parameters.ResetFileParameters(true);
        }

        private void ResetScanSettings()
        {
            // reset input, adj and output groups
            TaskSettings.LoadPredefined(MainProvider.StateMachineProperties.Mode);
            // Loads the predefined task settings for the current mode, then resets the scan and
            // copy parameters with true.
            BusinessEngine.Instance.Parameters.ResetScanCopyParameters(true);
        }
        #endregion
    }

    #endregion
}
