namespace Galretia.SetupPanel
{
    partial class MainControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainControl));
            this.ScrollPanel = new IxroRo.WrapScrollPanel();
            this.ScanFlowPanel = new IxroRo.FlowHeaderPanel();
            this.flowPanelAppearance1 = new IxroRo.FlowPanelAppearance(this.components);
            this.FileInputFileFlowPanel = new IxroRo.FlowHeaderPanel();
            this.ScanImageAdjustFlowPanel = new IxroRo.FlowHeaderPanel();
            this.FileImageAdjustFlowPanel = new IxroRo.FlowHeaderPanel();
            this.ScanOutputFileFlowPanel = new IxroRo.FlowHeaderPanel();
            this.FileOutputFileFlowPanel = new IxroRo.FlowHeaderPanel();
            this.CopyPrintFlowPanel = new IxroRo.FlowHeaderPanel();
            this.FilePrintFlowPanel = new IxroRo.FlowHeaderPanel();
            this.AccountingFlowPanel = new IxroRo.FlowHeaderPanel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.ScanControl = new Galretia.SetupPanel.ScanControl();
            this.FileInputFileControl = new Galretia.SetupPanel.InputFileControl();
            this.ScanImageAdjustControl = new Galretia.SetupPanel.ImageAdjustControl();
            this.FileImageAdjustControl = new Galretia.SetupPanel.ImageAdjustControl();
            this.ScanOutputFileControl = new Galretia.SetupPanel.OutputFileControl();
            this.FileOutputFileControl = new Galretia.SetupPanel.OutputFileControl();
            this.CopyPrintControl = new Galretia.SetupPanel.OutputPrinterControl();
            this.FilePrintControl = new Galretia.SetupPanel.OutputPrinterControl();
            this.AccountingControl = new Galretia.SetupPanel.Accounting.AccountingPanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.ScrollPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScrollPanel.PanelMain)).BeginInit();
            this.ScrollPanel.PanelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ScanFlowPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScanFlowPanel.PanelHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScanFlowPanel.PanelMain)).BeginInit();
            this.ScanFlowPanel.PanelMain.SuspendLayout();
            this.ScanFlowPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FileInputFileFlowPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FileInputFileFlowPanel.PanelHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FileInputFileFlowPanel.PanelMain)).BeginInit();
            this.FileInputFileFlowPanel.PanelMain.SuspendLayout();
            this.FileInputFileFlowPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ScanImageAdjustFlowPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScanImageAdjustFlowPanel.PanelHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScanImageAdjustFlowPanel.PanelMain)).BeginInit();
            this.ScanImageAdjustFlowPanel.PanelMain.SuspendLayout();
            this.ScanImageAdjustFlowPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FileImageAdjustFlowPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FileImageAdjustFlowPanel.PanelHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FileImageAdjustFlowPanel.PanelMain)).BeginInit();
            this.FileImageAdjustFlowPanel.PanelMain.SuspendLayout();
            this.FileImageAdjustFlowPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ScanOutputFileFlowPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScanOutputFileFlowPanel.PanelHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScanOutputFileFlowPanel.PanelMain)).BeginInit();
            this.ScanOutputFileFlowPanel.PanelMain.SuspendLayout();
            this.ScanOutputFileFlowPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FileOutputFileFlowPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FileOutputFileFlowPanel.PanelHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FileOutputFileFlowPanel.PanelMain)).BeginInit();
            this.FileOutputFileFlowPanel.PanelMain.SuspendLayout();
            this.FileOutputFileFlowPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CopyPrintFlowPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CopyPrintFlowPanel.PanelHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CopyPrintFlowPanel.PanelMain)).BeginInit();
            this.CopyPrintFlowPanel.PanelMain.SuspendLayout();
            this.CopyPrintFlowPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FilePrintFlowPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FilePrintFlowPanel.PanelHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FilePrintFlowPanel.PanelMain)).BeginInit();
            this.FilePrintFlowPanel.PanelMain.SuspendLayout();
            this.FilePrintFlowPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AccountingFlowPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AccountingFlowPanel.PanelHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AccountingFlowPanel.PanelMain)).BeginInit();
            this.AccountingFlowPanel.PanelMain.SuspendLayout();
            this.AccountingFlowPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ScrollPanel
            // 
            this.ScrollPanel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.ScrollPanel, "ScrollPanel");
            this.ScrollPanel.Name = "ScrollPanel";
            // 
            // ScrollPanel.MainPanel
            // 
            resources.ApplyResources(this.ScrollPanel.PanelMain, "ScrollPanel.MainPanel");
            this.ScrollPanel.PanelMain.BorderColor = System.Drawing.Color.Black;
            this.ScrollPanel.PanelMain.BorderThickness = 0;
            this.ScrollPanel.PanelMain.Controls.Add(this.ScanFlowPanel);
            this.ScrollPanel.PanelMain.Controls.Add(this.FileInputFileFlowPanel);
            this.ScrollPanel.PanelMain.Controls.Add(this.ScanImageAdjustFlowPanel);
            this.ScrollPanel.PanelMain.Controls.Add(this.FileImageAdjustFlowPanel);
            this.ScrollPanel.PanelMain.Controls.Add(this.ScanOutputFileFlowPanel);
            this.ScrollPanel.PanelMain.Controls.Add(this.FileOutputFileFlowPanel);
            this.ScrollPanel.PanelMain.Controls.Add(this.CopyPrintFlowPanel);
            this.ScrollPanel.PanelMain.Controls.Add(this.FilePrintFlowPanel);
            this.ScrollPanel.PanelMain.Controls.Add(this.AccountingFlowPanel);
            this.ScrollPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.ScrollPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.ScrollPanel.PanelMain.ManualLayout = false;
            this.ScrollPanel.PanelMain.Name = "MainPanel";
            this.ScrollPanel.PanelMain.RoundedRectRadiusLower = 0;
            this.ScrollPanel.PanelMain.RoundedRectRadiusUpper = 0;
            this.ScrollPanel.ScrollButtonDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))));
            this.ScrollPanel.ScrollButtonUpBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))));
            this.ScrollPanel.ScrollPanelPadding = new System.Windows.Forms.Padding(0);
            // 
            // ScanFlowPanel
            // 
            this.ScanFlowPanel.Appearance = this.flowPanelAppearance1;
            this.ScanFlowPanel.HeaderOnly = false;
            resources.ApplyResources(this.ScanFlowPanel, "ScanFlowPanel");
            this.ScanFlowPanel.Name = "ScanFlowPanel";
            // 
            // ScanFlowPanel.HeaderPanel
            // 
            resources.ApplyResources(this.ScanFlowPanel.PanelHeader, "ScanFlowPanel.HeaderPanel");
            this.ScanFlowPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(175)))), ((int)(((byte)(175)))));
            this.ScanFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.ScanFlowPanel.PanelHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ScanFlowPanel.PanelHeader.BorderThickness = 0;
            this.ScanFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.ScanFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.ScanFlowPanel.PanelHeader.ManualLayout = false;
            this.ScanFlowPanel.PanelHeader.Name = "HeaderPanel";
            this.ScanFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.ScanFlowPanel.PanelHeader.RoundedRectRadiusUpper = 0;
            // 
            // ScanFlowPanel.MainPanel
            // 
            resources.ApplyResources(this.ScanFlowPanel.PanelMain, "ScanFlowPanel.MainPanel");
            this.ScanFlowPanel.PanelMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))));
            this.ScanFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.ScanFlowPanel.PanelMain.BorderThickness = 1;
            this.ScanFlowPanel.PanelMain.Controls.Add(this.ScanControl);
            this.ScanFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.ScanFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.ScanFlowPanel.PanelMain.ManualLayout = false;
            this.ScanFlowPanel.PanelMain.Name = "MainPanel";
            this.ScanFlowPanel.PanelMain.RoundedRectRadiusLower = 0;
            this.ScanFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // flowPanelAppearance1
            // 
            this.flowPanelAppearance1.BorderColor = System.Drawing.Color.Transparent;
            this.flowPanelAppearance1.ButtonAlignment = IxroRo.Alignment.Right;
            this.flowPanelAppearance1.ButtonBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(138)))), ((int)(((byte)(161)))));
            this.flowPanelAppearance1.ButtonMargin = new System.Windows.Forms.Padding(0, 3, 6, 0);
            this.flowPanelAppearance1.ExpandButtonBackColor = System.Drawing.Color.Transparent;
            this.flowPanelAppearance1.ExpandButtonBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(138)))), ((int)(((byte)(161)))));
            this.flowPanelAppearance1.ExpandButtonForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(74)))), ((int)(((byte)(103)))));
            this.flowPanelAppearance1.ExpandButtonSize = IxroRo.ExpandButtonSize.Medium;
            this.flowPanelAppearance1.HeaderBackgroundImage = null;
            this.flowPanelAppearance1.HeaderColor = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(175)))), ((int)(((byte)(175)))));
            this.flowPanelAppearance1.HeaderHeight = 26;
            this.flowPanelAppearance1.HeaderMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.flowPanelAppearance1.LineColor = System.Drawing.Color.LightGray;
            this.flowPanelAppearance1.PanelColor = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))));
            this.flowPanelAppearance1.PanelExpandCollapseTime = 250;
            this.flowPanelAppearance1.RoundedRectRadius = 0;
            this.flowPanelAppearance1.ShowHeaderLineWhenExpanded = true;
            // 
            // FileInputFileFlowPanel
            // 
            this.FileInputFileFlowPanel.Appearance = this.flowPanelAppearance1;
            this.FileInputFileFlowPanel.HeaderOnly = false;
            resources.ApplyResources(this.FileInputFileFlowPanel, "FileInputFileFlowPanel");
            this.FileInputFileFlowPanel.Name = "FileInputFileFlowPanel";
            // 
            // FileInputFileFlowPanel.HeaderPanel
            // 
            resources.ApplyResources(this.FileInputFileFlowPanel.PanelHeader, "FileInputFileFlowPanel.HeaderPanel");
            this.FileInputFileFlowPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(175)))), ((int)(((byte)(175)))));
            this.FileInputFileFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.FileInputFileFlowPanel.PanelHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.FileInputFileFlowPanel.PanelHeader.BorderThickness = 0;
            this.FileInputFileFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.FileInputFileFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.FileInputFileFlowPanel.PanelHeader.ManualLayout = false;
            this.FileInputFileFlowPanel.PanelHeader.Name = "HeaderPanel";
            this.FileInputFileFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.FileInputFileFlowPanel.PanelHeader.RoundedRectRadiusUpper = 0;
            // 
            // FileInputFileFlowPanel.MainPanel
            // 
            resources.ApplyResources(this.FileInputFileFlowPanel.PanelMain, "FileInputFileFlowPanel.MainPanel");
            this.FileInputFileFlowPanel.PanelMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))));
            this.FileInputFileFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.FileInputFileFlowPanel.PanelMain.BorderThickness = 0;
            this.FileInputFileFlowPanel.PanelMain.Controls.Add(this.FileInputFileControl);
            this.FileInputFileFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.FileInputFileFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.FileInputFileFlowPanel.PanelMain.ManualLayout = false;
            this.FileInputFileFlowPanel.PanelMain.Name = "MainPanel";
            this.FileInputFileFlowPanel.PanelMain.RoundedRectRadiusLower = 0;
            this.FileInputFileFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // ScanImageAdjustFlowPanel
            // 
            this.ScanImageAdjustFlowPanel.Appearance = this.flowPanelAppearance1;
            this.ScanImageAdjustFlowPanel.HeaderOnly = false;
            resources.ApplyResources(this.ScanImageAdjustFlowPanel, "ScanImageAdjustFlowPanel");
            this.ScanImageAdjustFlowPanel.Name = "ScanImageAdjustFlowPanel";
            // 
            // ScanImageAdjustFlowPanel.HeaderPanel
            // 
            resources.ApplyResources(this.ScanImageAdjustFlowPanel.PanelHeader, "ScanImageAdjustFlowPanel.HeaderPanel");
            this.ScanImageAdjustFlowPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(175)))), ((int)(((byte)(175)))));
            this.ScanImageAdjustFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.ScanImageAdjustFlowPanel.PanelHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ScanImageAdjustFlowPanel.PanelHeader.BorderThickness = 0;
            this.ScanImageAdjustFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.ScanImageAdjustFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.ScanImageAdjustFlowPanel.PanelHeader.ManualLayout = false;
            this.ScanImageAdjustFlowPanel.PanelHeader.Name = "HeaderPanel";
            this.ScanImageAdjustFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.ScanImageAdjustFlowPanel.PanelHeader.RoundedRectRadiusUpper = 0;
            // 
            // ScanImageAdjustFlowPanel.MainPanel
            // 
            resources.ApplyResources(this.ScanImageAdjustFlowPanel.PanelMain, "ScanImageAdjustFlowPanel.MainPanel");
            this.ScanImageAdjustFlowPanel.PanelMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))));
            this.ScanImageAdjustFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.ScanImageAdjustFlowPanel.PanelMain.BorderThickness = 1;
            this.ScanImageAdjustFlowPanel.PanelMain.Controls.Add(this.ScanImageAdjustControl);
            this.ScanImageAdjustFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.ScanImageAdjustFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.ScanImageAdjustFlowPanel.PanelMain.ManualLayout = false;
            this.ScanImageAdjustFlowPanel.PanelMain.Name = "MainPanel";
            this.ScanImageAdjustFlowPanel.PanelMain.RoundedRectRadiusLower = 0;
            this.ScanImageAdjustFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // FileImageAdjustFlowPanel
            // 
            this.FileImageAdjustFlowPanel.Appearance = this.flowPanelAppearance1;
            this.FileImageAdjustFlowPanel.HeaderOnly = false;
            resources.ApplyResources(this.FileImageAdjustFlowPanel, "FileImageAdjustFlowPanel");
            this.FileImageAdjustFlowPanel.Name = "FileImageAdjustFlowPanel";
            // 
            // FileImageAdjustFlowPanel.HeaderPanel
            // 
            resources.ApplyResources(this.FileImageAdjustFlowPanel.PanelHeader, "FileImageAdjustFlowPanel.HeaderPanel");
            this.FileImageAdjustFlowPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(175)))), ((int)(((byte)(175)))));
            this.FileImageAdjustFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.FileImageAdjustFlowPanel.PanelHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.FileImageAdjustFlowPanel.PanelHeader.BorderThickness = 0;
            this.FileImageAdjustFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.FileImageAdjustFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.FileImageAdjustFlowPanel.PanelHeader.ManualLayout = false;
            this.FileImageAdjustFlowPanel.PanelHeader.Name = "HeaderPanel";
            this.FileImageAdjustFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.FileImageAdjustFlowPanel.PanelHeader.RoundedRectRadiusUpper = 0;
            // 
            // FileImageAdjustFlowPanel.MainPanel
            // 
            resources.ApplyResources(this.FileImageAdjustFlowPanel.PanelMain, "FileImageAdjustFlowPanel.MainPanel");
            this.FileImageAdjustFlowPanel.PanelMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))));
            this.FileImageAdjustFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.FileImageAdjustFlowPanel.PanelMain.BorderThickness = 1;
            this.FileImageAdjustFlowPanel.PanelMain.Controls.Add(this.FileImageAdjustControl);
            this.FileImageAdjustFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.FileImageAdjustFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.FileImageAdjustFlowPanel.PanelMain.ManualLayout = false;
            this.FileImageAdjustFlowPanel.PanelMain.Name = "MainPanel";
            this.FileImageAdjustFlowPanel.PanelMain.RoundedRectRadiusLower = 0;
            this.FileImageAdjustFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // ScanOutputFileFlowPanel
            // 
            this.ScanOutputFileFlowPanel.Appearance = this.flowPanelAppearance1;
            this.ScanOutputFileFlowPanel.HeaderOnly = false;
            resources.ApplyResources(this.ScanOutputFileFlowPanel, "ScanOutputFileFlowPanel");
            this.ScanOutputFileFlowPanel.Name = "ScanOutputFileFlowPanel";
            // 
            // ScanOutputFileFlowPanel.HeaderPanel
            // 
            resources.ApplyResources(this.ScanOutputFileFlowPanel.PanelHeader, "ScanOutputFileFlowPanel.HeaderPanel");
            this.ScanOutputFileFlowPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(175)))), ((int)(((byte)(175)))));
            this.ScanOutputFileFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.ScanOutputFileFlowPanel.PanelHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ScanOutputFileFlowPanel.PanelHeader.BorderThickness = 0;
            this.ScanOutputFileFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.ScanOutputFileFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.ScanOutputFileFlowPanel.PanelHeader.ManualLayout = false;
            this.ScanOutputFileFlowPanel.PanelHeader.Name = "HeaderPanel";
            this.ScanOutputFileFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.ScanOutputFileFlowPanel.PanelHeader.RoundedRectRadiusUpper = 0;
            // 
            // ScanOutputFileFlowPanel.MainPanel
            // 
            resources.ApplyResources(this.ScanOutputFileFlowPanel.PanelMain, "ScanOutputFileFlowPanel.MainPanel");
            this.ScanOutputFileFlowPanel.PanelMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))));
            this.ScanOutputFileFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.ScanOutputFileFlowPanel.PanelMain.BorderThickness = 1;
            this.ScanOutputFileFlowPanel.PanelMain.Controls.Add(this.ScanOutputFileControl);
            this.ScanOutputFileFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.ScanOutputFileFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.ScanOutputFileFlowPanel.PanelMain.ManualLayout = false;
            this.ScanOutputFileFlowPanel.PanelMain.Name = "MainPanel";
            this.ScanOutputFileFlowPanel.PanelMain.RoundedRectRadiusLower = 0;
            this.ScanOutputFileFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // FileOutputFileFlowPanel
            // 
            this.FileOutputFileFlowPanel.Appearance = this.flowPanelAppearance1;
            this.FileOutputFileFlowPanel.HeaderOnly = false;
            resources.ApplyResources(this.FileOutputFileFlowPanel, "FileOutputFileFlowPanel");
            this.FileOutputFileFlowPanel.Name = "FileOutputFileFlowPanel";
            // 
            // FileOutputFileFlowPanel.HeaderPanel
            // 
            resources.ApplyResources(this.FileOutputFileFlowPanel.PanelHeader, "FileOutputFileFlowPanel.HeaderPanel");
            this.FileOutputFileFlowPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(175)))), ((int)(((byte)(175)))));
            this.FileOutputFileFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.FileOutputFileFlowPanel.PanelHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.FileOutputFileFlowPanel.PanelHeader.BorderThickness = 0;
            this.FileOutputFileFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.FileOutputFileFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.FileOutputFileFlowPanel.PanelHeader.ManualLayout = false;
            this.FileOutputFileFlowPanel.PanelHeader.Name = "HeaderPanel";
            this.FileOutputFileFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.FileOutputFileFlowPanel.PanelHeader.RoundedRectRadiusUpper = 0;
            // 
            // FileOutputFileFlowPanel.MainPanel
            // 
            resources.ApplyResources(this.FileOutputFileFlowPanel.PanelMain, "FileOutputFileFlowPanel.MainPanel");
            this.FileOutputFileFlowPanel.PanelMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))));
            this.FileOutputFileFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.FileOutputFileFlowPanel.PanelMain.BorderThickness = 1;
            this.FileOutputFileFlowPanel.PanelMain.Controls.Add(this.FileOutputFileControl);
            this.FileOutputFileFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.FileOutputFileFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.FileOutputFileFlowPanel.PanelMain.ManualLayout = false;
            this.FileOutputFileFlowPanel.PanelMain.Name = "MainPanel";
            this.FileOutputFileFlowPanel.PanelMain.RoundedRectRadiusLower = 0;
            this.FileOutputFileFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // CopyPrintFlowPanel
            // 
            this.CopyPrintFlowPanel.Appearance = this.flowPanelAppearance1;
            this.CopyPrintFlowPanel.HeaderOnly = false;
            resources.ApplyResources(this.CopyPrintFlowPanel, "CopyPrintFlowPanel");
            this.CopyPrintFlowPanel.Name = "CopyPrintFlowPanel";
            // 
            // CopyPrintFlowPanel.HeaderPanel
            // 
            resources.ApplyResources(this.CopyPrintFlowPanel.PanelHeader, "CopyPrintFlowPanel.HeaderPanel");
            this.CopyPrintFlowPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(175)))), ((int)(((byte)(175)))));
            this.CopyPrintFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.CopyPrintFlowPanel.PanelHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.CopyPrintFlowPanel.PanelHeader.BorderThickness = 0;
            this.CopyPrintFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.CopyPrintFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.CopyPrintFlowPanel.PanelHeader.ManualLayout = false;
            this.CopyPrintFlowPanel.PanelHeader.Name = "HeaderPanel";
            this.CopyPrintFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.CopyPrintFlowPanel.PanelHeader.RoundedRectRadiusUpper = 0;
            // 
            // CopyPrintFlowPanel.MainPanel
            // 
            resources.ApplyResources(this.CopyPrintFlowPanel.PanelMain, "CopyPrintFlowPanel.MainPanel");
            this.CopyPrintFlowPanel.PanelMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))));
            this.CopyPrintFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.CopyPrintFlowPanel.PanelMain.BorderThickness = 1;
            this.CopyPrintFlowPanel.PanelMain.Controls.Add(this.CopyPrintControl);
            this.CopyPrintFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.CopyPrintFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.CopyPrintFlowPanel.PanelMain.ManualLayout = false;
            this.CopyPrintFlowPanel.PanelMain.Name = "MainPanel";
            this.CopyPrintFlowPanel.PanelMain.RoundedRectRadiusLower = 0;
            this.CopyPrintFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // FilePrintFlowPanel
            // 
            this.FilePrintFlowPanel.Appearance = this.flowPanelAppearance1;
            this.FilePrintFlowPanel.HeaderOnly = false;
            resources.ApplyResources(this.FilePrintFlowPanel, "FilePrintFlowPanel");
            this.FilePrintFlowPanel.Name = "FilePrintFlowPanel";
            // 
            // FilePrintFlowPanel.HeaderPanel
            // 
            resources.ApplyResources(this.FilePrintFlowPanel.PanelHeader, "FilePrintFlowPanel.HeaderPanel");
            this.FilePrintFlowPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(175)))), ((int)(((byte)(175)))));
            this.FilePrintFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.FilePrintFlowPanel.PanelHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.FilePrintFlowPanel.PanelHeader.BorderThickness = 0;
            this.FilePrintFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.FilePrintFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.FilePrintFlowPanel.PanelHeader.ManualLayout = false;
            this.FilePrintFlowPanel.PanelHeader.Name = "HeaderPanel";
            this.FilePrintFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.FilePrintFlowPanel.PanelHeader.RoundedRectRadiusUpper = 0;
            // 
            // FilePrintFlowPanel.MainPanel
            // 
            resources.ApplyResources(this.FilePrintFlowPanel.PanelMain, "FilePrintFlowPanel.MainPanel");
            this.FilePrintFlowPanel.PanelMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))));
            this.FilePrintFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.FilePrintFlowPanel.PanelMain.BorderThickness = 1;
            this.FilePrintFlowPanel.PanelMain.Controls.Add(this.FilePrintControl);
            this.FilePrintFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.FilePrintFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.FilePrintFlowPanel.PanelMain.ManualLayout = false;
            this.FilePrintFlowPanel.PanelMain.Name = "MainPanel";
            this.FilePrintFlowPanel.PanelMain.RoundedRectRadiusLower = 0;
            this.FilePrintFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // AccountingFlowPanel
            // 
            this.AccountingFlowPanel.Appearance = this.flowPanelAppearance1;
            this.AccountingFlowPanel.HeaderOnly = false;
            resources.ApplyResources(this.AccountingFlowPanel, "AccountingFlowPanel");
            this.AccountingFlowPanel.Name = "AccountingFlowPanel";
            // 
            // AccountingFlowPanel.HeaderPanel
            // 
            resources.ApplyResources(this.AccountingFlowPanel.PanelHeader, "AccountingFlowPanel.HeaderPanel");
            this.AccountingFlowPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(175)))), ((int)(((byte)(175)))), ((int)(((byte)(175)))));
            this.AccountingFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.AccountingFlowPanel.PanelHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.AccountingFlowPanel.PanelHeader.BorderThickness = 0;
            this.AccountingFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            this.AccountingFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.AccountingFlowPanel.PanelHeader.ManualLayout = false;
            this.AccountingFlowPanel.PanelHeader.Name = "HeaderPanel";
            this.AccountingFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.AccountingFlowPanel.PanelHeader.RoundedRectRadiusUpper = 0;
            // 
            // AccountingFlowPanel.MainPanel
            // 
            this.AccountingFlowPanel.PanelMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))));
            this.AccountingFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.AccountingFlowPanel.PanelMain.BorderThickness = 0;
            this.AccountingFlowPanel.PanelMain.Controls.Add(this.AccountingControl);
            this.AccountingFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            resources.ApplyResources(this.AccountingFlowPanel.PanelMain, "AccountingFlowPanel.MainPanel");
            this.AccountingFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.AccountingFlowPanel.PanelMain.ManualLayout = false;
            this.AccountingFlowPanel.PanelMain.Name = "MainPanel";
            this.AccountingFlowPanel.PanelMain.RoundedRectRadiusLower = 0;
            this.AccountingFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // ScanControl
            // 
            resources.ApplyResources(this.ScanControl, "ScanControl");
            this.ScanControl.BackColor = System.Drawing.Color.Transparent;
            this.ScanControl.Cursor = System.Windows.Forms.Cursors.Default;
            this.ScanControl.ForeColor = System.Drawing.Color.Black;
            this.ScanControl.Name = "ScanControl";
            // 
            // FileInputFileControl
            // 
            resources.ApplyResources(this.FileInputFileControl, "FileInputFileControl");
            this.FileInputFileControl.BackColor = System.Drawing.Color.Transparent;
            this.FileInputFileControl.Cursor = System.Windows.Forms.Cursors.Default;
            this.FileInputFileControl.ForeColor = System.Drawing.Color.Black;
            this.FileInputFileControl.Name = "FileInputFileControl";
            // 
            // ScanImageAdjustControl
            // 
            resources.ApplyResources(this.ScanImageAdjustControl, "ScanImageAdjustControl");
            this.ScanImageAdjustControl.BackColor = System.Drawing.Color.Transparent;
            this.ScanImageAdjustControl.FileChangedSinceLoaded = false;
            this.ScanImageAdjustControl.FileMode = false;
            this.ScanImageAdjustControl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(236)))), ((int)(((byte)(250)))));
            this.ScanImageAdjustControl.Name = "ScanImageAdjustControl";
            this.ScanImageAdjustControl.Tag = "NoScale";
            // 
            // FileImageAdjustControl
            // 
            resources.ApplyResources(this.FileImageAdjustControl, "FileImageAdjustControl");
            this.FileImageAdjustControl.BackColor = System.Drawing.Color.Transparent;
            this.FileImageAdjustControl.FileChangedSinceLoaded = false;
            this.FileImageAdjustControl.FileMode = true;
            this.FileImageAdjustControl.ForeColor = System.Drawing.Color.Black;
            this.FileImageAdjustControl.Name = "FileImageAdjustControl";
            // 
            // ScanOutputFileControl
            // 
            resources.ApplyResources(this.ScanOutputFileControl, "ScanOutputFileControl");
            this.ScanOutputFileControl.BackColor = System.Drawing.Color.Transparent;
            this.ScanOutputFileControl.Cursor = System.Windows.Forms.Cursors.Default;
            this.ScanOutputFileControl.FileChangedSinceLoaded = false;
            this.ScanOutputFileControl.FileMode = false;
            this.ScanOutputFileControl.Name = "ScanOutputFileControl";
            // 
            // FileOutputFileControl
            // 
            resources.ApplyResources(this.FileOutputFileControl, "FileOutputFileControl");
            this.FileOutputFileControl.BackColor = System.Drawing.Color.Transparent;
            this.FileOutputFileControl.Cursor = System.Windows.Forms.Cursors.Default;
            this.FileOutputFileControl.FileChangedSinceLoaded = false;
            this.FileOutputFileControl.FileMode = true;
            this.FileOutputFileControl.Name = "FileOutputFileControl";
            // 
            // CopyPrintControl
            // 
            resources.ApplyResources(this.CopyPrintControl, "CopyPrintControl");
            this.CopyPrintControl.BackColor = System.Drawing.Color.Transparent;
            this.CopyPrintControl.Cursor = System.Windows.Forms.Cursors.Default;
            this.CopyPrintControl.FileMode = false;
            this.CopyPrintControl.ForeColor = System.Drawing.Color.Black;
            this.CopyPrintControl.Name = "CopyPrintControl";
            // 
            // FilePrintControl
            // 
            resources.ApplyResources(this.FilePrintControl, "FilePrintControl");
            this.FilePrintControl.BackColor = System.Drawing.Color.Transparent;
            this.FilePrintControl.Cursor = System.Windows.Forms.Cursors.Default;
            this.FilePrintControl.FileMode = true;
            this.FilePrintControl.ForeColor = System.Drawing.Color.Black;
            this.FilePrintControl.Name = "FilePrintControl";
            // 
            // AccountingControl
            // 
            resources.ApplyResources(this.AccountingControl, "AccountingControl");
            this.AccountingControl.BackColor = System.Drawing.Color.Transparent;
            this.AccountingControl.Cursor = System.Windows.Forms.Cursors.Default;
            this.AccountingControl.ForeColor = System.Drawing.Color.Black;
            this.AccountingControl.Name = "AccountingControl";
            // 
            // MainControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.ScrollPanel);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Name = "MainControl";
            ((System.ComponentModel.ISupportInitialize)(this.ScrollPanel.PanelMain)).EndInit();
            this.ScrollPanel.PanelMain.ResumeLayout(false);
            this.ScrollPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ScrollPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScanFlowPanel.PanelHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScanFlowPanel.PanelMain)).EndInit();
            this.ScanFlowPanel.PanelMain.ResumeLayout(false);
            this.ScanFlowPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ScanFlowPanel)).EndInit();
            this.ScanFlowPanel.ResumeLayout(false);
            this.ScanFlowPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FileInputFileFlowPanel.PanelHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FileInputFileFlowPanel.PanelMain)).EndInit();
            this.FileInputFileFlowPanel.PanelMain.ResumeLayout(false);
            this.FileInputFileFlowPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FileInputFileFlowPanel)).EndInit();
            this.FileInputFileFlowPanel.ResumeLayout(false);
            this.FileInputFileFlowPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ScanImageAdjustFlowPanel.PanelHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScanImageAdjustFlowPanel.PanelMain)).EndInit();
            this.ScanImageAdjustFlowPanel.PanelMain.ResumeLayout(false);
            this.ScanImageAdjustFlowPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ScanImageAdjustFlowPanel)).EndInit();
            this.ScanImageAdjustFlowPanel.ResumeLayout(false);
            this.ScanImageAdjustFlowPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FileImageAdjustFlowPanel.PanelHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FileImageAdjustFlowPanel.PanelMain)).EndInit();
            this.FileImageAdjustFlowPanel.PanelMain.ResumeLayout(false);
            this.FileImageAdjustFlowPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FileImageAdjustFlowPanel)).EndInit();
            this.FileImageAdjustFlowPanel.ResumeLayout(false);
            this.FileImageAdjustFlowPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ScanOutputFileFlowPanel.PanelHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ScanOutputFileFlowPanel.PanelMain)).EndInit();
            this.ScanOutputFileFlowPanel.PanelMain.ResumeLayout(false);
            this.ScanOutputFileFlowPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ScanOutputFileFlowPanel)).EndInit();
            this.ScanOutputFileFlowPanel.ResumeLayout(false);
            this.ScanOutputFileFlowPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FileOutputFileFlowPanel.PanelHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FileOutputFileFlowPanel.PanelMain)).EndInit();
            this.FileOutputFileFlowPanel.PanelMain.ResumeLayout(false);
            this.FileOutputFileFlowPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FileOutputFileFlowPanel)).EndInit();
            this.FileOutputFileFlowPanel.ResumeLayout(false);
            this.FileOutputFileFlowPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CopyPrintFlowPanel.PanelHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CopyPrintFlowPanel.PanelMain)).EndInit();
            this.CopyPrintFlowPanel.PanelMain.ResumeLayout(false);
            this.CopyPrintFlowPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CopyPrintFlowPanel)).EndInit();
            this.CopyPrintFlowPanel.ResumeLayout(false);
            this.CopyPrintFlowPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FilePrintFlowPanel.PanelHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FilePrintFlowPanel.PanelMain)).EndInit();
            this.FilePrintFlowPanel.PanelMain.ResumeLayout(false);
            this.FilePrintFlowPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FilePrintFlowPanel)).EndInit();
            this.FilePrintFlowPanel.ResumeLayout(false);
            this.FilePrintFlowPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AccountingFlowPanel.PanelHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AccountingFlowPanel.PanelMain)).EndInit();
            this.AccountingFlowPanel.PanelMain.ResumeLayout(false);
            this.AccountingFlowPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AccountingFlowPanel)).EndInit();
            this.AccountingFlowPanel.ResumeLayout(false);
            this.AccountingFlowPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip1;
        private IxroRo.WrapScrollPanel ScrollPanel;
        private IxroRo.FlowHeaderPanel FileInputFileFlowPanel;
        private IxroRo.FlowPanelAppearance flowPanelAppearance1;
        private InputFileControl FileInputFileControl;
        private IxroRo.FlowHeaderPanel ScanImageAdjustFlowPanel;
        private ImageAdjustControl ScanImageAdjustControl;
        private IxroRo.FlowHeaderPanel FileImageAdjustFlowPanel;
        private ImageAdjustControl FileImageAdjustControl;
        private IxroRo.FlowHeaderPanel ScanOutputFileFlowPanel;
        private OutputFileControl ScanOutputFileControl;
        private IxroRo.FlowHeaderPanel FileOutputFileFlowPanel;
        private OutputFileControl FileOutputFileControl;
        private IxroRo.FlowHeaderPanel FilePrintFlowPanel;
        private OutputPrinterControl FilePrintControl;
        private IxroRo.FlowHeaderPanel CopyPrintFlowPanel;
        private OutputPrinterControl CopyPrintControl;
        private IxroRo.FlowHeaderPanel ScanFlowPanel;
        private ScanControl ScanControl;
        private IxroRo.FlowHeaderPanel AccountingFlowPanel;
        private Galretia.SetupPanel.Accounting.AccountingPanelControl AccountingControl;
    }
}
