namespace Galretia.SetupPanel
{
    partial class OutputPrinterControl
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputPrinterControl));
            PrinterHeaderPanel = new IxroRo.FlowHeaderPanel();
            flowPanelAppearance1 = new IxroRo.FlowPanelAppearance(components);
            PrinterDropDownMenu = new IxroRo.ComboBox();
            PrinterInfoHeaderPanel = new IxroRo.FlowHeaderPanel();
            PrinterInfoPanelTextBox = new IxroRo.TextBoxSimple();
            tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            labelSimple1 = new IxroRo.LabelSimple();
            labelSimple2 = new IxroRo.LabelSimple();
            labelSimple3 = new IxroRo.LabelSimple();
            labelSimple4 = new IxroRo.LabelSimple();
            PrinterStatusTextBox = new IxroRo.TextBoxSimple();
            MediaTextBox = new IxroRo.TextBoxSimple();
            InkLevelTextBox = new IxroRo.TextBoxSimple();
            PrintQueueButton = new IxroRo.ButtonSimple();
            CopiesHeaderPanel = new IxroRo.FlowHeaderPanel();
            CopiesDropDownMenu = new IxroRo.NumericComboBox();
            QualityHeaderPanel = new IxroRo.FlowHeaderPanel();
            QualityDropDownMenu = new IxroRo.ComboBox();
            MediaSourceHeaderPanel = new IxroRo.FlowHeaderPanel();
            MediaSourceDropDownMenu = new IxroRo.ComboBox();
            ColorManagementCollapsableMultiFlowPanel = new IxroRo.FlowHeaderPanel();
            colorManagementMenu = new IxroRo.ComboBox();
            tableLayoutPanelSimple2 = new IxroRo.TableLayoutPanelSimple();
            clcProfileButton = new System.Windows.Forms.Button();
            noneLabel = new IxroRo.LabelSimple();
            mediaNameLabel = new IxroRo.LabelSimple();
            clcLabel = new IxroRo.LabelSimple();
            clcMediaProfileLabel = new IxroRo.LabelSimple();
            iccLabel = new IxroRo.LabelSimple();
            iccInputProfileLabel = new IxroRo.LabelSimple();
            iccOutputProfileLabel = new IxroRo.LabelSimple();
            iccColorRenderIntentLabel = new IxroRo.LabelSimple();
            mediaNameMenu = new IxroRo.ComboBox();
            clcProfileMenu = new IxroRo.ComboBox();
            iccInputProfileMenu = new IxroRo.ComboBox();
            iccOutputProfileMenu = new IxroRo.ComboBox();
            iccOutputProfileButton = new System.Windows.Forms.Button();
            iccColorRenderIntentMenu = new IxroRo.ComboBox();
            CompensateForMarginsFlowHeaderPanel = new IxroRo.FlowHeaderPanel();
            CompensateForMarginsDropDownMenu = new IxroRo.ComboBox();
            MediaDestinationPanel = new IxroRo.FlowHeaderPanel();
            MediaDestinationDropDownMenu = new IxroRo.ComboBox();
            FoldingStylePanel = new IxroRo.FlowHeaderPanel();
            FoldingStyleDropDownMenu = new IxroRo.ComboBox();
            NestingHeaderPanel = new IxroRo.FlowHeaderPanel();
            NestingDropDownMenu = new IxroRo.ComboBox();
            ReverseOrderHeaderPanel = new IxroRo.FlowHeaderPanel();
            ReverseOrderDropDownMenu = new IxroRo.ComboBox();
            BidirMediaSourceHeaderPanel = new IxroRo.FlowHeaderPanel();
            BidirMediaSourceDropDownMenu = new IxroRo.ComboBox();
            ToolTip = new System.Windows.Forms.ToolTip(components);
            flowPanel1 = new IxroRo.WrapPanel();
            ((System.ComponentModel.ISupportInitialize)PrinterHeaderPanel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PrinterHeaderPanel.PanelHeader).BeginInit();
            PrinterHeaderPanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)PrinterHeaderPanel.PanelMain).BeginInit();
            PrinterHeaderPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)PrinterInfoHeaderPanel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PrinterInfoHeaderPanel.PanelHeader).BeginInit();
            PrinterInfoHeaderPanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)PrinterInfoHeaderPanel.PanelMain).BeginInit();
            PrinterInfoHeaderPanel.PanelMain.SuspendLayout();
            PrinterInfoHeaderPanel.SuspendLayout();
            tableLayoutPanelSimple1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)CopiesHeaderPanel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)CopiesHeaderPanel.PanelHeader).BeginInit();
            CopiesHeaderPanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)CopiesHeaderPanel.PanelMain).BeginInit();
            CopiesHeaderPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)QualityHeaderPanel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)QualityHeaderPanel.PanelHeader).BeginInit();
            QualityHeaderPanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)QualityHeaderPanel.PanelMain).BeginInit();
            QualityHeaderPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)MediaSourceHeaderPanel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)MediaSourceHeaderPanel.PanelHeader).BeginInit();
            MediaSourceHeaderPanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)MediaSourceHeaderPanel.PanelMain).BeginInit();
            MediaSourceHeaderPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ColorManagementCollapsableMultiFlowPanel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ColorManagementCollapsableMultiFlowPanel.PanelHeader).BeginInit();
            ColorManagementCollapsableMultiFlowPanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ColorManagementCollapsableMultiFlowPanel.PanelMain).BeginInit();
            ColorManagementCollapsableMultiFlowPanel.PanelMain.SuspendLayout();
            ColorManagementCollapsableMultiFlowPanel.SuspendLayout();
            tableLayoutPanelSimple2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)CompensateForMarginsFlowHeaderPanel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)CompensateForMarginsFlowHeaderPanel.PanelHeader).BeginInit();
            CompensateForMarginsFlowHeaderPanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)CompensateForMarginsFlowHeaderPanel.PanelMain).BeginInit();
            CompensateForMarginsFlowHeaderPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)MediaDestinationPanel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)MediaDestinationPanel.PanelHeader).BeginInit();
            MediaDestinationPanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)MediaDestinationPanel.PanelMain).BeginInit();
            MediaDestinationPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)FoldingStylePanel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)FoldingStylePanel.PanelHeader).BeginInit();
            FoldingStylePanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)FoldingStylePanel.PanelMain).BeginInit();
            FoldingStylePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)NestingHeaderPanel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)NestingHeaderPanel.PanelHeader).BeginInit();
            NestingHeaderPanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)NestingHeaderPanel.PanelMain).BeginInit();
            NestingHeaderPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ReverseOrderHeaderPanel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)ReverseOrderHeaderPanel.PanelHeader).BeginInit();
            ReverseOrderHeaderPanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ReverseOrderHeaderPanel.PanelMain).BeginInit();
            ReverseOrderHeaderPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)BidirMediaSourceHeaderPanel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)BidirMediaSourceHeaderPanel.PanelHeader).BeginInit();
            BidirMediaSourceHeaderPanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)BidirMediaSourceHeaderPanel.PanelMain).BeginInit();
            BidirMediaSourceHeaderPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)flowPanel1).BeginInit();
            flowPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // PrinterHeaderPanel
            // 
            PrinterHeaderPanel.Appearance = flowPanelAppearance1;
            PrinterHeaderPanel.HeaderOnly = true;
            resources.ApplyResources(PrinterHeaderPanel, "PrinterHeaderPanel");
            PrinterHeaderPanel.Name = "PrinterHeaderPanel";
            resources.ApplyResources(PrinterHeaderPanel.PanelHeader, "PrinterHeaderPanel.HeaderPanel");
            PrinterHeaderPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(165, 165, 165);
            PrinterHeaderPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            PrinterHeaderPanel.PanelHeader.BorderThickness = 0;
            PrinterHeaderPanel.PanelHeader.Controls.Add(PrinterDropDownMenu);
            PrinterHeaderPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            PrinterHeaderPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            PrinterHeaderPanel.PanelHeader.ManualLayout = false;
            PrinterHeaderPanel.PanelHeader.Name = "HeaderPanel";
            PrinterHeaderPanel.PanelHeader.RoundedRectRadiusLower = 0;
            PrinterHeaderPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            PrinterHeaderPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            PrinterHeaderPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            PrinterHeaderPanel.PanelMain.BorderThickness = 1;
            PrinterHeaderPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            resources.ApplyResources(PrinterHeaderPanel.PanelMain, "PrinterHeaderPanel.MainPanel");
            PrinterHeaderPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            PrinterHeaderPanel.PanelMain.ManualLayout = false;
            PrinterHeaderPanel.PanelMain.Name = "MainPanel";
            PrinterHeaderPanel.PanelMain.RoundedRectRadiusLower = 1;
            PrinterHeaderPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // flowPanelAppearance1
            // 
            flowPanelAppearance1.BorderColor = System.Drawing.Color.Transparent;
            flowPanelAppearance1.ButtonAlignment = IxroRo.Alignment.Right;
            flowPanelAppearance1.ButtonBorderColor = System.Drawing.Color.DarkGray;
            flowPanelAppearance1.ButtonMargin = new System.Windows.Forms.Padding(5, 0, 7, 0);
            flowPanelAppearance1.ExpandButtonBackColor = System.Drawing.Color.Gainsboro;
            flowPanelAppearance1.ExpandButtonBorderColor = System.Drawing.Color.DarkGray;
            flowPanelAppearance1.ExpandButtonForeColor = System.Drawing.Color.DimGray;
            flowPanelAppearance1.ExpandButtonSize = IxroRo.ExpandButtonSize.Small;
            flowPanelAppearance1.HeaderBackgroundImage = null;
            flowPanelAppearance1.HeaderColor = System.Drawing.Color.FromArgb(165, 165, 165);
            flowPanelAppearance1.HeaderHeight = 20;
            flowPanelAppearance1.HeaderMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            flowPanelAppearance1.LineColor = System.Drawing.Color.LightGray;
            flowPanelAppearance1.PanelColor = System.Drawing.Color.Transparent;
            flowPanelAppearance1.PanelExpandCollapseTime = 250;
            flowPanelAppearance1.RoundedRectRadius = 1;
            flowPanelAppearance1.ShowHeaderLineWhenExpanded = true;
            // 
            // PrinterDropDownMenu
            // 
            resources.ApplyResources(PrinterDropDownMenu, "PrinterDropDownMenu");
            PrinterDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            PrinterDropDownMenu.DropDownEnable = true;
            PrinterDropDownMenu.ForeColorDisabled = System.Drawing.Color.Black;
            PrinterDropDownMenu.Name = "PrinterDropDownMenu";
            PrinterDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // PrinterInfoHeaderPanel
            // 
            PrinterInfoHeaderPanel.Appearance = flowPanelAppearance1;
            PrinterInfoHeaderPanel.HeaderOnly = false;
            resources.ApplyResources(PrinterInfoHeaderPanel, "PrinterInfoHeaderPanel");
            PrinterInfoHeaderPanel.Name = "PrinterInfoHeaderPanel";
            resources.ApplyResources(PrinterInfoHeaderPanel.PanelHeader, "PrinterInfoHeaderPanel.HeaderPanel");
            PrinterInfoHeaderPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(165, 165, 165);
            PrinterInfoHeaderPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            PrinterInfoHeaderPanel.PanelHeader.BorderThickness = 0;
            PrinterInfoHeaderPanel.PanelHeader.Controls.Add(PrinterInfoPanelTextBox);
            PrinterInfoHeaderPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            PrinterInfoHeaderPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            PrinterInfoHeaderPanel.PanelHeader.ManualLayout = false;
            PrinterInfoHeaderPanel.PanelHeader.Name = "HeaderPanel";
            PrinterInfoHeaderPanel.PanelHeader.RoundedRectRadiusLower = 0;
            PrinterInfoHeaderPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            PrinterInfoHeaderPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            PrinterInfoHeaderPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            PrinterInfoHeaderPanel.PanelMain.BorderThickness = 1;
            PrinterInfoHeaderPanel.PanelMain.Controls.Add(tableLayoutPanelSimple1);
            PrinterInfoHeaderPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            resources.ApplyResources(PrinterInfoHeaderPanel.PanelMain, "PrinterInfoHeaderPanel.MainPanel");
            PrinterInfoHeaderPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            PrinterInfoHeaderPanel.PanelMain.ManualLayout = false;
            PrinterInfoHeaderPanel.PanelMain.Name = "MainPanel";
            PrinterInfoHeaderPanel.PanelMain.RoundedRectRadiusLower = 1;
            PrinterInfoHeaderPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // PrinterInfoPanelTextBox
            // 
            PrinterInfoPanelTextBox.BackColor = System.Drawing.Color.FromArgb(165, 165, 165);
            PrinterInfoPanelTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(PrinterInfoPanelTextBox, "PrinterInfoPanelTextBox");
            PrinterInfoPanelTextBox.ForeColor = System.Drawing.Color.Black;
            PrinterInfoPanelTextBox.Name = "PrinterInfoPanelTextBox";
            PrinterInfoPanelTextBox.ReadOnly = true;
            PrinterInfoPanelTextBox.TabStop = false;
            PrinterInfoPanelTextBox.Tag = "1";
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            tableLayoutPanelSimple1.Controls.Add(labelSimple1, 0, 0);
            tableLayoutPanelSimple1.Controls.Add(labelSimple2, 0, 1);
            tableLayoutPanelSimple1.Controls.Add(labelSimple3, 0, 2);
            tableLayoutPanelSimple1.Controls.Add(labelSimple4, 0, 3);
            tableLayoutPanelSimple1.Controls.Add(PrinterStatusTextBox, 1, 0);
            tableLayoutPanelSimple1.Controls.Add(MediaTextBox, 1, 1);
            tableLayoutPanelSimple1.Controls.Add(InkLevelTextBox, 1, 2);
            tableLayoutPanelSimple1.Controls.Add(PrintQueueButton, 1, 3);
            tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // labelSimple1
            // 
            resources.ApplyResources(labelSimple1, "labelSimple1");
            labelSimple1.BackColor = System.Drawing.Color.Transparent;
            labelSimple1.ForeColor = System.Drawing.Color.White;
            labelSimple1.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            labelSimple1.Name = "labelSimple1";
            // 
            // labelSimple2
            // 
            resources.ApplyResources(labelSimple2, "labelSimple2");
            labelSimple2.BackColor = System.Drawing.Color.Transparent;
            labelSimple2.ForeColor = System.Drawing.Color.White;
            labelSimple2.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            labelSimple2.Name = "labelSimple2";
            // 
            // labelSimple3
            // 
            resources.ApplyResources(labelSimple3, "labelSimple3");
            labelSimple3.BackColor = System.Drawing.Color.Transparent;
            labelSimple3.ForeColor = System.Drawing.Color.White;
            labelSimple3.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            labelSimple3.Name = "labelSimple3";
            // 
            // labelSimple4
            // 
            resources.ApplyResources(labelSimple4, "labelSimple4");
            labelSimple4.BackColor = System.Drawing.Color.Transparent;
            labelSimple4.ForeColor = System.Drawing.Color.White;
            labelSimple4.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            labelSimple4.Name = "labelSimple4";
            // 
            // PrinterStatusTextBox
            // 
            PrinterStatusTextBox.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            PrinterStatusTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(PrinterStatusTextBox, "PrinterStatusTextBox");
            PrinterStatusTextBox.ForeColor = System.Drawing.Color.White;
            PrinterStatusTextBox.Name = "PrinterStatusTextBox";
            PrinterStatusTextBox.ReadOnly = true;
            // 
            // MediaTextBox
            // 
            MediaTextBox.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            MediaTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(MediaTextBox, "MediaTextBox");
            MediaTextBox.ForeColor = System.Drawing.Color.White;
            MediaTextBox.Name = "MediaTextBox";
            MediaTextBox.ReadOnly = true;
            // 
            // InkLevelTextBox
            // 
            InkLevelTextBox.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            InkLevelTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(InkLevelTextBox, "InkLevelTextBox");
            InkLevelTextBox.ForeColor = System.Drawing.Color.White;
            InkLevelTextBox.Name = "InkLevelTextBox";
            InkLevelTextBox.ReadOnly = true;
            // 
            // PrintQueueButton
            // 
            resources.ApplyResources(PrintQueueButton, "PrintQueueButton");
            PrintQueueButton.BackColor = System.Drawing.Color.Transparent;
            PrintQueueButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            PrintQueueButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            PrintQueueButton.ForeColor = System.Drawing.Color.White;
            PrintQueueButton.Header = false;
            PrintQueueButton.IgnoreSwipe = false;
            PrintQueueButton.Name = "PrintQueueButton";
            PrintQueueButton.UseVisualStyleBackColor = false;
            // 
            // CopiesHeaderPanel
            // 
            CopiesHeaderPanel.Appearance = flowPanelAppearance1;
            CopiesHeaderPanel.HeaderOnly = true;
            resources.ApplyResources(CopiesHeaderPanel, "CopiesHeaderPanel");
            CopiesHeaderPanel.Name = "CopiesHeaderPanel";
            resources.ApplyResources(CopiesHeaderPanel.PanelHeader, "CopiesHeaderPanel.HeaderPanel");
            CopiesHeaderPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(165, 165, 165);
            CopiesHeaderPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            CopiesHeaderPanel.PanelHeader.BorderThickness = 0;
            CopiesHeaderPanel.PanelHeader.Controls.Add(CopiesDropDownMenu);
            CopiesHeaderPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            CopiesHeaderPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            CopiesHeaderPanel.PanelHeader.ManualLayout = false;
            CopiesHeaderPanel.PanelHeader.Name = "HeaderPanel";
            CopiesHeaderPanel.PanelHeader.RoundedRectRadiusLower = 0;
            CopiesHeaderPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            CopiesHeaderPanel.PanelHeader.Resize += new System.EventHandler(FlowPanel_Resize);
            CopiesHeaderPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            CopiesHeaderPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            CopiesHeaderPanel.PanelMain.BorderThickness = 1;
            CopiesHeaderPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            resources.ApplyResources(CopiesHeaderPanel.PanelMain, "CopiesHeaderPanel.MainPanel");
            CopiesHeaderPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            CopiesHeaderPanel.PanelMain.ManualLayout = false;
            CopiesHeaderPanel.PanelMain.Name = "MainPanel";
            CopiesHeaderPanel.PanelMain.RoundedRectRadiusLower = 1;
            CopiesHeaderPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // CopiesDropDownMenu
            // 
            resources.ApplyResources(CopiesDropDownMenu, "CopiesDropDownMenu");
            CopiesDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            CopiesDropDownMenu.DropDownEnable = true;
            CopiesDropDownMenu.ForeColorDisabled = System.Drawing.Color.Black;
            CopiesDropDownMenu.Maximum = 100;
            CopiesDropDownMenu.Minimum = 1;
            CopiesDropDownMenu.Name = "CopiesDropDownMenu";
            CopiesDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            CopiesDropDownMenu.TextboxBackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            CopiesDropDownMenu.UseTextBox = true;
            CopiesDropDownMenu.Value = 1;
            // 
            // QualityHeaderPanel
            // 
            QualityHeaderPanel.Appearance = flowPanelAppearance1;
            QualityHeaderPanel.HeaderOnly = true;
            resources.ApplyResources(QualityHeaderPanel, "QualityHeaderPanel");
            QualityHeaderPanel.Name = "QualityHeaderPanel";
            resources.ApplyResources(QualityHeaderPanel.PanelHeader, "QualityHeaderPanel.HeaderPanel");
            QualityHeaderPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(165, 165, 165);
            QualityHeaderPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            QualityHeaderPanel.PanelHeader.BorderThickness = 0;
            QualityHeaderPanel.PanelHeader.Controls.Add(QualityDropDownMenu);
            QualityHeaderPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            QualityHeaderPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            QualityHeaderPanel.PanelHeader.ManualLayout = false;
            QualityHeaderPanel.PanelHeader.Name = "HeaderPanel";
            QualityHeaderPanel.PanelHeader.RoundedRectRadiusLower = 0;
            QualityHeaderPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            QualityHeaderPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            QualityHeaderPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            QualityHeaderPanel.PanelMain.BorderThickness = 1;
            QualityHeaderPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            resources.ApplyResources(QualityHeaderPanel.PanelMain, "QualityHeaderPanel.MainPanel");
            QualityHeaderPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            QualityHeaderPanel.PanelMain.ManualLayout = false;
            QualityHeaderPanel.PanelMain.Name = "MainPanel";
            QualityHeaderPanel.PanelMain.RoundedRectRadiusLower = 1;
            QualityHeaderPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // QualityDropDownMenu
            // 
            resources.ApplyResources(QualityDropDownMenu, "QualityDropDownMenu");
            QualityDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            QualityDropDownMenu.DropDownEnable = true;
            QualityDropDownMenu.ForeColorDisabled = System.Drawing.Color.Black;
            QualityDropDownMenu.Name = "QualityDropDownMenu";
            QualityDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // MediaSourceHeaderPanel
            // 
            MediaSourceHeaderPanel.Appearance = flowPanelAppearance1;
            MediaSourceHeaderPanel.HeaderOnly = true;
            resources.ApplyResources(MediaSourceHeaderPanel, "MediaSourceHeaderPanel");
            MediaSourceHeaderPanel.Name = "MediaSourceHeaderPanel";
            resources.ApplyResources(MediaSourceHeaderPanel.PanelHeader, "MediaSourceHeaderPanel.HeaderPanel");
            MediaSourceHeaderPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(165, 165, 165);
            MediaSourceHeaderPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            MediaSourceHeaderPanel.PanelHeader.BorderThickness = 0;
            MediaSourceHeaderPanel.PanelHeader.Controls.Add(MediaSourceDropDownMenu);
            MediaSourceHeaderPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            MediaSourceHeaderPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            MediaSourceHeaderPanel.PanelHeader.ManualLayout = false;
            MediaSourceHeaderPanel.PanelHeader.Name = "HeaderPanel";
            MediaSourceHeaderPanel.PanelHeader.RoundedRectRadiusLower = 0;
            MediaSourceHeaderPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            MediaSourceHeaderPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            MediaSourceHeaderPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            MediaSourceHeaderPanel.PanelMain.BorderThickness = 1;
            MediaSourceHeaderPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            resources.ApplyResources(MediaSourceHeaderPanel.PanelMain, "MediaSourceHeaderPanel.MainPanel");
            MediaSourceHeaderPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            MediaSourceHeaderPanel.PanelMain.ManualLayout = false;
            MediaSourceHeaderPanel.PanelMain.Name = "MainPanel";
            MediaSourceHeaderPanel.PanelMain.RoundedRectRadiusLower = 1;
            MediaSourceHeaderPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // MediaSourceDropDownMenu
            // 
            resources.ApplyResources(MediaSourceDropDownMenu, "MediaSourceDropDownMenu");
            MediaSourceDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            MediaSourceDropDownMenu.DropDownEnable = true;
            MediaSourceDropDownMenu.ForeColorDisabled = System.Drawing.Color.Black;
            MediaSourceDropDownMenu.Name = "MediaSourceDropDownMenu";
            MediaSourceDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ColorManagementCollapsableMultiFlowPanel
            // 
            ColorManagementCollapsableMultiFlowPanel.Appearance = flowPanelAppearance1;
            ColorManagementCollapsableMultiFlowPanel.HeaderOnly = false;
            resources.ApplyResources(ColorManagementCollapsableMultiFlowPanel, "ColorManagementCollapsableMultiFlowPanel");
            ColorManagementCollapsableMultiFlowPanel.Name = "ColorManagementCollapsableMultiFlowPanel";
            resources.ApplyResources(ColorManagementCollapsableMultiFlowPanel.PanelHeader, "ColorManagementCollapsableMultiFlowPanel.HeaderPanel");
            ColorManagementCollapsableMultiFlowPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(165, 165, 165);
            ColorManagementCollapsableMultiFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            ColorManagementCollapsableMultiFlowPanel.PanelHeader.BorderThickness = 0;
            ColorManagementCollapsableMultiFlowPanel.PanelHeader.Controls.Add(colorManagementMenu);
            ColorManagementCollapsableMultiFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            ColorManagementCollapsableMultiFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            ColorManagementCollapsableMultiFlowPanel.PanelHeader.ManualLayout = false;
            ColorManagementCollapsableMultiFlowPanel.PanelHeader.Name = "HeaderPanel";
            ColorManagementCollapsableMultiFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            ColorManagementCollapsableMultiFlowPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            ColorManagementCollapsableMultiFlowPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            ColorManagementCollapsableMultiFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            ColorManagementCollapsableMultiFlowPanel.PanelMain.BorderThickness = 1;
            ColorManagementCollapsableMultiFlowPanel.PanelMain.Controls.Add(tableLayoutPanelSimple2);
            ColorManagementCollapsableMultiFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            resources.ApplyResources(ColorManagementCollapsableMultiFlowPanel.PanelMain, "ColorManagementCollapsableMultiFlowPanel.MainPanel");
            ColorManagementCollapsableMultiFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            ColorManagementCollapsableMultiFlowPanel.PanelMain.ManualLayout = false;
            ColorManagementCollapsableMultiFlowPanel.PanelMain.Name = "MainPanel";
            ColorManagementCollapsableMultiFlowPanel.PanelMain.RoundedRectRadiusLower = 1;
            ColorManagementCollapsableMultiFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // colorManagementMenu
            // 
            resources.ApplyResources(colorManagementMenu, "colorManagementMenu");
            colorManagementMenu.BackColor = System.Drawing.Color.Transparent;
            colorManagementMenu.DropDownEnable = true;
            colorManagementMenu.ForeColorDisabled = System.Drawing.Color.Black;
            colorManagementMenu.Name = "colorManagementMenu";
            colorManagementMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tableLayoutPanelSimple2
            // 
            resources.ApplyResources(tableLayoutPanelSimple2, "tableLayoutPanelSimple2");
            tableLayoutPanelSimple2.Controls.Add(clcProfileButton, 2, 3);
            tableLayoutPanelSimple2.Controls.Add(noneLabel, 0, 0);
            tableLayoutPanelSimple2.Controls.Add(mediaNameLabel, 0, 1);
            tableLayoutPanelSimple2.Controls.Add(clcLabel, 0, 2);
            tableLayoutPanelSimple2.Controls.Add(clcMediaProfileLabel, 0, 3);
            tableLayoutPanelSimple2.Controls.Add(iccLabel, 0, 4);
            tableLayoutPanelSimple2.Controls.Add(iccInputProfileLabel, 0, 5);
            tableLayoutPanelSimple2.Controls.Add(iccOutputProfileLabel, 0, 6);
            tableLayoutPanelSimple2.Controls.Add(iccColorRenderIntentLabel, 0, 7);
            tableLayoutPanelSimple2.Controls.Add(mediaNameMenu, 1, 1);
            tableLayoutPanelSimple2.Controls.Add(clcProfileMenu, 1, 3);
            tableLayoutPanelSimple2.Controls.Add(iccInputProfileMenu, 1, 5);
            tableLayoutPanelSimple2.Controls.Add(iccOutputProfileMenu, 1, 6);
            tableLayoutPanelSimple2.Controls.Add(iccOutputProfileButton, 2, 6);
            tableLayoutPanelSimple2.Controls.Add(iccColorRenderIntentMenu, 1, 7);
            tableLayoutPanelSimple2.Name = "tableLayoutPanelSimple2";
            // 
            // clcProfileButton
            // 
            resources.ApplyResources(clcProfileButton, "clcProfileButton");
            clcProfileButton.BackColor = System.Drawing.Color.DimGray;
            clcProfileButton.FlatAppearance.BorderSize = 0;
            clcProfileButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            clcProfileButton.ForeColor = System.Drawing.Color.White;
            clcProfileButton.Name = "clcProfileButton";
            clcProfileButton.UseVisualStyleBackColor = false;
            // 
            // noneLabel
            // 
            resources.ApplyResources(noneLabel, "noneLabel");
            noneLabel.BackColor = System.Drawing.Color.FromArgb(255, 192, 128);
            tableLayoutPanelSimple2.SetColumnSpan(noneLabel, 3);
            noneLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            noneLabel.Name = "noneLabel";
            // 
            // mediaNameLabel
            // 
            resources.ApplyResources(mediaNameLabel, "mediaNameLabel");
            mediaNameLabel.BackColor = System.Drawing.Color.Transparent;
            mediaNameLabel.ForeColor = System.Drawing.Color.White;
            mediaNameLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            mediaNameLabel.Name = "mediaNameLabel";
            // 
            // clcLabel
            // 
            resources.ApplyResources(clcLabel, "clcLabel");
            clcLabel.BackColor = System.Drawing.Color.FromArgb(255, 192, 128);
            tableLayoutPanelSimple2.SetColumnSpan(clcLabel, 3);
            clcLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            clcLabel.Name = "clcLabel";
            // 
            // clcMediaProfileLabel
            // 
            resources.ApplyResources(clcMediaProfileLabel, "clcMediaProfileLabel");
            clcMediaProfileLabel.BackColor = System.Drawing.Color.Transparent;
            clcMediaProfileLabel.ForeColor = System.Drawing.Color.White;
            clcMediaProfileLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            clcMediaProfileLabel.Name = "clcMediaProfileLabel";
            // 
            // iccLabel
            // 
            resources.ApplyResources(iccLabel, "iccLabel");
            iccLabel.BackColor = System.Drawing.Color.FromArgb(255, 192, 128);
            tableLayoutPanelSimple2.SetColumnSpan(iccLabel, 3);
            iccLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            iccLabel.Name = "iccLabel";
            // 
            // iccInputProfileLabel
            // 
            resources.ApplyResources(iccInputProfileLabel, "iccInputProfileLabel");
            iccInputProfileLabel.BackColor = System.Drawing.Color.Transparent;
            iccInputProfileLabel.ForeColor = System.Drawing.Color.White;
            iccInputProfileLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            iccInputProfileLabel.Name = "iccInputProfileLabel";
            // 
            // iccOutputProfileLabel
            // 
            resources.ApplyResources(iccOutputProfileLabel, "iccOutputProfileLabel");
            iccOutputProfileLabel.BackColor = System.Drawing.Color.Transparent;
            iccOutputProfileLabel.ForeColor = System.Drawing.Color.White;
            iccOutputProfileLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            iccOutputProfileLabel.Name = "iccOutputProfileLabel";
            // 
            // iccColorRenderIntentLabel
            // 
            resources.ApplyResources(iccColorRenderIntentLabel, "iccColorRenderIntentLabel");
            iccColorRenderIntentLabel.BackColor = System.Drawing.Color.Transparent;
            iccColorRenderIntentLabel.ForeColor = System.Drawing.Color.White;
            iccColorRenderIntentLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            iccColorRenderIntentLabel.Name = "iccColorRenderIntentLabel";
            // 
            // mediaNameMenu
            // 
            resources.ApplyResources(mediaNameMenu, "mediaNameMenu");
            mediaNameMenu.BackColor = System.Drawing.Color.Transparent;
            tableLayoutPanelSimple2.SetColumnSpan(mediaNameMenu, 2);
            mediaNameMenu.DropDownEnable = true;
            mediaNameMenu.ForeColor = System.Drawing.Color.White;
            mediaNameMenu.ForeColorDisabled = System.Drawing.Color.White;
            mediaNameMenu.Name = "mediaNameMenu";
            mediaNameMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // clcProfileMenu
            // 
            resources.ApplyResources(clcProfileMenu, "clcProfileMenu");
            clcProfileMenu.BackColor = System.Drawing.Color.Transparent;
            clcProfileMenu.DropDownEnable = true;
            clcProfileMenu.ForeColor = System.Drawing.Color.White;
            clcProfileMenu.ForeColorDisabled = System.Drawing.Color.White;
            clcProfileMenu.Name = "clcProfileMenu";
            clcProfileMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // iccInputProfileMenu
            // 
            resources.ApplyResources(iccInputProfileMenu, "iccInputProfileMenu");
            iccInputProfileMenu.BackColor = System.Drawing.Color.Transparent;
            iccInputProfileMenu.DropDownEnable = true;
            iccInputProfileMenu.ForeColor = System.Drawing.Color.White;
            iccInputProfileMenu.ForeColorDisabled = System.Drawing.Color.White;
            iccInputProfileMenu.Name = "iccInputProfileMenu";
            iccInputProfileMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // iccOutputProfileMenu
            // 
            resources.ApplyResources(iccOutputProfileMenu, "iccOutputProfileMenu");
            iccOutputProfileMenu.BackColor = System.Drawing.Color.Transparent;
            iccOutputProfileMenu.DropDownEnable = true;
            iccOutputProfileMenu.ForeColor = System.Drawing.Color.White;
            iccOutputProfileMenu.ForeColorDisabled = System.Drawing.Color.White;
            iccOutputProfileMenu.Name = "iccOutputProfileMenu";
            iccOutputProfileMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // iccOutputProfileButton
            // 
            resources.ApplyResources(iccOutputProfileButton, "iccOutputProfileButton");
            iccOutputProfileButton.BackColor = System.Drawing.Color.DimGray;
            iccOutputProfileButton.FlatAppearance.BorderSize = 0;
            iccOutputProfileButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            iccOutputProfileButton.ForeColor = System.Drawing.Color.White;
            iccOutputProfileButton.Name = "iccOutputProfileButton";
            iccOutputProfileButton.UseVisualStyleBackColor = false;
            // 
            // iccColorRenderIntentMenu
            // 
            resources.ApplyResources(iccColorRenderIntentMenu, "iccColorRenderIntentMenu");
            iccColorRenderIntentMenu.BackColor = System.Drawing.Color.Transparent;
            iccColorRenderIntentMenu.DropDownEnable = true;
            iccColorRenderIntentMenu.ForeColor = System.Drawing.Color.White;
            iccColorRenderIntentMenu.ForeColorDisabled = System.Drawing.Color.White;
            iccColorRenderIntentMenu.Name = "iccColorRenderIntentMenu";
            iccColorRenderIntentMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // CompensateForMarginsFlowHeaderPanel
            // 
            CompensateForMarginsFlowHeaderPanel.Appearance = flowPanelAppearance1;
            CompensateForMarginsFlowHeaderPanel.HeaderOnly = true;
            resources.ApplyResources(CompensateForMarginsFlowHeaderPanel, "CompensateForMarginsFlowHeaderPanel");
            CompensateForMarginsFlowHeaderPanel.Name = "CompensateForMarginsFlowHeaderPanel";
            resources.ApplyResources(CompensateForMarginsFlowHeaderPanel.PanelHeader, "CompensateForMarginsFlowHeaderPanel.HeaderPanel");
            CompensateForMarginsFlowHeaderPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(165, 165, 165);
            CompensateForMarginsFlowHeaderPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            CompensateForMarginsFlowHeaderPanel.PanelHeader.BorderThickness = 0;
            CompensateForMarginsFlowHeaderPanel.PanelHeader.Controls.Add(CompensateForMarginsDropDownMenu);
            CompensateForMarginsFlowHeaderPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            CompensateForMarginsFlowHeaderPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.RightToLeft;
            CompensateForMarginsFlowHeaderPanel.PanelHeader.ManualLayout = false;
            CompensateForMarginsFlowHeaderPanel.PanelHeader.Name = "HeaderPanel";
            CompensateForMarginsFlowHeaderPanel.PanelHeader.RoundedRectRadiusLower = 0;
            CompensateForMarginsFlowHeaderPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            CompensateForMarginsFlowHeaderPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            CompensateForMarginsFlowHeaderPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            CompensateForMarginsFlowHeaderPanel.PanelMain.BorderThickness = 1;
            CompensateForMarginsFlowHeaderPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            resources.ApplyResources(CompensateForMarginsFlowHeaderPanel.PanelMain, "CompensateForMarginsFlowHeaderPanel.MainPanel");
            CompensateForMarginsFlowHeaderPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            CompensateForMarginsFlowHeaderPanel.PanelMain.ManualLayout = false;
            CompensateForMarginsFlowHeaderPanel.PanelMain.Name = "MainPanel";
            CompensateForMarginsFlowHeaderPanel.PanelMain.RoundedRectRadiusLower = 1;
            CompensateForMarginsFlowHeaderPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // CompensateForMarginsDropDownMenu
            // 
            resources.ApplyResources(CompensateForMarginsDropDownMenu, "CompensateForMarginsDropDownMenu");
            CompensateForMarginsDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            CompensateForMarginsDropDownMenu.DropDownEnable = true;
            CompensateForMarginsDropDownMenu.ForeColorDisabled = System.Drawing.Color.Black;
            CompensateForMarginsDropDownMenu.Name = "CompensateForMarginsDropDownMenu";
            CompensateForMarginsDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // MediaDestinationPanel
            // 
            MediaDestinationPanel.Appearance = flowPanelAppearance1;
            MediaDestinationPanel.HeaderOnly = true;
            resources.ApplyResources(MediaDestinationPanel, "MediaDestinationPanel");
            MediaDestinationPanel.Name = "MediaDestinationPanel";
            resources.ApplyResources(MediaDestinationPanel.PanelHeader, "MediaDestinationPanel.HeaderPanel");
            MediaDestinationPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(165, 165, 165);
            MediaDestinationPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            MediaDestinationPanel.PanelHeader.BorderThickness = 0;
            MediaDestinationPanel.PanelHeader.Controls.Add(MediaDestinationDropDownMenu);
            MediaDestinationPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            MediaDestinationPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.RightToLeft;
            MediaDestinationPanel.PanelHeader.ManualLayout = false;
            MediaDestinationPanel.PanelHeader.Name = "HeaderPanel";
            MediaDestinationPanel.PanelHeader.RoundedRectRadiusLower = 0;
            MediaDestinationPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            MediaDestinationPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            MediaDestinationPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            MediaDestinationPanel.PanelMain.BorderThickness = 1;
            MediaDestinationPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            resources.ApplyResources(MediaDestinationPanel.PanelMain, "MediaDestinationPanel.MainPanel");
            MediaDestinationPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            MediaDestinationPanel.PanelMain.ManualLayout = false;
            MediaDestinationPanel.PanelMain.Name = "MainPanel";
            MediaDestinationPanel.PanelMain.RoundedRectRadiusLower = 1;
            MediaDestinationPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // MediaDestinationDropDownMenu
            // 
            resources.ApplyResources(MediaDestinationDropDownMenu, "MediaDestinationDropDownMenu");
            MediaDestinationDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            MediaDestinationDropDownMenu.DropDownEnable = true;
            MediaDestinationDropDownMenu.ForeColorDisabled = System.Drawing.Color.Black;
            MediaDestinationDropDownMenu.Name = "MediaDestinationDropDownMenu";
            MediaDestinationDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // FoldingStylePanel
            // 
            FoldingStylePanel.Appearance = flowPanelAppearance1;
            FoldingStylePanel.HeaderOnly = true;
            resources.ApplyResources(FoldingStylePanel, "FoldingStylePanel");
            FoldingStylePanel.Name = "FoldingStylePanel";
            resources.ApplyResources(FoldingStylePanel.PanelHeader, "FoldingStylePanel.HeaderPanel");
            FoldingStylePanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(165, 165, 165);
            FoldingStylePanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            FoldingStylePanel.PanelHeader.BorderThickness = 0;
            FoldingStylePanel.PanelHeader.Controls.Add(FoldingStyleDropDownMenu);
            FoldingStylePanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            FoldingStylePanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.RightToLeft;
            FoldingStylePanel.PanelHeader.ManualLayout = false;
            FoldingStylePanel.PanelHeader.Name = "HeaderPanel";
            FoldingStylePanel.PanelHeader.RoundedRectRadiusLower = 0;
            FoldingStylePanel.PanelHeader.RoundedRectRadiusUpper = 1;
            FoldingStylePanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            FoldingStylePanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            FoldingStylePanel.PanelMain.BorderThickness = 1;
            FoldingStylePanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            resources.ApplyResources(FoldingStylePanel.PanelMain, "FoldingStylePanel.MainPanel");
            FoldingStylePanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            FoldingStylePanel.PanelMain.ManualLayout = false;
            FoldingStylePanel.PanelMain.Name = "MainPanel";
            FoldingStylePanel.PanelMain.RoundedRectRadiusLower = 1;
            FoldingStylePanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // FoldingStyleDropDownMenu
            // 
            resources.ApplyResources(FoldingStyleDropDownMenu, "FoldingStyleDropDownMenu");
            FoldingStyleDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            FoldingStyleDropDownMenu.DropDownEnable = true;
            FoldingStyleDropDownMenu.ForeColorDisabled = System.Drawing.Color.Black;
            FoldingStyleDropDownMenu.Name = "FoldingStyleDropDownMenu";
            FoldingStyleDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // NestingHeaderPanel
            // 
            NestingHeaderPanel.Appearance = flowPanelAppearance1;
            NestingHeaderPanel.HeaderOnly = true;
            resources.ApplyResources(NestingHeaderPanel, "NestingHeaderPanel");
            NestingHeaderPanel.Name = "NestingHeaderPanel";
            resources.ApplyResources(NestingHeaderPanel.PanelHeader, "NestingHeaderPanel.HeaderPanel");
            NestingHeaderPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(165, 165, 165);
            NestingHeaderPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            NestingHeaderPanel.PanelHeader.BorderThickness = 0;
            NestingHeaderPanel.PanelHeader.Controls.Add(NestingDropDownMenu);
            NestingHeaderPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            NestingHeaderPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            NestingHeaderPanel.PanelHeader.ManualLayout = false;
            NestingHeaderPanel.PanelHeader.Name = "HeaderPanel";
            NestingHeaderPanel.PanelHeader.RoundedRectRadiusLower = 0;
            NestingHeaderPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            NestingHeaderPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            NestingHeaderPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            NestingHeaderPanel.PanelMain.BorderThickness = 1;
            NestingHeaderPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            resources.ApplyResources(NestingHeaderPanel.PanelMain, "NestingHeaderPanel.MainPanel");
            NestingHeaderPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            NestingHeaderPanel.PanelMain.ManualLayout = false;
            NestingHeaderPanel.PanelMain.Name = "MainPanel";
            NestingHeaderPanel.PanelMain.RoundedRectRadiusLower = 1;
            NestingHeaderPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // NestingDropDownMenu
            // 
            resources.ApplyResources(NestingDropDownMenu, "NestingDropDownMenu");
            NestingDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            NestingDropDownMenu.DropDownEnable = true;
            NestingDropDownMenu.ForeColorDisabled = System.Drawing.Color.Black;
            NestingDropDownMenu.Name = "NestingDropDownMenu";
            NestingDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ReverseOrderHeaderPanel
            // 
            ReverseOrderHeaderPanel.Appearance = flowPanelAppearance1;
            ReverseOrderHeaderPanel.HeaderOnly = true;
            resources.ApplyResources(ReverseOrderHeaderPanel, "ReverseOrderHeaderPanel");
            ReverseOrderHeaderPanel.Name = "ReverseOrderHeaderPanel";
            resources.ApplyResources(ReverseOrderHeaderPanel.PanelHeader, "ReverseOrderHeaderPanel.HeaderPanel");
            ReverseOrderHeaderPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(165, 165, 165);
            ReverseOrderHeaderPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            ReverseOrderHeaderPanel.PanelHeader.BorderThickness = 0;
            ReverseOrderHeaderPanel.PanelHeader.Controls.Add(ReverseOrderDropDownMenu);
            ReverseOrderHeaderPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            ReverseOrderHeaderPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            ReverseOrderHeaderPanel.PanelHeader.ManualLayout = false;
            ReverseOrderHeaderPanel.PanelHeader.Name = "HeaderPanel";
            ReverseOrderHeaderPanel.PanelHeader.RoundedRectRadiusLower = 0;
            ReverseOrderHeaderPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            ReverseOrderHeaderPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            ReverseOrderHeaderPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            ReverseOrderHeaderPanel.PanelMain.BorderThickness = 1;
            ReverseOrderHeaderPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            resources.ApplyResources(ReverseOrderHeaderPanel.PanelMain, "ReverseOrderHeaderPanel.MainPanel");
            ReverseOrderHeaderPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            ReverseOrderHeaderPanel.PanelMain.ManualLayout = false;
            ReverseOrderHeaderPanel.PanelMain.Name = "MainPanel";
            ReverseOrderHeaderPanel.PanelMain.RoundedRectRadiusLower = 1;
            ReverseOrderHeaderPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // ReverseOrderDropDownMenu
            // 
            resources.ApplyResources(ReverseOrderDropDownMenu, "ReverseOrderDropDownMenu");
            ReverseOrderDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            ReverseOrderDropDownMenu.DropDownEnable = true;
            ReverseOrderDropDownMenu.ForeColorDisabled = System.Drawing.Color.Black;
            ReverseOrderDropDownMenu.Name = "ReverseOrderDropDownMenu";
            ReverseOrderDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BidirMediaSourceHeaderPanel
            // 
            BidirMediaSourceHeaderPanel.Appearance = flowPanelAppearance1;
            BidirMediaSourceHeaderPanel.HeaderOnly = true;
            resources.ApplyResources(BidirMediaSourceHeaderPanel, "BidirMediaSourceHeaderPanel");
            BidirMediaSourceHeaderPanel.Name = "BidirMediaSourceHeaderPanel";
            resources.ApplyResources(BidirMediaSourceHeaderPanel.PanelHeader, "BidirMediaSourceHeaderPanel.HeaderPanel");
            BidirMediaSourceHeaderPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(165, 165, 165);
            BidirMediaSourceHeaderPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            BidirMediaSourceHeaderPanel.PanelHeader.BorderThickness = 0;
            BidirMediaSourceHeaderPanel.PanelHeader.Controls.Add(BidirMediaSourceDropDownMenu);
            BidirMediaSourceHeaderPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            BidirMediaSourceHeaderPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            BidirMediaSourceHeaderPanel.PanelHeader.ManualLayout = false;
            BidirMediaSourceHeaderPanel.PanelHeader.Name = "HeaderPanel";
            BidirMediaSourceHeaderPanel.PanelHeader.RoundedRectRadiusLower = 0;
            BidirMediaSourceHeaderPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            BidirMediaSourceHeaderPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            BidirMediaSourceHeaderPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            BidirMediaSourceHeaderPanel.PanelMain.BorderThickness = 0;
            BidirMediaSourceHeaderPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            resources.ApplyResources(BidirMediaSourceHeaderPanel.PanelMain, "BidirMediaSourceHeaderPanel.MainPanel");
            BidirMediaSourceHeaderPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            BidirMediaSourceHeaderPanel.PanelMain.ManualLayout = false;
            BidirMediaSourceHeaderPanel.PanelMain.Name = "MainPanel";
            BidirMediaSourceHeaderPanel.PanelMain.RoundedRectRadiusLower = 1;
            BidirMediaSourceHeaderPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // BidirMediaSourceDropDownMenu
            // 
            resources.ApplyResources(BidirMediaSourceDropDownMenu, "BidirMediaSourceDropDownMenu");
            BidirMediaSourceDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            BidirMediaSourceDropDownMenu.DropDownEnable = true;
            BidirMediaSourceDropDownMenu.ForeColorDisabled = System.Drawing.Color.Black;
            BidirMediaSourceDropDownMenu.Name = "BidirMediaSourceDropDownMenu";
            BidirMediaSourceDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // flowPanel1
            // 
            resources.ApplyResources(flowPanel1, "flowPanel1");
            flowPanel1.BackColor = System.Drawing.Color.Transparent;
            flowPanel1.BorderColor = System.Drawing.Color.Transparent;
            flowPanel1.BorderThickness = 0;
            flowPanel1.Controls.Add(PrinterHeaderPanel);
            flowPanel1.Controls.Add(PrinterInfoHeaderPanel);
            flowPanel1.Controls.Add(CopiesHeaderPanel);
            flowPanel1.Controls.Add(QualityHeaderPanel);
            flowPanel1.Controls.Add(MediaSourceHeaderPanel);
            flowPanel1.Controls.Add(BidirMediaSourceHeaderPanel);
            flowPanel1.Controls.Add(ColorManagementCollapsableMultiFlowPanel);
            flowPanel1.Controls.Add(CompensateForMarginsFlowHeaderPanel);
            flowPanel1.Controls.Add(MediaDestinationPanel);
            flowPanel1.Controls.Add(FoldingStylePanel);
            flowPanel1.Controls.Add(NestingHeaderPanel);
            flowPanel1.Controls.Add(ReverseOrderHeaderPanel);
            flowPanel1.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.None;
            flowPanel1.Flow = System.Windows.Forms.FlowDirection.TopDown;
            flowPanel1.ManualLayout = false;
            flowPanel1.Name = "flowPanel1";
            flowPanel1.RoundedRectRadiusLower = 0;
            flowPanel1.RoundedRectRadiusUpper = 0;
            // 
            // OutputPrinterControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            Controls.Add(flowPanel1);
            Cursor = System.Windows.Forms.Cursors.Default;
            ForeColor = System.Drawing.Color.Black;
            Name = "OutputPrinterControl";
            Load += new System.EventHandler(OutputPrinterControl_Load);
            ((System.ComponentModel.ISupportInitialize)PrinterHeaderPanel.PanelHeader).EndInit();
            PrinterHeaderPanel.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)PrinterHeaderPanel.PanelMain).EndInit();
            ((System.ComponentModel.ISupportInitialize)PrinterHeaderPanel).EndInit();
            PrinterHeaderPanel.ResumeLayout(false);
            PrinterHeaderPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)PrinterInfoHeaderPanel.PanelHeader).EndInit();
            PrinterInfoHeaderPanel.PanelHeader.ResumeLayout(false);
            PrinterInfoHeaderPanel.PanelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)PrinterInfoHeaderPanel.PanelMain).EndInit();
            PrinterInfoHeaderPanel.PanelMain.ResumeLayout(false);
            PrinterInfoHeaderPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)PrinterInfoHeaderPanel).EndInit();
            PrinterInfoHeaderPanel.ResumeLayout(false);
            PrinterInfoHeaderPanel.PerformLayout();
            tableLayoutPanelSimple1.ResumeLayout(false);
            tableLayoutPanelSimple1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)CopiesHeaderPanel.PanelHeader).EndInit();
            CopiesHeaderPanel.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)CopiesHeaderPanel.PanelMain).EndInit();
            ((System.ComponentModel.ISupportInitialize)CopiesHeaderPanel).EndInit();
            CopiesHeaderPanel.ResumeLayout(false);
            CopiesHeaderPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)QualityHeaderPanel.PanelHeader).EndInit();
            QualityHeaderPanel.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)QualityHeaderPanel.PanelMain).EndInit();
            ((System.ComponentModel.ISupportInitialize)QualityHeaderPanel).EndInit();
            QualityHeaderPanel.ResumeLayout(false);
            QualityHeaderPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)MediaSourceHeaderPanel.PanelHeader).EndInit();
            MediaSourceHeaderPanel.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)MediaSourceHeaderPanel.PanelMain).EndInit();
            ((System.ComponentModel.ISupportInitialize)MediaSourceHeaderPanel).EndInit();
            MediaSourceHeaderPanel.ResumeLayout(false);
            MediaSourceHeaderPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)ColorManagementCollapsableMultiFlowPanel.PanelHeader).EndInit();
            ColorManagementCollapsableMultiFlowPanel.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)ColorManagementCollapsableMultiFlowPanel.PanelMain).EndInit();
            ColorManagementCollapsableMultiFlowPanel.PanelMain.ResumeLayout(false);
            ColorManagementCollapsableMultiFlowPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)ColorManagementCollapsableMultiFlowPanel).EndInit();
            ColorManagementCollapsableMultiFlowPanel.ResumeLayout(false);
            ColorManagementCollapsableMultiFlowPanel.PerformLayout();
            tableLayoutPanelSimple2.ResumeLayout(false);
            tableLayoutPanelSimple2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)CompensateForMarginsFlowHeaderPanel.PanelHeader).EndInit();
            CompensateForMarginsFlowHeaderPanel.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)CompensateForMarginsFlowHeaderPanel.PanelMain).EndInit();
            ((System.ComponentModel.ISupportInitialize)CompensateForMarginsFlowHeaderPanel).EndInit();
            CompensateForMarginsFlowHeaderPanel.ResumeLayout(false);
            CompensateForMarginsFlowHeaderPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)MediaDestinationPanel.PanelHeader).EndInit();
            MediaDestinationPanel.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)MediaDestinationPanel.PanelMain).EndInit();
            ((System.ComponentModel.ISupportInitialize)MediaDestinationPanel).EndInit();
            MediaDestinationPanel.ResumeLayout(false);
            MediaDestinationPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)FoldingStylePanel.PanelHeader).EndInit();
            FoldingStylePanel.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)FoldingStylePanel.PanelMain).EndInit();
            ((System.ComponentModel.ISupportInitialize)FoldingStylePanel).EndInit();
            FoldingStylePanel.ResumeLayout(false);
            FoldingStylePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)NestingHeaderPanel.PanelHeader).EndInit();
            NestingHeaderPanel.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)NestingHeaderPanel.PanelMain).EndInit();
            ((System.ComponentModel.ISupportInitialize)NestingHeaderPanel).EndInit();
            NestingHeaderPanel.ResumeLayout(false);
            NestingHeaderPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)ReverseOrderHeaderPanel.PanelHeader).EndInit();
            ReverseOrderHeaderPanel.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)ReverseOrderHeaderPanel.PanelMain).EndInit();
            ((System.ComponentModel.ISupportInitialize)ReverseOrderHeaderPanel).EndInit();
            ReverseOrderHeaderPanel.ResumeLayout(false);
            ReverseOrderHeaderPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)BidirMediaSourceHeaderPanel.PanelHeader).EndInit();
            BidirMediaSourceHeaderPanel.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)BidirMediaSourceHeaderPanel.PanelMain).EndInit();
            ((System.ComponentModel.ISupportInitialize)BidirMediaSourceHeaderPanel).EndInit();
            BidirMediaSourceHeaderPanel.ResumeLayout(false);
            BidirMediaSourceHeaderPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)flowPanel1).EndInit();
            flowPanel1.ResumeLayout(false);
            flowPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.ToolTip ToolTip;
        private IxroRo.ComboBox PrinterDropDownMenu;
        internal IxroRo.NumericComboBox CopiesDropDownMenu;
        internal IxroRo.ComboBox QualityDropDownMenu;
        private IxroRo.ComboBox MediaSourceDropDownMenu;
        private IxroRo.WrapPanel flowPanel1;
        private IxroRo.FlowHeaderPanel ColorManagementCollapsableMultiFlowPanel;
        private IxroRo.FlowPanelAppearance flowPanelAppearance1;
        private IxroRo.FlowHeaderPanel PrinterHeaderPanel;
        private IxroRo.FlowHeaderPanel MediaSourceHeaderPanel;
        private IxroRo.FlowHeaderPanel QualityHeaderPanel;
        private IxroRo.FlowHeaderPanel CopiesHeaderPanel;
        private IxroRo.FlowHeaderPanel PrinterInfoHeaderPanel;
        private IxroRo.FlowHeaderPanel ReverseOrderHeaderPanel;
        private IxroRo.FlowHeaderPanel NestingHeaderPanel;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
        private IxroRo.LabelSimple labelSimple1;
        private IxroRo.LabelSimple labelSimple2;
        private IxroRo.LabelSimple labelSimple3;
        private IxroRo.LabelSimple labelSimple4;
        private IxroRo.TextBoxSimple PrinterStatusTextBox;
        internal IxroRo.TextBoxSimple MediaTextBox;
        private IxroRo.TextBoxSimple InkLevelTextBox;
        internal IxroRo.ButtonSimple PrintQueueButton;
        private IxroRo.TextBoxSimple PrinterInfoPanelTextBox;
        private IxroRo.FlowHeaderPanel CompensateForMarginsFlowHeaderPanel;
        private IxroRo.ComboBox CompensateForMarginsDropDownMenu;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple2;
        private IxroRo.LabelSimple noneLabel;
        private IxroRo.LabelSimple mediaNameLabel;
        private IxroRo.LabelSimple clcLabel;
        private IxroRo.LabelSimple clcMediaProfileLabel;
        private IxroRo.LabelSimple iccLabel;
        private IxroRo.LabelSimple iccInputProfileLabel;
        private IxroRo.LabelSimple iccOutputProfileLabel;
        private IxroRo.LabelSimple iccColorRenderIntentLabel;
        private IxroRo.ComboBox mediaNameMenu;
        private IxroRo.ComboBox clcProfileMenu;
        private IxroRo.ComboBox iccInputProfileMenu;
        private IxroRo.ComboBox iccOutputProfileMenu;
        private System.Windows.Forms.Button iccOutputProfileButton;
        internal IxroRo.ComboBox iccColorRenderIntentMenu;
        private IxroRo.ComboBox colorManagementMenu;
        private System.Windows.Forms.Button clcProfileButton;
        private IxroRo.FlowHeaderPanel MediaDestinationPanel;
        private IxroRo.FlowHeaderPanel FoldingStylePanel;
        private IxroRo.ComboBox MediaDestinationDropDownMenu;
        private IxroRo.ComboBox FoldingStyleDropDownMenu;
        private IxroRo.ComboBox ReverseOrderDropDownMenu;
        private IxroRo.ComboBox NestingDropDownMenu;
        private IxroRo.FlowHeaderPanel BidirMediaSourceHeaderPanel;
        private IxroRo.ComboBox BidirMediaSourceDropDownMenu;
    }
}
