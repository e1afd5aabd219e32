/*
 * Loads preference values into the dialog's controls and writes them back only when the user
 * confirms. The constructor hides controls by edition, fills the keyboard layout list and picks a
 * font scaling entry. Load then copies the preferences into the controls and locks the
 * administrator-controlled ones. OK sets DialogResult and closes, which runs FormClosing to check
 * the cache folder exists and cancel the close if not. FormClosed then stores every value into the
 * engine preferences, Properties.Settings.Default, AppMode, KeyboardSingleton and
 * ScanHistoryManager, while Cancel leaves all of them unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using IxroRo;
using Galretia.EmbeddedSetup;
using IxnoRel.Features;
using IxnoRel.Features.ScanHistoryManagement;
using IxnoRel.Primitives;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine;

using NEXTImage.Properties;

namespace NEXTImage.Dialogs {
    public partial class OptionsDialog : Form {
        public OptionsDialog() {
            InitializeComponent();
            // Hidden controls still get their values in Load and are still written back on OK, so
            // hiding only removes them from view and does not freeze a setting.
            if (EmbeddedOptions.IsEmbeddedEdition)
            {
                SuspendLayout();
                checkBoxResident.Hide();
                labelSimple2.Hide();
                comboBoxFontScaling.Hide();
                ResumeLayout(true);
                PerformLayout();
            }
            if (EmbeddedOptions.IsEmbeddedOS)
            {
                cacheFileLocationLabel.Hide();
                CacheFileLocationTextBox.Hide();
                CacheFileLocationBrowseButton.Hide();
                historyImageSizeLabel.Hide();
                historyImageSize.Hide();
                historyImageSizeUnitLabel.Hide();
            }
            if (ProductInformation.Edition == ProductInformation.EditionEnum.TouchScanPro)
            {
                historyImageSizeLabel.Hide();
                historyImageSize.Hide();
                historyImageSizeUnitLabel.Hide();
                groupBoxTouchScreen.Visible = false;
            }
            // The show keyboard button is hidden below even though this call may have enabled it,
            // so only the list itself is visible.
            InitializeComboBoxKeyboardLayout(Properties.Settings.Default.KeyboardCulture);
            buttonShowKeyboard.Visible = false;
            // The stored factor maps to the three entries by exact match: 1.5 selects index 0 and
            // 2.5 selects index 2. Any other value, such as 1.8, selects index 1, and FormClosed
            // saves index 1 as 2, so confirming the dialog replaces 1.8 with 2.
            if (Math.Abs(AppMode.TouchFontScaleFactor - 1.5f) < Double.Epsilon)
            {
                comboBoxFontScaling.SelectedIndex = 0; // small
            }
            else if (Math.Abs(AppMode.TouchFontScaleFactor - 2.5f) < Double.Epsilon)
            {
                comboBoxFontScaling.SelectedIndex = 2; // big
            }
            else
            {
                comboBoxFontScaling.SelectedIndex = 1; // normal
            }
            
        }

        /// <summary>
        /// Lists installed layouts first, then layouts that are not installed with a suffix on
        /// their display text. Each group keeps the order of AlphaBuilder.KeyboardLayouts.
        /// </summary>
        private void InitializeComboBoxKeyboardLayout(String selectCulture)
        {
            List<LanguageInfo> list = new List<LanguageInfo>();
            List<LanguageInfo> notInstalled = new List<LanguageInfo>();
            
            foreach (String culture in AlphaBuilder.KeyboardLayouts)
            {
                CultureInfo ci = new CultureInfo(culture);
                String langName = ci.NativeName;
                if (AlphaBuilder.IsKeyboardLayoutInstalled(culture))
                {
                    list.Add(new LanguageInfo(culture, langName));
                }
                else
                {
                    notInstalled.Add(new LanguageInfo(culture, langName + " - " + Resources.TouchOptionsDialog_KeyboardNotInstalled));
                }
                
            }
            foreach (var info in list)
            {
                comboBoxKeyboardLayout.Items.Add(info);
            }
            foreach (var info in notInstalled)
            {
                comboBoxKeyboardLayout.Items.Add(info);
            }
            comboBoxKeyboardLayout.ValueMember = "IsoName";
            comboBoxKeyboardLayout.DisplayMember = "DisplayName";

            // enable keyboard button
            buttonShowKeyboard.Enabled = comboBoxKeyboardLayout.Items.Count > 0;
            
            // With no layouts, nothing is selected and the button stays disabled; FormClosed then
            // skips the keyboard settings because SelectedItem is null.
            if(comboBoxKeyboardLayout.Items.Count == 0)
            {
               return;
            }
            

            // Picks the item to select: an exact case-insensitive match for selectCulture wins at
            // once. Otherwise en-US is used if it is listed, or else the first item. For example,
            // "de-de" matches "de-DE", while an unlisted "xx-YY" falls back to en-US.
            LanguageInfo selected = (LanguageInfo)comboBoxKeyboardLayout.Items[0];
            // Search for selectCulture and select its entry
            // remember en-US
            foreach (var info in comboBoxKeyboardLayout.Items)
            {
                if (((LanguageInfo)info).IsoName.Equals(selectCulture, StringComparison.OrdinalIgnoreCase))
                {
                    comboBoxKeyboardLayout.SelectedItem = info;
                    return;
                }
                if (((LanguageInfo)info).IsoName.Equals("en-US", StringComparison.OrdinalIgnoreCase))
                {
                    selected = (LanguageInfo)info;
                }
            }
            // Select fallback item
            comboBoxKeyboardLayout.SelectedItem = selected;
        }

        private void OptionsDialog_Load(object sender, EventArgs e) {
            SettingsPreferences pref = BusinessEngine.Instance.GeneralOperations.PreferenceSettings;
            // The units list holds the localized strings in ValidEnumStrings order, so an item's
            // index is the index of the matching value in ValidEnums.
            unitsComboBox.Items.AddRange(pref.Units.ValidEnumStrings.ToArray());
            // If the current localized value is not in the list, IndexOf returns -1, which leaves
            // the combo box with no selection.
            unitsComboBox.SelectedIndex = pref.Units.ValidEnumStrings.IndexOf(pref.Units.ValueLocalized);
            CacheFileLocationTextBox.Text = pref.DataCacheLocation;
            paperSeriesIsoACheckBox.Checked = (bool)pref.ShowPaperSeriesIsoA.Value;
            paperSeriesIsoBCheckBox.Checked = (bool)pref.ShowPaperSeriesIsoB.Value;
            paperSeriesAnsiCheckBox.Checked = (bool)pref.ShowPaperSeriesAnsi.Value;
            paperSeriesArchCheckBox.Checked = (bool)pref.ShowPaperSeriesArch.Value;
            checkBoxPredefinedPresets.Checked = (bool)pref.ShowPredefinedPresets.Value;
            checkBoxResident.Checked = NEXTImageForm.RunResident;
            checkBoxAutoUpdate.Checked = (bool)pref.AutoSoftwareUpdate.Value;

            // Resize Dropdown width to the keyboard layout strings

            int selectionWidth = comboBoxKeyboardLayout.Width;
            foreach (LanguageInfo info in comboBoxKeyboardLayout.Items)
            {
                // The drop-down becomes as wide as the widest display name measured in the combo
                // box font, but never narrower than the box itself.
                selectionWidth = Math.Max(selectionWidth, TextRenderer.MeasureText(info.DisplayName, comboBoxKeyboardLayout.Font).Width);
            }
            comboBoxKeyboardLayout.DropDownWidth = selectionWidth;

            // history
            historyImageSize.Value = pref.ScanHistoryMaxEntries.Value;
            InitClearImageOptions(pref);
            // Make admin settings read-only
            clearImageComboBox.Enabled 		= !pref.SecuritySettings.UseAdminSettings;
            historyImageSize.Enabled 		= !pref.SecuritySettings.UseAdminSettings;
        }

        /// <summary>
        /// Items are added in ValidEnums order, so FormClosed can turn SelectedIndex straight back
        /// into an enum value. The current value is matched by its localized string; if none
        /// matches, nothing is selected.
        /// </summary>
        private void InitClearImageOptions(SettingsPreferences preferences) {
            clearImageComboBox.Items.Clear();
            for (int i = 0; i < preferences.ImageClearTimeOptions.ValidEnums.Count; i++) {
                string enumString = preferences.ImageClearTimeOptions.ValidEnumStrings[i];
                clearImageComboBox.Items.Add(enumString);
                if (enumString == preferences.ImageClearTimeOptions.ValueLocalized) {
                    clearImageComboBox.SelectedIndex = i;
                }
            }
        }

    	private void OKButton_Click(object sender, EventArgs ev) {
            // Setting DialogResult before Close makes FormClosing validate the cache path and
            // makes FormClosed save the values.
            DialogResult = DialogResult.OK;
			Close();
        }

		private void buttonBrowseCacheFileLocation_Click(object sender, EventArgs e) {
			folderBrowserDialog1.SelectedPath = CacheFileLocationTextBox.Text;
			if (folderBrowserDialog1.ShowDialog() == DialogResult.OK) {
				// The return value is ignored here; a missing folder only shows the error and
				// leaves the text box unchanged.
				TestCachePath(folderBrowserDialog1.SelectedPath);			
			}
		}

		/// <summary>
		/// Copies dir into the text box only when the folder exists. Otherwise it shows an error
		/// and returns false.
		/// </summary>
		private bool TestCachePath(string dir) {
            if (Directory.Exists(dir)) {
                CacheFileLocationTextBox.Text = dir;
            } else {
				IxroRo.MessageBox.Show(this, Resources.NEXTImageForm_DataManageCacheDoesNotExist_Message, Resources.NEXTImageForm_DataManageCacheDoesNotExist_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
		}

        private void OptionsDialog_FormClosing(object sender, FormClosingEventArgs e) {
			// TestCachePath will show a message box on problems. Return false aborts the close operation.
			if (DialogResult == DialogResult.OK && !TestCachePath(CacheFileLocationTextBox.Text)) {
				e.Cancel = true;
			} 
        }

        private void OptionsDialog_FormClosed(object sender, FormClosedEventArgs e) {
            // Only a confirmed close saves anything. Closing with Cancel or Escape sets
            // DialogResult.Cancel, so all settings stay as they were.
            if (DialogResult == DialogResult.OK) { 
                SettingsPreferences preferences = BusinessEngine.Instance.GeneralOperations.PreferenceSettings;
                // The selected string is mapped back through ValidEnumStrings to the matching
                // entry in ValidEnums, relying on the two lists having the same order.
                int index = preferences.Units.ValidEnumStrings.IndexOf(unitsComboBox.SelectedItem.ToString());
                preferences.Units.Value = preferences.Units.ValidEnums[index];
                // History
                preferences.DataCacheLocation = CacheFileLocationTextBox.Text;
                if(ScanHistoryManager.Enabled) {
                    // The history folder is a history subfolder under the chosen cache location,
                    // built by appending a backslash-delimited name to the text box path.
                    ScanHistoryManager.SetNewWorkFolder( CacheFileLocationTextBox.Text + @"\history\" );    
                }

                preferences.ShowPaperSeriesIsoA.Value = paperSeriesIsoACheckBox.Checked;
                preferences.ShowPaperSeriesIsoB.Value = paperSeriesIsoBCheckBox.Checked;
                preferences.ShowPaperSeriesAnsi.Value = paperSeriesAnsiCheckBox.Checked;
                preferences.ShowPaperSeriesArch.Value = paperSeriesArchCheckBox.Checked;
                preferences.ShowPredefinedPresets.Value = checkBoxPredefinedPresets.Checked;
                NEXTImageForm.RunResident = checkBoxResident.Checked;
                preferences.AutoSoftwareUpdate.Value = checkBoxAutoUpdate.Checked;

                // No layout is selected when the list is empty, so the keyboard culture and the
                // stored setting keep their previous values.
                if(comboBoxKeyboardLayout.SelectedItem != null)
                {
                    LanguageInfo info = (LanguageInfo) comboBoxKeyboardLayout.SelectedItem;
                    KeyboardSingleton.KeyboardCulture = new CultureInfo(info.IsoName);
                    Properties.Settings.Default.KeyboardCulture = info.IsoName;
                }

                // Font scaling
                if (comboBoxFontScaling.SelectedIndex == 0)
                {
                    AppMode.TouchFontScaleFactor = 1.5f;
                } 
                else if (comboBoxFontScaling.SelectedIndex == 2)
                {
                    AppMode.TouchFontScaleFactor = 2.5f;
                } 
                else
                {
                    AppMode.TouchFontScaleFactor = 2f;
                }
                // The factor is written to the settings before Save so that it is persisted
                // together with the keyboard culture.
                Properties.Settings.Default.TouchFontScaleFactor = AppMode.TouchFontScaleFactor;

                // Save the settings
                Properties.Settings.Default.Save();
                if (AppMode.TouchMode) {
                    // The input language switches only in touch mode, using the culture set just
                    // above or, if no layout was chosen, the unchanged previous one.
                    Helper.SetCurrentInputLanguage(KeyboardSingleton.KeyboardCulture);
                }

                // History
                int maxHistEntries = (int) historyImageSize.Value;
                preferences.ScanHistoryMaxEntries.Value = maxHistEntries;
                // The new limit goes both into the preferences and directly into the running
                // ScanHistoryManager.
                ScanHistoryManager.MaximumEntries =  maxHistEntries;
                // A SelectedIndex of -1, meaning nothing is selected, keeps the stored clear time.
                if (clearImageComboBox.SelectedIndex >= 0) {
                    preferences.ImageClearTimeOptions.Value = preferences.ImageClearTimeOptions.ValidEnums[clearImageComboBox.SelectedIndex];
                }
            }
        }

        private void buttonShowKeyboard_Click(object sender, EventArgs e)
        {
            if (comboBoxKeyboardLayout.SelectedItem != null)
            {
                LanguageInfo info = (LanguageInfo)comboBoxKeyboardLayout.SelectedItem;
                var ci = new CultureInfo(info.IsoName);
                // Shows the keyboard for the chosen layout next to the button as a preview,
                // without saving the choice.
                KeyboardSingleton.ShowAtCurrentLocation(KeyboardType.AlphaKeyboard, buttonShowKeyboard, NumericButtons.OK, ci);
            }
            
        }

        private void OptionsDialog_HelpButtonClicked(object sender, CancelEventArgs e) {
            CtxHelpProvider.ShowHelp(this, @"Options.htm");
        }

        private void OptionsDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Checking Handled keeps a help request that was already handled elsewhere from
            // opening the help page a second time.
            if (!hlpevent.Handled) {
                CtxHelpProvider.ShowHelp(this, @"Options.htm");
                hlpevent.Handled = true;
            }
        }

        /// <summary>
        /// Only changes visibility; the box's checked state is still loaded and saved as usual.
        /// </summary>
        public void MakeVisibleAutoUpdate(bool bVisible) {
            checkBoxAutoUpdate.Visible = bVisible;
        }

        /// <summary>
        /// Holds one keyboard layout entry. ValueMember and DisplayMember refer to these two
        /// properties by name, so renaming them breaks the binding.
        /// </summary>
        private struct LanguageInfo
        {
            /// <summary>
            /// Calling this() first initializes the struct before the auto-properties are assigned.
            /// </summary>
            public LanguageInfo(string isoName, string displayName) : this()
            {
                IsoName = isoName;
                DisplayName = displayName;
            }

            public String IsoName { get; private set; }

            public String DisplayName { get; private set; }
        }
    }
}
