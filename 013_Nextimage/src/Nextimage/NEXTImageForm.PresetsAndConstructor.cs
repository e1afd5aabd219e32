/*
 * Connects business-layer notifications to dialogs, maintains the preset drop-down menu, and
 * builds the main window. Preset list, current-preset and parameter events all lead to
 * UpdatePresetDropDownMenu, which rebuilds the menu and records each entry in presetMenuTuples as
 * command, text and menu index. PresetDropDownMenu_MenuItemSelectedEvent later finds the command
 * by selected index, with presetChanging holding back title refreshes until the command returns.
 * The constructor checks language, config and paths, starts the engine before InitializeComponent,
 * and then configures controls. WndProc holds certain broadcast messages back with a one-shot
 * timer whose Tick handler dispatches them.
 */
#region

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GalretiaLog;
using Galretia.Cloud;
using Galretia.Cloud.Accounts;
using IxroRo;
using IxroRo.Properties;
using Galretia.DragnDrop;
using Galretia.EmbeddedSetup;
using Galretia.FileSystem;
using Galretia.FileSystem.Browse;
using Galretia.FileSystem.Connections;
using IxnoRel.Primitives.History;
using IxnoRel.Settings;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Preset;
using IxnoRel.StateMachine;
using IxnoRel.StateMachine.Mail;
using Galretia.SetupPanel;
using Galretia.SetupPanel.Dialogs;
using Galretia.UsageStatistics.MetaData;
using TELSALIA.GUI.Viewer;
using GS.Gui.DialogControls;
using TELSALIA.Logic.TaskWrapper;
using Nextimage.Dialogs;
using Nextimage.Helpers;
using Nextimage.MessageHandling;
using Nextimage.Properties;
using MessageBox = IxroRo.MessageBox;

#endregion

// ReSharper disable LocalizableElement

namespace Nextimage {
    public partial class NEXTImageForm : Form {
        /// <summary>
        /// Returns true only when the user answers Yes. GainFocus runs first, so the splash screen
        /// stops and the form is activated before the dialog appears.
        /// </summary>
        private bool businessLayer_NotifyAskUserForOverwritingExistingFileHandler(string filename) {
            GainFocus();
            return
                MessageBox.Show(
                    this,
                    string.Format( Resources.FilenameConfirmOverwriteText, filename),
                    Resources.FilenameConfirmOverwriteTitle,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning) == DialogResult.Yes;
        }

        /// <summary>
        /// Only informs the user with an OK box and returns nothing, so it cannot refuse the
        /// request.
        /// </summary>
        private void businessLayer_AskUserIfScannerShouldWaskeUp(object sender, EventArgs e) {
            GainFocus();
            MessageBox.Show(
              this,
              Resources.ScannerInStandByDlgText,
              Resources.ScannerInStandByDlgTitle,
              MessageBoxButtons.OK,
              MessageBoxIcon.Information);
        }

        /// <summary>
        /// Reads the current state machine properties each time the count changes, so the multipage
        /// controls always show live values.
        /// </summary>
        private void businessLayer_UpdateCountHandler(object sender, EventArgs e) {
            UpdateMultipageControls(MainProvider.StateMachineProperties);
        }

        /// <summary>
        /// Any exception from sending becomes an error message box and does not reach the caller.
        /// </summary>
        void businessLayer_NotifySendEmail(object sender, string filename) {
            try
            {
                // The scan goes out as a single-element attachment array.
                Smtp.SendAttachedScan(new[] { filename });
            }
            catch (Exception)
            {
                MessageBox.Show(
                    this,
                    Smtp.SendFailedText, 
                    Smtp.SendFailedTitle, 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Error);
            }

            // Runs after both success and failure, so the file at filename is deleted either way.
            System.IO.File.Delete(filename);
        }

        /// <summary>
        /// Scan-preset events rebuild the menu only outside file mode. The file-preset handlers
        /// below do so only in file mode, so each set updates the menu only while its mode is
        /// active.
        /// </summary>
        private void ScanPresets_evNotifyPresetListChanged(object sender, EventArgs a) {
            if (MainProvider.StateMachineProperties.IsFileMode == false)
                UpdatePresetDropDownMenu();
        }

        private void ScanPresets_evNotifyCurrentPresetChanged(object sender, EventArgs a) {
            if (MainProvider.StateMachineProperties.IsFileMode == false)
                UpdatePresetDropDownMenu();
        }

        private void FilePresets_evNotifyPresetListChanged(object sender, EventArgs a) {
            if (MainProvider.StateMachineProperties.IsFileMode)
                UpdatePresetDropDownMenu();
        }

        private void FilePresets_evNotifyCurrentPresetChanged(object sender, EventArgs a) {
            if (MainProvider.StateMachineProperties.IsFileMode)
                UpdatePresetDropDownMenu();
        }   

        /// <summary>
        /// Runs for each changed preset parameter and keeps the title, the menu and the item enable
        /// states in step with it.
        /// </summary>
        private void PresetParameterHasChanged(object sender, EventArgsSetting a) {
            var id = a.ID;
            // Only a change to editMultipage affects the close-multipage button.
            if(id == PARAMETER_ID.editMultipage)
                UpdateCloseMultipageButton();

            // Runs for forced and normal notifications alike, so the title can show the current
            // preset name even during a forced refresh.
            UpdatePresetTitle();
           
            // Forced notifications skip the menu work below. Only an image filter index or image
            // type change rebuilds the whole menu, which also re-resolves preset paths through
            // UpdatePresetPaths. Other changes just refresh the Save/Delete enable states.
            if (!a.Forced) {
                if ((a.ID == PARAMETER_ID._imagefilterIndex) || (a.ID == PARAMETER_ID.imageType))
                    UpdatePresetDropDownMenu();
                UpdatePresetDropDownItemState();
            }
        }

        /// <summary>
        /// Mirrors the history's undo/redo availability onto the two toolbar buttons after every
        /// history change.
        /// </summary>
        void HistoryChanged(object sender, HistoryEventArgs e) {
            UndoButton.Enabled = history.UndoEnabled;
            RedoButton.Enabled = history.RedoEnabled;
        }

        private void GainFocus() {
            // The splash screen is stopped before Activate so that it does not cover the form or
            // its dialog.
            SplashScreen.Stop();
            Activate();
        }

        /// <summary>
        /// Each entry holds command, display text, and MenuItemsCount read just before
        /// MenuItemsAdd, so Item3 is the position the item takes. Selection and enable-state code
        /// look items up by this index, so the list must be rebuilt whenever the menu is.
        /// </summary>
        readonly List<Tuple<PresetMenuCommand, string, int>> presetMenuTuples = new List<Tuple<PresetMenuCommand, string, int>>();
        private void UpdatePresetDropDownMenu() {
            // Returns early until the business engine is ready, because the preference settings
            // read below come from its instance.
            if (!BusinessEngine.IsInstanceReady)
                return;

            // The tab function comes from the current mode and the negation of Twain.Enabled.
            // Preset paths are updated for it before PresetsAll is read, so the listed presets
            // belong to that function.
            var function = IxnoRel.Settings.TaskTab.GetTabFunction(MainProvider.StateMachineProperties.Mode, !Twain.Enabled);
            MainProvider.Presets.UpdatePresetPaths(function);

            // Cleared on every rebuild so no stale index from an earlier menu survives.
            presetMenuTuples.Clear();
            if (MainProvider.Presets.PresetsAll.Count > 0) {
               // build the menu
                var list = new List<string>();
                list.AddRange(MainProvider.Presets.PresetsAll);
                // Sorts a copy with the default string comparer, leaving PresetsAll itself in its
                // original order.
                list.Sort();

                PresetDropDownMenu.MenuItemsClear();
                foreach (var presetName in list) {
                    // Custom presets are always listed; non-deletable ones only when
                    // ShowPredefinedPresets is on. Example: with presets A (custom) and B
                    // (non-deletable) and the option off, only A is added, at index 0.
                    if (!MainProvider.Presets.HasNonDeletable(presetName) || BusinessEngine.Instance.GeneralOperations.PreferenceSettings.ShowPredefinedPresets.Value ) {
                        presetMenuTuples.Add(new Tuple<PresetMenuCommand, string, int>(PresetMenuCommand.Preset, presetName, PresetDropDownMenu.MenuItemsCount));
                        PresetDropDownMenu.MenuItemsAdd(presetName, true, MenuItemStyle.Name);
                    }
                }
            } else {
                PresetDropDownMenu.MenuItemsClear();
            }

            // Only file, scan and copy functions get Save, Save As and Delete. Any other function
            // gets just the reset entry. The separator is added only when presets precede it.
            switch (function) {
                case TaskTab.Function.file:
                case TaskTab.Function.scan:
                case TaskTab.Function.copy: {
                    if (PresetDropDownMenu.MenuItemsCount > 0)
                        PresetDropDownMenu.MenuItemsAddSeparator();

                    var menuCommands = new List<Tuple<PresetMenuCommand, string>>(); 
                    menuCommands.Add(new Tuple<PresetMenuCommand, string>(PresetMenuCommand.Save, Resources.DropDownItemSave));
                    menuCommands.Add(new Tuple<PresetMenuCommand, string>(PresetMenuCommand.SaveAs, Resources.DropDownSaveAs));
                    menuCommands.Add(new Tuple<PresetMenuCommand, string>(PresetMenuCommand.Delete, Resources.DropDownDelete));
                    foreach (var menuCommand in menuCommands) {
                        // Same index scheme as the presets: the count read before the add is the
                        // item's position.
                        presetMenuTuples.Add(new Tuple<PresetMenuCommand, string, int>(
                            menuCommand.Item1, 
                            menuCommand.Item2,
                            PresetDropDownMenu.MenuItemsCount ));
                        PresetDropDownMenu.MenuItemsAdd(menuCommand.Item2, true, MenuItemStyle.Name);
                    }
                } break;
            }

            // The reset entry is appended for every function, so the menu always ends with it.
            PresetDropDownMenu.MenuItemsAddSeparator();
            presetMenuTuples.Add(new Tuple<PresetMenuCommand, string, int>(
                PresetMenuCommand.ResetAllSettings,
                Resources.DropDownReset,
                PresetDropDownMenu.MenuItemsCount));
            PresetDropDownMenu.MenuItemsAdd(Resources.DropDownReset, true, MenuItemStyle.Name);

            // Runs after the rebuild because enable states are applied through the new indices.
            UpdatePresetDropDownItemState();
            UpdatePresetTitle();
        }

        private void UpdatePresetTitle() {
            // Does nothing while a menu command runs. The selection handler calls this again after
            // it clears presetChanging.
            if (presetChanging)
                return;

            // No preset counts as selected when the name is null or empty, or when it is missing
            // from the presets, except for the name "TwainAutoScanPreset", which is shown even if
            // unlisted. The placeholder text depends on whether any presets exist.
            if (string.IsNullOrEmpty(MainProvider.Presets.CurrentPreset) || ((MainProvider.Presets.Exists(MainProvider.Presets.CurrentPreset) == false) && (MainProvider.Presets.CurrentPreset != "TwainAutoScanPreset"))) {
                // no Preset
                PresetDropDownMenu.SelectedIndex = -1;
                PresetDropDownMenu.Text = MainProvider.Presets.PresetsAll.Count > 0 ? Resources.PresetTitleWhenNoPresetSelected : Resources.CreatePreset;
                PresetDropDownMenu.MarkedText = false;
                return;
            }

            // With unsaved changes the selection is cleared but the preset name stays as text and
            // MarkedText is left as it is. Without changes, MarkedText is reset.
            if (MainProvider.Presets.IsChangedFromCurrentPreset) {
                PresetDropDownMenu.SelectedIndex = -1;
            }
            else {
                PresetDropDownMenu.MarkedText = false; // set default highlight text
            }
            PresetDropDownMenu.Text = MainProvider.Presets.CurrentPreset;
        }

        /// <summary>
        /// Delete is enabled only for a preset that is deletable and not non-deletable. Save is
        /// enabled only for a preset that is not non-deletable and has unsaved changes. The Any
        /// checks cover menus built without these entries. Any exception is ignored, leaving the
        /// enable states as they were.
        /// </summary>
        private void UpdatePresetDropDownItemState() {
            try {
                if (presetMenuTuples.Any(x=>x.Item1== PresetMenuCommand.Delete)) {
                    var index = presetMenuTuples.Find(x => x.Item1 == PresetMenuCommand.Delete).Item3;
                    PresetDropDownMenu.MenuItemsGetByIndex(index).Enabled =
                        !MainProvider.Presets.HasNonDeletable(MainProvider.Presets.CurrentPreset) &&
                        MainProvider.Presets.IsDeletable(MainProvider.Presets.CurrentPreset);
                }

                if (presetMenuTuples.Any(x => x.Item1 == PresetMenuCommand.Save)) {
                    var index = presetMenuTuples.Find(x => x.Item1 == PresetMenuCommand.Save).Item3;
                    PresetDropDownMenu.MenuItemsGetByIndex(index).Enabled =
                        !MainProvider.Presets.HasNonDeletable(MainProvider.Presets.CurrentPreset) &&
                        MainProvider.Presets.IsChangedFromCurrentPreset;
                }
            } catch (Exception) {
                // ignore      
            }
        }

        /// <summary>
        /// CheckPresetGroups fills the new group object through ref for the named preset. A
        /// non-deletable preset gets an error box and is not overwritten. Otherwise the preset is
        /// re-created under the same name.
        /// </summary>
        private static void PresetSave(IWin32Window parent, string currentPresetName) {
            var newPresetGroup = new IxnoRel.Settings.Preset.PresetGroups();
            MainProvider.Presets.CheckPresetGroups(currentPresetName, ref newPresetGroup);
            if (MainProvider.Presets.HasNonDeletable(currentPresetName)) {
                MessageBox.Show(
                    parent, 
                    Resources.PresetOverwritePredefinedWarningDialogText, 
                    Resources.PresetOverwritePredefinedWarningDialogTitle,
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Error);
            } else {
                MainProvider.Presets.CreatePreset(currentPresetName, newPresetGroup);                
            }
        }

        private static void PresetDelete(IWin32Window parent, string currentPresetName) {
            // The confirmation text is the resource text followed by the quoted preset name and a
            // question mark.
            var message = String.Format(Resources.PresetDeleteMsgBoxConfirm + " '{0}'?", currentPresetName);
            if (MessageBox.Show(parent, message,
                        Resources.MessageboxTitlePresetConfirmDelete, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes) {
                MainProvider.Presets.DeleteCustomPreset(currentPresetName);
                // If the name is still listed after the delete, it is set as current again.
                if (MainProvider.Presets.PresetsAll.Contains(currentPresetName))
                    MainProvider.Presets.CurrentPreset = currentPresetName;
            }
        }

        /// <summary>
        /// The dialog is prefilled with the current name and gets a copy of all existing names, so
        /// later list changes do not alter what it sees.
        /// </summary>
        private void PresetSaveAs(string currentPresetName) {
            using (var dialog = new PresetDialog()) {
                dialog.IsFileMode = MainProvider.StateMachineProperties.IsFileMode;
                dialog.IsCopyEdition = MainHelper.AllowCopyEditionFeatures;
                dialog.PresetName = currentPresetName; // according to windows behavior

                dialog.ExistingNames = new List<string>(MainProvider.Presets.PresetsAll);

                var presetGroup = new PresetGroups();
                // A named preset supplies its own group selection. Without a name, all image
                // groups are included, and input size and resolution are included only when the
                // state lacks the File flag.
                if (currentPresetName != null) {
                    MainProvider.Presets.CheckPresetGroups(currentPresetName, ref presetGroup);
                } 
                else {
                    presetGroup.InputSize = !MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File);
                    presetGroup.Resolution = !MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File);
                    presetGroup.ImageType = true;
                    presetGroup.LevelsAndThresholding = true;
                    presetGroup.ColorAndPalette = true;
                    presetGroup.SharpenAndBlur = true;
                }
                dialog.PresetGroup = presetGroup;

                dialog.ScaleFont();
                dialog.ShowDialog();
                // The preset is created only when the dialog returns OK, from the name and groups
                // the dialog holds.
                if (dialog.DialogResult == DialogResult.OK) {
                    presetGroup = dialog.PresetGroup;
                    MainProvider.Presets.CreatePreset(dialog.PresetName, presetGroup);

                    // A missing menu entry is only logged. Nothing here rebuilds the menu.
                    if (PresetDropDownMenu.MenuItemsContains(dialog.PresetName) == false) {
                        GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.important, "The preset just created, has not been successfully added to the preset list. Presetname: " + dialog.PresetName + ")");
                    }
                }
            }
        }

        private void PresetDropDownMenu_MenuItemSelectedEvent(object sender, EventArgs e) {
            // A negative index, set when no preset is selected, or a re-entrant call while a
            // command runs, is ignored.
            if ((PresetDropDownMenu.SelectedIndex < 0) || (presetChanging))
                return;
            presetChanging = true;

            // The selected index is matched against Item3, so this lookup relies on
            // presetMenuTuples having been built together with the current menu.
            var selectedMenuItem = presetMenuTuples.Find(x => x.Item3 == PresetDropDownMenu.SelectedIndex);
            switch (selectedMenuItem.Item1) {
                case PresetMenuCommand.Preset:
                    // protectPresetSet prevents a nested assignment of CurrentPreset while one is
                    // in progress.
                    if (!protectPresetSet) {
                        protectPresetSet = true;
                        MainProvider.Presets.CurrentPreset = selectedMenuItem.Item2;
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
                    // IsDeletable is checked again here, independent of whether the menu item is
                    // enabled.
                    if (MainProvider.Presets.IsDeletable(MainProvider.Presets.CurrentPreset))
                        PresetDelete(this, MainProvider.Presets.CurrentPreset);
                    break;
                case PresetMenuCommand.ResetAllSettings:
                    ResetAllSettings();
                    break;
                default:
                    // Any command value not handled above raises an exception.
                    throw new ArgumentOutOfRangeException();
            }
           
            // The flag is cleared before the title update, since UpdatePresetTitle returns early
            // while it is set.
            presetChanging = false;
            UpdatePresetTitle();
        }

        /// <summary>
        /// Nothing is reset unless the user confirms with Yes.
        /// </summary>
        void ResetAllSettings() {
            if (MessageBox.Show(
                this,
                Resources.ResetAllSettingsText,
                Resources.ResetAllSettingsTitle,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Information) == DialogResult.Yes) {
                // Auto-update is turned off during the reset and back on afterwards.
                SetAutoUpdateState(false);

                // The File state flag selects the file reset; every other state uses the scan/copy
                // reset.
                if(MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File)) {
                    ResetFileSettings();
                }
                else {
                    ResetScanSettings();
                }
                SetAutoUpdateState(true);
            }
        }

        void ResetFileSettings() {
            // reset task specific things
            var settings = new[] {
                BusinessEngine.Instance.FileOperations.OriginalSettings,
                BusinessEngine.Instance.FileOperations.AdjustmentSettings,
                BusinessEngine.Instance.FileOperations.DestinationSettings
            };

            // Each group is first reset to defaults and then all of its parameters are notified
            // again, so listeners such as PresetParameterHasChanged see the new values.
            foreach (var groups in settings) {
                groups.Reset(); // reset settings to default
                groups.ForceNotifyParams(); // call callback for all parameters again 
            }

            // reset general operation things for file mode
            IxnoRel.StateMachine.BusinessEngine.Instance.Settings.ResetFileParameters(true);
        }

        void ResetScanSettings() {
            // Predefined task settings are loaded for the current mode and TWAIN state before the
            // general scan/copy parameters are reset.
            TaskSettings.LoadPredefined(MainProvider.StateMachineProperties.Mode, Twain.Enabled);

            // reset general operation things for copy and scan mode
            IxnoRel.StateMachine.BusinessEngine.Instance.Settings.ResetScanCopyParameters(true);
        }

        /// <summary>
        /// Sets the path of the file to open
        /// </summary>
        public string OpenWithFile {
            // Write-only: the path is stored in openWithFile for later use and is not opened here.
            set {
                openWithFile = value;
            }
        }
        
        
        // ReSharper disable InconsistentNaming
        /// <summary>
        /// upload fix info 
        /// </summary>
        private string usageStatisticsOutputPath = "";
        // ReSharper restore InconsistentNaming

        readonly PictureBox snapshot = new PictureBox();

        /// <summary>
        /// Created with the form; the constructor sets its Argument before anything reads
        /// Twain.Enabled.
        /// </summary>
        internal TwainHelper Twain { get; } = new TwainHelper();

        private bool bShowTrayIcon = true;

        internal NEXTImageForm(TwainArgumentType twainArgument, bool startIconized) 
        {
            
            // Argument is assigned before Enabled is read into UnattachedTwain on the next lines.
            Twain.Argument = twainArgument;
            this.startIconized = startIconized;
            AutoScaleMode = AutoScaleMode.None;
            UnattachedTwain = Twain.Enabled;
            // Language and user config are handled before the other setup steps.
            // HandleCorruptUserConfig may restart the process.
            SelectLanguage();
            HandleCorruptUserConfig();

            // must be set before starting the form
            if (startIconized)
                RunResident = true;

            SetPaths();

            // RunSynchronously runs the disconnect task on the current thread, so it finishes
            // before the engine starts.
            StoredConnections.Instance.Disconnect().RunSynchronously();

            StartInitializeEngine();

            // InitalizingUI stays true only while InitializeComponent runs.
            AppMode.InitalizingUI = true;
            InitializeComponent();

            SetupPanel.MainForm = this;
            AppMode.InitalizingUI = false;
            
            Controls.Add(snapshot);
            // Double buffering plus painting everything in WM_PAINT avoids separate background
            // erases and so reduces flicker.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);

            // Any TWAIN argument other than Off sets the tray text, opens the application event,
            // and starts the TWAIN timer that calls twainTimer_Tick.
            if (twainArgument != TwainArgumentType.Off) {
                TrayNotifyIcon.Text = "Nextimage TWAIN";
                Twain.ApplicationEvent.Open();

                Twain.Timer.Tick += twainTimer_Tick;
                Twain.Timer.Start();
            }

            try {
                // Touch mode needs both the user setting and the edition permission. A failed
                // settings read falls back to off.
                AppMode.TouchMode = Settings.Default.TouchMode && MainHelper.AllowTouchEditionFeatures;
            }
            catch {
                AppMode.TouchMode = false;
            }
            if (AppMode.TouchMode) {
                NetworkNode.UpdateAsync(-1);
            }

            try {
                // If the stored factor cannot be read, a scale factor of 2 is used.
                AppMode.TouchFontScaleFactor = Settings.Default.TouchFontScaleFactor;
            }
            catch {
                AppMode.TouchFontScaleFactor = 2;
            }

            try {
                // An empty setting is seeded with the current keyboard culture name and saved. An
                // invalid stored name makes the CultureInfo constructor throw, and the catch then
                // overwrites it with the current name.
                if (string.IsNullOrEmpty(Settings.Default.KeyboardCulture)) {
                    Settings.Default.KeyboardCulture = KeyboardSingleton.KeyboardCulture.Name;
                    Settings.Default.Save();
                }
                KeyboardSingleton.KeyboardCulture = new CultureInfo(Settings.Default.KeyboardCulture);
                // The input language is switched only in touch mode.
                if (AppMode.TouchMode)
                    Helper.SetCurrentInputLanguage(KeyboardSingleton.KeyboardCulture);
            }
            catch {
                Settings.Default.KeyboardCulture = KeyboardSingleton.KeyboardCulture.Name;
                Settings.Default.Save();
            }

            FileMenu.Visible = false;
            TouchModeToolStripMenuItem.Visible = true;
            SetViewMode();

            AppMode.AllowRdFeatures = false;
            Icon = Resources.SmallLogo; // png->ico has to be done manually, n/a in .net
            TrayNotifyIcon.Icon = Resources.SmallLogo; // n/a in .net
            LogoPictureBox.Image = Resources.Logo;
            // The toolbar, the undo/redo buttons and the preset menu all start disabled. Other
            // code enables them.
            MainToolbar.Enabled = false;

            MainToolbar.Renderer = new CustomRenderer(new CustomColorTable());
            LeftToolbar.Renderer = new EnhancedToolStripSystemRenderer();

            UndoButton.Enabled = false;
            RedoButton.Enabled = false;
            PresetDropDownMenu.DropDownEnable = false;
            PresetDropDownMenu.Enabled = false;
            PresetDropDownMenu.BoundsControl = SetupPanel;
            PresetDropDownMenu.DropDownButtonImage = Resources.optionsButton_Off;
            PresetDropDownMenu.DropDownButtonImagePressed = Resources.optionsButton_On;
            PresetDropDownMenu.MenuItemSelectedEvent += PresetDropDownMenu_MenuItemSelectedEvent;

            // App.config-Commandline text changes needs to changed inside that file
            // change in product name will be done via resource file 
            AboutNEXTImageToolStripMenuItem.Text = string.Format("{0} {1}", Resources.About, VelnoTia.VelnoTiaModule.NextImage.Product);
            NEXTImageHelpToolStripMenuItem.Text = string.Format("{0} {1}...", VelnoTia.VelnoTiaModule.NextImage.Product, Resources.Help);

            // Scroll buttons are turned off in the embedded edition.
            FlowScrollPanel.AllowScrollButtons = !EmbeddedOptions.IsEmbeddedEdition;
            
        }

        /// <summary>
        /// Deletes a corrupt user config and restarts the application
        /// </summary>
        private static void HandleCorruptUserConfig() {
            try {
                // Reading any user setting forces the config to load, which throws
                // ConfigurationErrorsException if the file cannot be parsed.
                var _ = Settings.Default.WindowSize;
            }
            catch(ConfigurationErrorsException err) {
                SplashScreen.Stop();

                MessageBox.Show(
                    null,
                    Resources.CorruptUserSettings,
                    Resources.CorruptUserSettingsTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.None);

                // The inner exception gives the failing config file name. After deleting it, the
                // app restarts and the current process is killed so it does not continue with the
                // bad config.
                System.IO.File.Delete(((ConfigurationErrorsException)err.InnerException).Filename);
                Application.Restart();
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// One-shot: the timer stops itself, then the form hides to the tray and updates its title
        /// and status.
        /// </summary>
        void iconizeTimer_Tick(object sender, EventArgs e) {
            iconizeTimer.Stop();
            Hide();
            TrayNotifyIcon.Visible = true;
            SetTitleAndStatus();
        }

        /// <summary>
        /// Keeps the flag and the visibility of the RD menu in step.
        /// </summary>
        public void SetAllowRdFeatures(bool allowRdFeatures) {
            AppMode.AllowRdFeatures = allowRdFeatures;
            RdMenu.Visible = allowRdFeatures;
        }

        /// <summary>
        /// Dispatches the single message WndProc stored, by its Msg value. An activation message
        /// searches for scanners only when no import is running and the form is not minimized to
        /// the tray.
        /// </summary>
        void messageDelayTimer_Tick(object sender, EventArgs e) {
            messageDelayTimer.Stop();
            if (messageReceived.Msg == Program.nextimageBroadcastMessage) {
                HandleBroadcastWndProc(messageReceived);
            }
            else if (messageReceived.Msg == Program.activationBroadcastMessage) {
                if (!MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionImporting) && !TrayNotifyIcon.Visible) {
                    RefreshScannerDialog.SearchScanner(this, true);
                }
            }
            else if (messageReceived.Msg == 32869) {
                messageDelayTimer = null; // avoid that the messages starts again the timer if called directly
                OneTouchHandleWndProc(messageReceived);
            }
            // Clearing the timer reference after every dispatch lets WndProc accept the next
            // deferred message.
            messageDelayTimer = null;
        }

        private string lastOpenedDirectory = string.Empty;

        private Lazy<UserRegistration> userRegistration = new Lazy<UserRegistration>();

        /// <summary>
        /// Handles the custom registered messages and forwards all others to the base window
        /// procedure.
        /// </summary>
        protected override void WndProc(ref Message m) {
            if (m.Msg == Program.nextimageBroadcastMessage || m.Msg == Program.activationBroadcastMessage || m.Msg == Program.keepScannerAliveQuery || m.Msg == 32869) {
                // A keep-alive query gets a fixed result only when WParam carries this process's
                // id and the tray icon is visible. Otherwise it gets default handling.
                if (m.Msg == Program.keepScannerAliveQuery) {
                    if (Process.GetCurrentProcess().Id == (int)m.WParam && TrayNotifyIcon.Visible) {
                        m.Result = (IntPtr)1112363332; // confirm, do not close
                        return;
                    }

                    base.WndProc(ref m);
                    return;
                }

                // While a deferred message is pending, later ones of these kinds are dropped, so
                // only the first one is handled.
                if (messageDelayTimer != null)
                    return;
                messageReceived = m;
                messageDelayTimer = new Timer();
                messageDelayTimer.Tick += messageDelayTimer_Tick;
                // The delay is 25 ms when StartMode is enabled and 2000 ms otherwise. For example,
                // two broadcasts arriving 100 ms apart with StartMode off produce a single
                // dispatch of the first after 2 s.
                messageDelayTimer.Interval = ActionPanelHandler.ActionPanelViewModel.StartMode.IsEnabled ? 25 : 2000;
                messageDelayTimer.Start();
            }
            else if (m.Msg == Program.ssuUserBroadcastMessage) {
                // A zero LParam shows the flag image, but the button is visible only if automatic
                // software update is enabled. A non-zero LParam clears the image and hides the
                // button.
                var flag = m.LParam == IntPtr.Zero;
                messageButton.Image = flag ? Resources.flag : null;
                messageButton.Visible = flag && BusinessEngine.Instance.GeneralOperations.PreferenceSettings.AutoSoftwareUpdate.Value;
            }
            else {
                base.WndProc(ref m);
            }
        }
    }
}
