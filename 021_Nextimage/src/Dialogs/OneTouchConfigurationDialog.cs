/*
 * Lets the user pick a scan-or-copy mode and a preset for each of three one-touch scanner buttons.
 * On load it reads the scanner's keyboard layout and builds a setup that links each on-screen row
 * to an icon and to one of the AppKey1–3 mode and preset settings. It then fills each row's two
 * combo boxes from those settings. When the dialog closes with OK, the choices are written back
 * through the same setting objects and Settings.Default is saved. After Cancel, or when the layout
 * is not recognized, nothing is written.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using IxroRo;
using ComboBox = System.Windows.Forms.ComboBox;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Preset;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;
using Nextimage.Properties;

namespace Nextimage.Dialogs
{
    public class OneTouchConfigurationDialog : Form
    {
        /// <summary>
        /// Shared by load and save, so both use the same row-to-setting mapping. It stays null
        /// until Load runs, and stays null for a keyboard layout that the switch does not handle.
        /// </summary>
        private OneTouchModelSetup m_setup;

        private IContainer components;
        private FolderBrowserDialog folderBrowserDialog1;
        private Button CancelBtn;
        private Button OKButton;
        private LabelSimple labelSimple4;
        private TableLayoutPanel tableLayoutPanel4;
        private LabelSimple labelSimple3;
        private LabelSimple labelSimple2;
        private PictureBoxSimple pictureBoxAppKey3;
        private PictureBoxSimple pictureBoxAppKey2;
        private ComboBox presetForButton1;
        private ComboBox presetForButton2;
        private ComboBox presetForButton3;
        private ComboBox comboBoxScanCopyButton2;
        private ComboBox comboBoxScanCopyButton1;
        private ComboBox comboBoxScanCopyButton3;
        private PictureBoxSimple pictureBoxAppKey1;
        private LabelSimple labelSimple1;
        private FlowLayoutPanel flowLayoutPanel1;
        
        public OneTouchConfigurationDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters here: ConfigureFromModelSetup reads m_setup, so the setup must be built
        /// first.
        /// </summary>
        private void OneTouchConfigurationDialog_Load(object sender, EventArgs e)
        {
            LoadOneTouchModelSetup();
            ConfigureFromModelSetup();
        }

        private void ConfigureFromModelSetup()
        {
            // With no setup, the combo boxes stay empty and the picture boxes keep the designer's
            // default images.
            if (m_setup == null)
            {
                return;
            }

            // Each helper appends to the combo's items, so this must run only once per dialog
            // instance; a second call would list every entry twice.
            SetupScanCopy(comboBoxScanCopyButton1, m_setup.FirstKey.Mode.Value);
            SetupScanCopy(comboBoxScanCopyButton2, m_setup.SecondKey.Mode.Value);
            SetupScanCopy(comboBoxScanCopyButton3, m_setup.ThirdKey.Mode.Value);

            SetupPreset(presetForButton1, m_setup.FirstKey.PresetName.Value);
            SetupPreset(presetForButton2, m_setup.SecondKey.PresetName.Value);
            SetupPreset(presetForButton3, m_setup.ThirdKey.PresetName.Value);

            pictureBoxAppKey1.Image = m_setup.FirstKey.Icon;
            pictureBoxAppKey2.Image = m_setup.SecondKey.Icon;
            pictureBoxAppKey3.Image = m_setup.ThirdKey.Icon;
        }

        /// <summary>
        /// Rows do not follow setting numbers. For the TW layout, row one shows AppKey2, row two
        /// AppKey1 and row three AppKey3. The other layouts use AppKey3, AppKey1, AppKey2. Each
        /// row's mode and preset always come from the same AppKey.
        /// </summary>
        private void LoadOneTouchModelSetup()
        {
            var keyboardLayout = BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.KeyboardLayout;
            var settings = BusinessEngine.Instance.ScanOperations.OneTouchSettings;

            // A layout not listed here leaves m_setup null, which disables both filling and
            // saving.
            switch (keyboardLayout)
            {
                case OneTouchKeyboardLayoutType.TWButtons_DottedScanCopyEmail:
                    m_setup = new OneTouchModelSetup
                    {
                        FirstKey = new OneTouchAppKeyMappings { Icon = Nextimage.Properties.Resources.TW_OneTouchButtonScan, Mode = settings.AppKey2Mode, PresetName = settings.AppKey2PresetName },
                        SecondKey = new OneTouchAppKeyMappings { Icon = Nextimage.Properties.Resources.TW_OneTouchButtonCopy, Mode = settings.AppKey1Mode, PresetName = settings.AppKey1PresetName },
                        ThirdKey = new OneTouchAppKeyMappings { Icon = Nextimage.Properties.Resources.TW_OneTouchButtonEmail, Mode = settings.AppKey3Mode, PresetName = settings.AppKey3PresetName }
                    };
                    break;
                case OneTouchKeyboardLayoutType.SDButtons_1And2And3:
                    m_setup = new OneTouchModelSetup
                    {
                        FirstKey = new OneTouchAppKeyMappings { Icon = Nextimage.Properties.Resources.SD_OneTouchButton1, Mode = settings.AppKey3Mode, PresetName = settings.AppKey3PresetName },
                        SecondKey = new OneTouchAppKeyMappings { Icon = Nextimage.Properties.Resources.SD_OneTouchButton2, Mode = settings.AppKey1Mode, PresetName = settings.AppKey1PresetName },
                        ThirdKey = new OneTouchAppKeyMappings { Icon = Nextimage.Properties.Resources.SD_OneTouchButton3, Mode = settings.AppKey2Mode, PresetName = settings.AppKey2PresetName }
                    };
                    break;
                case OneTouchKeyboardLayoutType.HDButtons_ScanCopyEmail:
                    m_setup = new OneTouchModelSetup
                    {
                        FirstKey = new OneTouchAppKeyMappings { Icon = Nextimage.Properties.Resources.HD_OneTouchButtonEmail, Mode = settings.AppKey3Mode, PresetName = settings.AppKey3PresetName },
                        SecondKey = new OneTouchAppKeyMappings { Icon = Nextimage.Properties.Resources.HD_OneTouchButtonCopy, Mode = settings.AppKey1Mode, PresetName = settings.AppKey1PresetName },
                        ThirdKey = new OneTouchAppKeyMappings { Icon = Nextimage.Properties.Resources.HD_OneTouchButtonScan, Mode = settings.AppKey2Mode, PresetName = settings.AppKey2PresetName }
                    };
                    break;
            }
        }

        private void SetupScanCopy(ComboBox comboBox, OneTouchModeType value)
        {
            // Adds Scan then Copy, so Scan is always at index 0 and Copy at index 1.
            comboBox.SuspendLayout();
            AddScanCopyItem(comboBox, new ModeItem(OneTouchModeType.Scan, Resources.OneTouchConfigurationDialog_Scan), value);
            AddScanCopyItem(comboBox, new ModeItem(OneTouchModeType.Copy, Resources.OneTouchConfigurationDialog_Copy), value);
            comboBox.ResumeLayout();
        }

        private void AddScanCopyItem(ComboBox comboBox, ModeItem item, OneTouchModeType selected)
        {
            var index = comboBox.Items.Add(item);
            // If the stored mode is neither Scan nor Copy, nothing is selected and SelectedIndex
            // stays -1. SaveMode then leaves that setting unchanged.
            if (item.Mode == selected)
            {
                comboBox.SelectedIndex = index;
            }
        }
        private void SetupPreset(ComboBox comboBox, string presetName)
        {
            comboBox.SuspendLayout();
            // The "none" entry must stay at index 0, because SavePreset treats index 0 as "no
            // preset".
            comboBox.Items.Add(Resources.OneTouchConfigurationDialog_Preset_None);
            comboBox.Items.AddRange(BusinessEngine.Instance.ScanOperations.Presets.PresetsAll.ToArray());

            // The selection matches only an item equal to presetName. If the name is not in the
            // list, for example a preset that no longer exists, SelectedIndex stays -1 and the
            // code below falls back to the "none" entry.
            comboBox.SelectedItem = presetName;
            if (comboBox.SelectedIndex == -1)
            {
                comboBox.SelectedIndex = 0;
            }

            comboBox.ResumeLayout();
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Only an OK result makes the FormClosed handler write the settings.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void OneTouchConfigurationDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Each save helper writes to the same setting objects that Load read, so the values go
            // back to the AppKey each row was built from.
            if (DialogResult == DialogResult.OK && m_setup != null)
            {
                SavePreset(presetForButton1, m_setup.FirstKey.PresetName);
                SavePreset(presetForButton2, m_setup.SecondKey.PresetName);
                SavePreset(presetForButton3, m_setup.ThirdKey.PresetName);

                SaveMode(comboBoxScanCopyButton1, m_setup.FirstKey.Mode);
                SaveMode(comboBoxScanCopyButton2, m_setup.SecondKey.Mode);
                SaveMode(comboBoxScanCopyButton3, m_setup.ThirdKey.Mode);

                // Writes the settings only after all six values have been set, so all rows are
                // saved in one call.
                Settings.Default.Save();
            }
        }

        private void SaveMode(ComboBox comboBox, EnumSetting<OneTouchModeType> mode)
        {
            // When nothing is selected the cast gives null and the existing mode is kept.
            var item = comboBox.SelectedItem as ModeItem;
            if (item != null)
            {
                mode.Value = item.Mode;
            }
        }

        private void SavePreset(ComboBox comboBox, SimpleSetting<string> param)
        {
            // Both the "none" entry and no selection store an empty string. Any other choice
            // stores the item's ToString text, which for a preset list item is its displayed name.
            if (comboBox.SelectedIndex == 0 || comboBox.SelectedItem == null)
            {
                param.Value = string.Empty;
                return;
            }

            param.Value = comboBox.SelectedItem.ToString();            
        }


        private async void OneTouchConfigurationDialog_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            await WebsiteHelper.OpenHelp(this);
        }

        private async void OneTouchConfigurationDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Skips an event that another handler already handled, so help opens once and is then
            // marked handled.
            if (!hlpevent.Handled)
            {
                await WebsiteHelper.OpenHelp(this);
                hlpevent.Handled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The table is laid out with the title in row 0 across three columns and the column
        /// headers in row 1. Rows 2 to 4 hold one button each: icon in column 0, mode in column 1,
        /// preset in column 2. The icons set here are only defaults, and ConfigureFromModelSetup
        /// replaces them for the detected layout.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(OneTouchConfigurationDialog));
            folderBrowserDialog1 = new FolderBrowserDialog();
            CancelBtn = new Button();
            OKButton = new Button();
            tableLayoutPanel4 = new TableLayoutPanel();
            labelSimple4 = new LabelSimple();
            pictureBoxAppKey3 = new PictureBoxSimple();
            pictureBoxAppKey2 = new PictureBoxSimple();
            presetForButton1 = new ComboBox();
            presetForButton2 = new ComboBox();
            presetForButton3 = new ComboBox();
            comboBoxScanCopyButton2 = new ComboBox();
            comboBoxScanCopyButton1 = new ComboBox();
            comboBoxScanCopyButton3 = new ComboBox();
            pictureBoxAppKey1 = new PictureBoxSimple();
            labelSimple3 = new LabelSimple();
            labelSimple2 = new LabelSimple();
            labelSimple1 = new LabelSimple();
            flowLayoutPanel1 = new FlowLayoutPanel();
            tableLayoutPanel4.SuspendLayout();
            ((ISupportInitialize)pictureBoxAppKey3).BeginInit();
            ((ISupportInitialize)pictureBoxAppKey2).BeginInit();
            ((ISupportInitialize)pictureBoxAppKey1).BeginInit();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // folderBrowserDialog1
            // 
            resources.ApplyResources(folderBrowserDialog1, "folderBrowserDialog1");
            folderBrowserDialog1.RootFolder = Environment.SpecialFolder.MyComputer;
            // 
            // CancelBtn
            // 
            resources.ApplyResources(CancelBtn, "CancelBtn");
            CancelBtn.BackColor = Color.DimGray;
            CancelBtn.DialogResult = DialogResult.Cancel;
            CancelBtn.FlatAppearance.BorderSize = 0;
            CancelBtn.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            CancelBtn.FlatAppearance.MouseOverBackColor = Color.DimGray;
            CancelBtn.Name = "CancelBtn";
            CancelBtn.UseVisualStyleBackColor = false;
            CancelBtn.Click += CancelBtn_Click;
            // 
            // OKButton
            // 
            resources.ApplyResources(OKButton, "OKButton");
            OKButton.BackColor = Color.DimGray;
            OKButton.DialogResult = DialogResult.Cancel;
            OKButton.FlatAppearance.BorderSize = 0;
            OKButton.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            OKButton.FlatAppearance.MouseOverBackColor = Color.DimGray;
            OKButton.Name = "OKButton";
            OKButton.UseVisualStyleBackColor = false;
            OKButton.Click += OKButton_Click;
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(tableLayoutPanel4, "tableLayoutPanel4");
            tableLayoutPanel4.Controls.Add(labelSimple4, 0, 0);
            tableLayoutPanel4.Controls.Add(pictureBoxAppKey3, 0, 4);
            tableLayoutPanel4.Controls.Add(pictureBoxAppKey2, 0, 3);
            tableLayoutPanel4.Controls.Add(presetForButton1, 2, 2);
            tableLayoutPanel4.Controls.Add(presetForButton2, 2, 3);
            tableLayoutPanel4.Controls.Add(presetForButton3, 2, 4);
            tableLayoutPanel4.Controls.Add(comboBoxScanCopyButton2, 1, 3);
            tableLayoutPanel4.Controls.Add(comboBoxScanCopyButton1, 1, 2);
            tableLayoutPanel4.Controls.Add(comboBoxScanCopyButton3, 1, 4);
            tableLayoutPanel4.Controls.Add(pictureBoxAppKey1, 0, 2);
            tableLayoutPanel4.Controls.Add(labelSimple3, 2, 1);
            tableLayoutPanel4.Controls.Add(labelSimple2, 1, 1);
            tableLayoutPanel4.Controls.Add(labelSimple1, 0, 1);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            tableLayoutPanel4.TabStop = true;
            // 
            // labelSimple4
            // 
            resources.ApplyResources(labelSimple4, "labelSimple4");
            tableLayoutPanel4.SetColumnSpan(labelSimple4, 3);
            labelSimple4.ForeColorDisabled = Color.FromArgb(195, 195, 195);
            labelSimple4.Name = "labelSimple4";
            // 
            // pictureBoxAppKey3
            // 
            pictureBoxAppKey3.Image = Nextimage.Properties.Resources.TW_OneTouchButtonEmail;
            resources.ApplyResources(pictureBoxAppKey3, "pictureBoxAppKey3");
            pictureBoxAppKey3.Interpolation = InterpolationMode.HighQualityBilinear;
            pictureBoxAppKey3.Name = "pictureBoxAppKey3";
            pictureBoxAppKey3.TabStop = false;
            // 
            // pictureBoxAppKey2
            // 
            pictureBoxAppKey2.Image = Nextimage.Properties.Resources.TW_OneTouchButtonCopy;
            resources.ApplyResources(pictureBoxAppKey2, "pictureBoxAppKey2");
            pictureBoxAppKey2.Interpolation = InterpolationMode.HighQualityBilinear;
            pictureBoxAppKey2.Name = "pictureBoxAppKey2";
            pictureBoxAppKey2.TabStop = false;
            // 
            // presetForButton1
            // 
            presetForButton1.BackColor = Color.FromArgb(43, 43, 43);
            presetForButton1.DropDownStyle = ComboBoxStyle.DropDownList;
            presetForButton1.DropDownWidth = 280;
            presetForButton1.ForeColor = Color.White;
            presetForButton1.FormattingEnabled = true;
            resources.ApplyResources(presetForButton1, "presetForButton1");
            presetForButton1.Name = "presetForButton1";
            // 
            // presetForButton2
            // 
            presetForButton2.BackColor = Color.FromArgb(43, 43, 43);
            presetForButton2.DropDownStyle = ComboBoxStyle.DropDownList;
            presetForButton2.DropDownWidth = 280;
            presetForButton2.ForeColor = Color.White;
            presetForButton2.FormattingEnabled = true;
            resources.ApplyResources(presetForButton2, "presetForButton2");
            presetForButton2.Name = "presetForButton2";
            // 
            // presetForButton3
            // 
            presetForButton3.BackColor = Color.FromArgb(43, 43, 43);
            presetForButton3.DropDownStyle = ComboBoxStyle.DropDownList;
            presetForButton3.DropDownWidth = 280;
            presetForButton3.ForeColor = Color.White;
            presetForButton3.FormattingEnabled = true;
            resources.ApplyResources(presetForButton3, "presetForButton3");
            presetForButton3.Name = "presetForButton3";
            // 
            // comboBoxScanCopyButton2
            // 
            comboBoxScanCopyButton2.BackColor = Color.FromArgb(43, 43, 43);
            comboBoxScanCopyButton2.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxScanCopyButton2.ForeColor = Color.White;
            comboBoxScanCopyButton2.FormattingEnabled = true;
            resources.ApplyResources(comboBoxScanCopyButton2, "comboBoxScanCopyButton2");
            comboBoxScanCopyButton2.Name = "comboBoxScanCopyButton2";
            // 
            // comboBoxScanCopyButton1
            // 
            comboBoxScanCopyButton1.BackColor = Color.FromArgb(43, 43, 43);
            comboBoxScanCopyButton1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxScanCopyButton1.ForeColor = Color.White;
            comboBoxScanCopyButton1.FormattingEnabled = true;
            resources.ApplyResources(comboBoxScanCopyButton1, "comboBoxScanCopyButton1");
            comboBoxScanCopyButton1.Name = "comboBoxScanCopyButton1";
            // 
            // comboBoxScanCopyButton3
            // 
            comboBoxScanCopyButton3.BackColor = Color.FromArgb(43, 43, 43);
            comboBoxScanCopyButton3.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxScanCopyButton3.ForeColor = Color.White;
            comboBoxScanCopyButton3.FormattingEnabled = true;
            resources.ApplyResources(comboBoxScanCopyButton3, "comboBoxScanCopyButton3");
            comboBoxScanCopyButton3.Name = "comboBoxScanCopyButton3";
            // 
            // pictureBoxAppKey1
            // 
            pictureBoxAppKey1.Image = Nextimage.Properties.Resources.TW_OneTouchButtonScan;
            resources.ApplyResources(pictureBoxAppKey1, "pictureBoxAppKey1");
            pictureBoxAppKey1.Interpolation = InterpolationMode.HighQualityBilinear;
            pictureBoxAppKey1.Name = "pictureBoxAppKey1";
            pictureBoxAppKey1.TabStop = false;
            // 
            // labelSimple3
            // 
            resources.ApplyResources(labelSimple3, "labelSimple3");
            labelSimple3.ForeColorDisabled = Color.FromArgb(195, 195, 195);
            labelSimple3.Name = "labelSimple3";
            // 
            // labelSimple2
            // 
            resources.ApplyResources(labelSimple2, "labelSimple2");
            labelSimple2.ForeColorDisabled = Color.FromArgb(195, 195, 195);
            labelSimple2.Name = "labelSimple2";
            // 
            // labelSimple1
            // 
            resources.ApplyResources(labelSimple1, "labelSimple1");
            labelSimple1.ForeColorDisabled = Color.FromArgb(195, 195, 195);
            labelSimple1.Name = "labelSimple1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(CancelBtn);
            flowLayoutPanel1.Controls.Add(OKButton);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // OneTouchConfigurationDialog
            // 
            AcceptButton = OKButton;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(43, 43, 43);
            CancelButton = CancelBtn;
            Controls.Add(flowLayoutPanel1);
            Controls.Add(tableLayoutPanel4);
            ForeColor = Color.White;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            HelpButton = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "OneTouchConfigurationDialog";
            ShowInTaskbar = false;
            HelpButtonClicked += OneTouchConfigurationDialog_HelpButtonClicked;
            FormClosed += OneTouchConfigurationDialog_FormClosed;
            Load += OneTouchConfigurationDialog_Load;
            HelpRequested += OneTouchConfigurationDialog_HelpRequested;
            tableLayoutPanel4.ResumeLayout(false);
            tableLayoutPanel4.PerformLayout();
            ((ISupportInitialize)pictureBoxAppKey3).EndInit();
            ((ISupportInitialize)pictureBoxAppKey2).EndInit();
            ((ISupportInitialize)pictureBoxAppKey1).EndInit();
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Ties one on-screen row to its icon and to the live setting objects. Writing to Mode or
        /// PresetName changes the underlying setting directly.
        /// </summary>
        class OneTouchAppKeyMappings
        {
            public EnumSetting<OneTouchModeType> Mode { get; set; }
            public SimpleSetting<string> PresetName { get; set; }
            public Bitmap Icon { get; set; }
        }

        /// <summary>
        /// Holds the rows in on-screen order, top to bottom. This order is not the AppKey order.
        /// </summary>
        class OneTouchModelSetup
        {
            public OneTouchAppKeyMappings FirstKey { get; set; }
            public OneTouchAppKeyMappings SecondKey { get; set; }
            public OneTouchAppKeyMappings ThirdKey { get; set; }
        }

        /// <summary>
        /// A combo box shows an item's ToString, so the user sees the display string while SaveMode
        /// reads the enum value.
        /// </summary>
        class ModeItem
        {
            public OneTouchModeType Mode { get; private set; }
            public string DisplayString { get; private set; }

            public ModeItem(OneTouchModeType mode, string displayString)
            {
                Mode = mode;
                DisplayString = displayString;
            }

            public override string ToString()
            {
                return DisplayString;
            }
        }
    }
}
