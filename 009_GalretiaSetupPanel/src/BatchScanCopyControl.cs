/*
 * Builds a panel for batch scan copying whose one section is a collapsible logging group holding a
 * checkbox, a text box, a file button and a label, stacked top-down inside a wrap panel. The
 * constructor runs the designer layout, then enables double-buffered painting and auto-sizing.
 * Assigning Engine stores the business engine and subscribes OnParamChanged to its scanner
 * settings' ParamChanged event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Galretia.SetupPanel
{
    /// <summary>
    /// Control to handle the batch scan file copy.
    /// </summary>
    public class BatchScanCopyControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label label2;
        private IxroRo.CheckBoxSimple LogCheckBox;
        private IxroRo.TextBoxSimple LogTextBox;
        private System.Windows.Forms.Button LogFileButton;
        private IxroRo.HelpProvider HelpProvider;
        private IxroRo.FlowPanelAppearance flowPanelAppearance1;
        private IxroRo.WrapPanel flowPanel1;
        private IxroRo.FlowHeaderPanel LoggingFlowPanel;

        /// <summary>
        /// Set only through the write-only Engine property.
        /// </summary>
        private IxnoRel.StateMachine.BusinessEngine engine;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container owns flowPanelAppearance1 and HelpProvider, so disposing it releases
            // them as well.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatchScanCopyControl));
            this.LoggingFlowPanel = new IxroRo.FlowHeaderPanel();
            this.flowPanelAppearance1 = new IxroRo.FlowPanelAppearance(this.components);
            this.LogFileButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.LogCheckBox = new IxroRo.CheckBoxSimple();
            this.LogTextBox = new IxroRo.TextBoxSimple();
            this.HelpProvider = new IxroRo.HelpProvider(this.components);
            this.flowPanel1 = new IxroRo.WrapPanel();
            ((System.ComponentModel.ISupportInitialize)(this.LoggingFlowPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LoggingFlowPanel.PanelHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LoggingFlowPanel.PanelMain)).BeginInit();
            this.LoggingFlowPanel.PanelMain.SuspendLayout();
            this.LoggingFlowPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flowPanel1)).BeginInit();
            this.flowPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // LoggingFlowPanel
            // 
            this.LoggingFlowPanel.Appearance = this.flowPanelAppearance1;
            this.LoggingFlowPanel.AutoColor = true;
            this.LoggingFlowPanel.HeaderOnly = false;
            resources.ApplyResources(this.LoggingFlowPanel, "LoggingFlowPanel");
            this.LoggingFlowPanel.Name = "LoggingFlowPanel";
            // 
            // LoggingFlowPanel.PanelHeader
            // 
            resources.ApplyResources(this.LoggingFlowPanel.PanelHeader, "LoggingFlowPanel.HeaderPanel");
            this.LoggingFlowPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(202)))));
            this.LoggingFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(140)))), ((int)(((byte)(150)))));
            this.LoggingFlowPanel.PanelHeader.BorderThickness = 1;
            this.LoggingFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.LoggingFlowPanel.PanelHeader.Name = "HeaderPanel";
            this.LoggingFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.LoggingFlowPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            // 
            // LoggingFlowPanel.PanelMain
            // 
            resources.ApplyResources(this.LoggingFlowPanel.PanelMain, "LoggingFlowPanel.MainPanel");
            this.LoggingFlowPanel.PanelMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(222)))), ((int)(((byte)(226)))));
            this.LoggingFlowPanel.PanelMain.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(140)))), ((int)(((byte)(150)))));
            this.LoggingFlowPanel.PanelMain.BorderThickness = 1;
            this.LoggingFlowPanel.PanelMain.Controls.Add(this.LogFileButton);
            this.LoggingFlowPanel.PanelMain.Controls.Add(this.label2);
            this.LoggingFlowPanel.PanelMain.Controls.Add(this.LogCheckBox);
            this.LoggingFlowPanel.PanelMain.Controls.Add(this.LogTextBox);
            this.LoggingFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.LoggingFlowPanel.PanelMain.Name = "MainPanel";
            this.LoggingFlowPanel.PanelMain.RoundedRectRadiusLower = 1;
            this.LoggingFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // flowPanelAppearance1
            // 
            this.flowPanelAppearance1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(140)))), ((int)(((byte)(150)))));
            this.flowPanelAppearance1.ButtonAlignment = IxroRo.Alignment.Right;
            this.flowPanelAppearance1.ButtonBorderColor = System.Drawing.Color.DarkGray;
            this.flowPanelAppearance1.ButtonMargin = new System.Windows.Forms.Padding(5, 0, 7, 0);
            this.flowPanelAppearance1.ExpandButtonBackColor = System.Drawing.Color.Gainsboro;
            this.flowPanelAppearance1.ExpandButtonBorderColor = System.Drawing.Color.DarkGray;
            this.flowPanelAppearance1.ExpandButtonForeColor = System.Drawing.Color.DimGray;
            this.flowPanelAppearance1.ExpandButtonSize = IxroRo.ExpandButtonSize.Normal;
            this.flowPanelAppearance1.HeaderBackgroundImage = null;
            this.flowPanelAppearance1.HeaderColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(202)))));
            this.flowPanelAppearance1.HeaderHeight = 20;
            this.flowPanelAppearance1.HeaderMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.flowPanelAppearance1.LineColor = System.Drawing.Color.LightGray;
            this.flowPanelAppearance1.PanelColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(222)))), ((int)(((byte)(226)))));
            this.flowPanelAppearance1.PanelExpandCollapseTime = 250;
            this.flowPanelAppearance1.RoundedRectRadius = 1;
            this.flowPanelAppearance1.ShowHeaderLineWhenExpanded = true;
            // 
            // LogFileButton
            // 
            this.LogFileButton.BackColor = System.Drawing.Color.Transparent;
            this.LogFileButton.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.LogFileButton, "LogFileButton");
            this.LogFileButton.Name = "LogFileButton";
            this.HelpProvider.SetShowHelp(this.LogFileButton, ((bool)(resources.GetObject("LogFileButton.ShowHelp"))));
            this.LogFileButton.TabStop = false;
            this.LogFileButton.UseVisualStyleBackColor = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Name = "label2";
            this.HelpProvider.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
            // 
            // LogCheckBox
            // 
            resources.ApplyResources(this.LogCheckBox, "LogCheckBox");
            this.LogCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.LogCheckBox.ForeColor = System.Drawing.Color.Black;
            this.LogCheckBox.Name = "LogCheckBox";
            this.HelpProvider.SetShowHelp(this.LogCheckBox, ((bool)(resources.GetObject("LogCheckBox.ShowHelp"))));
            this.LogCheckBox.UseVisualStyleBackColor = false;
            this.LogCheckBox.CheckedChanged += new System.EventHandler(this.LogCheckBox_CheckedChanged);
            // 
            // LogTextBox
            // 
            resources.ApplyResources(this.LogTextBox, "LogTextBox");
            this.LogTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.LogTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.LogTextBox.Name = "LogTextBox";
            this.HelpProvider.SetShowHelp(this.LogTextBox, ((bool)(resources.GetObject("LogTextBox.ShowHelp"))));
            this.LogTextBox.TabStop = false;
            // 
            // HelpProvider
            // 
            resources.ApplyResources(this.HelpProvider, "HelpProvider");
            // 
            // flowPanel1
            // 
            resources.ApplyResources(this.flowPanel1, "flowPanel1");
            this.flowPanel1.BackColor = System.Drawing.Color.Transparent;
            this.flowPanel1.BorderColor = System.Drawing.Color.Black;
            this.flowPanel1.BorderThickness = 0;
            this.flowPanel1.Controls.Add(this.LoggingFlowPanel);
            this.flowPanel1.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.flowPanel1.Name = "flowPanel1";
            this.flowPanel1.RoundedRectRadiusLower = 0;
            this.flowPanel1.RoundedRectRadiusUpper = 0;
            // 
            // BatchScanCopyControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.flowPanel1);
            resources.ApplyResources(this, "$this");
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "BatchScanCopyControl";
            this.HelpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            ((System.ComponentModel.ISupportInitialize)(this.LoggingFlowPanel.PanelHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LoggingFlowPanel.PanelMain)).EndInit();
            this.LoggingFlowPanel.PanelMain.ResumeLayout(false);
            this.LoggingFlowPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LoggingFlowPanel)).EndInit();
            this.LoggingFlowPanel.ResumeLayout(false);
            this.LoggingFlowPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flowPanel1)).EndInit();
            this.flowPanel1.ResumeLayout(false);
            this.flowPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public BatchScanCopyControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Together these flags paint through one off-screen buffer and repaint the whole
            // control on resize, which avoids flicker.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            // Lets the control grow or shrink to fit the wrap panel's contents.
            this.AutoSize = true;
        }

        /// <summary>
        /// The business engine of the software.
        /// </summary>
        public IxnoRel.StateMachine.BusinessEngine Engine
        {
            set
            {
                // Value must not be null, since the next line dereferences it.
                engine = value;
                // Each assignment adds one more subscription, and nothing here removes a
                // subscription made to an earlier engine.
                engine.ScanOperations.ScannerSettings.ParamChanged += new EventHandler<IxnoRel.Settings.Item.EventArgsSetting>(OnParamChanged);
            }
        }

        public void InitializeControls()
        {
        }

        protected void OnParamChanged(object sender, IxnoRel.Settings.Item.EventArgsSetting e)
        {
        }

        private void LogCheckBox_CheckedChanged(object sender, EventArgs e)
        {
        }
    }
}
