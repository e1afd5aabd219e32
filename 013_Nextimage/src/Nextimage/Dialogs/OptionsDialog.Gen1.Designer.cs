namespace NEXTImage.Dialogs {
    partial class OptionsDialog {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsDialog));
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.OKButton = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.tableLayoutPanelSimple2 = new IxroRo.TableLayoutPanelSimple();
            this.groupBoxGeneral = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.clearImageComboBox = new System.Windows.Forms.ComboBox();
            this.checkBoxResident = new IxroRo.CheckBoxSimple();
            this.unitLabel = new System.Windows.Forms.Label();
            this.checkBoxPredefinedPresets = new IxroRo.CheckBoxSimple();
            this.paperSeriesLabel = new IxroRo.LabelSimple();
            this.paperSeriesIsoACheckBox = new IxroRo.CheckBoxSimple();
            this.checkBoxAutoUpdate = new IxroRo.CheckBoxSimple();
            this.unitsComboBox = new System.Windows.Forms.ComboBox();
            this.paperSeriesArchCheckBox = new IxroRo.CheckBoxSimple();
            this.paperSeriesAnsiCheckBox = new IxroRo.CheckBoxSimple();
            this.paperSeriesIsoBCheckBox = new IxroRo.CheckBoxSimple();
            this.CacheFileLocationTextBox = new IxroRo.TextBoxSimple();
            this.cacheFileLocationLabel = new System.Windows.Forms.Label();
            this.historyImageSizeLabel = new System.Windows.Forms.Label();
            this.historyImageSize = new IxroRo.NumericUpDown();
            this.historyImageSizeUnitLabel = new System.Windows.Forms.Label();
            this.CacheFileLocationBrowseButton = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBoxTouchScreen = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.labelKeyboardLayout = new System.Windows.Forms.Label();
            this.labelSimple2 = new IxroRo.LabelSimple();
            this.comboBoxFontScaling = new System.Windows.Forms.ComboBox();
            this.buttonShowKeyboard = new IxroRo.ButtonSimple();
            this.comboBoxKeyboardLayout = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanelSimple2.SuspendLayout();
            this.groupBoxGeneral.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.historyImageSize)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.groupBoxTouchScreen.SuspendLayout();
            this.tableLayoutPanelSimple1.SuspendLayout();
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
            this.OKButton.Name = "OKButton";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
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
            this.tableLayoutPanel4.SetColumnSpan(this.clearImageComboBox, 3);
            resources.ApplyResources(this.clearImageComboBox, "clearImageComboBox");
            this.clearImageComboBox.Name = "clearImageComboBox";
            // 
            // checkBoxResident
            // 
            resources.ApplyResources(this.checkBoxResident, "checkBoxResident");
            this.tableLayoutPanel4.SetColumnSpan(this.checkBoxResident, 10);
            this.checkBoxResident.Name = "checkBoxResident";
            this.checkBoxResident.UseVisualStyleBackColor = true;
            // 
            // unitLabel
            // 
            resources.ApplyResources(this.unitLabel, "unitLabel");
            this.tableLayoutPanel4.SetColumnSpan(this.unitLabel, 3);
            this.unitLabel.Name = "unitLabel";
            // 
            // checkBoxPredefinedPresets
            // 
            resources.ApplyResources(this.checkBoxPredefinedPresets, "checkBoxPredefinedPresets");
            this.tableLayoutPanel4.SetColumnSpan(this.checkBoxPredefinedPresets, 10);
            this.checkBoxPredefinedPresets.Name = "checkBoxPredefinedPresets";
            this.checkBoxPredefinedPresets.UseVisualStyleBackColor = true;
            // 
            // paperSeriesLabel
            // 
            resources.ApplyResources(this.paperSeriesLabel, "paperSeriesLabel");
            this.tableLayoutPanel4.SetColumnSpan(this.paperSeriesLabel, 2);
            this.paperSeriesLabel.Name = "paperSeriesLabel";
            // 
            // paperSeriesIsoACheckBox
            // 
            resources.ApplyResources(this.paperSeriesIsoACheckBox, "paperSeriesIsoACheckBox");
            this.tableLayoutPanel4.SetColumnSpan(this.paperSeriesIsoACheckBox, 2);
            this.paperSeriesIsoACheckBox.Name = "paperSeriesIsoACheckBox";
            this.paperSeriesIsoACheckBox.UseVisualStyleBackColor = true;
            // 
            // checkBoxAutoUpdate
            // 
            resources.ApplyResources(this.checkBoxAutoUpdate, "checkBoxAutoUpdate");
            this.tableLayoutPanel4.SetColumnSpan(this.checkBoxAutoUpdate, 5);
            this.checkBoxAutoUpdate.Name = "checkBoxAutoUpdate";
            this.checkBoxAutoUpdate.UseVisualStyleBackColor = true;
            // 
            // unitsComboBox
            // 
            this.tableLayoutPanel4.SetColumnSpan(this.unitsComboBox, 2);
            resources.ApplyResources(this.unitsComboBox, "unitsComboBox");
            this.unitsComboBox.Name = "unitsComboBox";
            // 
            // paperSeriesArchCheckBox
            // 
            resources.ApplyResources(this.paperSeriesArchCheckBox, "paperSeriesArchCheckBox");
            this.tableLayoutPanel4.SetColumnSpan(this.paperSeriesArchCheckBox, 2);
            this.paperSeriesArchCheckBox.Name = "paperSeriesArchCheckBox";
            this.paperSeriesArchCheckBox.UseVisualStyleBackColor = true;
            // 
            // paperSeriesAnsiCheckBox
            // 
            resources.ApplyResources(this.paperSeriesAnsiCheckBox, "paperSeriesAnsiCheckBox");
            this.tableLayoutPanel4.SetColumnSpan(this.paperSeriesAnsiCheckBox, 2);
            this.paperSeriesAnsiCheckBox.Name = "paperSeriesAnsiCheckBox";
            // 
            // paperSeriesIsoBCheckBox
            // 
            resources.ApplyResources(this.paperSeriesIsoBCheckBox, "paperSeriesIsoBCheckBox");
            this.tableLayoutPanel4.SetColumnSpan(this.paperSeriesIsoBCheckBox, 2);
            this.paperSeriesIsoBCheckBox.Name = "paperSeriesIsoBCheckBox";
            this.paperSeriesIsoBCheckBox.UseVisualStyleBackColor = true;
            // 
            // CacheFileLocationTextBox
            // 
            resources.ApplyResources(this.CacheFileLocationTextBox, "CacheFileLocationTextBox");
            this.tableLayoutPanel4.SetColumnSpan(this.CacheFileLocationTextBox, 6);
            this.CacheFileLocationTextBox.Name = "CacheFileLocationTextBox";
            // 
            // cacheFileLocationLabel
            // 
            resources.ApplyResources(this.cacheFileLocationLabel, "cacheFileLocationLabel");
            this.tableLayoutPanel4.SetColumnSpan(this.cacheFileLocationLabel, 3);
            this.cacheFileLocationLabel.Name = "cacheFileLocationLabel";
            // 
            // historyImageSizeLabel
            // 
            resources.ApplyResources(this.historyImageSizeLabel, "historyImageSizeLabel");
            this.tableLayoutPanel4.SetColumnSpan(this.historyImageSizeLabel, 3);
            this.historyImageSizeLabel.Name = "historyImageSizeLabel";
            // 
            // historyImageSize
            // 
            this.historyImageSize.AutoValidation = true;
            this.tableLayoutPanel4.SetColumnSpan(this.historyImageSize, 2);
            resources.ApplyResources(this.historyImageSize, "historyImageSize");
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
            // CacheFileLocationBrowseButton
            // 
            resources.ApplyResources(this.CacheFileLocationBrowseButton, "CacheFileLocationBrowseButton");
            this.CacheFileLocationBrowseButton.Name = "CacheFileLocationBrowseButton";
            this.CacheFileLocationBrowseButton.UseVisualStyleBackColor = true;
            this.CacheFileLocationBrowseButton.Click += new System.EventHandler(this.buttonBrowseCacheFileLocation_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.tableLayoutPanel4.SetColumnSpan(this.label4, 3);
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
            resources.ApplyResources(this.labelKeyboardLayout, "labelKeyboardLayout");
            this.tableLayoutPanelSimple1.SetColumnSpan(this.labelKeyboardLayout, 3);
            this.labelKeyboardLayout.Name = "labelKeyboardLayout";
            // 
            // labelSimple2
            // 
            resources.ApplyResources(this.labelSimple2, "labelSimple2");
            this.tableLayoutPanelSimple1.SetColumnSpan(this.labelSimple2, 3);
            this.labelSimple2.Name = "labelSimple2";
            // 
            // comboBoxFontScaling
            // 
            resources.ApplyResources(this.comboBoxFontScaling, "comboBoxFontScaling");
            this.tableLayoutPanelSimple1.SetColumnSpan(this.comboBoxFontScaling, 6);
            this.comboBoxFontScaling.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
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
            this.buttonShowKeyboard.Header = false;
            this.buttonShowKeyboard.Name = "buttonShowKeyboard";
            this.buttonShowKeyboard.UseVisualStyleBackColor = true;
            this.buttonShowKeyboard.Click += new System.EventHandler(this.buttonShowKeyboard_Click);
            // 
            // comboBoxKeyboardLayout
            // 
            resources.ApplyResources(this.comboBoxKeyboardLayout, "comboBoxKeyboardLayout");
            this.tableLayoutPanelSimple1.SetColumnSpan(this.comboBoxKeyboardLayout, 6);
            this.comboBoxKeyboardLayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxKeyboardLayout.DropDownWidth = 300;
            this.comboBoxKeyboardLayout.FormattingEnabled = true;
            this.comboBoxKeyboardLayout.Name = "comboBoxKeyboardLayout";
            // 
            // OptionsDialog
            // 
            this.AcceptButton = this.OKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.Controls.Add(this.tableLayoutPanelSimple2);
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
            this.tableLayoutPanelSimple2.ResumeLayout(false);
            this.tableLayoutPanelSimple2.PerformLayout();
            this.groupBoxGeneral.ResumeLayout(false);
            this.groupBoxGeneral.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.historyImageSize)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.groupBoxTouchScreen.ResumeLayout(false);
            this.groupBoxTouchScreen.PerformLayout();
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label unitLabel;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private IxroRo.CheckBoxSimple checkBoxPredefinedPresets;
        private System.Windows.Forms.Label labelKeyboardLayout;
        private System.Windows.Forms.ComboBox comboBoxKeyboardLayout;
        private IxroRo.ButtonSimple buttonShowKeyboard;
        private IxroRo.LabelSimple paperSeriesLabel;
        private IxroRo.LabelSimple labelSimple2;
        private System.Windows.Forms.ComboBox comboBoxFontScaling;
        private System.Windows.Forms.GroupBox groupBoxTouchScreen;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
        private System.Windows.Forms.GroupBox groupBoxGeneral;
        private System.Windows.Forms.Button CacheFileLocationBrowseButton;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple2;
        private IxroRo.CheckBoxSimple checkBoxResident;
        private System.Windows.Forms.ComboBox unitsComboBox;
        private IxroRo.CheckBoxSimple paperSeriesIsoBCheckBox;
        private IxroRo.CheckBoxSimple paperSeriesAnsiCheckBox;
        private IxroRo.CheckBoxSimple paperSeriesArchCheckBox;
        private IxroRo.CheckBoxSimple paperSeriesIsoACheckBox;
        private IxroRo.CheckBoxSimple checkBoxAutoUpdate;
        private IxroRo.TextBoxSimple CacheFileLocationTextBox;
        private System.Windows.Forms.Label cacheFileLocationLabel;
        private IxroRo.NumericUpDown historyImageSize;
        private System.Windows.Forms.Label historyImageSizeUnitLabel;
        private System.Windows.Forms.ComboBox clearImageComboBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label historyImageSizeLabel;
    }
}
