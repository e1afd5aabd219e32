/*
 * Lets the user give each of three one-touch scanner keys a Scan or Copy mode and a preset, then
 * writes the choices back into the one-touch settings. On Load, LoadOneTouchModelSetup reads the
 * scanner's keyboard layout and builds m_setup. m_setup pairs each on-screen row with one app
 * key's mode and preset settings and with that layout's key icon. ConfigureFromModelSetup then
 * fills the combo boxes and icons from it. Values are written back only in FormClosed, and only
 * after OK; with an unrecognized layout, nothing is shown or saved.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Preset;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;

using IxnoRel.Settings.Group;
namespace Nextimage.Dialogs
{
    public class OneTouchConfigurationDialog : Form
    {
        /// <summary>
        /// Stays null until Load runs, and stays null for an unrecognized keyboard layout; both
        /// ConfigureFromModelSetup and the save step in FormClosed check for that.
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
        
        /// <summary>
        /// One displayed row: the mode and preset setting objects taken from OneTouchSettings,
        /// whose Value the save step assigns, plus the key image shown beside the row.
        /// </summary>
        private class OneTouchAppKeyMappings
        {
            public EnumSetting<OneTouchModeType> Mode { get; set; }
            public SimpleSetting<String> PresetName { get; set; }
            public Bitmap Icon { get; set; }
        };

        /// <summary>
        /// Rows in screen order, top to bottom; which app key each row maps to depends on the
        /// keyboard layout.
        /// </summary>
        private class OneTouchModelSetup
        {
            public OneTouchAppKeyMappings FirstKey { get; set; }
            public OneTouchAppKeyMappings SecondKey { get; set; }
            public OneTouchAppKeyMappings ThirdKey { get; set; }
        };

        /// <summary>
        /// Entry for a Scan/Copy combo box: ToString supplies the localized text the box displays,
        /// while Mode is what SaveMode writes back.
        /// </summary>
        private class ModeItem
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

        public OneTouchConfigurationDialog()
        {
            InitializeComponent();
        }

        private void OneTouchConfigurationDialog_Load(object sender, EventArgs e)
        {
            // m_setup must be built before the controls are filled, because
            // ConfigureFromModelSetup reads it.
            LoadOneTouchModelSetup();

            ConfigureFromModelSetup();
        }

        private void ConfigureFromModelSetup()
        {
            // With no recognized layout the combo boxes stay empty and the icons set in
            // InitializeComponent remain.
            if (m_setup == null)
                return;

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

        private void LoadOneTouchModelSetup()
        {
            OneTouchKeyboardLayoutType keyboardLayout = BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.KeyboardLayout;
            OneTouchSettings oneTouchSettings = BusinessEngine.Instance.ScanOperations.OneTouchSettings;
            // Screen rows map to app keys by layout. For XP3_0 and SheetFed, rows 1, 2 and 3 use
            // AppKey3, AppKey1 and AppKey2. For TW_600 they use AppKey2, AppKey1 and AppKey3. Any
            // other layout matches no case and leaves m_setup unset.
            switch (keyboardLayout)
            {
                case OneTouchKeyboardLayoutType.XP3_0:
                    m_setup = new OneTouchModelSetup
                    {
                        FirstKey = new OneTouchAppKeyMappings
                        {
                            Icon = Properties.Resources.HD_OneTouchButtonEmail,
                            Mode = oneTouchSettings.AppKey3Mode,
                            PresetName = oneTouchSettings.AppKey3PresetName
                        },

                        SecondKey = new OneTouchAppKeyMappings
                        {
                            Icon = Properties.Resources.HD_OneTouchButtonCopy,
                            Mode = oneTouchSettings.AppKey1Mode,
                            PresetName = oneTouchSettings.AppKey1PresetName
                        },

                        ThirdKey = new OneTouchAppKeyMappings
                        {
                            Icon = Properties.Resources.HD_OneTouchButtonScan,
                            Mode = oneTouchSettings.AppKey2Mode,
                            PresetName = oneTouchSettings.AppKey2PresetName
                        }

                    };
                    break;
                case OneTouchKeyboardLayoutType.SheetFed:
                    m_setup = new OneTouchModelSetup
                    {
                        FirstKey = new OneTouchAppKeyMappings
                        {
                            Icon = Properties.Resources.SD_OneTouchButton1,
                            Mode = oneTouchSettings.AppKey3Mode,
                            PresetName = oneTouchSettings.AppKey3PresetName
                        },

                        SecondKey = new OneTouchAppKeyMappings
                        {
                            Icon = Properties.Resources.SD_OneTouchButton2,
                            Mode = oneTouchSettings.AppKey1Mode,
                            PresetName = oneTouchSettings.AppKey1PresetName
                        },

                        ThirdKey = new OneTouchAppKeyMappings
                        {
                            Icon = Properties.Resources.SD_OneTouchButton3,
                            Mode = oneTouchSettings.AppKey2Mode,
                            PresetName = oneTouchSettings.AppKey2PresetName
                        }
                    };
                    break;
                case OneTouchKeyboardLayoutType.TW_600:
                    m_setup = new OneTouchModelSetup
                    {
                        FirstKey = new OneTouchAppKeyMappings
                        {
                            Icon = Properties.Resources.TW_OneTouchButtonScan,
                            Mode = oneTouchSettings.AppKey2Mode,
                            PresetName = oneTouchSettings.AppKey2PresetName
                        },

                        SecondKey = new OneTouchAppKeyMappings
                        {
                            Icon = Properties.Resources.TW_OneTouchButtonCopy,
                            Mode = oneTouchSettings.AppKey1Mode,
                            PresetName = oneTouchSettings.AppKey1PresetName
                        },

                        ThirdKey = new OneTouchAppKeyMappings
                        {
                            Icon = Properties.Resources.TW_OneTouchButtonEmail,
                            Mode = oneTouchSettings.AppKey3Mode,
                            PresetName = oneTouchSettings.AppKey3PresetName
                        }
                    };
                    break;
            }
        }

        private void SetupScanCopy(ComboBox comboBox, OneTouchModeType value)
        {
            comboBox.SuspendLayout();

            // Scan is added first, at index 0, and Copy second, at index 1. The entry equal to the
            // stored mode becomes selected; if neither matches, the box has no selection.
            AddScanCopyItem(comboBox, new ModeItem(OneTouchModeType.Scan, Properties.Resources.OneTouchConfigurationDialog_Scan), value);
            AddScanCopyItem(comboBox, new ModeItem(OneTouchModeType.Copy, Properties.Resources.OneTouchConfigurationDialog_Copy), value);

            comboBox.ResumeLayout();
        }

        private void AddScanCopyItem(ComboBox comboBox, ModeItem item, OneTouchModeType selected)
        {
            // Items.Add returns the new entry's index, which is selected when the entry carries
            // the stored mode.
            int index = comboBox.Items.Add(item);
            if (item.Mode == selected)
                comboBox.SelectedIndex = index;
        }

        private void SetupPreset(ComboBox comboBox, string presetName)
        {
            comboBox.SuspendLayout();

            // Index 0 is reserved for the "none" entry; SavePreset relies on that position to
            // store an empty preset name.
            comboBox.Items.Add(Properties.Resources.OneTouchConfigurationDialog_Preset_None);

            // The presets object must be a GalretiaPresets, otherwise the cast throws
            // InvalidCastException.
            comboBox.Items.AddRange(((GalretiaPresets)BusinessEngine.Instance.ScanOperations.Presets).PresetsAll.ToArray());

            // SelectedItem compares presetName against the items by equality. A name not in the
            // list leaves SelectedIndex at -1, so the none entry is chosen instead. For example, a
            // stored name missing from PresetsAll shows as none, and OK then saves an empty name.
            comboBox.SelectedItem = presetName;
            if (comboBox.SelectedIndex == -1)
                comboBox.SelectedIndex = 0;

            comboBox.ResumeLayout();
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // The designer gives OKButton a DialogResult of Cancel, which the button applies to
            // the form before Click runs. Setting OK here overrides it, so FormClosed saves.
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
            // Saving happens only here, so closing with Cancel, Escape or the title bar close box
            // discards the edits. A null m_setup means no layout was recognized and there is
            // nothing to write.
            if ((DialogResult == DialogResult.OK) && (m_setup != null))
            {
                SavePreset(presetForButton1, m_setup.FirstKey.PresetName);
                SavePreset(presetForButton2, m_setup.SecondKey.PresetName);
                SavePreset(presetForButton3, m_setup.ThirdKey.PresetName);

                SaveMode(comboBoxScanCopyButton1, m_setup.FirstKey.Mode);
                SaveMode(comboBoxScanCopyButton2, m_setup.SecondKey.Mode);
                SaveMode(comboBoxScanCopyButton3, m_setup.ThirdKey.Mode);
                Properties.Settings.Default.Save();
            }
        }

        private void SaveMode(ComboBox comboBox, EnumSetting<OneTouchModeType> mode)
        {
            // Null when the box has no selection, that is, when the stored mode matched neither
            // entry; the setting is then left unchanged.
            ModeItem item = comboBox.SelectedItem as ModeItem;
            if (item != null)
                mode.Value = item.Mode;
        }

        private void SavePreset(ComboBox comboBox, SimpleSetting<string> param)
        {
            // Index 0 is the none entry, and a null selection is treated the same; otherwise the
            // item's ToString text becomes the preset name.
            if (comboBox.SelectedIndex == 0 || comboBox.SelectedItem == null)
                param.Value = string.Empty;
            else
                param.Value = comboBox.SelectedItem.ToString();
        }

        private void OneTouchConfigurationDialog_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // The caption Help button and F1 open the same help topic.
            GalretiaHelpProvider.ShowHelp(this, "One-Touch.htm", "");
        }

        private void OneTouchConfigurationDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Marks the request handled so it is not passed on to parent handlers once the topic
            // has opened.
            if (!hlpevent.Handled)
            {
                GalretiaHelpProvider.ShowHelp(this, "One-Touch.htm", "");
                hlpevent.Handled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out tableLayoutPanel4 as a grid. Row 0 holds a heading spanning three columns and
        /// row 1 the column labels. Rows 2 to 4 hold one key each: icon in column 0, mode box in
        /// column 1, preset box in column 2. The TW_600 icons set here remain only when m_setup is
        /// null; otherwise ConfigureFromModelSetup replaces them.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OneTouchConfigurationDialog));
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

            resources.ApplyResources(folderBrowserDialog1, "folderBrowserDialog1");
            folderBrowserDialog1.RootFolder = Environment.SpecialFolder.MyComputer;

            resources.ApplyResources(CancelBtn, "CancelBtn");
            CancelBtn.BackColor = Color.DimGray;
            CancelBtn.DialogResult = DialogResult.Cancel;
            CancelBtn.FlatAppearance.BorderSize = 0;
            CancelBtn.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            CancelBtn.FlatAppearance.MouseOverBackColor = Color.DimGray;
            CancelBtn.Name = "CancelBtn";
            CancelBtn.UseVisualStyleBackColor = false;
            CancelBtn.Click += new EventHandler(CancelBtn_Click);

            resources.ApplyResources(OKButton, "OKButton");
            OKButton.BackColor = Color.DimGray;
            OKButton.DialogResult = DialogResult.Cancel;
            OKButton.FlatAppearance.BorderSize = 0;
            OKButton.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            OKButton.FlatAppearance.MouseOverBackColor = Color.DimGray;
            OKButton.Name = "OKButton";
            OKButton.UseVisualStyleBackColor = false;
            OKButton.Click += new EventHandler(OKButton_Click);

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

            resources.ApplyResources(labelSimple4, "labelSimple4");
            tableLayoutPanel4.SetColumnSpan(labelSimple4, 3);
            labelSimple4.ForeColorDisabled = Color.FromArgb(195, 195, 195);
            labelSimple4.Name = "labelSimple4";

            pictureBoxAppKey3.Image = Properties.Resources.TW_OneTouchButtonEmail;
            resources.ApplyResources(pictureBoxAppKey3, "pictureBoxAppKey3");
            pictureBoxAppKey3.Interpolation = InterpolationMode.HighQualityBilinear;
            pictureBoxAppKey3.Name = "pictureBoxAppKey3";
            pictureBoxAppKey3.TabStop = false;

            pictureBoxAppKey2.Image = Properties.Resources.TW_OneTouchButtonCopy;
            resources.ApplyResources(pictureBoxAppKey2, "pictureBoxAppKey2");
            pictureBoxAppKey2.Interpolation = InterpolationMode.HighQualityBilinear;
            pictureBoxAppKey2.Name = "pictureBoxAppKey2";
            pictureBoxAppKey2.TabStop = false;

            presetForButton1.BackColor = Color.FromArgb(43, 43, 43);
            presetForButton1.DropDownStyle = ComboBoxStyle.DropDownList;
            presetForButton1.DropDownWidth = 280;
            resources.ApplyResources(presetForButton1, "presetForButton1");
            presetForButton1.ForeColor = Color.White;
            presetForButton1.FormattingEnabled = true;
            presetForButton1.Name = "presetForButton1";

            presetForButton2.BackColor = Color.FromArgb(43, 43, 43);
            presetForButton2.DropDownStyle = ComboBoxStyle.DropDownList;
            presetForButton2.DropDownWidth = 280;
            resources.ApplyResources(presetForButton2, "presetForButton2");
            presetForButton2.ForeColor = Color.White;
            presetForButton2.FormattingEnabled = true;
            presetForButton2.Name = "presetForButton2";

            presetForButton3.BackColor = Color.FromArgb(43, 43, 43);
            presetForButton3.DropDownStyle = ComboBoxStyle.DropDownList;
            presetForButton3.DropDownWidth = 280;
            resources.ApplyResources(presetForButton3, "presetForButton3");
            presetForButton3.ForeColor = Color.White;
            presetForButton3.FormattingEnabled = true;
            presetForButton3.Name = "presetForButton3";

            comboBoxScanCopyButton2.BackColor = Color.FromArgb(43, 43, 43);
            comboBoxScanCopyButton2.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(comboBoxScanCopyButton2, "comboBoxScanCopyButton2");
            comboBoxScanCopyButton2.ForeColor = Color.White;
            comboBoxScanCopyButton2.FormattingEnabled = true;
            comboBoxScanCopyButton2.Name = "comboBoxScanCopyButton2";

            comboBoxScanCopyButton1.BackColor = Color.FromArgb(43, 43, 43);
            comboBoxScanCopyButton1.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(comboBoxScanCopyButton1, "comboBoxScanCopyButton1");
            comboBoxScanCopyButton1.ForeColor = Color.White;
            comboBoxScanCopyButton1.FormattingEnabled = true;
            comboBoxScanCopyButton1.Name = "comboBoxScanCopyButton1";

            comboBoxScanCopyButton3.BackColor = Color.FromArgb(43, 43, 43);
            comboBoxScanCopyButton3.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(comboBoxScanCopyButton3, "comboBoxScanCopyButton3");
            comboBoxScanCopyButton3.ForeColor = Color.White;
            comboBoxScanCopyButton3.FormattingEnabled = true;
            comboBoxScanCopyButton3.Name = "comboBoxScanCopyButton3";

            pictureBoxAppKey1.Image = Properties.Resources.TW_OneTouchButtonScan;
            resources.ApplyResources(pictureBoxAppKey1, "pictureBoxAppKey1");
            pictureBoxAppKey1.Interpolation = InterpolationMode.HighQualityBilinear;
            pictureBoxAppKey1.Name = "pictureBoxAppKey1";
            pictureBoxAppKey1.TabStop = false;

            resources.ApplyResources(labelSimple3, "labelSimple3");
            labelSimple3.ForeColorDisabled = Color.FromArgb(195, 195, 195);
            labelSimple3.Name = "labelSimple3";

            resources.ApplyResources(labelSimple2, "labelSimple2");
            labelSimple2.ForeColorDisabled = Color.FromArgb(195, 195, 195);
            labelSimple2.Name = "labelSimple2";

            resources.ApplyResources(labelSimple1, "labelSimple1");
            labelSimple1.ForeColorDisabled = Color.FromArgb(195, 195, 195);
            labelSimple1.Name = "labelSimple1";

            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(CancelBtn);
            flowLayoutPanel1.Controls.Add(OKButton);
            flowLayoutPanel1.Name = "flowLayoutPanel1";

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
            HelpButtonClicked += new CancelEventHandler(OneTouchConfigurationDialog_HelpButtonClicked);
            FormClosed += new FormClosedEventHandler(OneTouchConfigurationDialog_FormClosed);
            Load += new EventHandler(OneTouchConfigurationDialog_Load);
            HelpRequested += new HelpEventHandler(OneTouchConfigurationDialog_HelpRequested);
            tableLayoutPanel4.ResumeLayout(false);
            tableLayoutPanel4.PerformLayout();
            ((ISupportInitialize)pictureBoxAppKey3).EndInit();
            ((ISupportInitialize)pictureBoxAppKey2).EndInit();
            ((ISupportInitialize)pictureBoxAppKey1).EndInit();
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
