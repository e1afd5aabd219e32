/*
 * Shows an options dialog that copies the shared preference settings into its controls on Load and
 * writes them back only when it closes with OK. The constructor hides controls by edition and OS
 * flags, fills the keyboard layout list and turns the stored font scale factor into a combo index.
 * When the dialog closes with OK, FormClosing checks the cache folder first and keeps the dialog
 * open if the folder is missing. FormClosed then copies the controls into the preference settings,
 * the static keyboard and app-mode state and the application settings, and saves the application
 * settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

using IxroRo;
using IxnoRel.Primitives;

using Nextimage.Properties;

namespace Nextimage.Dialogs
{
    /// <summary>
    /// This represents the Options dialog. It handles
    /// the UI operations for the dialog box. Clients call
    /// Options like normal modal dialog.
    /// </summary>
    public class OptionsDialog : Form
    {
        #region inner classes

        /// <summary>
        /// Pairs a keyboard layout culture name with the text shown for it; instances are the items
        /// of the keyboard layout combo box.
        /// </summary>
        private struct LanguageInfo
        {
            /// <summary>
            /// The call to this() is needed so a struct constructor may assign its auto-properties
            /// in older C# versions.
            /// </summary>
            public LanguageInfo(string isoName, string displayName)
                : this()
            {
                IsoName = isoName;
                DisplayName = displayName;
            }
            public string IsoName { get; private set; }
            public string DisplayName { get; private set; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Construct the Options dialog using the
        /// language file that corresponds to the current UI culture.
        /// </summary>
        public OptionsDialog()
        {
            // Initialize the components and localized resources.
            InitializeComponent();

            // Embedded edition hides the resident option and the font scaling row; suspending
            // layout batches the relayout caused by the hides.
            if (Galretia.EmbeddedSetup.EmbeddedOptions.IsEmbeddedEdition)
            {
                this.SuspendLayout();
                checkBoxResident.Hide();
                labelSimple2.Hide();
                comboBoxFontScaling.Hide();
                this.ResumeLayout(true);
                this.PerformLayout();

            }
            
            // Hides the cache location and history size rows; the hidden text box still receives
            // the stored path in Load and is still checked on OK.
            if(Galretia.EmbeddedSetup.EmbeddedOptions.IsEmbeddedOS)
            {
                cacheFileLocationLabel.Hide();
                CacheFileLocationTextBox.Hide();
                CacheFileLocationBrowseButton.Hide();
                historyImageSizeLabel.Hide();
                historyImageSize.Hide();
                historyImageSizeUnitLabel.Hide();
            }

            // Free edition hides the history size row and the whole touch screen group.
            if(IxnoRel.Features.ProductInformation.IsFreeEdition)
            {
                historyImageSizeLabel.Hide();
                historyImageSize.Hide();
                historyImageSizeUnitLabel.Hide();
                groupBoxTouchScreen.Visible = false;
            }

            // The show-keyboard button is hidden here in every case, though the list setup still
            // sets its Enabled state.
            InitializeComboBoxKeyboardLayout(global::Nextimage.Properties.Settings.Default.KeyboardCulture);
            buttonShowKeyboard.Visible = false;

            var fontScalingFactor = AppMode.TouchFontScaleFactor;
            // Maps 1.5 to index 0, 2.5 to index 2 and any other value to index 1; FormClosed maps
            // index 1 back to 2.0, so a stored 1.8 becomes 2.0 after OK.
            if (Math.Abs(fontScalingFactor - 1.5f) < double.Epsilon) comboBoxFontScaling.SelectedIndex = 0;
            else if (Math.Abs(fontScalingFactor - 2.5f) < double.Epsilon) comboBoxFontScaling.SelectedIndex = 2;
            else comboBoxFontScaling.SelectedIndex = 1;
        }

        /// <summary>
        /// Lists installed layouts first, then the rest with a "not installed" suffix. It selects
        /// the item whose culture name matches selectCulture, ignoring case. If none matches it
        /// selects en-US when present, otherwise the first item. For example, with selectCulture
        /// "de-DE" and items [fr-FR, en-US], en-US is selected.
        /// </summary>
        private void InitializeComboBoxKeyboardLayout(string selectCulture)
        {
            var installed = new List<LanguageInfo>();
            var notInstalled = new List<LanguageInfo>();
            
            foreach (var layout in AlphaBuilder.KeyboardLayouts)
            {
                // Constructing a CultureInfo from a name the system does not know throws
                // CultureNotFoundException.
                var nativeName = new CultureInfo(layout).NativeName;
                if (AlphaBuilder.IsKeyboardLayoutInstalled(layout))
                {
                    installed.Add(new LanguageInfo(layout, nativeName));
                }
                else
                {
                    notInstalled.Add(new LanguageInfo(layout, nativeName + " - " + Properties.Resources.TouchOptionsDialog_KeyboardNotInstalled));
                }
            }
            foreach (var l in installed)
            {
                comboBoxKeyboardLayout.Items.Add(l);
            }
            foreach (var l in notInstalled)
            {
                comboBoxKeyboardLayout.Items.Add(l);   
            }
            // These resolve LanguageInfo properties by name at run time, so renaming them breaks
            // the display without a compile error.
            comboBoxKeyboardLayout.ValueMember = "IsoName";
            comboBoxKeyboardLayout.DisplayMember = "DisplayName";

            buttonShowKeyboard.Enabled = comboBoxKeyboardLayout.Items.Count > 0;

            if (comboBoxKeyboardLayout.Items.Count > 0)
            {
                var keyboard = (LanguageInfo)comboBoxKeyboardLayout.Items[0];
                // Returns as soon as an exact match is found; the en-US fallback applies only
                // after the whole list is scanned.
                foreach (LanguageInfo k in comboBoxKeyboardLayout.Items)
                {
                    if (k.IsoName.Equals(selectCulture, StringComparison.OrdinalIgnoreCase))
                    {
                        comboBoxKeyboardLayout.SelectedItem = k;
                        return;
                    }
                    if (k.IsoName.Equals("en-US", StringComparison.OrdinalIgnoreCase))
                    {
                        keyboard = k;
                    }
                }
                comboBoxKeyboardLayout.SelectedItem = keyboard;
            }
        }

        #endregion

        #region EventHandling
        /// <summary>
        /// Reads the shared preference settings. The control lists filled here are appended to, not
        /// cleared, so Load is expected to run once per dialog instance.
        /// </summary>
        private void OptionsDialog_Load(object sender, EventArgs e)
        {
            var prefsSettings = IxnoRel.StateMachine.BusinessEngine.Instance.GeneralOperations.PreferenceSettings;

            unitsComboBox.Items.AddRange(prefsSettings.Units.ValidEnumStrings.ToArray());
            // IndexOf finds the stored value by its localized string; a string that is not in the
            // list gives -1, which leaves nothing selected.
            unitsComboBox.SelectedIndex = prefsSettings.Units.ValidEnumStrings.IndexOf(prefsSettings.Units.ValueLocalized);

            CacheFileLocationTextBox.Text = prefsSettings.DataCacheLocation;

            paperSeriesIsoACheckBox.Checked = prefsSettings.ShowPaperSeriesIsoA.Value;
            paperSeriesIsoBCheckBox.Checked = prefsSettings.ShowPaperSeriesIsoB.Value;
            paperSeriesAnsiCheckBox.Checked = prefsSettings.ShowPaperSeriesAnsi.Value;
            paperSeriesArchCheckBox.Checked = prefsSettings.ShowPaperSeriesArch.Value;
            checkBoxPredefinedPresets.Checked = prefsSettings.ShowPredefinedPresets.Value; ;
            checkBoxResident.Checked = NEXTImageForm.RunResident;
            checkBoxAutoUpdate.Checked = prefsSettings.AutoSoftwareUpdate.Value;

            //Resize Dropdown list to biggest item
            int width = comboBoxKeyboardLayout.Width;
            // Widens the drop-down to the widest layout name, measured in the combo's font, but
            // never narrower than the combo itself.
            foreach (LanguageInfo kb in comboBoxKeyboardLayout.Items)
            {
                width = Math.Max(width, TextRenderer.MeasureText(kb.DisplayName, comboBoxKeyboardLayout.Font).Width);
            }
            comboBoxKeyboardLayout.DropDownWidth = width;

            historyImageSize.Value = (decimal)prefsSettings.ScanHistoryMaxEntries.Value;

            this.InitClearImageOptions(prefsSettings);

            // When administrator settings are in use, the clear-image and history size values are
            // shown but cannot be changed.
            clearImageComboBox.Enabled = !prefsSettings.AdminSettings.UseAdminSettings;
            historyImageSize.Enabled = !prefsSettings.AdminSettings.UseAdminSettings;
        }

        /// <summary>
        /// Rebuilds the clear-image list so each item's index matches its position in ValidEnums,
        /// which FormClosed relies on when it writes back. It selects the item equal to the
        /// localized current value. The loop counts ValidEnums but reads ValidEnumStrings, so both
        /// lists must be the same length.
        /// </summary>
        private void InitClearImageOptions(IxnoRel.Settings.Group.PreferencesSettings preferences)
        {
            clearImageComboBox.Items.Clear();
            for (int i = 0; i < preferences.ImageClearTimeOptions.ValidEnums.Count; ++i)
            {
                string name = preferences.ImageClearTimeOptions.ValidEnumStrings[i];
                clearImageComboBox.Items.Add(name);
                if (name == preferences.ImageClearTimeOptions.ValueLocalized)
                    clearImageComboBox.SelectedIndex = i;
            }
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close so that FormClosing sees OK and runs the cache
            // folder check.
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonBrowseCacheFileLocation_Click(object sender, EventArgs e)
        {
            // Starts the folder browser at the path currently in the text box.
            folderBrowserDialog1.SelectedPath = CacheFileLocationTextBox.Text;

            var result = folderBrowserDialog1.ShowDialog();
            if (result == DialogResult.OK)
            {
                TestCachePath(folderBrowserDialog1.SelectedPath);
            } 
        }

        /// <summary>
        /// Returns true and copies dir into the text box when the folder exists. Otherwise it shows
        /// an error box and returns false, leaving the text box unchanged.
        /// </summary>
        private bool TestCachePath(string dir)
        {
            if (System.IO.Directory.Exists(dir))
            {
                CacheFileLocationTextBox.Text = dir;
            }
            else
            {
                IxroRo.MessageBox.Show(this, Properties.Resources.NEXTImageForm_DataManageCacheDoesNotExist_Message,
                   Properties.Resources.NEXTImageForm_DataManageCacheDoesNotExist_Caption,
                   MessageBoxButtons.OK,
                   MessageBoxIcon.Hand);
                return false;
            }

            return true;
        }

        private void OptionsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs only when OK closes the dialog. If the folder does not exist, the dialog stays
            // open until a valid path is entered.
            if (this.DialogResult == DialogResult.OK && !TestCachePath(CacheFileLocationTextBox.Text))
            {
                e.Cancel = true;
            } 
        }

        /// <summary>
        /// The Cancel button, Escape and the window close box all leave DialogResult other than OK,
        /// so nothing is written back.
        /// </summary>
        private void OptionsDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this.DialogResult != DialogResult.OK)
                return;

            var prefsSettings = IxnoRel.StateMachine.BusinessEngine.Instance.GeneralOperations.PreferenceSettings;

            // Turns the selected display string back into its enum value by its position in
            // ValidEnumStrings.
            int unitIndex = prefsSettings.Units.ValidEnumStrings.IndexOf(unitsComboBox.SelectedItem.ToString());
            prefsSettings.Units.Value = prefsSettings.Units.ValidEnums[unitIndex];

            prefsSettings.DataCacheLocation = CacheFileLocationTextBox.Text;
            // Moves the scan history work folder to a "history" subfolder of the new cache
            // location, for example from "D:\Cache" to "D:\Cache\history".
            if (IxnoRel.StateMachine.ScanHistoryManagement.ScanHistoryManager.Enabled)
            {
                IxnoRel.StateMachine.ScanHistoryManagement.ScanHistoryManager.SetNewWorkFolder(System.IO.Path.Combine(prefsSettings.DataCacheLocation, "history"));
            }

            prefsSettings.ShowPaperSeriesIsoA.Value = paperSeriesIsoACheckBox.Checked;
            prefsSettings.ShowPaperSeriesIsoB.Value = paperSeriesIsoBCheckBox.Checked;
            prefsSettings.ShowPaperSeriesAnsi.Value = paperSeriesAnsiCheckBox.Checked;
            prefsSettings.ShowPaperSeriesArch.Value = paperSeriesArchCheckBox.Checked;
            prefsSettings.ShowPredefinedPresets.Value = checkBoxPredefinedPresets.Checked;
            NEXTImageForm.RunResident = checkBoxResident.Checked;
            prefsSettings.AutoSoftwareUpdate.Value = checkBoxAutoUpdate.Checked;
            // Applies the layout to the keyboard at run time and stores its culture name in the
            // application settings for the next start.
            if (comboBoxKeyboardLayout.SelectedItem != null)
            {

                var layout = (LanguageInfo)comboBoxKeyboardLayout.SelectedItem;
                KeyboardSingleton.KeyboardCulture = new CultureInfo(layout.IsoName);
                Nextimage.Properties.Settings.Default.KeyboardCulture = layout.IsoName;
            }

            // Inverse of the mapping in the constructor: index 0 gives 1.5, index 2 gives 2.5 and
            // any other index gives 2.0.
            switch (comboBoxFontScaling.SelectedIndex)
            {
                case 0:
                    AppMode.TouchFontScaleFactor = 1.5f;
                    break;
                case 2:
                    AppMode.TouchFontScaleFactor = 2.5f;
                    break;
                default:
                    AppMode.TouchFontScaleFactor = 2f;
                    break;
            }
            Nextimage.Properties.Settings.Default.TouchFontScaleFactor = AppMode.TouchFontScaleFactor;
            // Saves only the application settings object, holding the keyboard culture and font
            // scale; the preference settings changed above are not saved here.
            Nextimage.Properties.Settings.Default.Save();
            // In touch mode, switches the current input language to the chosen keyboard culture at
            // once.
            if (AppMode.TouchMode) Helper.SetCurrentInputLanguage(KeyboardSingleton.KeyboardCulture);
            int imageSize = (int)this.historyImageSize.Value;
            prefsSettings.ScanHistoryMaxEntries.Value = imageSize;
            // Updates both the stored limit and the running history manager's limit.
            IxnoRel.StateMachine.ScanHistoryManagement.ScanHistoryManager.MaximumEntries = imageSize;

            // If nothing is selected, SelectedIndex is -1 and the stored value is kept.
            if (this.clearImageComboBox.SelectedIndex >= 0)
                prefsSettings.ImageClearTimeOptions.Value = prefsSettings.ImageClearTimeOptions.ValidEnums[this.clearImageComboBox.SelectedIndex];
        }

        /// <summary>
        /// Shows an alphabetic on-screen keyboard at the button, using the selected layout's
        /// culture.
        /// </summary>
        private void buttonShowKeyboard_Click(object sender, EventArgs e)
        {
            if (comboBoxKeyboardLayout.SelectedItem != null)
            {
                var layout = (LanguageInfo)comboBoxKeyboardLayout.SelectedItem;
                var culture = new CultureInfo(layout.IsoName);
                KeyboardSingleton.ShowAtCurrentLocation(KeyboardType.Alpha, buttonShowKeyboard, NumericButtons.None, culture);
            }
        }

        private void OptionsDialog_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            GalretiaHelpProvider.ShowHelp(this, "Options.htm", "");
        }

        /// <summary>
        /// Checks Handled so one help request does not open the help page twice.
        /// </summary>
        private void OptionsDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (!hlpevent.Handled)
            {
                GalretiaHelpProvider.ShowHelp(this, "Options.htm", "");
                hlpevent.Handled = true;
            }
        }
        #endregion

        #region Method override

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsDialog));
            this.unitLabel = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxPredefinedPresets = new IxroRo.CheckBoxSimple();
            this.labelKeyboardLayout = new System.Windows.Forms.Label();
            this.comboBoxKeyboardLayout = new System.Windows.Forms.ComboBox();
            this.buttonShowKeyboard = new IxroRo.ButtonSimple();
            this.paperSeriesLabel = new IxroRo.LabelSimple();
            this.labelSimple2 = new IxroRo.LabelSimple();
            this.comboBoxFontScaling = new System.Windows.Forms.ComboBox();
            this.groupBoxTouchScreen = new IxroRo.GalretiaGroupBox();
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.groupBoxGeneral = new IxroRo.GalretiaGroupBox();
            this.CacheFileLocationBrowseButton = new System.Windows.Forms.Button();
            this.tableLayoutPanelSimple2 = new IxroRo.TableLayoutPanelSimple();
            this.checkBoxResident = new IxroRo.CheckBoxSimple();
            this.unitsComboBox = new System.Windows.Forms.ComboBox();
            this.paperSeriesIsoBCheckBox = new IxroRo.CheckBoxSimple();
            this.paperSeriesAnsiCheckBox = new IxroRo.CheckBoxSimple();
            this.paperSeriesArchCheckBox = new IxroRo.CheckBoxSimple();
            this.paperSeriesIsoACheckBox = new IxroRo.CheckBoxSimple();
            this.checkBoxAutoUpdate = new IxroRo.CheckBoxSimple();
            this.CacheFileLocationTextBox = new IxroRo.TextBoxSimple();
            this.cacheFileLocationLabel = new System.Windows.Forms.Label();
            this.historyImageSize = new IxroRo.NumericUpDown();
            this.historyImageSizeUnitLabel = new System.Windows.Forms.Label();
            this.historyImageSizeLabel = new System.Windows.Forms.Label();
            this.clearImageComboBox = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.groupBoxTouchScreen.SuspendLayout();
            this.tableLayoutPanelSimple1.SuspendLayout();
            this.groupBoxGeneral.SuspendLayout();
            this.tableLayoutPanelSimple2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.historyImageSize)).BeginInit();
            this.SuspendLayout();
            // 
            // folderBrowserDialog1
            // 
            resources.ApplyResources(this.folderBrowserDialog1, "folderBrowserDialog1");
            this.folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.MyComputer;
            // 
            // OKButton
            // 
            resources.ApplyResources(this.OKButton, "OKButton");
            this.OKButton.BackColor = System.Drawing.Color.DimGray;
            this.OKButton.FlatAppearance.BorderSize = 0;
            this.OKButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.OKButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.OKButton.Name = "OKButton";
            this.OKButton.UseVisualStyleBackColor = false;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.BackColor = System.Drawing.Color.DimGray;
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.FlatAppearance.BorderSize = 0;
            this.CancelBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.CancelBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = false;
            // 
            // tableLayoutPanelSimple2
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple2, "tableLayoutPanelSimple2");
            this.tableLayoutPanelSimple2.Controls.Add(this.groupBoxGeneral, 0, 0);
            this.tableLayoutPanelSimple2.Controls.Add(this.flowLayoutPanel1, 0, 3);
            this.tableLayoutPanelSimple2.Controls.Add(this.groupBoxTouchScreen, 0, 1);
            this.tableLayoutPanelSimple2.Name = "tableLayoutPanelSimple2";
            // 
            // groupBoxGeneral
            // 
            resources.ApplyResources(this.groupBoxGeneral, "groupBoxGeneral");
            this.groupBoxGeneral.BorderColor = System.Drawing.Color.White;
            this.groupBoxGeneral.Controls.Add(this.tableLayoutPanel4);
            this.groupBoxGeneral.Name = "groupBoxGeneral";
            this.groupBoxGeneral.TabStop = false;
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.clearImageComboBox, 3, 8);
            this.tableLayoutPanel4.Controls.Add(this.checkBoxResident, 0, 4);
            this.tableLayoutPanel4.Controls.Add(this.unitLabel, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.checkBoxPredefinedPresets, 0, 3);
            this.tableLayoutPanel4.Controls.Add(this.paperSeriesLabel, 0, 2);
            this.tableLayoutPanel4.Controls.Add(this.paperSeriesIsoACheckBox, 2, 2);
            this.tableLayoutPanel4.Controls.Add(this.checkBoxAutoUpdate, 0, 5);
            this.tableLayoutPanel4.Controls.Add(this.unitsComboBox, 3, 1);
            this.tableLayoutPanel4.Controls.Add(this.paperSeriesArchCheckBox, 8, 2);
            this.tableLayoutPanel4.Controls.Add(this.paperSeriesAnsiCheckBox, 6, 2);
            this.tableLayoutPanel4.Controls.Add(this.paperSeriesIsoBCheckBox, 4, 2);
            this.tableLayoutPanel4.Controls.Add(this.CacheFileLocationTextBox, 3, 9);
            this.tableLayoutPanel4.Controls.Add(this.cacheFileLocationLabel, 0, 9);
            this.tableLayoutPanel4.Controls.Add(this.historyImageSizeLabel, 0, 7);
            this.tableLayoutPanel4.Controls.Add(this.historyImageSize, 3, 7);
            this.tableLayoutPanel4.Controls.Add(this.historyImageSizeUnitLabel, 5, 7);
            this.tableLayoutPanel4.Controls.Add(this.CacheFileLocationBrowseButton, 9, 9);
            this.tableLayoutPanel4.Controls.Add(this.label4, 0, 8);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.TabStop = true;

            // 
            // clearImageComboBox
            // 
            resources.ApplyResources(this.clearImageComboBox, "clearImageComboBox");
            this.clearImageComboBox.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.tableLayoutPanel4.SetColumnSpan(this.clearImageComboBox, 3);
            this.clearImageComboBox.ForeColor = System.Drawing.Color.White;
            this.clearImageComboBox.Name = "clearImageComboBox";
            // 
            // checkBoxResident
            // 
            resources.ApplyResources(this.checkBoxResident, "checkBoxResident");
            this.checkBoxResident.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel4.SetColumnSpan(this.checkBoxResident, 10);
            this.checkBoxResident.Name = "checkBoxResident";
            this.checkBoxResident.UseVisualStyleBackColor = true;
            // 
            // unitLabel
            // 
            this.tableLayoutPanel4.SetColumnSpan(this.unitLabel, 3);
            resources.ApplyResources(this.unitLabel, "unitLabel");
            this.unitLabel.Name = "unitLabel";
            // 
            // checkBoxPredefinedPresets
            // 
            resources.ApplyResources(this.checkBoxPredefinedPresets, "checkBoxPredefinedPresets");
            this.checkBoxPredefinedPresets.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel4.SetColumnSpan(this.checkBoxPredefinedPresets, 10);
            this.checkBoxPredefinedPresets.Name = "checkBoxPredefinedPresets";
            this.checkBoxPredefinedPresets.UseVisualStyleBackColor = true;
            // 
            // paperSeriesLabel
            // 
            resources.ApplyResources(this.paperSeriesLabel, "paperSeriesLabel");
            this.tableLayoutPanel4.SetColumnSpan(this.paperSeriesLabel, 2);

            this.paperSeriesLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            this.paperSeriesLabel.Name = "paperSeriesLabel";
            // 
            // paperSeriesIsoACheckBox
            // 
            this.paperSeriesIsoACheckBox.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel4.SetColumnSpan(this.paperSeriesIsoACheckBox, 2);
            resources.ApplyResources(this.paperSeriesIsoACheckBox, "paperSeriesIsoACheckBox");
            this.paperSeriesIsoACheckBox.Name = "paperSeriesIsoACheckBox";
            this.paperSeriesIsoACheckBox.UseVisualStyleBackColor = true;
            // 
            // checkBoxAutoUpdate
            // 
            resources.ApplyResources(this.checkBoxAutoUpdate, "checkBoxAutoUpdate");
            this.checkBoxAutoUpdate.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel4.SetColumnSpan(this.checkBoxAutoUpdate, 10);
            this.checkBoxAutoUpdate.Name = "checkBoxAutoUpdate";
            this.checkBoxAutoUpdate.UseVisualStyleBackColor = true;
            // 
            // unitsComboBox
            // 
            resources.ApplyResources(this.unitsComboBox, "unitsComboBox");
            this.unitsComboBox.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.tableLayoutPanel4.SetColumnSpan(this.unitsComboBox, 2);
            this.unitsComboBox.ForeColor = System.Drawing.Color.White;
            this.unitsComboBox.Name = "unitsComboBox";
            // 
            // paperSeriesArchCheckBox
            // 
            this.paperSeriesArchCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel4.SetColumnSpan(this.paperSeriesArchCheckBox, 2);
            resources.ApplyResources(this.paperSeriesArchCheckBox, "paperSeriesArchCheckBox");
            this.paperSeriesArchCheckBox.Name = "paperSeriesArchCheckBox";
            this.paperSeriesArchCheckBox.UseVisualStyleBackColor = true;
            // 
            // paperSeriesAnsiCheckBox
            // 
            this.paperSeriesAnsiCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel4.SetColumnSpan(this.paperSeriesAnsiCheckBox, 2);
            resources.ApplyResources(this.paperSeriesAnsiCheckBox, "paperSeriesAnsiCheckBox");
            this.paperSeriesAnsiCheckBox.Name = "paperSeriesAnsiCheckBox";
            this.paperSeriesAnsiCheckBox.UseVisualStyleBackColor = false;
            // 
            // paperSeriesIsoBCheckBox
            // 
            this.paperSeriesIsoBCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel4.SetColumnSpan(this.paperSeriesIsoBCheckBox, 2);
            resources.ApplyResources(this.paperSeriesIsoBCheckBox, "paperSeriesIsoBCheckBox");
            this.paperSeriesIsoBCheckBox.Name = "paperSeriesIsoBCheckBox";
            this.paperSeriesIsoBCheckBox.UseVisualStyleBackColor = true;
            // 
            // CacheFileLocationTextBox
            // 

            resources.ApplyResources(this.CacheFileLocationTextBox, "CacheFileLocationTextBox");
            this.CacheFileLocationTextBox.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.CacheFileLocationTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanel4.SetColumnSpan(this.CacheFileLocationTextBox, 6);
            this.CacheFileLocationTextBox.ForeColor = System.Drawing.Color.White;
            this.CacheFileLocationTextBox.Name = "CacheFileLocationTextBox";
            // 
            // cacheFileLocationLabel
            // 
            resources.ApplyResources(this.cacheFileLocationLabel, "cacheFileLocationLabel");
            this.tableLayoutPanel4.SetColumnSpan(this.cacheFileLocationLabel, 3);
            this.cacheFileLocationLabel.Name = "cacheFileLocationLabel";
            // 
            // historyImageSize
            // 
            resources.ApplyResources(this.historyImageSize, "historyImageSize");
            this.historyImageSize.AutoValidation = true;
            this.historyImageSize.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.historyImageSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanel4.SetColumnSpan(this.historyImageSize, 2);
            this.historyImageSize.ForeColor = System.Drawing.Color.White;
            this.historyImageSize.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.historyImageSize.Name = "historyImageSize";
            this.historyImageSize.ValidationDelay = 1500;
            this.historyImageSize.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // historyImageSizeUnitLabel
            // 
            resources.ApplyResources(this.historyImageSizeUnitLabel, "historyImageSizeUnitLabel");
            this.tableLayoutPanel4.SetColumnSpan(this.historyImageSizeUnitLabel, 2);
            this.historyImageSizeUnitLabel.Name = "historyImageSizeUnitLabel";
            // 
            // historyImageSizeLabel
            // 
            this.tableLayoutPanel4.SetColumnSpan(this.historyImageSizeLabel, 3);
            resources.ApplyResources(this.historyImageSizeLabel, "historyImageSizeLabel");
            this.historyImageSizeLabel.Name = "historyImageSizeLabel";

            // 
            // CacheFileLocationBrowseButton
            // 
            resources.ApplyResources(this.CacheFileLocationBrowseButton, "CacheFileLocationBrowseButton");
            this.CacheFileLocationBrowseButton.BackColor = System.Drawing.Color.DimGray;
            this.CacheFileLocationBrowseButton.FlatAppearance.BorderSize = 0;
            this.CacheFileLocationBrowseButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.CacheFileLocationBrowseButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.CacheFileLocationBrowseButton.Name = "CacheFileLocationBrowseButton";
            this.CacheFileLocationBrowseButton.UseVisualStyleBackColor = false;
            this.CacheFileLocationBrowseButton.Click += new System.EventHandler(this.buttonBrowseCacheFileLocation_Click);

            this.tableLayoutPanel4.SetColumnSpan(this.label4, 3);
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";

            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.CancelBtn);
            this.flowLayoutPanel1.Controls.Add(this.OKButton);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.TabStop = true;
            // 
            // groupBoxTouchScreen
            // 
            resources.ApplyResources(this.groupBoxTouchScreen, "groupBoxTouchScreen");
            this.groupBoxTouchScreen.BorderColor = System.Drawing.Color.White;
            this.groupBoxTouchScreen.Controls.Add(this.tableLayoutPanelSimple1);
            this.groupBoxTouchScreen.Name = "groupBoxTouchScreen";
            this.groupBoxTouchScreen.TabStop = false;
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.Controls.Add(this.labelKeyboardLayout, 0, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple2, 0, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.comboBoxFontScaling, 1, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.buttonShowKeyboard, 2, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.comboBoxKeyboardLayout, 1, 0);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // labelKeyboardLayout
            // 
            this.tableLayoutPanelSimple1.SetColumnSpan(this.labelKeyboardLayout, 3);
            resources.ApplyResources(this.labelKeyboardLayout, "labelKeyboardLayout");
            this.labelKeyboardLayout.Name = "labelKeyboardLayout";
            // 
            // labelSimple2
            // 
            this.tableLayoutPanelSimple1.SetColumnSpan(this.labelSimple2, 3);
            resources.ApplyResources(this.labelSimple2, "labelSimple2");
            this.labelSimple2.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            this.labelSimple2.Name = "labelSimple2";
            // 
            // comboBoxFontScaling
            // 
            resources.ApplyResources(this.comboBoxFontScaling, "comboBoxFontScaling");
            this.comboBoxFontScaling.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.tableLayoutPanelSimple1.SetColumnSpan(this.comboBoxFontScaling, 6);
            this.comboBoxFontScaling.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFontScaling.ForeColor = System.Drawing.Color.White;
            this.comboBoxFontScaling.FormattingEnabled = true;
            this.comboBoxFontScaling.Items.AddRange(new object[] {
            resources.GetString("comboBoxFontScaling.Items"),
            resources.GetString("comboBoxFontScaling.Items1"),
            resources.GetString("comboBoxFontScaling.Items2")});
            this.comboBoxFontScaling.Name = "comboBoxFontScaling";
            // 
            // buttonShowKeyboard
            // 
            resources.ApplyResources(this.buttonShowKeyboard, "buttonShowKeyboard");
            this.buttonShowKeyboard.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.buttonShowKeyboard.FlatAppearance.BorderSize = 0;
            this.buttonShowKeyboard.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonShowKeyboard.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonShowKeyboard.Header = false;
            this.buttonShowKeyboard.IgnoreSwipe = true;
            this.buttonShowKeyboard.Name = "buttonShowKeyboard";
            this.buttonShowKeyboard.UseVisualStyleBackColor = false;
            this.buttonShowKeyboard.Click += new System.EventHandler(this.buttonShowKeyboard_Click);
            // 
            // comboBoxKeyboardLayout
            // 
            resources.ApplyResources(this.comboBoxKeyboardLayout, "comboBoxKeyboardLayout");
            this.comboBoxKeyboardLayout.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.tableLayoutPanelSimple1.SetColumnSpan(this.comboBoxKeyboardLayout, 6);
            this.comboBoxKeyboardLayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxKeyboardLayout.DropDownWidth = 300;
            this.comboBoxKeyboardLayout.ForeColor = System.Drawing.Color.White;
            this.comboBoxKeyboardLayout.FormattingEnabled = true;
            this.comboBoxKeyboardLayout.Name = "comboBoxKeyboardLayout";
            // 
            // OptionsDialog
            // 
            this.AcceptButton = this.OKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.CancelButton = this.CancelBtn;
            this.Controls.Add(this.tableLayoutPanelSimple2);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OptionsDialog_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OptionsDialog_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OptionsDialog_FormClosed);
            this.Load += new System.EventHandler(this.OptionsDialog_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OptionsDialog_HelpRequested);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.groupBoxTouchScreen.ResumeLayout(false);
            this.groupBoxTouchScreen.PerformLayout();
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            this.groupBoxGeneral.ResumeLayout(false);
            this.groupBoxGeneral.PerformLayout();
            this.tableLayoutPanelSimple2.ResumeLayout(false);
            this.tableLayoutPanelSimple2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.historyImageSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.ComponentModel.IContainer components;
        private Label unitLabel;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private CheckBoxSimple checkBoxPredefinedPresets;
        private System.Windows.Forms.Label labelKeyboardLayout;
        private System.Windows.Forms.ComboBox comboBoxKeyboardLayout;
        private ButtonSimple buttonShowKeyboard;
        private LabelSimple paperSeriesLabel;
        private LabelSimple labelSimple2;
        /// <summary>
        /// Its three designer items match the scale factors 1.5, 2.0 and 2.5 by index.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxFontScaling;
        private GalretiaGroupBox groupBoxTouchScreen;
        private TableLayoutPanelSimple tableLayoutPanelSimple1;
        private GalretiaGroupBox groupBoxGeneral;
        private System.Windows.Forms.Button CacheFileLocationBrowseButton;
        private TableLayoutPanelSimple tableLayoutPanelSimple2;
        private CheckBoxSimple checkBoxResident;
        private System.Windows.Forms.ComboBox unitsComboBox;
        private CheckBoxSimple paperSeriesIsoBCheckBox;
        private CheckBoxSimple paperSeriesAnsiCheckBox;
        private CheckBoxSimple paperSeriesArchCheckBox;
        private CheckBoxSimple paperSeriesIsoACheckBox;
        private CheckBoxSimple checkBoxAutoUpdate;
        private TextBoxSimple CacheFileLocationTextBox;
        private System.Windows.Forms.Label cacheFileLocationLabel;
        /// <summary>
        /// The designer caps this at 1000; its value becomes the scan history entry limit on OK.
        /// </summary>
        private IxroRo.NumericUpDown historyImageSize;
        private System.Windows.Forms.Label historyImageSizeUnitLabel;
        /// <summary>
        /// Item order must stay the same as ImageClearTimeOptions.ValidEnums because the selected
        /// index is used to look up the enum value.
        /// </summary>
        private System.Windows.Forms.ComboBox clearImageComboBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label historyImageSizeLabel;
    }
}
