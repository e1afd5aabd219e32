namespace Galretia.SetupPanel
{
    partial class InputFileControl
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputFileControl));
            this.flowPanelAppearance1 = new IxroRo.FlowPanelAppearance(this.components);
            this.PropertiesFlowPanel = new IxroRo.FlowHeaderPanel();
            this.FileNameHeaderTextBox = new IxroRo.TextBoxSimple();
            this.PropertiesLayoutPanel = new IxroRo.TableLayoutPanelSimple();
            this.FileNameLabel = new System.Windows.Forms.Label();
            this.FolderLabel = new System.Windows.Forms.Label();
            this.FolderTextBox = new IxroRo.TextBoxSimple();
            this.FileNameTextBox = new IxroRo.TextBoxSimple();
            this.ResolutionLabel = new System.Windows.Forms.Label();
            this.FileTypeLabel = new System.Windows.Forms.Label();
            this.ImageTypeLabel = new System.Windows.Forms.Label();
            this.FileTypeTextBox = new IxroRo.TextBoxSimple();
            this.ImageTypeTextBox = new IxroRo.TextBoxSimple();
            this.ResolutionTextBox = new IxroRo.TextBoxSimple();
            this.SizeTextBox = new IxroRo.TextBoxSimple();
            this.label1 = new System.Windows.Forms.Label();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.flowPanel1 = new IxroRo.WrapPanel();
            ((System.ComponentModel.ISupportInitialize)(this.PropertiesFlowPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PropertiesFlowPanel.PanelHeader)).BeginInit();
            this.PropertiesFlowPanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PropertiesFlowPanel.PanelMain)).BeginInit();
            this.PropertiesFlowPanel.PanelMain.SuspendLayout();
            this.PropertiesFlowPanel.SuspendLayout();
            this.PropertiesLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flowPanel1)).BeginInit();
            this.flowPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowPanelAppearance1
            // 
            this.flowPanelAppearance1.BorderColor = System.Drawing.Color.White;
            this.flowPanelAppearance1.ButtonAlignment = IxroRo.Alignment.Right;
            this.flowPanelAppearance1.ButtonBorderColor = System.Drawing.Color.DarkGray;
            this.flowPanelAppearance1.ButtonMargin = new System.Windows.Forms.Padding(5, 0, 7, 0);
            this.flowPanelAppearance1.ExpandButtonBackColor = System.Drawing.Color.Gainsboro;
            this.flowPanelAppearance1.ExpandButtonBorderColor = System.Drawing.Color.DarkGray;
            this.flowPanelAppearance1.ExpandButtonForeColor = System.Drawing.Color.DimGray;
            this.flowPanelAppearance1.ExpandButtonSize = IxroRo.ExpandButtonSize.Normal;
            this.flowPanelAppearance1.HeaderBackgroundImage = null;
            this.flowPanelAppearance1.HeaderColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.flowPanelAppearance1.HeaderHeight = 20;
            this.flowPanelAppearance1.HeaderMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.flowPanelAppearance1.LineColor = System.Drawing.Color.LightGray;
            this.flowPanelAppearance1.PanelColor = System.Drawing.Color.Transparent;
            this.flowPanelAppearance1.PanelExpandCollapseTime = 250;
            this.flowPanelAppearance1.RoundedRectRadius = 1;
            this.flowPanelAppearance1.ShowHeaderLineWhenExpanded = true;
            // 
            // PropertiesFlowPanel
            // 
            this.PropertiesFlowPanel.Appearance = this.flowPanelAppearance1;
            this.PropertiesFlowPanel.HeaderOnly = false;
            resources.ApplyResources(this.PropertiesFlowPanel, "PropertiesFlowPanel");
            this.PropertiesFlowPanel.Name = "PropertiesFlowPanel";
            // 
            // PropertiesFlowPanel.HeaderPanel
            // 
            resources.ApplyResources(this.PropertiesFlowPanel.PanelHeader, "PropertiesFlowPanel.HeaderPanel");
            this.PropertiesFlowPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.PropertiesFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.White;
            this.PropertiesFlowPanel.PanelHeader.BorderThickness = 0;
            this.PropertiesFlowPanel.PanelHeader.Controls.Add(this.FileNameHeaderTextBox);
            this.PropertiesFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.PropertiesFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.PropertiesFlowPanel.PanelHeader.ManualLayout = false;
            this.PropertiesFlowPanel.PanelHeader.Name = "HeaderPanel";
            this.PropertiesFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.PropertiesFlowPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            // 
            // PropertiesFlowPanel.MainPanel
            // 
            resources.ApplyResources(this.PropertiesFlowPanel.PanelMain, "PropertiesFlowPanel.MainPanel");
            this.PropertiesFlowPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            this.PropertiesFlowPanel.PanelMain.BorderColor = System.Drawing.Color.White;
            this.PropertiesFlowPanel.PanelMain.BorderThickness = 0;
            this.PropertiesFlowPanel.PanelMain.Controls.Add(this.PropertiesLayoutPanel);
            this.PropertiesFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.PropertiesFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.PropertiesFlowPanel.PanelMain.ManualLayout = false;
            this.PropertiesFlowPanel.PanelMain.Name = "MainPanel";
            this.PropertiesFlowPanel.PanelMain.RoundedRectRadiusLower = 1;
            this.PropertiesFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // FileNameHeaderTextBox
            // 
            resources.ApplyResources(this.FileNameHeaderTextBox, "FileNameHeaderTextBox");
            this.FileNameHeaderTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.FileNameHeaderTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FileNameHeaderTextBox.ForeColor = System.Drawing.Color.Black;
            this.FileNameHeaderTextBox.Name = "FileNameHeaderTextBox";
            this.FileNameHeaderTextBox.ReadOnly = true;
            this.FileNameHeaderTextBox.Tag = "1";
            // 
            // PropertiesLayoutPanel
            // 
            resources.ApplyResources(this.PropertiesLayoutPanel, "PropertiesLayoutPanel");
            this.PropertiesLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.PropertiesLayoutPanel.Controls.Add(this.FileNameLabel, 0, 1);
            this.PropertiesLayoutPanel.Controls.Add(this.FolderLabel, 0, 0);
            this.PropertiesLayoutPanel.Controls.Add(this.FolderTextBox, 1, 0);
            this.PropertiesLayoutPanel.Controls.Add(this.FileNameTextBox, 1, 1);
            this.PropertiesLayoutPanel.Controls.Add(this.ResolutionLabel, 0, 4);
            this.PropertiesLayoutPanel.Controls.Add(this.FileTypeLabel, 0, 2);
            this.PropertiesLayoutPanel.Controls.Add(this.ImageTypeLabel, 0, 3);
            this.PropertiesLayoutPanel.Controls.Add(this.FileTypeTextBox, 1, 2);
            this.PropertiesLayoutPanel.Controls.Add(this.ImageTypeTextBox, 1, 3);
            this.PropertiesLayoutPanel.Controls.Add(this.ResolutionTextBox, 1, 4);
            this.PropertiesLayoutPanel.Controls.Add(this.SizeTextBox, 1, 5);
            this.PropertiesLayoutPanel.Controls.Add(this.label1, 0, 5);
            this.PropertiesLayoutPanel.ForeColor = System.Drawing.Color.Black;
            this.PropertiesLayoutPanel.Name = "PropertiesLayoutPanel";
            this.PropertiesLayoutPanel.TabStop = true;
            // 
            // FileNameLabel
            // 
            resources.ApplyResources(this.FileNameLabel, "FileNameLabel");
            this.FileNameLabel.BackColor = System.Drawing.Color.Transparent;
            this.FileNameLabel.ForeColor = System.Drawing.Color.White;
            this.FileNameLabel.Name = "FileNameLabel";
            // 
            // FolderLabel
            // 
            resources.ApplyResources(this.FolderLabel, "FolderLabel");
            this.FolderLabel.BackColor = System.Drawing.Color.Transparent;
            this.FolderLabel.ForeColor = System.Drawing.Color.White;
            this.FolderLabel.Name = "FolderLabel";
            // 
            // FolderTextBox
            // 
            resources.ApplyResources(this.FolderTextBox, "FolderTextBox");
            this.FolderTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.FolderTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.FolderTextBox.ForeColor = System.Drawing.Color.White;
            this.FolderTextBox.Name = "FolderTextBox";
            this.FolderTextBox.ReadOnly = true;
            // 
            // FileNameTextBox
            // 
            resources.ApplyResources(this.FileNameTextBox, "FileNameTextBox");
            this.FileNameTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.FileNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.FileNameTextBox.ForeColor = System.Drawing.Color.White;
            this.FileNameTextBox.Name = "FileNameTextBox";
            this.FileNameTextBox.ReadOnly = true;
            // 
            // ResolutionLabel
            // 
            resources.ApplyResources(this.ResolutionLabel, "ResolutionLabel");
            this.ResolutionLabel.BackColor = System.Drawing.Color.Transparent;
            this.ResolutionLabel.ForeColor = System.Drawing.Color.White;
            this.ResolutionLabel.Name = "ResolutionLabel";
            // 
            // FileTypeLabel
            // 
            resources.ApplyResources(this.FileTypeLabel, "FileTypeLabel");
            this.FileTypeLabel.BackColor = System.Drawing.Color.Transparent;
            this.FileTypeLabel.ForeColor = System.Drawing.Color.White;
            this.FileTypeLabel.Name = "FileTypeLabel";
            // 
            // ImageTypeLabel
            // 
            resources.ApplyResources(this.ImageTypeLabel, "ImageTypeLabel");
            this.ImageTypeLabel.BackColor = System.Drawing.Color.Transparent;
            this.ImageTypeLabel.ForeColor = System.Drawing.Color.White;
            this.ImageTypeLabel.Name = "ImageTypeLabel";
            // 
            // FileTypeTextBox
            // 
            resources.ApplyResources(this.FileTypeTextBox, "FileTypeTextBox");
            this.FileTypeTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.FileTypeTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.FileTypeTextBox.ForeColor = System.Drawing.Color.White;
            this.FileTypeTextBox.Name = "FileTypeTextBox";
            this.FileTypeTextBox.ReadOnly = true;
            // 
            // ImageTypeTextBox
            // 
            resources.ApplyResources(this.ImageTypeTextBox, "ImageTypeTextBox");
            this.ImageTypeTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.ImageTypeTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ImageTypeTextBox.ForeColor = System.Drawing.Color.White;
            this.ImageTypeTextBox.Name = "ImageTypeTextBox";
            this.ImageTypeTextBox.ReadOnly = true;
            // 
            // ResolutionTextBox
            // 
            resources.ApplyResources(this.ResolutionTextBox, "ResolutionTextBox");
            this.ResolutionTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.ResolutionTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ResolutionTextBox.ForeColor = System.Drawing.Color.White;
            this.ResolutionTextBox.Name = "ResolutionTextBox";
            this.ResolutionTextBox.ReadOnly = true;
            // 
            // SizeTextBox
            // 
            resources.ApplyResources(this.SizeTextBox, "SizeTextBox");
            this.SizeTextBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.SizeTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.SizeTextBox.ForeColor = System.Drawing.Color.White;
            this.SizeTextBox.Name = "SizeTextBox";
            this.SizeTextBox.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Name = "label1";
            // 
            // ToolTip
            // 
            this.ToolTip.AutoPopDelay = 5000;
            this.ToolTip.InitialDelay = 2000;
            this.ToolTip.ReshowDelay = 2000;
            // 
            // flowPanel1
            // 
            resources.ApplyResources(this.flowPanel1, "flowPanel1");
            this.flowPanel1.BackColor = System.Drawing.Color.Transparent;
            this.flowPanel1.BorderColor = System.Drawing.Color.Transparent;
            this.flowPanel1.BorderThickness = 0;
            this.flowPanel1.Controls.Add(this.PropertiesFlowPanel);
            this.flowPanel1.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.flowPanel1.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.flowPanel1.ManualLayout = false;
            this.flowPanel1.Name = "flowPanel1";
            this.flowPanel1.RoundedRectRadiusLower = 0;
            this.flowPanel1.RoundedRectRadiusUpper = 0;
            // 
            // InputFileControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.Controls.Add(this.flowPanel1);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this, "$this");
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "InputFileControl";
            ((System.ComponentModel.ISupportInitialize)(this.PropertiesFlowPanel.PanelHeader)).EndInit();
            this.PropertiesFlowPanel.PanelHeader.ResumeLayout(false);
            this.PropertiesFlowPanel.PanelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PropertiesFlowPanel.PanelMain)).EndInit();
            this.PropertiesFlowPanel.PanelMain.ResumeLayout(false);
            this.PropertiesFlowPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PropertiesFlowPanel)).EndInit();
            this.PropertiesFlowPanel.ResumeLayout(false);
            this.PropertiesFlowPanel.PerformLayout();
            this.PropertiesLayoutPanel.ResumeLayout(false);
            this.PropertiesLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flowPanel1)).EndInit();
            this.flowPanel1.ResumeLayout(false);
            this.flowPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolTip ToolTip;
        private IxroRo.TableLayoutPanelSimple PropertiesLayoutPanel;
        private System.Windows.Forms.Label FileNameLabel;
        private System.Windows.Forms.Label FolderLabel;
        private IxroRo.TextBoxSimple FileNameHeaderTextBox;
        private System.Windows.Forms.Label ResolutionLabel;
        private System.Windows.Forms.Label FileTypeLabel;
        private System.Windows.Forms.Label ImageTypeLabel;
        private IxroRo.TextBoxSimple FolderTextBox;
        private IxroRo.TextBoxSimple FileNameTextBox;
        private IxroRo.TextBoxSimple FileTypeTextBox;
        private IxroRo.TextBoxSimple ImageTypeTextBox;
        private IxroRo.TextBoxSimple ResolutionTextBox;
        private IxroRo.TextBoxSimple SizeTextBox;
        private System.Windows.Forms.Label label1;
        private IxroRo.FlowPanelAppearance flowPanelAppearance1;
        private IxroRo.WrapPanel flowPanel1;
        private IxroRo.FlowHeaderPanel PropertiesFlowPanel;
    }
}
