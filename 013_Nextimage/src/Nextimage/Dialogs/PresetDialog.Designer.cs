namespace Nextimage.Dialogs
{
    partial class PresetDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PresetDialog));
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.tableLayoutPanelSimple2 = new IxroRo.TableLayoutPanelSimple();
            this.label2 = new System.Windows.Forms.Label();
            this.panelPresets = new IxroRo.TableLayoutPanelSimple();
            this.label1 = new System.Windows.Forms.Label();
            this.ScanHorizontalLine = new IxroRo.HorizontalLine();
            this.ScanInputCheckBox = new IxroRo.CheckBoxSimple();
            this.ResolutionCheckBox = new IxroRo.CheckBoxSimple();
            this.LevelsAndThresholdCheckBox = new IxroRo.CheckBoxSimple();
            this.OptionCheckBox = new IxroRo.CheckBoxSimple();
            this.OutputResizeCheckBox = new IxroRo.CheckBoxSimple();
            this.ImageAdjustmentHorizontalLine = new IxroRo.HorizontalLine();
            this.ColorAndPaletteCheckBox = new IxroRo.CheckBoxSimple();
            this.ImageTypeCheckBox = new IxroRo.CheckBoxSimple();
            this.SharpenAndBlurCheckBox = new IxroRo.CheckBoxSimple();
            this.RotationAndMirrorCheckBox = new IxroRo.CheckBoxSimple();
            this.InputFilehorizontalLine = new IxroRo.HorizontalLine();
            this.PrintHorizontalLine = new IxroRo.HorizontalLine();
            this.PrinterCheckBox = new IxroRo.CheckBoxSimple();
            this.CopiesCheckBox = new IxroRo.CheckBoxSimple();
            this.QualityCheckBox = new IxroRo.CheckBoxSimple();
            this.MediaSourceCheckBox = new IxroRo.CheckBoxSimple();
            this.ColorManagementCheckBox = new IxroRo.CheckBoxSimple();
            this.FileHorizontalLine = new IxroRo.HorizontalLine();
            this.FileDestinationCheckBox = new IxroRo.CheckBoxSimple();
            this.FilenameCheckBox = new IxroRo.CheckBoxSimple();
            this.OptionsCheckBox = new IxroRo.CheckBoxSimple();
            this.AccountinghorizontalLine = new IxroRo.HorizontalLine();
            this.FileCropCheckBox = new IxroRo.CheckBoxSimple();
            this.AccountCheckBox = new IxroRo.CheckBoxSimple();
            this.textBoxPresetName = new IxroRo.TextBoxSimple();
            this.buttonEditIncludes = new System.Windows.Forms.Button();
            this.tableLayoutPanelSimple2.SuspendLayout();
            this.panelPresets.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.BackColor = System.Drawing.Color.DimGray;
            this.buttonOk.FlatAppearance.BorderSize = 0;
            this.buttonOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = false;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackColor = System.Drawing.Color.DimGray;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // tableLayoutPanelSimple2
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple2, "tableLayoutPanelSimple2");
            this.tableLayoutPanelSimple2.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanelSimple2.Controls.Add(this.panelPresets, 0, 2);
            this.tableLayoutPanelSimple2.Controls.Add(this.textBoxPresetName, 1, 0);
            this.tableLayoutPanelSimple2.Controls.Add(this.buttonCancel, 3, 3);
            this.tableLayoutPanelSimple2.Controls.Add(this.buttonOk, 2, 3);
            this.tableLayoutPanelSimple2.Controls.Add(this.buttonEditIncludes, 0, 1);
            this.tableLayoutPanelSimple2.Name = "tableLayoutPanelSimple2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // panelPresets
            // 
            resources.ApplyResources(this.panelPresets, "panelPresets");
            this.tableLayoutPanelSimple2.SetColumnSpan(this.panelPresets, 4);
            this.panelPresets.Controls.Add(this.label1, 0, 0);
            this.panelPresets.Controls.Add(this.ScanHorizontalLine, 0, 1);
            this.panelPresets.Controls.Add(this.ScanInputCheckBox, 0, 2);
            this.panelPresets.Controls.Add(this.ResolutionCheckBox, 0, 3);
            this.panelPresets.Controls.Add(this.LevelsAndThresholdCheckBox, 0, 7);
            this.panelPresets.Controls.Add(this.OptionCheckBox, 0, 4);
            this.panelPresets.Controls.Add(this.OutputResizeCheckBox, 0, 11);
            this.panelPresets.Controls.Add(this.ImageAdjustmentHorizontalLine, 0, 5);
            this.panelPresets.Controls.Add(this.ColorAndPaletteCheckBox, 0, 8);
            this.panelPresets.Controls.Add(this.ImageTypeCheckBox, 0, 6);
            this.panelPresets.Controls.Add(this.SharpenAndBlurCheckBox, 0, 9);
            this.panelPresets.Controls.Add(this.RotationAndMirrorCheckBox, 0, 10);
            this.panelPresets.Controls.Add(this.InputFilehorizontalLine, 0, 12);
            this.panelPresets.Controls.Add(this.PrintHorizontalLine, 1, 1);
            this.panelPresets.Controls.Add(this.PrinterCheckBox, 1, 2);
            this.panelPresets.Controls.Add(this.CopiesCheckBox, 1, 3);
            this.panelPresets.Controls.Add(this.QualityCheckBox, 1, 4);
            this.panelPresets.Controls.Add(this.MediaSourceCheckBox, 1, 5);
            this.panelPresets.Controls.Add(this.ColorManagementCheckBox, 1, 6);
            this.panelPresets.Controls.Add(this.FileHorizontalLine, 1, 7);
            this.panelPresets.Controls.Add(this.FileDestinationCheckBox, 1, 8);
            this.panelPresets.Controls.Add(this.FilenameCheckBox, 1, 9);
            this.panelPresets.Controls.Add(this.OptionsCheckBox, 1, 10);
            this.panelPresets.Controls.Add(this.AccountinghorizontalLine, 1, 11);
            this.panelPresets.Controls.Add(this.FileCropCheckBox, 0, 13);
            this.panelPresets.Controls.Add(this.AccountCheckBox, 1, 12);
            this.panelPresets.Name = "panelPresets";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.panelPresets.SetColumnSpan(this.label1, 2);
            this.label1.Name = "label1";
            // 
            // ScanHorizontalLine
            // 
            this.ScanHorizontalLine.DoubleLine = true;
            this.ScanHorizontalLine.ForeColor = System.Drawing.Color.White;
            this.ScanHorizontalLine.LineColor = System.Drawing.SystemColors.ButtonShadow;
            this.ScanHorizontalLine.LineMargin = new System.Windows.Forms.Padding(0);
            resources.ApplyResources(this.ScanHorizontalLine, "ScanHorizontalLine");
            this.ScanHorizontalLine.Name = "ScanHorizontalLine";
            // 
            // ScanInputCheckBox
            // 
            resources.ApplyResources(this.ScanInputCheckBox, "ScanInputCheckBox");
            this.ScanInputCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.ScanInputCheckBox.Name = "ScanInputCheckBox";
            this.ScanInputCheckBox.UseVisualStyleBackColor = true;
            // 
            // ResolutionCheckBox
            // 
            resources.ApplyResources(this.ResolutionCheckBox, "ResolutionCheckBox");
            this.ResolutionCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.ResolutionCheckBox.Name = "ResolutionCheckBox";
            this.ResolutionCheckBox.UseVisualStyleBackColor = true;
            // 
            // LevelsAndThresholdCheckBox
            // 
            resources.ApplyResources(this.LevelsAndThresholdCheckBox, "LevelsAndThresholdCheckBox");
            this.LevelsAndThresholdCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.LevelsAndThresholdCheckBox.Name = "LevelsAndThresholdCheckBox";
            this.LevelsAndThresholdCheckBox.UseVisualStyleBackColor = true;
            // 
            // OptionCheckBox
            // 
            resources.ApplyResources(this.OptionCheckBox, "OptionCheckBox");
            this.OptionCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.OptionCheckBox.Name = "OptionCheckBox";
            this.OptionCheckBox.UseVisualStyleBackColor = true;
            // 
            // OutputResizeCheckBox
            // 
            resources.ApplyResources(this.OutputResizeCheckBox, "OutputResizeCheckBox");
            this.OutputResizeCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.OutputResizeCheckBox.Name = "OutputResizeCheckBox";
            this.OutputResizeCheckBox.UseVisualStyleBackColor = true;
            // 
            // ImageAdjustmentHorizontalLine
            // 
            this.ImageAdjustmentHorizontalLine.DoubleLine = true;
            this.ImageAdjustmentHorizontalLine.ForeColor = System.Drawing.Color.White;
            this.ImageAdjustmentHorizontalLine.LineColor = System.Drawing.SystemColors.ButtonShadow;
            this.ImageAdjustmentHorizontalLine.LineMargin = new System.Windows.Forms.Padding(0);
            resources.ApplyResources(this.ImageAdjustmentHorizontalLine, "ImageAdjustmentHorizontalLine");
            this.ImageAdjustmentHorizontalLine.Name = "ImageAdjustmentHorizontalLine";
            // 
            // ColorAndPaletteCheckBox
            // 
            resources.ApplyResources(this.ColorAndPaletteCheckBox, "ColorAndPaletteCheckBox");
            this.ColorAndPaletteCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.ColorAndPaletteCheckBox.Name = "ColorAndPaletteCheckBox";
            this.ColorAndPaletteCheckBox.UseVisualStyleBackColor = true;
            // 
            // ImageTypeCheckBox
            // 
            resources.ApplyResources(this.ImageTypeCheckBox, "ImageTypeCheckBox");
            this.ImageTypeCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.ImageTypeCheckBox.Name = "ImageTypeCheckBox";
            this.ImageTypeCheckBox.UseVisualStyleBackColor = true;
            // 
            // SharpenAndBlurCheckBox
            // 
            resources.ApplyResources(this.SharpenAndBlurCheckBox, "SharpenAndBlurCheckBox");
            this.SharpenAndBlurCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.SharpenAndBlurCheckBox.Name = "SharpenAndBlurCheckBox";
            this.SharpenAndBlurCheckBox.UseVisualStyleBackColor = true;
            // 
            // RotationAndMirrorCheckBox
            // 
            resources.ApplyResources(this.RotationAndMirrorCheckBox, "RotationAndMirrorCheckBox");
            this.RotationAndMirrorCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.RotationAndMirrorCheckBox.Name = "RotationAndMirrorCheckBox";
            this.RotationAndMirrorCheckBox.UseVisualStyleBackColor = true;
            // 
            // InputFilehorizontalLine
            // 
            this.InputFilehorizontalLine.DoubleLine = true;
            this.InputFilehorizontalLine.ForeColor = System.Drawing.Color.White;
            this.InputFilehorizontalLine.LineColor = System.Drawing.SystemColors.ButtonShadow;
            this.InputFilehorizontalLine.LineMargin = new System.Windows.Forms.Padding(0);
            resources.ApplyResources(this.InputFilehorizontalLine, "InputFilehorizontalLine");
            this.InputFilehorizontalLine.Name = "InputFilehorizontalLine";
            // 
            // PrintHorizontalLine
            // 
            this.PrintHorizontalLine.DoubleLine = true;
            this.PrintHorizontalLine.ForeColor = System.Drawing.Color.White;
            this.PrintHorizontalLine.LineColor = System.Drawing.SystemColors.ButtonShadow;
            this.PrintHorizontalLine.LineMargin = new System.Windows.Forms.Padding(0);
            resources.ApplyResources(this.PrintHorizontalLine, "PrintHorizontalLine");
            this.PrintHorizontalLine.Name = "PrintHorizontalLine";
            // 
            // PrinterCheckBox
            // 
            resources.ApplyResources(this.PrinterCheckBox, "PrinterCheckBox");
            this.PrinterCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.PrinterCheckBox.Name = "PrinterCheckBox";
            this.PrinterCheckBox.UseVisualStyleBackColor = true;
            // 
            // CopiesCheckBox
            // 
            resources.ApplyResources(this.CopiesCheckBox, "CopiesCheckBox");
            this.CopiesCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.CopiesCheckBox.Name = "CopiesCheckBox";
            this.CopiesCheckBox.UseVisualStyleBackColor = true;
            // 
            // QualityCheckBox
            // 
            resources.ApplyResources(this.QualityCheckBox, "QualityCheckBox");
            this.QualityCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.QualityCheckBox.Name = "QualityCheckBox";
            this.QualityCheckBox.UseVisualStyleBackColor = true;
            // 
            // MediaSourceCheckBox
            // 
            resources.ApplyResources(this.MediaSourceCheckBox, "MediaSourceCheckBox");
            this.MediaSourceCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.MediaSourceCheckBox.Name = "MediaSourceCheckBox";
            this.MediaSourceCheckBox.UseVisualStyleBackColor = true;
            // 
            // ColorManagementCheckBox
            // 
            resources.ApplyResources(this.ColorManagementCheckBox, "ColorManagementCheckBox");
            this.ColorManagementCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.ColorManagementCheckBox.Name = "ColorManagementCheckBox";
            this.ColorManagementCheckBox.UseVisualStyleBackColor = true;
            // 
            // FileHorizontalLine
            // 
            this.FileHorizontalLine.DoubleLine = true;
            this.FileHorizontalLine.ForeColor = System.Drawing.Color.White;
            this.FileHorizontalLine.LineColor = System.Drawing.SystemColors.ButtonShadow;
            this.FileHorizontalLine.LineMargin = new System.Windows.Forms.Padding(0);
            resources.ApplyResources(this.FileHorizontalLine, "FileHorizontalLine");
            this.FileHorizontalLine.Name = "FileHorizontalLine";
            // 
            // FileDestinationCheckBox
            // 
            resources.ApplyResources(this.FileDestinationCheckBox, "FileDestinationCheckBox");
            this.FileDestinationCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.FileDestinationCheckBox.Name = "FileDestinationCheckBox";
            this.FileDestinationCheckBox.UseVisualStyleBackColor = true;
            // 
            // FilenameCheckBox
            // 
            resources.ApplyResources(this.FilenameCheckBox, "FilenameCheckBox");
            this.FilenameCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.FilenameCheckBox.Name = "FilenameCheckBox";
            this.FilenameCheckBox.UseVisualStyleBackColor = true;
            // 
            // OptionsCheckBox
            // 
            resources.ApplyResources(this.OptionsCheckBox, "OptionsCheckBox");
            this.OptionsCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.OptionsCheckBox.Name = "OptionsCheckBox";
            this.OptionsCheckBox.UseVisualStyleBackColor = true;
            // 
            // AccountinghorizontalLine
            // 
            this.AccountinghorizontalLine.DoubleLine = true;
            this.AccountinghorizontalLine.ForeColor = System.Drawing.Color.White;
            this.AccountinghorizontalLine.LineColor = System.Drawing.SystemColors.ButtonShadow;
            this.AccountinghorizontalLine.LineMargin = new System.Windows.Forms.Padding(0);
            resources.ApplyResources(this.AccountinghorizontalLine, "AccountinghorizontalLine");
            this.AccountinghorizontalLine.Name = "AccountinghorizontalLine";
            // 
            // FileCropCheckBox
            // 
            resources.ApplyResources(this.FileCropCheckBox, "FileCropCheckBox");
            this.FileCropCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.FileCropCheckBox.Name = "FileCropCheckBox";
            this.FileCropCheckBox.UseVisualStyleBackColor = true;
            // 
            // AccountCheckBox
            // 
            resources.ApplyResources(this.AccountCheckBox, "AccountCheckBox");
            this.AccountCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.AccountCheckBox.Name = "AccountCheckBox";
            this.AccountCheckBox.UseVisualStyleBackColor = true;
            // 
            // textBoxPresetName
            // 
            this.textBoxPresetName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.textBoxPresetName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxPresetName.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.textBoxPresetName, "textBoxPresetName");
            this.textBoxPresetName.Name = "textBoxPresetName";
            // 
            // buttonEditIncludes
            // 
            this.buttonEditIncludes.BackColor = System.Drawing.Color.DimGray;
            this.tableLayoutPanelSimple2.SetColumnSpan(this.buttonEditIncludes, 2);
            this.buttonEditIncludes.FlatAppearance.BorderSize = 0;
            this.buttonEditIncludes.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonEditIncludes.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.buttonEditIncludes, "buttonEditIncludes");
            this.buttonEditIncludes.Name = "buttonEditIncludes";
            this.buttonEditIncludes.UseVisualStyleBackColor = false;
            this.buttonEditIncludes.Click += new System.EventHandler(this.buttonEditIncludes_Click);
            // 
            // PresetDialog
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.tableLayoutPanelSimple2);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PresetDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.PresetDialog_HelpButtonClicked);
            this.Load += new System.EventHandler(this.PresetDialog_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PresetDialog_HelpRequested);
            this.tableLayoutPanelSimple2.ResumeLayout(false);
            this.tableLayoutPanelSimple2.PerformLayout();
            this.panelPresets.ResumeLayout(false);
            this.panelPresets.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Label label2;
        private IxroRo.HorizontalLine ScanHorizontalLine;
        private IxroRo.CheckBoxSimple ScanInputCheckBox;
        private IxroRo.CheckBoxSimple OptionCheckBox;
        private IxroRo.HorizontalLine ImageAdjustmentHorizontalLine;
        private IxroRo.CheckBoxSimple ImageTypeCheckBox;
        private IxroRo.CheckBoxSimple SharpenAndBlurCheckBox;
        private IxroRo.CheckBoxSimple RotationAndMirrorCheckBox;
        private IxroRo.HorizontalLine FileHorizontalLine;
        private IxroRo.HorizontalLine PrintHorizontalLine;
        private IxroRo.CheckBoxSimple ColorManagementCheckBox;
        private IxroRo.CheckBoxSimple CopiesCheckBox;
        private IxroRo.CheckBoxSimple FilenameCheckBox;
        private IxroRo.CheckBoxSimple OptionsCheckBox;
        private IxroRo.CheckBoxSimple OutputResizeCheckBox;
        private System.Windows.Forms.Button buttonCancel;
        private IxroRo.CheckBoxSimple ResolutionCheckBox;
        private IxroRo.CheckBoxSimple PrinterCheckBox;
        private IxroRo.CheckBoxSimple ColorAndPaletteCheckBox;
        private IxroRo.TextBoxSimple textBoxPresetName;
        private IxroRo.CheckBoxSimple LevelsAndThresholdCheckBox;
        private IxroRo.CheckBoxSimple QualityCheckBox;
        private IxroRo.CheckBoxSimple MediaSourceCheckBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonEditIncludes;
        private IxroRo.HorizontalLine InputFilehorizontalLine;
        private IxroRo.CheckBoxSimple FileCropCheckBox;
        private IxroRo.TableLayoutPanelSimple panelPresets;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple2;
        private IxroRo.CheckBoxSimple FileDestinationCheckBox;
        private IxroRo.HorizontalLine AccountinghorizontalLine;
        private IxroRo.CheckBoxSimple AccountCheckBox;
    }
}
