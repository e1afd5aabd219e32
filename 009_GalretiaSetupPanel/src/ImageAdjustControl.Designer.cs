namespace Galretia.SetupPanel
{
    partial class ImageAdjustControl
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageAdjustControl));
            this.ImageTypeHeaderPanel = new IxroRo.FlowHeaderPanel();
            this.flowPanelAppearance1 = new IxroRo.FlowPanelAppearance(this.components);
            this.ImageTypeDropMenu = new IxroRo.ComboBox();
            this.PaletteFlowPanel = new IxroRo.FlowHeaderPanel();
            this.PaletteHeaderLabel = new IxroRo.LabelSimple();
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.RGBLabel = new System.Windows.Forms.Label();
            this.horizontalLine4 = new IxroRo.HorizontalLine();
            this.ApplyPaletteCheckBox = new IxroRo.CheckBoxSimple();
            this.IndexedColorPaletteControl = new IxroRo.PaletteControl();
            this.PaletteRGBLabel = new System.Windows.Forms.Label();
            this.horizontalLine6 = new IxroRo.HorizontalLine();
            this.IndexedAutoRadioButton = new IxroRo.RadioButtonSimple();
            this.PanelIndexedAuto = new IxroRo.TableLayoutPanelSimple();
            this.IndexedColorCountLabel = new System.Windows.Forms.Label();
            this.IndexedAutoColorCountNumericUpDown = new IxroRo.NumericUpDown();
            this.IndexedManualRadioButton = new IxroRo.RadioButtonSimple();
            this.PanelIndexedManual = new IxroRo.TableLayoutPanelSimple();
            this.PaletteAddButton = new IxroRo.ButtonSimple();
            this.PaletteDeleteButton = new IxroRo.ButtonSimple();
            this.PaletteDeleteAllButton = new IxroRo.ButtonSimple();
            this.PaletteRestoreButton = new IxroRo.ButtonSimple();
            this.PaletteMergeButton = new IxroRo.ButtonSimple();
            this.PaletteColorButton = new IxroRo.ButtonSimple();
            this.LevelsFlowPanel = new IxroRo.FlowHeaderPanel();
            this.LevelsDropDownMenu = new IxroRo.ComboBox();
            this.ColorHistogramFlowPanel = new IxroRo.FlowHeaderPanel();
            this.flowPanelAppearance2 = new IxroRo.FlowPanelAppearance(this.components);
            this.ColorHistogram = new ZedGraph.ZedGraphControl();
            this.horizontalLine1 = new IxroRo.HorizontalLine();
            this.tableNegative = new IxroRo.TableLayoutPanelSimple();
            this.checkBoxAutoBlackPoint = new IxroRo.CheckBoxSimple();
            this.checkBoxAutoWhitePoint = new IxroRo.CheckBoxSimple();
            this.BrightnessSlider = new IxroRo.SliderControl();
            this.sliderControlAppearance1 = new IxroRo.SliderControlAppearance(this.components);
            this.GammaSlider = new IxroRo.SliderControl();
            this.ContrastSlider = new IxroRo.SliderControl();
            this.InvertCheckBox = new IxroRo.CheckBoxSimple();
            this.BlackPointSlider = new IxroRo.SliderControl();
            this.WhitePointSlider = new IxroRo.SliderControl();
            this.horizontalLine3 = new IxroRo.HorizontalLine();
            this.AdvancedLevelsFlowPanel = new IxroRo.FlowHeaderPanel();
            this.tableColorLevelsAdvanced = new IxroRo.TableLayoutPanelSimple();
            this.EnhanceBlackAutoCheckBox = new IxroRo.CheckBoxSimple();
            this.EnhanceWhiteAutoCheckBox = new IxroRo.CheckBoxSimple();
            this.EnhanceWhiteSlider = new IxroRo.SliderControl();
            this.EnhanceBlackSlider = new IxroRo.SliderControl();
            this.OutputSizeFlowPanel = new IxroRo.FlowHeaderPanel();
            this.OutputSizeDropDownMenu = new IxroRo.ComboBox();
            this.OutputSizeTableLayoutPanel = new IxroRo.TableLayoutPanelSimple();
            this.radioSMSize = new IxroRo.RadioButtonSimple();
            this.ScaleNumericUpDown = new IxroRo.NumericUpDown();
            this.LengthNumericUpDown = new IxroRo.NumericUpDown();
            this.WidthNumericUpDown = new IxroRo.NumericUpDown();
            this.SizeWidthLabel = new System.Windows.Forms.Label();
            this.radioSMScale = new IxroRo.RadioButtonSimple();
            this.SizeLengthLabel = new System.Windows.Forms.Label();
            this.WidthUnitLabel = new System.Windows.Forms.Label();
            this.LengthUnitLabel = new System.Windows.Forms.Label();
            this.PercentLabel = new System.Windows.Forms.Label();
            this.RotationMirrorFlowPanel = new IxroRo.FlowHeaderPanel();
            this.RotationTableLayoutPanel = new IxroRo.TableLayoutPanelSimple();
            this.RotationDropDownMenu = new IxroRo.ComboBox();
            this.RotationHeaderLabel = new IxroRo.LabelSimple();
            this.RotateMirrorTableLayoutPanel = new IxroRo.TableLayoutPanelSimple();
            this.labelAlign = new IxroRo.LabelSimple();
            this.AlignRightButton = new IxroRo.RepeatButton();
            this.labelSimple1 = new IxroRo.LabelSimple();
            this.AlignLeftButton = new IxroRo.RepeatButton();
            this.MirrorCheckBox = new IxroRo.CheckBoxSimple();
            this.AlignAutoRadioButton = new IxroRo.RadioButtonSimple();
            this.AlignManualRadioButton = new IxroRo.RadioButtonSimple();
            this.label5 = new System.Windows.Forms.Label();
            this.AlignOffRadioButton = new IxroRo.RadioButtonSimple();
            this.AlignToMeasureToolButton = new IxroRo.ButtonSimple();
            this.fixedRotationMenu = new IxroRo.ComboBox();
            this.SharpenBlurFlowPanel = new IxroRo.FlowHeaderPanel();
            this.FilterDropDownMenu = new IxroRo.ComboBox();
            this.SharpenLabel = new System.Windows.Forms.Label();
            this.SharpenIntensitySlider = new IxroRo.SliderControl();
            this.SharpenRadiusSlider = new IxroRo.SliderControl();
            this.SharpenThresholdSlider = new IxroRo.SliderControl();
            this.SmoothenLabel = new System.Windows.Forms.Label();
            this.SmoothenIntensitySlider = new IxroRo.SliderControl();
            this.SmoothenRadiusSlider = new IxroRo.SliderControl();
            this.ColorFlowPanel = new IxroRo.FlowHeaderPanel();
            this.ColorDropDownMenu = new IxroRo.ComboBox();
            this.BalanceRSlider = new IxroRo.SliderControl();
            this.BalanceGSlider = new IxroRo.SliderControl();
            this.BalanceBSlider = new IxroRo.SliderControl();
            this.tableLayoutPanelSimple2 = new IxroRo.TableLayoutPanelSimple();
            this.SaturationSlider = new IxroRo.SliderControl();
            this.GrayBalanceButton = new IxroRo.ButtonSimple();
            this.EnhanceGrayCheckBox = new IxroRo.CheckBoxSimple();
            this.ThresholdingFlowPanel = new IxroRo.FlowHeaderPanel();
            this.ThresholdingDropDownMenu = new IxroRo.ComboBox();
            this.bwaLevels = new Galretia.SetupPanel.SubPanels.BwaLevels();
            this.BWThresholdFlowPanel = new IxroRo.FlowHeaderPanel();
            this.BWThresholdingDropDownMenu = new IxroRo.ComboBox();
            this.tableBWNegative = new IxroRo.TableLayoutPanelSimple();
            this.BWHistogramFlowPanel = new IxroRo.FlowHeaderPanel();
            this.BWHistogram = new ZedGraph.ZedGraphControl();
            this.horizontalLine2 = new IxroRo.HorizontalLine();
            this.BWErrorDiffusionCheckBox = new IxroRo.CheckBoxSimple();
            this.BWThresholdThresholdSlider = new IxroRo.SliderControl();
            this.BWThresholdDespeckleSlider = new IxroRo.SliderControl();
            this.BWThresholdHolefillingSlider = new IxroRo.SliderControl();
            this.BWThresholdInvertCheckBox = new IxroRo.CheckBoxSimple();
            this.CropPanel = new IxroRo.FlowHeaderPanel();
            this.CropDropDownMenu = new IxroRo.ComboBox();
            this.cropViewControl = new Galretia.SetupPanel.SubPanels.CropViewControl();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.paletteChangeColorDialog = new System.Windows.Forms.ColorDialog();
            this.imageAdjustFlowPanel = new IxroRo.WrapPanel();
            ((System.ComponentModel.ISupportInitialize)(this.ImageTypeHeaderPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImageTypeHeaderPanel.PanelHeader)).BeginInit();
            this.ImageTypeHeaderPanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ImageTypeHeaderPanel.PanelMain)).BeginInit();
            this.ImageTypeHeaderPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PaletteFlowPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PaletteFlowPanel.PanelHeader)).BeginInit();
            this.PaletteFlowPanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PaletteFlowPanel.PanelMain)).BeginInit();
            this.PaletteFlowPanel.PanelMain.SuspendLayout();
            this.PaletteFlowPanel.SuspendLayout();
            this.tableLayoutPanelSimple1.SuspendLayout();
            this.PanelIndexedAuto.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IndexedAutoColorCountNumericUpDown)).BeginInit();
            this.PanelIndexedManual.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LevelsFlowPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LevelsFlowPanel.PanelHeader)).BeginInit();
            this.LevelsFlowPanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LevelsFlowPanel.PanelMain)).BeginInit();
            this.LevelsFlowPanel.PanelMain.SuspendLayout();
            this.LevelsFlowPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ColorHistogramFlowPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColorHistogramFlowPanel.PanelHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColorHistogramFlowPanel.PanelMain)).BeginInit();
            this.ColorHistogramFlowPanel.PanelMain.SuspendLayout();
            this.ColorHistogramFlowPanel.SuspendLayout();
            this.tableNegative.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AdvancedLevelsFlowPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AdvancedLevelsFlowPanel.PanelHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AdvancedLevelsFlowPanel.PanelMain)).BeginInit();
            this.AdvancedLevelsFlowPanel.PanelMain.SuspendLayout();
            this.AdvancedLevelsFlowPanel.SuspendLayout();
            this.tableColorLevelsAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OutputSizeFlowPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OutputSizeFlowPanel.PanelHeader)).BeginInit();
            this.OutputSizeFlowPanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OutputSizeFlowPanel.PanelMain)).BeginInit();
            this.OutputSizeFlowPanel.PanelMain.SuspendLayout();
            this.OutputSizeFlowPanel.SuspendLayout();
            this.OutputSizeTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ScaleNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LengthNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WidthNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RotationMirrorFlowPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RotationMirrorFlowPanel.PanelHeader)).BeginInit();
            this.RotationMirrorFlowPanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RotationMirrorFlowPanel.PanelMain)).BeginInit();
            this.RotationMirrorFlowPanel.PanelMain.SuspendLayout();
            this.RotationMirrorFlowPanel.SuspendLayout();
            this.RotationTableLayoutPanel.SuspendLayout();
            this.RotateMirrorTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SharpenBlurFlowPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SharpenBlurFlowPanel.PanelHeader)).BeginInit();
            this.SharpenBlurFlowPanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SharpenBlurFlowPanel.PanelMain)).BeginInit();
            this.SharpenBlurFlowPanel.PanelMain.SuspendLayout();
            this.SharpenBlurFlowPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ColorFlowPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColorFlowPanel.PanelHeader)).BeginInit();
            this.ColorFlowPanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ColorFlowPanel.PanelMain)).BeginInit();
            this.ColorFlowPanel.PanelMain.SuspendLayout();
            this.ColorFlowPanel.SuspendLayout();
            this.tableLayoutPanelSimple2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ThresholdingFlowPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ThresholdingFlowPanel.PanelHeader)).BeginInit();
            this.ThresholdingFlowPanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ThresholdingFlowPanel.PanelMain)).BeginInit();
            this.ThresholdingFlowPanel.PanelMain.SuspendLayout();
            this.ThresholdingFlowPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BWThresholdFlowPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BWThresholdFlowPanel.PanelHeader)).BeginInit();
            this.BWThresholdFlowPanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BWThresholdFlowPanel.PanelMain)).BeginInit();
            this.BWThresholdFlowPanel.PanelMain.SuspendLayout();
            this.BWThresholdFlowPanel.SuspendLayout();
            this.tableBWNegative.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BWHistogramFlowPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BWHistogramFlowPanel.PanelHeader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BWHistogramFlowPanel.PanelMain)).BeginInit();
            this.BWHistogramFlowPanel.PanelMain.SuspendLayout();
            this.BWHistogramFlowPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CropPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CropPanel.PanelHeader)).BeginInit();
            this.CropPanel.PanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CropPanel.PanelMain)).BeginInit();
            this.CropPanel.PanelMain.SuspendLayout();
            this.CropPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageAdjustFlowPanel)).BeginInit();
            this.imageAdjustFlowPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ImageTypeHeaderPanel
            // 
            this.ImageTypeHeaderPanel.Appearance = this.flowPanelAppearance1;
            this.ImageTypeHeaderPanel.HeaderOnly = true;
            resources.ApplyResources(this.ImageTypeHeaderPanel, "ImageTypeHeaderPanel");
            this.ImageTypeHeaderPanel.Name = "ImageTypeHeaderPanel";
            // 
            // ImageTypeHeaderPanel.HeaderPanel
            // 
            resources.ApplyResources(this.ImageTypeHeaderPanel.PanelHeader, "ImageTypeHeaderPanel.HeaderPanel");
            this.ImageTypeHeaderPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.ImageTypeHeaderPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.ImageTypeHeaderPanel.PanelHeader.BorderThickness = 0;
            this.ImageTypeHeaderPanel.PanelHeader.Controls.Add(this.ImageTypeDropMenu);
            this.ImageTypeHeaderPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.ImageTypeHeaderPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.ImageTypeHeaderPanel.PanelHeader.ForeColor = System.Drawing.Color.Black;
            this.ImageTypeHeaderPanel.PanelHeader.ManualLayout = false;
            this.ImageTypeHeaderPanel.PanelHeader.Name = "HeaderPanel";
            this.ImageTypeHeaderPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.ImageTypeHeaderPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            // 
            // ImageTypeHeaderPanel.MainPanel
            // 
            this.ImageTypeHeaderPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            this.ImageTypeHeaderPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.ImageTypeHeaderPanel.PanelMain.BorderThickness = 1;
            this.ImageTypeHeaderPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            resources.ApplyResources(this.ImageTypeHeaderPanel.PanelMain, "ImageTypeHeaderPanel.MainPanel");
            this.ImageTypeHeaderPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.ImageTypeHeaderPanel.PanelMain.ManualLayout = false;
            this.ImageTypeHeaderPanel.PanelMain.Name = "MainPanel";
            this.ImageTypeHeaderPanel.PanelMain.RoundedRectRadiusLower = 1;
            this.ImageTypeHeaderPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // flowPanelAppearance1
            // 
            this.flowPanelAppearance1.BorderColor = System.Drawing.Color.Transparent;
            this.flowPanelAppearance1.ButtonAlignment = IxroRo.Alignment.MiddleLeft;
            this.flowPanelAppearance1.ButtonBorderColor = System.Drawing.Color.DarkGray;
            this.flowPanelAppearance1.ButtonMargin = new System.Windows.Forms.Padding(5, 0, 7, 0);
            this.flowPanelAppearance1.ExpandButtonBackColor = System.Drawing.Color.Gainsboro;
            this.flowPanelAppearance1.ExpandButtonBorderColor = System.Drawing.Color.DarkGray;
            this.flowPanelAppearance1.ExpandButtonForeColor = System.Drawing.Color.DimGray;
            this.flowPanelAppearance1.ExpandButtonSize = IxroRo.ExpandButtonSize.ShowOnlyMouseOver;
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
            // ImageTypeDropMenu
            // 
            resources.ApplyResources(this.ImageTypeDropMenu, "ImageTypeDropMenu");
            this.ImageTypeDropMenu.BackColor = System.Drawing.Color.Transparent;
            this.ImageTypeDropMenu.DropDownEnable = true;
            this.ImageTypeDropMenu.ForeColor = System.Drawing.Color.Black;
            this.ImageTypeDropMenu.ForeColorDisabled = System.Drawing.Color.Black;
            this.ImageTypeDropMenu.Name = "ImageTypeDropMenu";
            this.ImageTypeDropMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // PaletteFlowPanel
            // 
            this.PaletteFlowPanel.Appearance = this.flowPanelAppearance1;
            this.PaletteFlowPanel.HeaderOnly = false;
            resources.ApplyResources(this.PaletteFlowPanel, "PaletteFlowPanel");
            this.PaletteFlowPanel.Name = "PaletteFlowPanel";
            // 
            // PaletteFlowPanel.HeaderPanel
            // 
            resources.ApplyResources(this.PaletteFlowPanel.PanelHeader, "PaletteFlowPanel.HeaderPanel");
            this.PaletteFlowPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.PaletteFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.PaletteFlowPanel.PanelHeader.BorderThickness = 0;
            this.PaletteFlowPanel.PanelHeader.Controls.Add(this.PaletteHeaderLabel);
            this.PaletteFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.PaletteFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.PaletteFlowPanel.PanelHeader.ForeColor = System.Drawing.Color.Black;
            this.PaletteFlowPanel.PanelHeader.ManualLayout = false;
            this.PaletteFlowPanel.PanelHeader.Name = "HeaderPanel";
            this.PaletteFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.PaletteFlowPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            // 
            // PaletteFlowPanel.MainPanel
            // 
            resources.ApplyResources(this.PaletteFlowPanel.PanelMain, "PaletteFlowPanel.MainPanel");
            this.PaletteFlowPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            this.PaletteFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.PaletteFlowPanel.PanelMain.BorderThickness = 0;
            this.PaletteFlowPanel.PanelMain.Controls.Add(this.tableLayoutPanelSimple1);
            this.PaletteFlowPanel.PanelMain.Controls.Add(this.horizontalLine6);
            this.PaletteFlowPanel.PanelMain.Controls.Add(this.IndexedAutoRadioButton);
            this.PaletteFlowPanel.PanelMain.Controls.Add(this.PanelIndexedAuto);
            this.PaletteFlowPanel.PanelMain.Controls.Add(this.IndexedManualRadioButton);
            this.PaletteFlowPanel.PanelMain.Controls.Add(this.PanelIndexedManual);
            this.PaletteFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.PaletteFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.PaletteFlowPanel.PanelMain.ManualLayout = false;
            this.PaletteFlowPanel.PanelMain.Name = "MainPanel";
            this.PaletteFlowPanel.PanelMain.RoundedRectRadiusLower = 1;
            this.PaletteFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // PaletteHeaderLabel
            // 
            resources.ApplyResources(this.PaletteHeaderLabel, "PaletteHeaderLabel");
            this.PaletteHeaderLabel.BackColor = System.Drawing.Color.Transparent;
            this.PaletteHeaderLabel.ForeColor = System.Drawing.Color.Black;
            this.PaletteHeaderLabel.ForeColorDisabled = System.Drawing.Color.DarkGray;
            this.PaletteHeaderLabel.Name = "PaletteHeaderLabel";
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelSimple1.Controls.Add(this.RGBLabel, 0, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.horizontalLine4, 0, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.ApplyPaletteCheckBox, 0, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.IndexedColorPaletteControl, 0, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.PaletteRGBLabel, 1, 3);
            this.tableLayoutPanelSimple1.ForeColor = System.Drawing.Color.White;
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // RGBLabel
            // 
            resources.ApplyResources(this.RGBLabel, "RGBLabel");
            this.RGBLabel.BackColor = System.Drawing.Color.Transparent;
            this.RGBLabel.ForeColor = System.Drawing.Color.White;
            this.RGBLabel.Name = "RGBLabel";
            // 
            // horizontalLine4
            // 
            resources.ApplyResources(this.horizontalLine4, "horizontalLine4");
            this.horizontalLine4.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.horizontalLine4, 2);
            this.horizontalLine4.DoubleLine = false;
            this.horizontalLine4.ForeColor = System.Drawing.Color.Black;
            this.horizontalLine4.LineColor = System.Drawing.SystemColors.ControlDark;
            this.horizontalLine4.LineMargin = new System.Windows.Forms.Padding(0);
            this.horizontalLine4.Name = "horizontalLine4";
            this.horizontalLine4.TabStop = false;
            // 
            // ApplyPaletteCheckBox
            // 
            resources.ApplyResources(this.ApplyPaletteCheckBox, "ApplyPaletteCheckBox");
            this.ApplyPaletteCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.ApplyPaletteCheckBox, 2);
            this.ApplyPaletteCheckBox.ForeColor = System.Drawing.Color.White;
            this.ApplyPaletteCheckBox.Name = "ApplyPaletteCheckBox";
            this.ApplyPaletteCheckBox.UseVisualStyleBackColor = false;
            // 
            // IndexedColorPaletteControl
            // 
            resources.ApplyResources(this.IndexedColorPaletteControl, "IndexedColorPaletteControl");
            this.IndexedColorPaletteControl.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.IndexedColorPaletteControl, 2);
            this.IndexedColorPaletteControl.EmptyColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(229)))));
            this.IndexedColorPaletteControl.EmptyRows = 0;
            this.IndexedColorPaletteControl.ForeColor = System.Drawing.Color.Black;
            this.IndexedColorPaletteControl.MinRows = 2;
            this.IndexedColorPaletteControl.Name = "IndexedColorPaletteControl";
            this.IndexedColorPaletteControl.TabStop = false;
            // 
            // PaletteRGBLabel
            // 
            resources.ApplyResources(this.PaletteRGBLabel, "PaletteRGBLabel");
            this.PaletteRGBLabel.BackColor = System.Drawing.Color.Transparent;
            this.PaletteRGBLabel.ForeColor = System.Drawing.Color.White;
            this.PaletteRGBLabel.Name = "PaletteRGBLabel";
            // 
            // horizontalLine6
            // 
            resources.ApplyResources(this.horizontalLine6, "horizontalLine6");
            this.horizontalLine6.BackColor = System.Drawing.Color.Transparent;
            this.horizontalLine6.DoubleLine = false;
            this.horizontalLine6.ForeColor = System.Drawing.Color.White;
            this.horizontalLine6.LineColor = System.Drawing.SystemColors.ControlDark;
            this.horizontalLine6.LineMargin = new System.Windows.Forms.Padding(0);
            this.horizontalLine6.Name = "horizontalLine6";
            this.horizontalLine6.TabStop = false;
            // 
            // IndexedAutoRadioButton
            // 
            resources.ApplyResources(this.IndexedAutoRadioButton, "IndexedAutoRadioButton");
            this.IndexedAutoRadioButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.IndexedAutoRadioButton.ForeColor = System.Drawing.Color.White;
            this.IndexedAutoRadioButton.Name = "IndexedAutoRadioButton";
            this.IndexedAutoRadioButton.TabStop = true;
            this.IndexedAutoRadioButton.UseVisualStyleBackColor = false;
            this.IndexedAutoRadioButton.CheckedChanged += new System.EventHandler(this.IndexedAutoRadioButton_CheckedChanged);
            // 
            // PanelIndexedAuto
            // 
            resources.ApplyResources(this.PanelIndexedAuto, "PanelIndexedAuto");
            this.PanelIndexedAuto.BackColor = System.Drawing.Color.Transparent;
            this.PanelIndexedAuto.Controls.Add(this.IndexedColorCountLabel, 0, 0);
            this.PanelIndexedAuto.Controls.Add(this.IndexedAutoColorCountNumericUpDown, 1, 0);
            this.PanelIndexedAuto.ForeColor = System.Drawing.Color.Black;
            this.PanelIndexedAuto.Name = "PanelIndexedAuto";
            // 
            // IndexedColorCountLabel
            // 
            resources.ApplyResources(this.IndexedColorCountLabel, "IndexedColorCountLabel");
            this.IndexedColorCountLabel.BackColor = System.Drawing.Color.Transparent;
            this.IndexedColorCountLabel.ForeColor = System.Drawing.Color.White;
            this.IndexedColorCountLabel.Name = "IndexedColorCountLabel";
            // 
            // IndexedAutoColorCountNumericUpDown
            // 
            this.IndexedAutoColorCountNumericUpDown.AutoValidation = true;
            this.IndexedAutoColorCountNumericUpDown.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.IndexedAutoColorCountNumericUpDown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.IndexedAutoColorCountNumericUpDown.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.IndexedAutoColorCountNumericUpDown, "IndexedAutoColorCountNumericUpDown");
            this.IndexedAutoColorCountNumericUpDown.Name = "IndexedAutoColorCountNumericUpDown";
            this.IndexedAutoColorCountNumericUpDown.ValidationDelay = 2000;
            this.IndexedAutoColorCountNumericUpDown.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.IndexedAutoColorCountNumericUpDown.ValueChanged += new System.EventHandler(this.IndexedAutoColorCountNumericUpDown_ValueChanged);
            // 
            // IndexedManualRadioButton
            // 
            resources.ApplyResources(this.IndexedManualRadioButton, "IndexedManualRadioButton");
            this.IndexedManualRadioButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.IndexedManualRadioButton.ForeColor = System.Drawing.Color.White;
            this.IndexedManualRadioButton.Name = "IndexedManualRadioButton";
            this.IndexedManualRadioButton.TabStop = true;
            this.IndexedManualRadioButton.UseVisualStyleBackColor = false;
            this.IndexedManualRadioButton.CheckedChanged += new System.EventHandler(this.IndexedManualRadioButton_CheckedChanged);
            // 
            // PanelIndexedManual
            // 
            resources.ApplyResources(this.PanelIndexedManual, "PanelIndexedManual");
            this.PanelIndexedManual.BackColor = System.Drawing.Color.Transparent;
            this.PanelIndexedManual.Controls.Add(this.PaletteAddButton, 0, 0);
            this.PanelIndexedManual.Controls.Add(this.PaletteDeleteButton, 1, 0);
            this.PanelIndexedManual.Controls.Add(this.PaletteDeleteAllButton, 2, 0);
            this.PanelIndexedManual.Controls.Add(this.PaletteRestoreButton, 2, 1);
            this.PanelIndexedManual.Controls.Add(this.PaletteMergeButton, 0, 1);
            this.PanelIndexedManual.Controls.Add(this.PaletteColorButton, 1, 1);
            this.PanelIndexedManual.ForeColor = System.Drawing.Color.Black;
            this.PanelIndexedManual.Name = "PanelIndexedManual";
            // 
            // PaletteAddButton
            // 
            resources.ApplyResources(this.PaletteAddButton, "PaletteAddButton");
            this.PaletteAddButton.BackColor = System.Drawing.Color.DimGray;
            this.PaletteAddButton.FlatAppearance.BorderSize = 0;
            this.PaletteAddButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.PaletteAddButton.ForeColor = System.Drawing.Color.White;
            this.PaletteAddButton.Header = false;
            this.PaletteAddButton.IgnoreSwipe = false;
            this.PaletteAddButton.Name = "PaletteAddButton";
            this.PaletteAddButton.UseVisualStyleBackColor = false;
            this.PaletteAddButton.Click += new System.EventHandler(this.PaletteAddButton_CheckedChanged);
            // 
            // PaletteDeleteButton
            // 
            resources.ApplyResources(this.PaletteDeleteButton, "PaletteDeleteButton");
            this.PaletteDeleteButton.BackColor = System.Drawing.Color.DimGray;
            this.PaletteDeleteButton.FlatAppearance.BorderSize = 0;
            this.PaletteDeleteButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.PaletteDeleteButton.ForeColor = System.Drawing.Color.White;
            this.PaletteDeleteButton.Header = false;
            this.PaletteDeleteButton.IgnoreSwipe = false;
            this.PaletteDeleteButton.Name = "PaletteDeleteButton";
            this.PaletteDeleteButton.UseVisualStyleBackColor = false;
            this.PaletteDeleteButton.Click += new System.EventHandler(this.PaletteDeleteButton_Click);
            // 
            // PaletteDeleteAllButton
            // 
            resources.ApplyResources(this.PaletteDeleteAllButton, "PaletteDeleteAllButton");
            this.PaletteDeleteAllButton.BackColor = System.Drawing.Color.DimGray;
            this.PaletteDeleteAllButton.FlatAppearance.BorderSize = 0;
            this.PaletteDeleteAllButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.PaletteDeleteAllButton.ForeColor = System.Drawing.Color.White;
            this.PaletteDeleteAllButton.Header = false;
            this.PaletteDeleteAllButton.IgnoreSwipe = false;
            this.PaletteDeleteAllButton.Name = "PaletteDeleteAllButton";
            this.PaletteDeleteAllButton.UseVisualStyleBackColor = false;
            this.PaletteDeleteAllButton.Click += new System.EventHandler(this.PaletteClearAllButton_Click);
            // 
            // PaletteRestoreButton
            // 
            resources.ApplyResources(this.PaletteRestoreButton, "PaletteRestoreButton");
            this.PaletteRestoreButton.BackColor = System.Drawing.Color.DimGray;
            this.PaletteRestoreButton.FlatAppearance.BorderSize = 0;
            this.PaletteRestoreButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.PaletteRestoreButton.ForeColor = System.Drawing.Color.White;
            this.PaletteRestoreButton.Header = false;
            this.PaletteRestoreButton.IgnoreSwipe = false;
            this.PaletteRestoreButton.Name = "PaletteRestoreButton";
            this.PaletteRestoreButton.UseVisualStyleBackColor = false;
            this.PaletteRestoreButton.Click += new System.EventHandler(this.PaletteRestoreButton_Click);
            // 
            // PaletteMergeButton
            // 
            resources.ApplyResources(this.PaletteMergeButton, "PaletteMergeButton");
            this.PaletteMergeButton.BackColor = System.Drawing.Color.DimGray;
            this.PaletteMergeButton.FlatAppearance.BorderSize = 0;
            this.PaletteMergeButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.PaletteMergeButton.ForeColor = System.Drawing.Color.White;
            this.PaletteMergeButton.Header = false;
            this.PaletteMergeButton.IgnoreSwipe = false;
            this.PaletteMergeButton.Name = "PaletteMergeButton";
            this.PaletteMergeButton.UseVisualStyleBackColor = false;
            this.PaletteMergeButton.Click += new System.EventHandler(this.PaletteMergeButton_Click);
            // 
            // PaletteColorButton
            // 
            resources.ApplyResources(this.PaletteColorButton, "PaletteColorButton");
            this.PaletteColorButton.BackColor = System.Drawing.Color.DimGray;
            this.PaletteColorButton.FlatAppearance.BorderSize = 0;
            this.PaletteColorButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.PaletteColorButton.ForeColor = System.Drawing.Color.White;
            this.PaletteColorButton.Header = false;
            this.PaletteColorButton.IgnoreSwipe = false;
            this.PaletteColorButton.Name = "PaletteColorButton";
            this.PaletteColorButton.UseVisualStyleBackColor = false;
            this.PaletteColorButton.Click += new System.EventHandler(this.PaletteColorButton_Click);
            // 
            // LevelsFlowPanel
            // 
            this.LevelsFlowPanel.Appearance = this.flowPanelAppearance1;
            this.LevelsFlowPanel.HeaderOnly = false;
            resources.ApplyResources(this.LevelsFlowPanel, "LevelsFlowPanel");
            this.LevelsFlowPanel.Name = "LevelsFlowPanel";
            // 
            // LevelsFlowPanel.HeaderPanel
            // 
            resources.ApplyResources(this.LevelsFlowPanel.PanelHeader, "LevelsFlowPanel.HeaderPanel");
            this.LevelsFlowPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.LevelsFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.LevelsFlowPanel.PanelHeader.BorderThickness = 0;
            this.LevelsFlowPanel.PanelHeader.Controls.Add(this.LevelsDropDownMenu);
            this.LevelsFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.LevelsFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.LevelsFlowPanel.PanelHeader.ForeColor = System.Drawing.Color.Black;
            this.LevelsFlowPanel.PanelHeader.ManualLayout = false;
            this.LevelsFlowPanel.PanelHeader.Name = "HeaderPanel";
            this.LevelsFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.LevelsFlowPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            // 
            // LevelsFlowPanel.MainPanel
            // 
            resources.ApplyResources(this.LevelsFlowPanel.PanelMain, "LevelsFlowPanel.MainPanel");
            this.LevelsFlowPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            this.LevelsFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.LevelsFlowPanel.PanelMain.BorderThickness = 0;
            this.LevelsFlowPanel.PanelMain.Controls.Add(this.ColorHistogramFlowPanel);
            this.LevelsFlowPanel.PanelMain.Controls.Add(this.horizontalLine1);
            this.LevelsFlowPanel.PanelMain.Controls.Add(this.tableNegative);
            this.LevelsFlowPanel.PanelMain.Controls.Add(this.horizontalLine3);
            this.LevelsFlowPanel.PanelMain.Controls.Add(this.AdvancedLevelsFlowPanel);
            this.LevelsFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.LevelsFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.LevelsFlowPanel.PanelMain.ManualLayout = false;
            this.LevelsFlowPanel.PanelMain.Name = "MainPanel";
            this.LevelsFlowPanel.PanelMain.RoundedRectRadiusLower = 1;
            this.LevelsFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // LevelsDropDownMenu
            // 
            resources.ApplyResources(this.LevelsDropDownMenu, "LevelsDropDownMenu");
            this.LevelsDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            this.LevelsDropDownMenu.DropDownEnable = true;
            this.LevelsDropDownMenu.ForeColor = System.Drawing.Color.Black;
            this.LevelsDropDownMenu.ForeColorDisabled = System.Drawing.Color.Black;
            this.LevelsDropDownMenu.Name = "LevelsDropDownMenu";
            this.LevelsDropDownMenu.ShowTextField = false;
            this.LevelsDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ColorHistogramFlowPanel
            // 
            this.ColorHistogramFlowPanel.Appearance = this.flowPanelAppearance2;
            this.ColorHistogramFlowPanel.BackColor = System.Drawing.Color.Transparent;
            this.ColorHistogramFlowPanel.CollapseAllOtherPanels = false;
            this.ColorHistogramFlowPanel.ForeColor = System.Drawing.Color.Black;
            this.ColorHistogramFlowPanel.HeaderOnly = false;
            resources.ApplyResources(this.ColorHistogramFlowPanel, "ColorHistogramFlowPanel");
            this.ColorHistogramFlowPanel.Name = "ColorHistogramFlowPanel";
            // 
            // ColorHistogramFlowPanel.HeaderPanel
            // 
            resources.ApplyResources(this.ColorHistogramFlowPanel.PanelHeader, "ColorHistogramFlowPanel.HeaderPanel");
            this.ColorHistogramFlowPanel.PanelHeader.BackColor = System.Drawing.Color.Transparent;
            this.ColorHistogramFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.ColorHistogramFlowPanel.PanelHeader.BorderThickness = 1;
            this.ColorHistogramFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.ColorHistogramFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.ColorHistogramFlowPanel.PanelHeader.ForeColor = System.Drawing.Color.White;
            this.ColorHistogramFlowPanel.PanelHeader.ManualLayout = false;
            this.ColorHistogramFlowPanel.PanelHeader.Name = "HeaderPanel";
            this.ColorHistogramFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.ColorHistogramFlowPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            // 
            // ColorHistogramFlowPanel.MainPanel
            // 
            resources.ApplyResources(this.ColorHistogramFlowPanel.PanelMain, "ColorHistogramFlowPanel.MainPanel");
            this.ColorHistogramFlowPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            this.ColorHistogramFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.ColorHistogramFlowPanel.PanelMain.BorderThickness = 1;
            this.ColorHistogramFlowPanel.PanelMain.Controls.Add(this.ColorHistogram);
            this.ColorHistogramFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.ColorHistogramFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.ColorHistogramFlowPanel.PanelMain.ManualLayout = false;
            this.ColorHistogramFlowPanel.PanelMain.Name = "MainPanel";
            this.ColorHistogramFlowPanel.PanelMain.RoundedRectRadiusLower = 1;
            this.ColorHistogramFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // flowPanelAppearance2
            // 
            this.flowPanelAppearance2.BorderColor = System.Drawing.Color.Transparent;
            this.flowPanelAppearance2.ButtonAlignment = IxroRo.Alignment.MiddleRight;
            this.flowPanelAppearance2.ButtonBorderColor = System.Drawing.Color.DarkGray;
            this.flowPanelAppearance2.ButtonMargin = new System.Windows.Forms.Padding(7, 0, 5, 0);
            this.flowPanelAppearance2.ExpandButtonBackColor = System.Drawing.Color.Gainsboro;
            this.flowPanelAppearance2.ExpandButtonBorderColor = System.Drawing.Color.DarkGray;
            this.flowPanelAppearance2.ExpandButtonForeColor = System.Drawing.Color.DimGray;
            this.flowPanelAppearance2.ExpandButtonSize = IxroRo.ExpandButtonSize.ShowOnlyMouseOver;
            this.flowPanelAppearance2.HeaderBackgroundImage = null;
            this.flowPanelAppearance2.HeaderColor = System.Drawing.Color.Transparent;
            this.flowPanelAppearance2.HeaderHeight = 20;
            this.flowPanelAppearance2.HeaderMargin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.flowPanelAppearance2.LineColor = System.Drawing.Color.LightGray;
            this.flowPanelAppearance2.PanelColor = System.Drawing.Color.Transparent;
            this.flowPanelAppearance2.PanelExpandCollapseTime = 250;
            this.flowPanelAppearance2.RoundedRectRadius = 1;
            this.flowPanelAppearance2.ShowHeaderLineWhenExpanded = true;
            // 
            // ColorHistogram
            // 
            resources.ApplyResources(this.ColorHistogram, "ColorHistogram");
            this.ColorHistogram.BackColor = System.Drawing.Color.Transparent;
            this.ColorHistogram.CausesValidation = false;
            this.ColorHistogram.EditButtons = System.Windows.Forms.MouseButtons.Left;
            this.ColorHistogram.ForeColor = System.Drawing.Color.White;
            this.ColorHistogram.IsEnableHPan = false;
            this.ColorHistogram.IsEnableHZoom = false;
            this.ColorHistogram.IsEnableVPan = false;
            this.ColorHistogram.IsEnableVZoom = false;
            this.ColorHistogram.IsPrintFillPage = false;
            this.ColorHistogram.IsPrintKeepAspectRatio = false;
            this.ColorHistogram.IsShowContextMenu = false;
            this.ColorHistogram.IsShowCopyMessage = false;
            this.ColorHistogram.Name = "ColorHistogram";
            this.ColorHistogram.PanModifierKeys = System.Windows.Forms.Keys.Shift;
            this.ColorHistogram.ScrollGrace = 0D;
            this.ColorHistogram.ScrollMaxX = 0D;
            this.ColorHistogram.ScrollMaxY = 0D;
            this.ColorHistogram.ScrollMaxY2 = 0D;
            this.ColorHistogram.ScrollMinX = 0D;
            this.ColorHistogram.ScrollMinY = 0D;
            this.ColorHistogram.ScrollMinY2 = 0D;
            this.ColorHistogram.TabStop = false;
            this.ColorHistogram.Click += new System.EventHandler(this.ColorHistogram_Click);
            // 
            // horizontalLine1
            // 
            this.horizontalLine1.BackColor = System.Drawing.Color.Transparent;
            this.horizontalLine1.DoubleLine = false;
            this.horizontalLine1.ForeColor = System.Drawing.Color.Black;
            this.horizontalLine1.LineColor = System.Drawing.Color.LightGray;
            this.horizontalLine1.LineMargin = new System.Windows.Forms.Padding(0);
            resources.ApplyResources(this.horizontalLine1, "horizontalLine1");
            this.horizontalLine1.Name = "horizontalLine1";
            this.horizontalLine1.TabStop = false;
            // 
            // tableNegative
            // 
            resources.ApplyResources(this.tableNegative, "tableNegative");
            this.tableNegative.Controls.Add(this.checkBoxAutoBlackPoint, 0, 6);
            this.tableNegative.Controls.Add(this.checkBoxAutoWhitePoint, 0, 4);
            this.tableNegative.Controls.Add(this.BrightnessSlider, 0, 1);
            this.tableNegative.Controls.Add(this.GammaSlider, 0, 2);
            this.tableNegative.Controls.Add(this.ContrastSlider, 0, 0);
            this.tableNegative.Controls.Add(this.InvertCheckBox, 0, 7);
            this.tableNegative.Controls.Add(this.BlackPointSlider, 0, 5);
            this.tableNegative.Controls.Add(this.WhitePointSlider, 0, 3);
            this.tableNegative.Name = "tableNegative";
            // 
            // checkBoxAutoBlackPoint
            // 
            resources.ApplyResources(this.checkBoxAutoBlackPoint, "checkBoxAutoBlackPoint");
            this.checkBoxAutoBlackPoint.BackColor = System.Drawing.Color.Transparent;
            this.tableNegative.SetColumnSpan(this.checkBoxAutoBlackPoint, 3);
            this.checkBoxAutoBlackPoint.ForeColor = System.Drawing.Color.White;
            this.checkBoxAutoBlackPoint.Name = "checkBoxAutoBlackPoint";
            this.checkBoxAutoBlackPoint.UseVisualStyleBackColor = false;
            this.checkBoxAutoBlackPoint.CheckedChanged += new System.EventHandler(this.checkBoxAutoBlackPoint_CheckedChanged);
            // 
            // checkBoxAutoWhitePoint
            // 
            resources.ApplyResources(this.checkBoxAutoWhitePoint, "checkBoxAutoWhitePoint");
            this.checkBoxAutoWhitePoint.BackColor = System.Drawing.Color.Transparent;
            this.tableNegative.SetColumnSpan(this.checkBoxAutoWhitePoint, 3);
            this.checkBoxAutoWhitePoint.ForeColor = System.Drawing.Color.White;
            this.checkBoxAutoWhitePoint.Name = "checkBoxAutoWhitePoint";
            this.checkBoxAutoWhitePoint.UseVisualStyleBackColor = false;
            this.checkBoxAutoWhitePoint.CheckedChanged += new System.EventHandler(this.checkBoxAutoWhitePoint_CheckedChanged);
            // 
            // BrightnessSlider
            // 
            resources.ApplyResources(this.BrightnessSlider, "BrightnessSlider");
            this.BrightnessSlider.Appearance = this.sliderControlAppearance1;
            this.BrightnessSlider.AutoTics = true;
            this.BrightnessSlider.AutoValidation = true;
            this.BrightnessSlider.BackColor = System.Drawing.Color.Transparent;
            this.tableNegative.SetColumnSpan(this.BrightnessSlider, 2);
            this.BrightnessSlider.DelayedValueChangedEvent = true;
            this.BrightnessSlider.DelayedValueChangedEventDelay = 800;
            this.BrightnessSlider.ForeColor = System.Drawing.Color.White;
            this.BrightnessSlider.LargeChange = 25;
            this.BrightnessSlider.Maximum = 100;
            this.BrightnessSlider.Minimum = -100;
            this.BrightnessSlider.Name = "BrightnessSlider";
            this.BrightnessSlider.NumericFormat = "F0";
            this.BrightnessSlider.Reset = 0;
            this.BrightnessSlider.SliderEnabled = true;
            this.BrightnessSlider.SmallChange = 1;
            this.BrightnessSlider.TickFrequency = 25;
            this.BrightnessSlider.Title = "";
            this.BrightnessSlider.TitleWidth = 65;
            this.BrightnessSlider.ValidationDelay = 2000;
            this.BrightnessSlider.Value = 5;
            // 
            // sliderControlAppearance1
            // 
            this.sliderControlAppearance1.DropDownMenuMargin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            resources.ApplyResources(this.sliderControlAppearance1, "sliderControlAppearance1");
            this.sliderControlAppearance1.NumericTextBoxMargin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.sliderControlAppearance1.NumericTextBoxWidth = 31;
            this.sliderControlAppearance1.NumericTextFont = new System.Drawing.Font("Tahoma", 8.25F);
            this.sliderControlAppearance1.ShowDropDownMenu = true;
            this.sliderControlAppearance1.ShowFocusRect = true;
            this.sliderControlAppearance1.ShowTextBox = true;
            this.sliderControlAppearance1.ShowTickMarks = true;
            this.sliderControlAppearance1.SliderBackgroundColor = System.Drawing.Color.Transparent;
            this.sliderControlAppearance1.SliderButton = ((System.Drawing.Image)(resources.GetObject("sliderControlAppearance1.SliderButton")));
            this.sliderControlAppearance1.SliderButton2 = ((System.Drawing.Image)(resources.GetObject("sliderControlAppearance1.SliderButton2")));
            this.sliderControlAppearance1.SliderLowerBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(250)))), ((int)(((byte)(250)))));
            this.sliderControlAppearance1.SliderMargin = new System.Windows.Forms.Padding(3);
            this.sliderControlAppearance1.SliderUpperBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.sliderControlAppearance1.TextBoxColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.sliderControlAppearance1.TextColor = System.Drawing.Color.White;
            this.sliderControlAppearance1.TicsMarkColor = System.Drawing.Color.DarkGray;
            this.sliderControlAppearance1.TitleMargin = new System.Windows.Forms.Padding(0, 0, 5, 0);
            // 
            // GammaSlider
            // 
            resources.ApplyResources(this.GammaSlider, "GammaSlider");
            this.GammaSlider.Appearance = this.sliderControlAppearance1;
            this.GammaSlider.AutoTics = true;
            this.GammaSlider.AutoValidation = true;
            this.GammaSlider.BackColor = System.Drawing.Color.Transparent;
            this.tableNegative.SetColumnSpan(this.GammaSlider, 2);
            this.GammaSlider.DelayedValueChangedEvent = true;
            this.GammaSlider.DelayedValueChangedEventDelay = 800;
            this.GammaSlider.ForeColor = System.Drawing.Color.White;
            this.GammaSlider.LargeChange = 1;
            this.GammaSlider.Maximum = 10;
            this.GammaSlider.Minimum = 0;
            this.GammaSlider.Name = "GammaSlider";
            this.GammaSlider.NumericFormat = "F1";
            this.GammaSlider.Reset = 0;
            this.GammaSlider.SliderEnabled = true;
            this.GammaSlider.SmallChange = 1;
            this.GammaSlider.TickFrequency = 1;
            this.GammaSlider.Title = null;
            this.GammaSlider.TitleWidth = 65;
            this.GammaSlider.ValidationDelay = 2000;
            this.GammaSlider.Value = 5;
            // 
            // ContrastSlider
            // 
            resources.ApplyResources(this.ContrastSlider, "ContrastSlider");
            this.ContrastSlider.Appearance = this.sliderControlAppearance1;
            this.ContrastSlider.AutoTics = true;
            this.ContrastSlider.AutoValidation = true;
            this.ContrastSlider.BackColor = System.Drawing.Color.Transparent;
            this.tableNegative.SetColumnSpan(this.ContrastSlider, 2);
            this.ContrastSlider.DelayedValueChangedEvent = true;
            this.ContrastSlider.DelayedValueChangedEventDelay = 800;
            this.ContrastSlider.ForeColor = System.Drawing.Color.White;
            this.ContrastSlider.LargeChange = 25;
            this.ContrastSlider.Maximum = 100;
            this.ContrastSlider.Minimum = -100;
            this.ContrastSlider.Name = "ContrastSlider";
            this.ContrastSlider.NumericFormat = "F0";
            this.ContrastSlider.Reset = 0;
            this.ContrastSlider.SliderEnabled = true;
            this.ContrastSlider.SmallChange = 1;
            this.ContrastSlider.TickFrequency = 25;
            this.ContrastSlider.Title = "Contrast:";
            this.ContrastSlider.TitleWidth = 65;
            this.ContrastSlider.ValidationDelay = 2000;
            this.ContrastSlider.Value = 5;
            // 
            // InvertCheckBox
            // 
            resources.ApplyResources(this.InvertCheckBox, "InvertCheckBox");
            this.InvertCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.tableNegative.SetColumnSpan(this.InvertCheckBox, 2);
            this.InvertCheckBox.ForeColor = System.Drawing.Color.White;
            this.InvertCheckBox.Name = "InvertCheckBox";
            this.InvertCheckBox.UseVisualStyleBackColor = false;
            // 
            // BlackPointSlider
            // 
            resources.ApplyResources(this.BlackPointSlider, "BlackPointSlider");
            this.BlackPointSlider.Appearance = this.sliderControlAppearance1;
            this.BlackPointSlider.AutoTics = true;
            this.BlackPointSlider.AutoValidation = true;
            this.BlackPointSlider.BackColor = System.Drawing.Color.Transparent;
            this.tableNegative.SetColumnSpan(this.BlackPointSlider, 2);
            this.BlackPointSlider.DelayedValueChangedEvent = true;
            this.BlackPointSlider.DelayedValueChangedEventDelay = 800;
            this.BlackPointSlider.ForeColor = System.Drawing.Color.White;
            this.BlackPointSlider.LargeChange = 1;
            this.BlackPointSlider.Maximum = 10;
            this.BlackPointSlider.Minimum = 0;
            this.BlackPointSlider.Name = "BlackPointSlider";
            this.BlackPointSlider.NumericFormat = "F0";
            this.BlackPointSlider.Reset = 0;
            this.BlackPointSlider.SliderEnabled = true;
            this.BlackPointSlider.SmallChange = 1;
            this.BlackPointSlider.TickFrequency = 1;
            this.BlackPointSlider.Title = null;
            this.BlackPointSlider.TitleWidth = 84;
            this.BlackPointSlider.ValidationDelay = 2000;
            this.BlackPointSlider.Value = 5;
            // 
            // WhitePointSlider
            // 
            resources.ApplyResources(this.WhitePointSlider, "WhitePointSlider");
            this.WhitePointSlider.Appearance = this.sliderControlAppearance1;
            this.WhitePointSlider.AutoTics = true;
            this.WhitePointSlider.AutoValidation = true;
            this.WhitePointSlider.BackColor = System.Drawing.Color.Transparent;
            this.tableNegative.SetColumnSpan(this.WhitePointSlider, 2);
            this.WhitePointSlider.DelayedValueChangedEvent = true;
            this.WhitePointSlider.DelayedValueChangedEventDelay = 800;
            this.WhitePointSlider.ForeColor = System.Drawing.Color.White;
            this.WhitePointSlider.LargeChange = 1;
            this.WhitePointSlider.Maximum = 10;
            this.WhitePointSlider.Minimum = 0;
            this.WhitePointSlider.Name = "WhitePointSlider";
            this.WhitePointSlider.NumericFormat = "F0";
            this.WhitePointSlider.Reset = 0;
            this.WhitePointSlider.SliderEnabled = true;
            this.WhitePointSlider.SmallChange = 1;
            this.WhitePointSlider.TickFrequency = 1;
            this.WhitePointSlider.Title = null;
            this.WhitePointSlider.TitleWidth = 84;
            this.WhitePointSlider.ValidationDelay = 2000;
            this.WhitePointSlider.Value = 5;
            // 
            // horizontalLine3
            // 
            this.horizontalLine3.BackColor = System.Drawing.Color.Transparent;
            this.horizontalLine3.DoubleLine = false;
            this.horizontalLine3.ForeColor = System.Drawing.Color.Black;
            this.horizontalLine3.LineColor = System.Drawing.Color.LightGray;
            this.horizontalLine3.LineMargin = new System.Windows.Forms.Padding(0);
            resources.ApplyResources(this.horizontalLine3, "horizontalLine3");
            this.horizontalLine3.Name = "horizontalLine3";
            this.horizontalLine3.TabStop = false;
            // 
            // AdvancedLevelsFlowPanel
            // 
            this.AdvancedLevelsFlowPanel.Appearance = this.flowPanelAppearance2;
            this.AdvancedLevelsFlowPanel.BackColor = System.Drawing.Color.Transparent;
            this.AdvancedLevelsFlowPanel.CollapseAllOtherPanels = false;
            this.AdvancedLevelsFlowPanel.ForeColor = System.Drawing.Color.Black;
            this.AdvancedLevelsFlowPanel.HeaderOnly = false;
            resources.ApplyResources(this.AdvancedLevelsFlowPanel, "AdvancedLevelsFlowPanel");
            this.AdvancedLevelsFlowPanel.Name = "AdvancedLevelsFlowPanel";
            // 
            // AdvancedLevelsFlowPanel.HeaderPanel
            // 
            resources.ApplyResources(this.AdvancedLevelsFlowPanel.PanelHeader, "AdvancedLevelsFlowPanel.HeaderPanel");
            this.AdvancedLevelsFlowPanel.PanelHeader.BackColor = System.Drawing.Color.Transparent;
            this.AdvancedLevelsFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.AdvancedLevelsFlowPanel.PanelHeader.BorderThickness = 1;
            this.AdvancedLevelsFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.AdvancedLevelsFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.AdvancedLevelsFlowPanel.PanelHeader.ForeColor = System.Drawing.Color.White;
            this.AdvancedLevelsFlowPanel.PanelHeader.ManualLayout = false;
            this.AdvancedLevelsFlowPanel.PanelHeader.Name = "HeaderPanel";
            this.AdvancedLevelsFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.AdvancedLevelsFlowPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            // 
            // AdvancedLevelsFlowPanel.MainPanel
            // 
            resources.ApplyResources(this.AdvancedLevelsFlowPanel.PanelMain, "AdvancedLevelsFlowPanel.MainPanel");
            this.AdvancedLevelsFlowPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            this.AdvancedLevelsFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.AdvancedLevelsFlowPanel.PanelMain.BorderThickness = 1;
            this.AdvancedLevelsFlowPanel.PanelMain.Controls.Add(this.tableColorLevelsAdvanced);
            this.AdvancedLevelsFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.AdvancedLevelsFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.AdvancedLevelsFlowPanel.PanelMain.ManualLayout = false;
            this.AdvancedLevelsFlowPanel.PanelMain.Name = "MainPanel";
            this.AdvancedLevelsFlowPanel.PanelMain.RoundedRectRadiusLower = 1;
            this.AdvancedLevelsFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // tableColorLevelsAdvanced
            // 
            resources.ApplyResources(this.tableColorLevelsAdvanced, "tableColorLevelsAdvanced");
            this.tableColorLevelsAdvanced.Controls.Add(this.EnhanceBlackAutoCheckBox, 0, 3);
            this.tableColorLevelsAdvanced.Controls.Add(this.EnhanceWhiteAutoCheckBox, 0, 1);
            this.tableColorLevelsAdvanced.Controls.Add(this.EnhanceWhiteSlider, 0, 0);
            this.tableColorLevelsAdvanced.Controls.Add(this.EnhanceBlackSlider, 0, 2);
            this.tableColorLevelsAdvanced.Name = "tableColorLevelsAdvanced";
            // 
            // EnhanceBlackAutoCheckBox
            // 
            resources.ApplyResources(this.EnhanceBlackAutoCheckBox, "EnhanceBlackAutoCheckBox");
            this.EnhanceBlackAutoCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.tableColorLevelsAdvanced.SetColumnSpan(this.EnhanceBlackAutoCheckBox, 2);
            this.EnhanceBlackAutoCheckBox.ForeColor = System.Drawing.Color.White;
            this.EnhanceBlackAutoCheckBox.Name = "EnhanceBlackAutoCheckBox";
            this.EnhanceBlackAutoCheckBox.UseVisualStyleBackColor = false;
            // 
            // EnhanceWhiteAutoCheckBox
            // 
            resources.ApplyResources(this.EnhanceWhiteAutoCheckBox, "EnhanceWhiteAutoCheckBox");
            this.EnhanceWhiteAutoCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.tableColorLevelsAdvanced.SetColumnSpan(this.EnhanceWhiteAutoCheckBox, 2);
            this.EnhanceWhiteAutoCheckBox.ForeColor = System.Drawing.Color.White;
            this.EnhanceWhiteAutoCheckBox.Name = "EnhanceWhiteAutoCheckBox";
            this.EnhanceWhiteAutoCheckBox.UseVisualStyleBackColor = false;
            // 
            // EnhanceWhiteSlider
            // 
            resources.ApplyResources(this.EnhanceWhiteSlider, "EnhanceWhiteSlider");
            this.EnhanceWhiteSlider.Appearance = this.sliderControlAppearance1;
            this.EnhanceWhiteSlider.AutoTics = true;
            this.EnhanceWhiteSlider.AutoValidation = true;
            this.EnhanceWhiteSlider.BackColor = System.Drawing.Color.Transparent;
            this.tableColorLevelsAdvanced.SetColumnSpan(this.EnhanceWhiteSlider, 2);
            this.EnhanceWhiteSlider.DelayedValueChangedEvent = true;
            this.EnhanceWhiteSlider.DelayedValueChangedEventDelay = 800;
            this.EnhanceWhiteSlider.ForeColor = System.Drawing.Color.White;
            this.EnhanceWhiteSlider.LargeChange = 1;
            this.EnhanceWhiteSlider.Maximum = 10;
            this.EnhanceWhiteSlider.Minimum = 0;
            this.EnhanceWhiteSlider.Name = "EnhanceWhiteSlider";
            this.EnhanceWhiteSlider.NumericFormat = "F0";
            this.EnhanceWhiteSlider.Reset = 0;
            this.EnhanceWhiteSlider.SliderEnabled = true;
            this.EnhanceWhiteSlider.SmallChange = 1;
            this.EnhanceWhiteSlider.TickFrequency = 1;
            this.EnhanceWhiteSlider.Title = null;
            this.EnhanceWhiteSlider.TitleWidth = 84;
            this.EnhanceWhiteSlider.ValidationDelay = 2000;
            this.EnhanceWhiteSlider.Value = 5;
            // 
            // EnhanceBlackSlider
            // 
            resources.ApplyResources(this.EnhanceBlackSlider, "EnhanceBlackSlider");
            this.EnhanceBlackSlider.Appearance = this.sliderControlAppearance1;
            this.EnhanceBlackSlider.AutoTics = true;
            this.EnhanceBlackSlider.AutoValidation = true;
            this.EnhanceBlackSlider.BackColor = System.Drawing.Color.Transparent;
            this.tableColorLevelsAdvanced.SetColumnSpan(this.EnhanceBlackSlider, 2);
            this.EnhanceBlackSlider.DelayedValueChangedEvent = true;
            this.EnhanceBlackSlider.DelayedValueChangedEventDelay = 800;
            this.EnhanceBlackSlider.ForeColor = System.Drawing.Color.White;
            this.EnhanceBlackSlider.LargeChange = 1;
            this.EnhanceBlackSlider.Maximum = 10;
            this.EnhanceBlackSlider.Minimum = 0;
            this.EnhanceBlackSlider.Name = "EnhanceBlackSlider";
            this.EnhanceBlackSlider.NumericFormat = "F0";
            this.EnhanceBlackSlider.Reset = 0;
            this.EnhanceBlackSlider.SliderEnabled = true;
            this.EnhanceBlackSlider.SmallChange = 1;
            this.EnhanceBlackSlider.TickFrequency = 1;
            this.EnhanceBlackSlider.Title = null;
            this.EnhanceBlackSlider.TitleWidth = 84;
            this.EnhanceBlackSlider.ValidationDelay = 2000;
            this.EnhanceBlackSlider.Value = 5;
            // 
            // OutputSizeFlowPanel
            // 
            this.OutputSizeFlowPanel.Appearance = this.flowPanelAppearance1;
            this.OutputSizeFlowPanel.HeaderOnly = false;
            resources.ApplyResources(this.OutputSizeFlowPanel, "OutputSizeFlowPanel");
            this.OutputSizeFlowPanel.Name = "OutputSizeFlowPanel";
            // 
            // OutputSizeFlowPanel.HeaderPanel
            // 
            resources.ApplyResources(this.OutputSizeFlowPanel.PanelHeader, "OutputSizeFlowPanel.HeaderPanel");
            this.OutputSizeFlowPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.OutputSizeFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.OutputSizeFlowPanel.PanelHeader.BorderThickness = 0;
            this.OutputSizeFlowPanel.PanelHeader.Controls.Add(this.OutputSizeDropDownMenu);
            this.OutputSizeFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.OutputSizeFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.OutputSizeFlowPanel.PanelHeader.ForeColor = System.Drawing.Color.Black;
            this.OutputSizeFlowPanel.PanelHeader.ManualLayout = false;
            this.OutputSizeFlowPanel.PanelHeader.Name = "HeaderPanel";
            this.OutputSizeFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.OutputSizeFlowPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            // 
            // OutputSizeFlowPanel.MainPanel
            // 
            resources.ApplyResources(this.OutputSizeFlowPanel.PanelMain, "OutputSizeFlowPanel.MainPanel");
            this.OutputSizeFlowPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            this.OutputSizeFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.OutputSizeFlowPanel.PanelMain.BorderThickness = 0;
            this.OutputSizeFlowPanel.PanelMain.Controls.Add(this.OutputSizeTableLayoutPanel);
            this.OutputSizeFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.OutputSizeFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.OutputSizeFlowPanel.PanelMain.ManualLayout = false;
            this.OutputSizeFlowPanel.PanelMain.Name = "MainPanel";
            this.OutputSizeFlowPanel.PanelMain.RoundedRectRadiusLower = 1;
            this.OutputSizeFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // OutputSizeDropDownMenu
            // 
            resources.ApplyResources(this.OutputSizeDropDownMenu, "OutputSizeDropDownMenu");
            this.OutputSizeDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            this.OutputSizeDropDownMenu.DropDownEnable = true;
            this.OutputSizeDropDownMenu.ForeColor = System.Drawing.Color.Black;
            this.OutputSizeDropDownMenu.ForeColorDisabled = System.Drawing.Color.Black;
            this.OutputSizeDropDownMenu.Name = "OutputSizeDropDownMenu";
            this.OutputSizeDropDownMenu.Tag = "1";
            this.OutputSizeDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.OutputSizeDropDownMenu.MenuItemSelected += new System.EventHandler<int>(this.OutputSizeDropDownMenu_MenuItemSelected);
            this.OutputSizeDropDownMenu.DroppingDown += new System.EventHandler(this.OutputSizeDropDownMenu_DropDownEvent);
            this.OutputSizeDropDownMenu.Click += new System.EventHandler(this.OutputSizeDropDownMenu_Click);
            // 
            // OutputSizeTableLayoutPanel
            // 
            resources.ApplyResources(this.OutputSizeTableLayoutPanel, "OutputSizeTableLayoutPanel");
            this.OutputSizeTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.OutputSizeTableLayoutPanel.Controls.Add(this.radioSMSize, 0, 1);
            this.OutputSizeTableLayoutPanel.Controls.Add(this.ScaleNumericUpDown, 3, 0);
            this.OutputSizeTableLayoutPanel.Controls.Add(this.LengthNumericUpDown, 3, 3);
            this.OutputSizeTableLayoutPanel.Controls.Add(this.WidthNumericUpDown, 3, 2);
            this.OutputSizeTableLayoutPanel.Controls.Add(this.SizeWidthLabel, 1, 2);
            this.OutputSizeTableLayoutPanel.Controls.Add(this.radioSMScale, 0, 0);
            this.OutputSizeTableLayoutPanel.Controls.Add(this.SizeLengthLabel, 1, 3);
            this.OutputSizeTableLayoutPanel.Controls.Add(this.WidthUnitLabel, 4, 2);
            this.OutputSizeTableLayoutPanel.Controls.Add(this.LengthUnitLabel, 4, 3);
            this.OutputSizeTableLayoutPanel.Controls.Add(this.PercentLabel, 4, 0);
            this.OutputSizeTableLayoutPanel.ForeColor = System.Drawing.Color.Black;
            this.OutputSizeTableLayoutPanel.Name = "OutputSizeTableLayoutPanel";
            // 
            // radioSMSize
            // 
            resources.ApplyResources(this.radioSMSize, "radioSMSize");
            this.radioSMSize.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.OutputSizeTableLayoutPanel.SetColumnSpan(this.radioSMSize, 2);
            this.radioSMSize.ForeColor = System.Drawing.Color.White;
            this.radioSMSize.Name = "radioSMSize";
            this.radioSMSize.TabStop = true;
            this.radioSMSize.UseVisualStyleBackColor = false;
            this.radioSMSize.CheckedChanged += new System.EventHandler(this.radioSMScale_CheckedChanged);
            // 
            // ScaleNumericUpDown
            // 
            resources.ApplyResources(this.ScaleNumericUpDown, "ScaleNumericUpDown");
            this.ScaleNumericUpDown.AutoValidation = true;
            this.ScaleNumericUpDown.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.ScaleNumericUpDown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ScaleNumericUpDown.DecimalPlaces = 1;
            this.ScaleNumericUpDown.ForeColor = System.Drawing.Color.White;
            this.ScaleNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.ScaleNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.ScaleNumericUpDown.Name = "ScaleNumericUpDown";
            this.ScaleNumericUpDown.ValidationDelay = 2000;
            this.ScaleNumericUpDown.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.ScaleNumericUpDown.ValueChanged += new System.EventHandler(this.ScaleNumericUpDown_ValueChanged);
            this.ScaleNumericUpDown.Enter += new System.EventHandler(this.ScaleNumericUpDown_Enter);
            // 
            // LengthNumericUpDown
            // 
            resources.ApplyResources(this.LengthNumericUpDown, "LengthNumericUpDown");
            this.LengthNumericUpDown.AutoValidation = true;
            this.LengthNumericUpDown.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.LengthNumericUpDown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LengthNumericUpDown.ForeColor = System.Drawing.Color.White;
            this.LengthNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.LengthNumericUpDown.Name = "LengthNumericUpDown";
            this.LengthNumericUpDown.ValidationDelay = 2000;
            this.LengthNumericUpDown.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.LengthNumericUpDown.ValueChanged += new System.EventHandler(this.LengthNumericUpDown_ValueChanged);
            // 
            // WidthNumericUpDown
            // 
            resources.ApplyResources(this.WidthNumericUpDown, "WidthNumericUpDown");
            this.WidthNumericUpDown.AutoValidation = true;
            this.WidthNumericUpDown.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.WidthNumericUpDown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.WidthNumericUpDown.ForeColor = System.Drawing.Color.White;
            this.WidthNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.WidthNumericUpDown.Name = "WidthNumericUpDown";
            this.WidthNumericUpDown.ValidationDelay = 2000;
            this.WidthNumericUpDown.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.WidthNumericUpDown.ValueChanged += new System.EventHandler(this.WidthNumericUpDown_ValueChanged);
            // 
            // SizeWidthLabel
            // 
            resources.ApplyResources(this.SizeWidthLabel, "SizeWidthLabel");
            this.SizeWidthLabel.BackColor = System.Drawing.Color.Transparent;
            this.SizeWidthLabel.ForeColor = System.Drawing.Color.White;
            this.SizeWidthLabel.Name = "SizeWidthLabel";
            // 
            // radioSMScale
            // 
            resources.ApplyResources(this.radioSMScale, "radioSMScale");
            this.radioSMScale.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.OutputSizeTableLayoutPanel.SetColumnSpan(this.radioSMScale, 2);
            this.radioSMScale.ForeColor = System.Drawing.Color.White;
            this.radioSMScale.Name = "radioSMScale";
            this.radioSMScale.TabStop = true;
            this.radioSMScale.UseVisualStyleBackColor = false;
            this.radioSMScale.CheckedChanged += new System.EventHandler(this.radioSMScale_CheckedChanged);
            // 
            // SizeLengthLabel
            // 
            resources.ApplyResources(this.SizeLengthLabel, "SizeLengthLabel");
            this.SizeLengthLabel.BackColor = System.Drawing.Color.Transparent;
            this.SizeLengthLabel.ForeColor = System.Drawing.Color.White;
            this.SizeLengthLabel.Name = "SizeLengthLabel";
            // 
            // WidthUnitLabel
            // 
            resources.ApplyResources(this.WidthUnitLabel, "WidthUnitLabel");
            this.WidthUnitLabel.BackColor = System.Drawing.Color.Transparent;
            this.WidthUnitLabel.ForeColor = System.Drawing.Color.White;
            this.WidthUnitLabel.Name = "WidthUnitLabel";
            // 
            // LengthUnitLabel
            // 
            resources.ApplyResources(this.LengthUnitLabel, "LengthUnitLabel");
            this.LengthUnitLabel.BackColor = System.Drawing.Color.Transparent;
            this.LengthUnitLabel.ForeColor = System.Drawing.Color.White;
            this.LengthUnitLabel.Name = "LengthUnitLabel";
            // 
            // PercentLabel
            // 
            resources.ApplyResources(this.PercentLabel, "PercentLabel");
            this.PercentLabel.BackColor = System.Drawing.Color.Transparent;
            this.PercentLabel.ForeColor = System.Drawing.Color.White;
            this.PercentLabel.Name = "PercentLabel";
            // 
            // RotationMirrorFlowPanel
            // 
            this.RotationMirrorFlowPanel.Appearance = this.flowPanelAppearance1;
            this.RotationMirrorFlowPanel.HeaderOnly = false;
            resources.ApplyResources(this.RotationMirrorFlowPanel, "RotationMirrorFlowPanel");
            this.RotationMirrorFlowPanel.Name = "RotationMirrorFlowPanel";
            // 
            // RotationMirrorFlowPanel.HeaderPanel
            // 
            resources.ApplyResources(this.RotationMirrorFlowPanel.PanelHeader, "RotationMirrorFlowPanel.HeaderPanel");
            this.RotationMirrorFlowPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.RotationMirrorFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.RotationMirrorFlowPanel.PanelHeader.BorderThickness = 0;
            this.RotationMirrorFlowPanel.PanelHeader.Controls.Add(this.RotationTableLayoutPanel);
            this.RotationMirrorFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.RotationMirrorFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.RotationMirrorFlowPanel.PanelHeader.ForeColor = System.Drawing.Color.Black;
            this.RotationMirrorFlowPanel.PanelHeader.ManualLayout = false;
            this.RotationMirrorFlowPanel.PanelHeader.Name = "HeaderPanel";
            this.RotationMirrorFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.RotationMirrorFlowPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            // 
            // RotationMirrorFlowPanel.MainPanel
            // 
            this.RotationMirrorFlowPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            this.RotationMirrorFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.RotationMirrorFlowPanel.PanelMain.BorderThickness = 1;
            this.RotationMirrorFlowPanel.PanelMain.Controls.Add(this.RotateMirrorTableLayoutPanel);
            this.RotationMirrorFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            resources.ApplyResources(this.RotationMirrorFlowPanel.PanelMain, "RotationMirrorFlowPanel.MainPanel");
            this.RotationMirrorFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.RotationMirrorFlowPanel.PanelMain.ManualLayout = false;
            this.RotationMirrorFlowPanel.PanelMain.Name = "MainPanel";
            this.RotationMirrorFlowPanel.PanelMain.RoundedRectRadiusLower = 1;
            this.RotationMirrorFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // RotationTableLayoutPanel
            // 
            resources.ApplyResources(this.RotationTableLayoutPanel, "RotationTableLayoutPanel");
            this.RotationTableLayoutPanel.Controls.Add(this.RotationDropDownMenu, 1, 0);
            this.RotationTableLayoutPanel.Controls.Add(this.RotationHeaderLabel, 0, 0);
            this.RotationTableLayoutPanel.Name = "RotationTableLayoutPanel";
            // 
            // RotationDropDownMenu
            // 
            resources.ApplyResources(this.RotationDropDownMenu, "RotationDropDownMenu");
            this.RotationDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            this.RotationDropDownMenu.DropDownEnable = true;
            this.RotationDropDownMenu.ForeColor = System.Drawing.Color.Black;
            this.RotationDropDownMenu.ForeColorDisabled = System.Drawing.Color.Black;
            this.RotationDropDownMenu.Name = "RotationDropDownMenu";
            this.RotationDropDownMenu.ShowTextField = false;
            this.RotationDropDownMenu.Tag = "1";
            this.RotationDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // RotationHeaderLabel
            // 
            resources.ApplyResources(this.RotationHeaderLabel, "RotationHeaderLabel");
            this.RotationHeaderLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.RotationHeaderLabel.Name = "RotationHeaderLabel";
            // 
            // RotateMirrorTableLayoutPanel
            // 
            resources.ApplyResources(this.RotateMirrorTableLayoutPanel, "RotateMirrorTableLayoutPanel");
            this.RotateMirrorTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.RotateMirrorTableLayoutPanel.Controls.Add(this.labelAlign, 0, 1);
            this.RotateMirrorTableLayoutPanel.Controls.Add(this.AlignRightButton, 3, 3);
            this.RotateMirrorTableLayoutPanel.Controls.Add(this.labelSimple1, 0, 5);
            this.RotateMirrorTableLayoutPanel.Controls.Add(this.AlignLeftButton, 2, 3);
            this.RotateMirrorTableLayoutPanel.Controls.Add(this.MirrorCheckBox, 0, 6);
            this.RotateMirrorTableLayoutPanel.Controls.Add(this.AlignAutoRadioButton, 1, 2);
            this.RotateMirrorTableLayoutPanel.Controls.Add(this.AlignManualRadioButton, 1, 3);
            this.RotateMirrorTableLayoutPanel.Controls.Add(this.label5, 0, 0);
            this.RotateMirrorTableLayoutPanel.Controls.Add(this.AlignOffRadioButton, 1, 4);
            this.RotateMirrorTableLayoutPanel.Controls.Add(this.AlignToMeasureToolButton, 4, 5);
            this.RotateMirrorTableLayoutPanel.Controls.Add(this.fixedRotationMenu, 2, 0);
            this.RotateMirrorTableLayoutPanel.ForeColor = System.Drawing.Color.White;
            this.RotateMirrorTableLayoutPanel.Name = "RotateMirrorTableLayoutPanel";
            this.RotateMirrorTableLayoutPanel.TabStop = true;
            // 
            // labelAlign
            // 
            resources.ApplyResources(this.labelAlign, "labelAlign");
            this.RotateMirrorTableLayoutPanel.SetColumnSpan(this.labelAlign, 5);
            this.labelAlign.ForeColor = System.Drawing.Color.White;
            this.labelAlign.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelAlign.Name = "labelAlign";
            // 
            // AlignRightButton
            // 
            resources.ApplyResources(this.AlignRightButton, "AlignRightButton");
            this.AlignRightButton.BackColor = System.Drawing.Color.Transparent;
            this.AlignRightButton.FlatAppearance.BorderSize = 0;
            this.AlignRightButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.AlignRightButton.ForeColor = System.Drawing.Color.Transparent;
            this.AlignRightButton.Image = global::Galretia.SetupPanel.Properties.Resources.rotateRight;
            this.AlignRightButton.Name = "AlignRightButton";
            this.AlignRightButton.UseVisualStyleBackColor = false;
            // 
            // labelSimple1
            // 
            resources.ApplyResources(this.labelSimple1, "labelSimple1");
            this.RotateMirrorTableLayoutPanel.SetColumnSpan(this.labelSimple1, 3);
            this.labelSimple1.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelSimple1.Name = "labelSimple1";
            // 
            // AlignLeftButton
            // 
            resources.ApplyResources(this.AlignLeftButton, "AlignLeftButton");
            this.AlignLeftButton.BackColor = System.Drawing.Color.Transparent;
            this.AlignLeftButton.FlatAppearance.BorderSize = 0;
            this.AlignLeftButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.AlignLeftButton.ForeColor = System.Drawing.Color.White;
            this.AlignLeftButton.Image = global::Galretia.SetupPanel.Properties.Resources.rotateLeft;
            this.AlignLeftButton.Name = "AlignLeftButton";
            this.AlignLeftButton.UseVisualStyleBackColor = false;
            // 
            // MirrorCheckBox
            // 
            resources.ApplyResources(this.MirrorCheckBox, "MirrorCheckBox");
            this.MirrorCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.RotateMirrorTableLayoutPanel.SetColumnSpan(this.MirrorCheckBox, 5);
            this.MirrorCheckBox.ForeColor = System.Drawing.Color.White;
            this.MirrorCheckBox.Name = "MirrorCheckBox";
            this.MirrorCheckBox.UseVisualStyleBackColor = false;
            // 
            // AlignAutoRadioButton
            // 
            resources.ApplyResources(this.AlignAutoRadioButton, "AlignAutoRadioButton");
            this.AlignAutoRadioButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.AlignAutoRadioButton.ForeColor = System.Drawing.Color.White;
            this.AlignAutoRadioButton.Name = "AlignAutoRadioButton";
            this.AlignAutoRadioButton.UseVisualStyleBackColor = true;
            this.AlignAutoRadioButton.CheckedChanged += new System.EventHandler(this.AlignAutoRadioButtonOnCheckedChanged);
            // 
            // AlignManualRadioButton
            // 
            resources.ApplyResources(this.AlignManualRadioButton, "AlignManualRadioButton");
            this.AlignManualRadioButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.AlignManualRadioButton.Checked = true;
            this.AlignManualRadioButton.ForeColor = System.Drawing.Color.White;
            this.AlignManualRadioButton.Name = "AlignManualRadioButton";
            this.AlignManualRadioButton.TabStop = true;
            this.AlignManualRadioButton.UseVisualStyleBackColor = true;
            this.AlignManualRadioButton.CheckedChanged += new System.EventHandler(this.AlignManualRadioButtonCheckedChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.RotateMirrorTableLayoutPanel.SetColumnSpan(this.label5, 2);
            this.label5.ForeColor = System.Drawing.Color.White;
            this.label5.Name = "label5";
            // 
            // AlignOffRadioButton
            // 
            resources.ApplyResources(this.AlignOffRadioButton, "AlignOffRadioButton");
            this.AlignOffRadioButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.AlignOffRadioButton.ForeColor = System.Drawing.Color.White;
            this.AlignOffRadioButton.Name = "AlignOffRadioButton";
            this.AlignOffRadioButton.TabStop = true;
            this.AlignOffRadioButton.UseVisualStyleBackColor = true;
            this.AlignOffRadioButton.CheckedChanged += new System.EventHandler(this.AlignOffRadioButtonCheckedChanged);
            // 
            // AlignToMeasureToolButton
            // 
            resources.ApplyResources(this.AlignToMeasureToolButton, "AlignToMeasureToolButton");
            this.AlignToMeasureToolButton.BackColor = System.Drawing.Color.DimGray;
            this.AlignToMeasureToolButton.FlatAppearance.BorderSize = 0;
            this.AlignToMeasureToolButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.AlignToMeasureToolButton.ForeColor = System.Drawing.Color.White;
            this.AlignToMeasureToolButton.Header = false;
            this.AlignToMeasureToolButton.IgnoreSwipe = false;
            this.AlignToMeasureToolButton.Name = "AlignToMeasureToolButton";
            this.AlignToMeasureToolButton.UseVisualStyleBackColor = false;
            this.AlignToMeasureToolButton.Click += new System.EventHandler(this.AlignToMeasureToolButton_Click);
            // 
            // fixedRotationMenu
            // 
            resources.ApplyResources(this.fixedRotationMenu, "fixedRotationMenu");
            this.RotateMirrorTableLayoutPanel.SetColumnSpan(this.fixedRotationMenu, 3);
            this.fixedRotationMenu.DropDownEnable = true;
            this.fixedRotationMenu.ForeColorDisabled = System.Drawing.Color.White;
            this.fixedRotationMenu.Name = "fixedRotationMenu";
            this.fixedRotationMenu.Tag = "NoScale";
            this.fixedRotationMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.fixedRotationMenu.MenuItemSelected += new System.EventHandler<int>(this.fixedRotationMenu_MenuItemSelected);
            // 
            // SharpenBlurFlowPanel
            // 
            this.SharpenBlurFlowPanel.Appearance = this.flowPanelAppearance1;
            this.SharpenBlurFlowPanel.HeaderOnly = false;
            resources.ApplyResources(this.SharpenBlurFlowPanel, "SharpenBlurFlowPanel");
            this.SharpenBlurFlowPanel.Name = "SharpenBlurFlowPanel";
            // 
            // SharpenBlurFlowPanel.HeaderPanel
            // 
            resources.ApplyResources(this.SharpenBlurFlowPanel.PanelHeader, "SharpenBlurFlowPanel.HeaderPanel");
            this.SharpenBlurFlowPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.SharpenBlurFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.SharpenBlurFlowPanel.PanelHeader.BorderThickness = 0;
            this.SharpenBlurFlowPanel.PanelHeader.Controls.Add(this.FilterDropDownMenu);
            this.SharpenBlurFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.SharpenBlurFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.SharpenBlurFlowPanel.PanelHeader.ForeColor = System.Drawing.Color.Black;
            this.SharpenBlurFlowPanel.PanelHeader.ManualLayout = false;
            this.SharpenBlurFlowPanel.PanelHeader.Name = "HeaderPanel";
            this.SharpenBlurFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.SharpenBlurFlowPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            // 
            // SharpenBlurFlowPanel.MainPanel
            // 
            resources.ApplyResources(this.SharpenBlurFlowPanel.PanelMain, "SharpenBlurFlowPanel.MainPanel");
            this.SharpenBlurFlowPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            this.SharpenBlurFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.SharpenBlurFlowPanel.PanelMain.BorderThickness = 0;
            this.SharpenBlurFlowPanel.PanelMain.Controls.Add(this.SharpenLabel);
            this.SharpenBlurFlowPanel.PanelMain.Controls.Add(this.SharpenIntensitySlider);
            this.SharpenBlurFlowPanel.PanelMain.Controls.Add(this.SharpenRadiusSlider);
            this.SharpenBlurFlowPanel.PanelMain.Controls.Add(this.SharpenThresholdSlider);
            this.SharpenBlurFlowPanel.PanelMain.Controls.Add(this.SmoothenLabel);
            this.SharpenBlurFlowPanel.PanelMain.Controls.Add(this.SmoothenIntensitySlider);
            this.SharpenBlurFlowPanel.PanelMain.Controls.Add(this.SmoothenRadiusSlider);
            this.SharpenBlurFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.SharpenBlurFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.SharpenBlurFlowPanel.PanelMain.ManualLayout = false;
            this.SharpenBlurFlowPanel.PanelMain.Name = "MainPanel";
            this.SharpenBlurFlowPanel.PanelMain.RoundedRectRadiusLower = 1;
            this.SharpenBlurFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // FilterDropDownMenu
            // 
            resources.ApplyResources(this.FilterDropDownMenu, "FilterDropDownMenu");
            this.FilterDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            this.FilterDropDownMenu.DropDownEnable = true;
            this.FilterDropDownMenu.ForeColor = System.Drawing.Color.Black;
            this.FilterDropDownMenu.ForeColorDisabled = System.Drawing.Color.Black;
            this.FilterDropDownMenu.Name = "FilterDropDownMenu";
            this.FilterDropDownMenu.ShowTextField = false;
            this.FilterDropDownMenu.Tag = "1";
            this.FilterDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SharpenLabel
            // 
            resources.ApplyResources(this.SharpenLabel, "SharpenLabel");
            this.SharpenLabel.BackColor = System.Drawing.Color.Transparent;
            this.SharpenLabel.ForeColor = System.Drawing.Color.White;
            this.SharpenLabel.Name = "SharpenLabel";
            // 
            // SharpenIntensitySlider
            // 
            resources.ApplyResources(this.SharpenIntensitySlider, "SharpenIntensitySlider");
            this.SharpenIntensitySlider.Appearance = this.sliderControlAppearance1;
            this.SharpenIntensitySlider.AutoTics = true;
            this.SharpenIntensitySlider.AutoValidation = true;
            this.SharpenIntensitySlider.BackColor = System.Drawing.Color.Transparent;
            this.SharpenIntensitySlider.DelayedValueChangedEvent = true;
            this.SharpenIntensitySlider.DelayedValueChangedEventDelay = 800;
            this.SharpenIntensitySlider.ForeColor = System.Drawing.Color.White;
            this.SharpenIntensitySlider.LargeChange = 1;
            this.SharpenIntensitySlider.Maximum = 10;
            this.SharpenIntensitySlider.Minimum = 0;
            this.SharpenIntensitySlider.Name = "SharpenIntensitySlider";
            this.SharpenIntensitySlider.NumericFormat = "F0";
            this.SharpenIntensitySlider.Reset = 0;
            this.SharpenIntensitySlider.SliderEnabled = true;
            this.SharpenIntensitySlider.SmallChange = 1;
            this.SharpenIntensitySlider.TickFrequency = 1;
            this.SharpenIntensitySlider.Title = null;
            this.SharpenIntensitySlider.TitleWidth = 62;
            this.SharpenIntensitySlider.ValidationDelay = 2000;
            this.SharpenIntensitySlider.Value = 5;
            // 
            // SharpenRadiusSlider
            // 
            resources.ApplyResources(this.SharpenRadiusSlider, "SharpenRadiusSlider");
            this.SharpenRadiusSlider.Appearance = this.sliderControlAppearance1;
            this.SharpenRadiusSlider.AutoTics = true;
            this.SharpenRadiusSlider.AutoValidation = true;
            this.SharpenRadiusSlider.BackColor = System.Drawing.Color.Transparent;
            this.SharpenRadiusSlider.DelayedValueChangedEvent = true;
            this.SharpenRadiusSlider.DelayedValueChangedEventDelay = 800;
            this.SharpenRadiusSlider.ForeColor = System.Drawing.Color.White;
            this.SharpenRadiusSlider.LargeChange = 1;
            this.SharpenRadiusSlider.Maximum = 10;
            this.SharpenRadiusSlider.Minimum = 0;
            this.SharpenRadiusSlider.Name = "SharpenRadiusSlider";
            this.SharpenRadiusSlider.NumericFormat = "F1";
            this.SharpenRadiusSlider.Reset = 0;
            this.SharpenRadiusSlider.SliderEnabled = true;
            this.SharpenRadiusSlider.SmallChange = 1;
            this.SharpenRadiusSlider.TickFrequency = 1;
            this.SharpenRadiusSlider.Title = null;
            this.SharpenRadiusSlider.TitleWidth = 62;
            this.SharpenRadiusSlider.ValidationDelay = 2000;
            this.SharpenRadiusSlider.Value = 5;
            // 
            // SharpenThresholdSlider
            // 
            resources.ApplyResources(this.SharpenThresholdSlider, "SharpenThresholdSlider");
            this.SharpenThresholdSlider.Appearance = this.sliderControlAppearance1;
            this.SharpenThresholdSlider.AutoTics = true;
            this.SharpenThresholdSlider.AutoValidation = true;
            this.SharpenThresholdSlider.BackColor = System.Drawing.Color.Transparent;
            this.SharpenThresholdSlider.DelayedValueChangedEvent = true;
            this.SharpenThresholdSlider.DelayedValueChangedEventDelay = 800;
            this.SharpenThresholdSlider.ForeColor = System.Drawing.Color.White;
            this.SharpenThresholdSlider.LargeChange = 1;
            this.SharpenThresholdSlider.Maximum = 10;
            this.SharpenThresholdSlider.Minimum = 0;
            this.SharpenThresholdSlider.Name = "SharpenThresholdSlider";
            this.SharpenThresholdSlider.NumericFormat = "F0";
            this.SharpenThresholdSlider.Reset = 0;
            this.SharpenThresholdSlider.SliderEnabled = true;
            this.SharpenThresholdSlider.SmallChange = 1;
            this.SharpenThresholdSlider.TickFrequency = 1;
            this.SharpenThresholdSlider.Title = null;
            this.SharpenThresholdSlider.TitleWidth = 62;
            this.SharpenThresholdSlider.ValidationDelay = 2000;
            this.SharpenThresholdSlider.Value = 5;
            // 
            // SmoothenLabel
            // 
            resources.ApplyResources(this.SmoothenLabel, "SmoothenLabel");
            this.SmoothenLabel.BackColor = System.Drawing.Color.Transparent;
            this.SmoothenLabel.ForeColor = System.Drawing.Color.White;
            this.SmoothenLabel.Name = "SmoothenLabel";
            // 
            // SmoothenIntensitySlider
            // 
            resources.ApplyResources(this.SmoothenIntensitySlider, "SmoothenIntensitySlider");
            this.SmoothenIntensitySlider.Appearance = this.sliderControlAppearance1;
            this.SmoothenIntensitySlider.AutoTics = true;
            this.SmoothenIntensitySlider.AutoValidation = true;
            this.SmoothenIntensitySlider.BackColor = System.Drawing.Color.Transparent;
            this.SmoothenIntensitySlider.DelayedValueChangedEvent = true;
            this.SmoothenIntensitySlider.DelayedValueChangedEventDelay = 800;
            this.SmoothenIntensitySlider.ForeColor = System.Drawing.Color.White;
            this.SmoothenIntensitySlider.LargeChange = 1;
            this.SmoothenIntensitySlider.Maximum = 10;
            this.SmoothenIntensitySlider.Minimum = 0;
            this.SmoothenIntensitySlider.Name = "SmoothenIntensitySlider";
            this.SmoothenIntensitySlider.NumericFormat = "F0";
            this.SmoothenIntensitySlider.Reset = 0;
            this.SmoothenIntensitySlider.SliderEnabled = true;
            this.SmoothenIntensitySlider.SmallChange = 1;
            this.SmoothenIntensitySlider.TickFrequency = 1;
            this.SmoothenIntensitySlider.Title = null;
            this.SmoothenIntensitySlider.TitleWidth = 65;
            this.SmoothenIntensitySlider.ValidationDelay = 2000;
            this.SmoothenIntensitySlider.Value = 5;
            // 
            // SmoothenRadiusSlider
            // 
            resources.ApplyResources(this.SmoothenRadiusSlider, "SmoothenRadiusSlider");
            this.SmoothenRadiusSlider.Appearance = this.sliderControlAppearance1;
            this.SmoothenRadiusSlider.AutoTics = true;
            this.SmoothenRadiusSlider.AutoValidation = true;
            this.SmoothenRadiusSlider.BackColor = System.Drawing.Color.Transparent;
            this.SmoothenRadiusSlider.DelayedValueChangedEvent = true;
            this.SmoothenRadiusSlider.DelayedValueChangedEventDelay = 800;
            this.SmoothenRadiusSlider.ForeColor = System.Drawing.Color.White;
            this.SmoothenRadiusSlider.LargeChange = 1;
            this.SmoothenRadiusSlider.Maximum = 10;
            this.SmoothenRadiusSlider.Minimum = 0;
            this.SmoothenRadiusSlider.Name = "SmoothenRadiusSlider";
            this.SmoothenRadiusSlider.NumericFormat = "F0";
            this.SmoothenRadiusSlider.Reset = 0;
            this.SmoothenRadiusSlider.SliderEnabled = true;
            this.SmoothenRadiusSlider.SmallChange = 1;
            this.SmoothenRadiusSlider.TickFrequency = 1;
            this.SmoothenRadiusSlider.Title = null;
            this.SmoothenRadiusSlider.TitleWidth = 65;
            this.SmoothenRadiusSlider.ValidationDelay = 2000;
            this.SmoothenRadiusSlider.Value = 5;
            // 
            // ColorFlowPanel
            // 
            this.ColorFlowPanel.Appearance = this.flowPanelAppearance1;
            this.ColorFlowPanel.HeaderOnly = false;
            resources.ApplyResources(this.ColorFlowPanel, "ColorFlowPanel");
            this.ColorFlowPanel.Name = "ColorFlowPanel";
            // 
            // ColorFlowPanel.HeaderPanel
            // 
            resources.ApplyResources(this.ColorFlowPanel.PanelHeader, "ColorFlowPanel.HeaderPanel");
            this.ColorFlowPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.ColorFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.ColorFlowPanel.PanelHeader.BorderThickness = 0;
            this.ColorFlowPanel.PanelHeader.Controls.Add(this.ColorDropDownMenu);
            this.ColorFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.ColorFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.ColorFlowPanel.PanelHeader.ForeColor = System.Drawing.Color.Black;
            this.ColorFlowPanel.PanelHeader.ManualLayout = false;
            this.ColorFlowPanel.PanelHeader.Name = "HeaderPanel";
            this.ColorFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.ColorFlowPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            // 
            // ColorFlowPanel.MainPanel
            // 
            resources.ApplyResources(this.ColorFlowPanel.PanelMain, "ColorFlowPanel.MainPanel");
            this.ColorFlowPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            this.ColorFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.ColorFlowPanel.PanelMain.BorderThickness = 0;
            this.ColorFlowPanel.PanelMain.Controls.Add(this.BalanceRSlider);
            this.ColorFlowPanel.PanelMain.Controls.Add(this.BalanceGSlider);
            this.ColorFlowPanel.PanelMain.Controls.Add(this.BalanceBSlider);
            this.ColorFlowPanel.PanelMain.Controls.Add(this.tableLayoutPanelSimple2);
            this.ColorFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.ColorFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.ColorFlowPanel.PanelMain.ManualLayout = false;
            this.ColorFlowPanel.PanelMain.Name = "MainPanel";
            this.ColorFlowPanel.PanelMain.RoundedRectRadiusLower = 1;
            this.ColorFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // ColorDropDownMenu
            // 
            resources.ApplyResources(this.ColorDropDownMenu, "ColorDropDownMenu");
            this.ColorDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            this.ColorDropDownMenu.DropDownEnable = true;
            this.ColorDropDownMenu.ForeColor = System.Drawing.Color.Black;
            this.ColorDropDownMenu.ForeColorDisabled = System.Drawing.Color.Black;
            this.ColorDropDownMenu.Name = "ColorDropDownMenu";
            this.ColorDropDownMenu.ShowTextField = false;
            this.ColorDropDownMenu.Tag = "1";
            this.ColorDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BalanceRSlider
            // 
            resources.ApplyResources(this.BalanceRSlider, "BalanceRSlider");
            this.BalanceRSlider.Appearance = this.sliderControlAppearance1;
            this.BalanceRSlider.AutoTics = true;
            this.BalanceRSlider.AutoValidation = true;
            this.BalanceRSlider.BackColor = System.Drawing.Color.Transparent;
            this.BalanceRSlider.DelayedValueChangedEvent = true;
            this.BalanceRSlider.DelayedValueChangedEventDelay = 800;
            this.BalanceRSlider.ForeColor = System.Drawing.Color.White;
            this.BalanceRSlider.LargeChange = 1;
            this.BalanceRSlider.Maximum = 10;
            this.BalanceRSlider.Minimum = 0;
            this.BalanceRSlider.Name = "BalanceRSlider";
            this.BalanceRSlider.NumericFormat = "F0";
            this.BalanceRSlider.Reset = 0;
            this.BalanceRSlider.SliderEnabled = true;
            this.BalanceRSlider.SmallChange = 1;
            this.BalanceRSlider.TickFrequency = 1;
            this.BalanceRSlider.Title = null;
            this.BalanceRSlider.TitleWidth = 45;
            this.BalanceRSlider.ValidationDelay = 2000;
            this.BalanceRSlider.Value = 5;
            // 
            // BalanceGSlider
            // 
            resources.ApplyResources(this.BalanceGSlider, "BalanceGSlider");
            this.BalanceGSlider.Appearance = this.sliderControlAppearance1;
            this.BalanceGSlider.AutoTics = true;
            this.BalanceGSlider.AutoValidation = true;
            this.BalanceGSlider.BackColor = System.Drawing.Color.Transparent;
            this.BalanceGSlider.DelayedValueChangedEvent = true;
            this.BalanceGSlider.DelayedValueChangedEventDelay = 800;
            this.BalanceGSlider.ForeColor = System.Drawing.Color.White;
            this.BalanceGSlider.LargeChange = 1;
            this.BalanceGSlider.Maximum = 10;
            this.BalanceGSlider.Minimum = 0;
            this.BalanceGSlider.Name = "BalanceGSlider";
            this.BalanceGSlider.NumericFormat = "F0";
            this.BalanceGSlider.Reset = 0;
            this.BalanceGSlider.SliderEnabled = true;
            this.BalanceGSlider.SmallChange = 1;
            this.BalanceGSlider.TickFrequency = 1;
            this.BalanceGSlider.Title = null;
            this.BalanceGSlider.TitleWidth = 45;
            this.BalanceGSlider.ValidationDelay = 2000;
            this.BalanceGSlider.Value = 5;
            // 
            // BalanceBSlider
            // 
            resources.ApplyResources(this.BalanceBSlider, "BalanceBSlider");
            this.BalanceBSlider.Appearance = this.sliderControlAppearance1;
            this.BalanceBSlider.AutoTics = true;
            this.BalanceBSlider.AutoValidation = true;
            this.BalanceBSlider.BackColor = System.Drawing.Color.Transparent;
            this.BalanceBSlider.DelayedValueChangedEvent = true;
            this.BalanceBSlider.DelayedValueChangedEventDelay = 800;
            this.BalanceBSlider.ForeColor = System.Drawing.Color.White;
            this.BalanceBSlider.LargeChange = 1;
            this.BalanceBSlider.Maximum = 10;
            this.BalanceBSlider.Minimum = 0;
            this.BalanceBSlider.Name = "BalanceBSlider";
            this.BalanceBSlider.NumericFormat = "F0";
            this.BalanceBSlider.Reset = 0;
            this.BalanceBSlider.SliderEnabled = true;
            this.BalanceBSlider.SmallChange = 1;
            this.BalanceBSlider.TickFrequency = 1;
            this.BalanceBSlider.Title = null;
            this.BalanceBSlider.TitleWidth = 45;
            this.BalanceBSlider.ValidationDelay = 2000;
            this.BalanceBSlider.Value = 5;
            // 
            // tableLayoutPanelSimple2
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple2, "tableLayoutPanelSimple2");
            this.tableLayoutPanelSimple2.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelSimple2.Controls.Add(this.SaturationSlider, 0, 2);
            this.tableLayoutPanelSimple2.Controls.Add(this.GrayBalanceButton, 0, 0);
            this.tableLayoutPanelSimple2.Controls.Add(this.EnhanceGrayCheckBox, 0, 1);
            this.tableLayoutPanelSimple2.ForeColor = System.Drawing.Color.Black;
            this.tableLayoutPanelSimple2.Name = "tableLayoutPanelSimple2";
            // 
            // SaturationSlider
            // 
            resources.ApplyResources(this.SaturationSlider, "SaturationSlider");
            this.SaturationSlider.Appearance = this.sliderControlAppearance1;
            this.SaturationSlider.AutoTics = true;
            this.SaturationSlider.AutoValidation = true;
            this.SaturationSlider.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelSimple2.SetColumnSpan(this.SaturationSlider, 2);
            this.SaturationSlider.DelayedValueChangedEvent = true;
            this.SaturationSlider.DelayedValueChangedEventDelay = 800;
            this.SaturationSlider.ForeColor = System.Drawing.Color.White;
            this.SaturationSlider.LargeChange = 1;
            this.SaturationSlider.Maximum = 10;
            this.SaturationSlider.Minimum = 0;
            this.SaturationSlider.Name = "SaturationSlider";
            this.SaturationSlider.NumericFormat = "F0";
            this.SaturationSlider.Reset = 0;
            this.SaturationSlider.SliderEnabled = true;
            this.SaturationSlider.SmallChange = 1;
            this.SaturationSlider.TickFrequency = 1;
            this.SaturationSlider.Title = null;
            this.SaturationSlider.TitleWidth = 60;
            this.SaturationSlider.ValidationDelay = 2000;
            this.SaturationSlider.Value = 5;
            // 
            // GrayBalanceButton
            // 
            resources.ApplyResources(this.GrayBalanceButton, "GrayBalanceButton");
            this.GrayBalanceButton.BackColor = System.Drawing.Color.DimGray;
            this.tableLayoutPanelSimple2.SetColumnSpan(this.GrayBalanceButton, 2);
            this.GrayBalanceButton.FlatAppearance.BorderSize = 0;
            this.GrayBalanceButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.GrayBalanceButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.GrayBalanceButton.ForeColor = System.Drawing.Color.White;
            this.GrayBalanceButton.Header = false;
            this.GrayBalanceButton.IgnoreSwipe = false;
            this.GrayBalanceButton.Name = "GrayBalanceButton";
            this.GrayBalanceButton.UseVisualStyleBackColor = false;
            // 
            // EnhanceGrayCheckBox
            // 
            resources.ApplyResources(this.EnhanceGrayCheckBox, "EnhanceGrayCheckBox");
            this.EnhanceGrayCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelSimple2.SetColumnSpan(this.EnhanceGrayCheckBox, 2);
            this.EnhanceGrayCheckBox.ForeColor = System.Drawing.Color.White;
            this.EnhanceGrayCheckBox.Name = "EnhanceGrayCheckBox";
            this.EnhanceGrayCheckBox.UseVisualStyleBackColor = false;
            // 
            // ThresholdingFlowPanel
            // 
            this.ThresholdingFlowPanel.Appearance = this.flowPanelAppearance1;
            this.ThresholdingFlowPanel.HeaderOnly = false;
            resources.ApplyResources(this.ThresholdingFlowPanel, "ThresholdingFlowPanel");
            this.ThresholdingFlowPanel.Name = "ThresholdingFlowPanel";
            // 
            // ThresholdingFlowPanel.HeaderPanel
            // 
            resources.ApplyResources(this.ThresholdingFlowPanel.PanelHeader, "ThresholdingFlowPanel.HeaderPanel");
            this.ThresholdingFlowPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.ThresholdingFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.ThresholdingFlowPanel.PanelHeader.BorderThickness = 0;
            this.ThresholdingFlowPanel.PanelHeader.Controls.Add(this.ThresholdingDropDownMenu);
            this.ThresholdingFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.ThresholdingFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.ThresholdingFlowPanel.PanelHeader.ForeColor = System.Drawing.Color.Black;
            this.ThresholdingFlowPanel.PanelHeader.ManualLayout = false;
            this.ThresholdingFlowPanel.PanelHeader.Name = "HeaderPanel";
            this.ThresholdingFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.ThresholdingFlowPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            // 
            // ThresholdingFlowPanel.MainPanel
            // 
            resources.ApplyResources(this.ThresholdingFlowPanel.PanelMain, "ThresholdingFlowPanel.MainPanel");
            this.ThresholdingFlowPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            this.ThresholdingFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.ThresholdingFlowPanel.PanelMain.BorderThickness = 0;
            this.ThresholdingFlowPanel.PanelMain.Controls.Add(this.bwaLevels);
            this.ThresholdingFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.ThresholdingFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.ThresholdingFlowPanel.PanelMain.ManualLayout = false;
            this.ThresholdingFlowPanel.PanelMain.Name = "MainPanel";
            this.ThresholdingFlowPanel.PanelMain.RoundedRectRadiusLower = 1;
            this.ThresholdingFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // ThresholdingDropDownMenu
            // 
            resources.ApplyResources(this.ThresholdingDropDownMenu, "ThresholdingDropDownMenu");
            this.ThresholdingDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            this.ThresholdingDropDownMenu.DropDownEnable = true;
            this.ThresholdingDropDownMenu.ForeColor = System.Drawing.Color.Black;
            this.ThresholdingDropDownMenu.ForeColorDisabled = System.Drawing.Color.Black;
            this.ThresholdingDropDownMenu.Name = "ThresholdingDropDownMenu";
            this.ThresholdingDropDownMenu.ShowTextField = false;
            this.ThresholdingDropDownMenu.Tag = "1";
            this.ThresholdingDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // bwaLevels
            // 
            resources.ApplyResources(this.bwaLevels, "bwaLevels");
            this.bwaLevels.BackColor = System.Drawing.Color.Transparent;
            this.bwaLevels.Cursor = System.Windows.Forms.Cursors.Default;
            this.bwaLevels.ForeColor = System.Drawing.Color.Black;
            this.bwaLevels.Name = "bwaLevels";
            // 
            // BWThresholdFlowPanel
            // 
            this.BWThresholdFlowPanel.Appearance = this.flowPanelAppearance1;
            this.BWThresholdFlowPanel.HeaderOnly = false;
            resources.ApplyResources(this.BWThresholdFlowPanel, "BWThresholdFlowPanel");
            this.BWThresholdFlowPanel.Name = "BWThresholdFlowPanel";
            // 
            // BWThresholdFlowPanel.HeaderPanel
            // 
            resources.ApplyResources(this.BWThresholdFlowPanel.PanelHeader, "BWThresholdFlowPanel.HeaderPanel");
            this.BWThresholdFlowPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.BWThresholdFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.BWThresholdFlowPanel.PanelHeader.BorderThickness = 0;
            this.BWThresholdFlowPanel.PanelHeader.Controls.Add(this.BWThresholdingDropDownMenu);
            this.BWThresholdFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.BWThresholdFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.BWThresholdFlowPanel.PanelHeader.ForeColor = System.Drawing.Color.Black;
            this.BWThresholdFlowPanel.PanelHeader.ManualLayout = false;
            this.BWThresholdFlowPanel.PanelHeader.Name = "HeaderPanel";
            this.BWThresholdFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.BWThresholdFlowPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            // 
            // BWThresholdFlowPanel.MainPanel
            // 
            resources.ApplyResources(this.BWThresholdFlowPanel.PanelMain, "BWThresholdFlowPanel.MainPanel");
            this.BWThresholdFlowPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            this.BWThresholdFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.BWThresholdFlowPanel.PanelMain.BorderThickness = 0;
            this.BWThresholdFlowPanel.PanelMain.Controls.Add(this.tableBWNegative);
            this.BWThresholdFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.BWThresholdFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.BWThresholdFlowPanel.PanelMain.ManualLayout = false;
            this.BWThresholdFlowPanel.PanelMain.Name = "MainPanel";
            this.BWThresholdFlowPanel.PanelMain.RoundedRectRadiusLower = 1;
            this.BWThresholdFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // BWThresholdingDropDownMenu
            // 
            resources.ApplyResources(this.BWThresholdingDropDownMenu, "BWThresholdingDropDownMenu");
            this.BWThresholdingDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            this.BWThresholdingDropDownMenu.DropDownEnable = true;
            this.BWThresholdingDropDownMenu.ForeColor = System.Drawing.Color.Black;
            this.BWThresholdingDropDownMenu.ForeColorDisabled = System.Drawing.Color.Black;
            this.BWThresholdingDropDownMenu.Name = "BWThresholdingDropDownMenu";
            this.BWThresholdingDropDownMenu.ShowTextField = false;
            this.BWThresholdingDropDownMenu.Tag = "1";
            this.BWThresholdingDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tableBWNegative
            // 
            resources.ApplyResources(this.tableBWNegative, "tableBWNegative");
            this.tableBWNegative.Controls.Add(this.BWHistogramFlowPanel, 0, 0);
            this.tableBWNegative.Controls.Add(this.horizontalLine2, 0, 1);
            this.tableBWNegative.Controls.Add(this.BWErrorDiffusionCheckBox, 0, 2);
            this.tableBWNegative.Controls.Add(this.BWThresholdThresholdSlider, 0, 3);
            this.tableBWNegative.Controls.Add(this.BWThresholdDespeckleSlider, 0, 4);
            this.tableBWNegative.Controls.Add(this.BWThresholdHolefillingSlider, 0, 5);
            this.tableBWNegative.Controls.Add(this.BWThresholdInvertCheckBox, 0, 6);
            this.tableBWNegative.Name = "tableBWNegative";
            // 
            // BWHistogramFlowPanel
            // 
            this.BWHistogramFlowPanel.Appearance = this.flowPanelAppearance2;
            this.BWHistogramFlowPanel.BackColor = System.Drawing.Color.Transparent;
            this.BWHistogramFlowPanel.ForeColor = System.Drawing.Color.Black;
            this.BWHistogramFlowPanel.HeaderOnly = false;
            resources.ApplyResources(this.BWHistogramFlowPanel, "BWHistogramFlowPanel");
            this.BWHistogramFlowPanel.Name = "BWHistogramFlowPanel";
            // 
            // BWHistogramFlowPanel.HeaderPanel
            // 
            resources.ApplyResources(this.BWHistogramFlowPanel.PanelHeader, "BWHistogramFlowPanel.HeaderPanel");
            this.BWHistogramFlowPanel.PanelHeader.BackColor = System.Drawing.Color.Transparent;
            this.BWHistogramFlowPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.BWHistogramFlowPanel.PanelHeader.BorderThickness = 0;
            this.BWHistogramFlowPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.BWHistogramFlowPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.BWHistogramFlowPanel.PanelHeader.ForeColor = System.Drawing.Color.White;
            this.BWHistogramFlowPanel.PanelHeader.ManualLayout = false;
            this.BWHistogramFlowPanel.PanelHeader.Name = "HeaderPanel";
            this.BWHistogramFlowPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.BWHistogramFlowPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            // 
            // BWHistogramFlowPanel.MainPanel
            // 
            resources.ApplyResources(this.BWHistogramFlowPanel.PanelMain, "BWHistogramFlowPanel.MainPanel");
            this.BWHistogramFlowPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            this.BWHistogramFlowPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.BWHistogramFlowPanel.PanelMain.BorderThickness = 1;
            this.BWHistogramFlowPanel.PanelMain.Controls.Add(this.BWHistogram);
            this.BWHistogramFlowPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.BWHistogramFlowPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.BWHistogramFlowPanel.PanelMain.ManualLayout = false;
            this.BWHistogramFlowPanel.PanelMain.Name = "MainPanel";
            this.BWHistogramFlowPanel.PanelMain.RoundedRectRadiusLower = 1;
            this.BWHistogramFlowPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // BWHistogram
            // 
            resources.ApplyResources(this.BWHistogram, "BWHistogram");
            this.BWHistogram.BackColor = System.Drawing.Color.Transparent;
            this.BWHistogram.EditButtons = System.Windows.Forms.MouseButtons.Left;
            this.BWHistogram.ForeColor = System.Drawing.Color.White;
            this.BWHistogram.IsEnableHPan = false;
            this.BWHistogram.IsEnableHZoom = false;
            this.BWHistogram.IsEnableVPan = false;
            this.BWHistogram.IsEnableVZoom = false;
            this.BWHistogram.IsPrintFillPage = false;
            this.BWHistogram.IsPrintKeepAspectRatio = false;
            this.BWHistogram.IsShowContextMenu = false;
            this.BWHistogram.IsShowCopyMessage = false;
            this.BWHistogram.Name = "BWHistogram";
            this.BWHistogram.PanModifierKeys = System.Windows.Forms.Keys.Shift;
            this.BWHistogram.ScrollGrace = 0D;
            this.BWHistogram.ScrollMaxX = 0D;
            this.BWHistogram.ScrollMaxY = 0D;
            this.BWHistogram.ScrollMaxY2 = 0D;
            this.BWHistogram.ScrollMinX = 0D;
            this.BWHistogram.ScrollMinY = 0D;
            this.BWHistogram.ScrollMinY2 = 0D;
            this.BWHistogram.TabStop = false;
            this.BWHistogram.Click += new System.EventHandler(this.BWHistogram_Click);
            // 
            // horizontalLine2
            // 
            resources.ApplyResources(this.horizontalLine2, "horizontalLine2");
            this.horizontalLine2.BackColor = System.Drawing.Color.Transparent;
            this.horizontalLine2.DoubleLine = false;
            this.horizontalLine2.ForeColor = System.Drawing.Color.Black;
            this.horizontalLine2.LineColor = System.Drawing.Color.LightGray;
            this.horizontalLine2.LineMargin = new System.Windows.Forms.Padding(0);
            this.horizontalLine2.Name = "horizontalLine2";
            this.horizontalLine2.TabStop = false;
            // 
            // BWErrorDiffusionCheckBox
            // 
            resources.ApplyResources(this.BWErrorDiffusionCheckBox, "BWErrorDiffusionCheckBox");
            this.BWErrorDiffusionCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.BWErrorDiffusionCheckBox.ForeColor = System.Drawing.Color.White;
            this.BWErrorDiffusionCheckBox.Name = "BWErrorDiffusionCheckBox";
            this.BWErrorDiffusionCheckBox.UseVisualStyleBackColor = false;
            // 
            // BWThresholdThresholdSlider
            // 
            resources.ApplyResources(this.BWThresholdThresholdSlider, "BWThresholdThresholdSlider");
            this.BWThresholdThresholdSlider.Appearance = this.sliderControlAppearance1;
            this.BWThresholdThresholdSlider.AutoTics = true;
            this.BWThresholdThresholdSlider.AutoValidation = true;
            this.BWThresholdThresholdSlider.BackColor = System.Drawing.Color.Transparent;
            this.BWThresholdThresholdSlider.DelayedValueChangedEvent = true;
            this.BWThresholdThresholdSlider.DelayedValueChangedEventDelay = 800;
            this.BWThresholdThresholdSlider.ForeColor = System.Drawing.Color.White;
            this.BWThresholdThresholdSlider.LargeChange = 25;
            this.BWThresholdThresholdSlider.Maximum = 100;
            this.BWThresholdThresholdSlider.Minimum = -100;
            this.BWThresholdThresholdSlider.Name = "BWThresholdThresholdSlider";
            this.BWThresholdThresholdSlider.NumericFormat = "F0";
            this.BWThresholdThresholdSlider.Reset = 0;
            this.BWThresholdThresholdSlider.SliderEnabled = true;
            this.BWThresholdThresholdSlider.SmallChange = 1;
            this.BWThresholdThresholdSlider.TickFrequency = 25;
            this.BWThresholdThresholdSlider.Title = "Threshold:";
            this.BWThresholdThresholdSlider.TitleWidth = 65;
            this.BWThresholdThresholdSlider.ValidationDelay = 2000;
            this.BWThresholdThresholdSlider.Value = 5;
            // 
            // BWThresholdDespeckleSlider
            // 
            resources.ApplyResources(this.BWThresholdDespeckleSlider, "BWThresholdDespeckleSlider");
            this.BWThresholdDespeckleSlider.Appearance = this.sliderControlAppearance1;
            this.BWThresholdDespeckleSlider.AutoTics = true;
            this.BWThresholdDespeckleSlider.AutoValidation = true;
            this.BWThresholdDespeckleSlider.BackColor = System.Drawing.Color.Transparent;
            this.BWThresholdDespeckleSlider.DelayedValueChangedEvent = true;
            this.BWThresholdDespeckleSlider.DelayedValueChangedEventDelay = 800;
            this.BWThresholdDespeckleSlider.ForeColor = System.Drawing.Color.White;
            this.BWThresholdDespeckleSlider.LargeChange = 5;
            this.BWThresholdDespeckleSlider.Maximum = 15;
            this.BWThresholdDespeckleSlider.Minimum = 0;
            this.BWThresholdDespeckleSlider.Name = "BWThresholdDespeckleSlider";
            this.BWThresholdDespeckleSlider.NumericFormat = "F0";
            this.BWThresholdDespeckleSlider.Reset = 0;
            this.BWThresholdDespeckleSlider.SliderEnabled = true;
            this.BWThresholdDespeckleSlider.SmallChange = 1;
            this.BWThresholdDespeckleSlider.TickFrequency = 5;
            this.BWThresholdDespeckleSlider.Title = "Despeckle:";
            this.BWThresholdDespeckleSlider.TitleWidth = 65;
            this.BWThresholdDespeckleSlider.ValidationDelay = 2000;
            this.BWThresholdDespeckleSlider.Value = 5;
            // 
            // BWThresholdHolefillingSlider
            // 
            resources.ApplyResources(this.BWThresholdHolefillingSlider, "BWThresholdHolefillingSlider");
            this.BWThresholdHolefillingSlider.Appearance = this.sliderControlAppearance1;
            this.BWThresholdHolefillingSlider.AutoTics = true;
            this.BWThresholdHolefillingSlider.AutoValidation = true;
            this.BWThresholdHolefillingSlider.BackColor = System.Drawing.Color.Transparent;
            this.BWThresholdHolefillingSlider.DelayedValueChangedEvent = true;
            this.BWThresholdHolefillingSlider.DelayedValueChangedEventDelay = 800;
            this.BWThresholdHolefillingSlider.ForeColor = System.Drawing.Color.White;
            this.BWThresholdHolefillingSlider.LargeChange = 5;
            this.BWThresholdHolefillingSlider.Maximum = 15;
            this.BWThresholdHolefillingSlider.Minimum = 0;
            this.BWThresholdHolefillingSlider.Name = "BWThresholdHolefillingSlider";
            this.BWThresholdHolefillingSlider.NumericFormat = "F0";
            this.BWThresholdHolefillingSlider.Reset = 0;
            this.BWThresholdHolefillingSlider.SliderEnabled = true;
            this.BWThresholdHolefillingSlider.SmallChange = 1;
            this.BWThresholdHolefillingSlider.TickFrequency = 5;
            this.BWThresholdHolefillingSlider.Title = "Holefill:";
            this.BWThresholdHolefillingSlider.TitleWidth = 65;
            this.BWThresholdHolefillingSlider.ValidationDelay = 2000;
            this.BWThresholdHolefillingSlider.Value = 5;
            // 
            // BWThresholdInvertCheckBox
            // 
            resources.ApplyResources(this.BWThresholdInvertCheckBox, "BWThresholdInvertCheckBox");
            this.BWThresholdInvertCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.BWThresholdInvertCheckBox.ForeColor = System.Drawing.Color.White;
            this.BWThresholdInvertCheckBox.Name = "BWThresholdInvertCheckBox";
            this.BWThresholdInvertCheckBox.UseVisualStyleBackColor = false;
            // 
            // CropPanel
            // 
            this.CropPanel.Appearance = this.flowPanelAppearance1;
            this.CropPanel.HeaderOnly = false;
            resources.ApplyResources(this.CropPanel, "CropPanel");
            this.CropPanel.Name = "CropPanel";
            // 
            // CropPanel.HeaderPanel
            // 
            resources.ApplyResources(this.CropPanel.PanelHeader, "CropPanel.HeaderPanel");
            this.CropPanel.PanelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(165)))), ((int)(((byte)(165)))), ((int)(((byte)(165)))));
            this.CropPanel.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
            this.CropPanel.PanelHeader.BorderThickness = 0;
            this.CropPanel.PanelHeader.Controls.Add(this.CropDropDownMenu);
            this.CropPanel.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.CropPanel.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
            this.CropPanel.PanelHeader.ForeColor = System.Drawing.Color.Black;
            this.CropPanel.PanelHeader.ManualLayout = false;
            this.CropPanel.PanelHeader.Name = "HeaderPanel";
            this.CropPanel.PanelHeader.RoundedRectRadiusLower = 0;
            this.CropPanel.PanelHeader.RoundedRectRadiusUpper = 1;
            // 
            // CropPanel.MainPanel
            // 
            resources.ApplyResources(this.CropPanel.PanelMain, "CropPanel.MainPanel");
            this.CropPanel.PanelMain.BackColor = System.Drawing.Color.Transparent;
            this.CropPanel.PanelMain.BorderColor = System.Drawing.Color.Transparent;
            this.CropPanel.PanelMain.BorderThickness = 0;
            this.CropPanel.PanelMain.Controls.Add(this.cropViewControl);
            this.CropPanel.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.CropPanel.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.CropPanel.PanelMain.ManualLayout = false;
            this.CropPanel.PanelMain.Name = "MainPanel";
            this.CropPanel.PanelMain.RoundedRectRadiusLower = 1;
            this.CropPanel.PanelMain.RoundedRectRadiusUpper = 0;
            // 
            // CropDropDownMenu
            // 
            resources.ApplyResources(this.CropDropDownMenu, "CropDropDownMenu");
            this.CropDropDownMenu.BackColor = System.Drawing.Color.Transparent;
            this.CropDropDownMenu.DropDownEnable = true;
            this.CropDropDownMenu.ForeColor = System.Drawing.Color.Black;
            this.CropDropDownMenu.ForeColorDisabled = System.Drawing.Color.Black;
            this.CropDropDownMenu.Name = "CropDropDownMenu";
            this.CropDropDownMenu.Tag = "1";
            this.CropDropDownMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cropViewControl
            // 
            resources.ApplyResources(this.cropViewControl, "cropViewControl");
            this.cropViewControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.cropViewControl.ForeColor = System.Drawing.Color.White;
            this.cropViewControl.Name = "cropViewControl";
            this.cropViewControl.ViewModel = null;
            // 
            // imageAdjustFlowPanel
            // 
            resources.ApplyResources(this.imageAdjustFlowPanel, "imageAdjustFlowPanel");
            this.imageAdjustFlowPanel.BackColor = System.Drawing.Color.Transparent;
            this.imageAdjustFlowPanel.BorderColor = System.Drawing.Color.Transparent;
            this.imageAdjustFlowPanel.BorderThickness = 0;
            this.imageAdjustFlowPanel.Controls.Add(this.ImageTypeHeaderPanel);
            this.imageAdjustFlowPanel.Controls.Add(this.PaletteFlowPanel);
            this.imageAdjustFlowPanel.Controls.Add(this.LevelsFlowPanel);
            this.imageAdjustFlowPanel.Controls.Add(this.BWThresholdFlowPanel);
            this.imageAdjustFlowPanel.Controls.Add(this.ThresholdingFlowPanel);
            this.imageAdjustFlowPanel.Controls.Add(this.ColorFlowPanel);
            this.imageAdjustFlowPanel.Controls.Add(this.SharpenBlurFlowPanel);
            this.imageAdjustFlowPanel.Controls.Add(this.RotationMirrorFlowPanel);
            this.imageAdjustFlowPanel.Controls.Add(this.CropPanel);
            this.imageAdjustFlowPanel.Controls.Add(this.OutputSizeFlowPanel);
            this.imageAdjustFlowPanel.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DockInOrder;
            this.imageAdjustFlowPanel.Flow = System.Windows.Forms.FlowDirection.TopDown;
            this.imageAdjustFlowPanel.ForeColor = System.Drawing.Color.Transparent;
            this.imageAdjustFlowPanel.ManualLayout = false;
            this.imageAdjustFlowPanel.Name = "imageAdjustFlowPanel";
            this.imageAdjustFlowPanel.RoundedRectRadiusLower = 0;
            this.imageAdjustFlowPanel.RoundedRectRadiusUpper = 0;
            // 
            // ImageAdjustControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.Controls.Add(this.imageAdjustFlowPanel);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.Name = "ImageAdjustControl";
            ((System.ComponentModel.ISupportInitialize)(this.ImageTypeHeaderPanel.PanelHeader)).EndInit();
            this.ImageTypeHeaderPanel.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ImageTypeHeaderPanel.PanelMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImageTypeHeaderPanel)).EndInit();
            this.ImageTypeHeaderPanel.ResumeLayout(false);
            this.ImageTypeHeaderPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PaletteFlowPanel.PanelHeader)).EndInit();
            this.PaletteFlowPanel.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PaletteFlowPanel.PanelMain)).EndInit();
            this.PaletteFlowPanel.PanelMain.ResumeLayout(false);
            this.PaletteFlowPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PaletteFlowPanel)).EndInit();
            this.PaletteFlowPanel.ResumeLayout(false);
            this.PaletteFlowPanel.PerformLayout();
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            this.PanelIndexedAuto.ResumeLayout(false);
            this.PanelIndexedAuto.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IndexedAutoColorCountNumericUpDown)).EndInit();
            this.PanelIndexedManual.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.LevelsFlowPanel.PanelHeader)).EndInit();
            this.LevelsFlowPanel.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.LevelsFlowPanel.PanelMain)).EndInit();
            this.LevelsFlowPanel.PanelMain.ResumeLayout(false);
            this.LevelsFlowPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LevelsFlowPanel)).EndInit();
            this.LevelsFlowPanel.ResumeLayout(false);
            this.LevelsFlowPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ColorHistogramFlowPanel.PanelHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ColorHistogramFlowPanel.PanelMain)).EndInit();
            this.ColorHistogramFlowPanel.PanelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ColorHistogramFlowPanel)).EndInit();
            this.ColorHistogramFlowPanel.ResumeLayout(false);
            this.ColorHistogramFlowPanel.PerformLayout();
            this.tableNegative.ResumeLayout(false);
            this.tableNegative.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AdvancedLevelsFlowPanel.PanelHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AdvancedLevelsFlowPanel.PanelMain)).EndInit();
            this.AdvancedLevelsFlowPanel.PanelMain.ResumeLayout(false);
            this.AdvancedLevelsFlowPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AdvancedLevelsFlowPanel)).EndInit();
            this.AdvancedLevelsFlowPanel.ResumeLayout(false);
            this.AdvancedLevelsFlowPanel.PerformLayout();
            this.tableColorLevelsAdvanced.ResumeLayout(false);
            this.tableColorLevelsAdvanced.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OutputSizeFlowPanel.PanelHeader)).EndInit();
            this.OutputSizeFlowPanel.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OutputSizeFlowPanel.PanelMain)).EndInit();
            this.OutputSizeFlowPanel.PanelMain.ResumeLayout(false);
            this.OutputSizeFlowPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OutputSizeFlowPanel)).EndInit();
            this.OutputSizeFlowPanel.ResumeLayout(false);
            this.OutputSizeFlowPanel.PerformLayout();
            this.OutputSizeTableLayoutPanel.ResumeLayout(false);
            this.OutputSizeTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ScaleNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LengthNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WidthNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RotationMirrorFlowPanel.PanelHeader)).EndInit();
            this.RotationMirrorFlowPanel.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.RotationMirrorFlowPanel.PanelMain)).EndInit();
            this.RotationMirrorFlowPanel.PanelMain.ResumeLayout(false);
            this.RotationMirrorFlowPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RotationMirrorFlowPanel)).EndInit();
            this.RotationMirrorFlowPanel.ResumeLayout(false);
            this.RotationMirrorFlowPanel.PerformLayout();
            this.RotationTableLayoutPanel.ResumeLayout(false);
            this.RotationTableLayoutPanel.PerformLayout();
            this.RotateMirrorTableLayoutPanel.ResumeLayout(false);
            this.RotateMirrorTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SharpenBlurFlowPanel.PanelHeader)).EndInit();
            this.SharpenBlurFlowPanel.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SharpenBlurFlowPanel.PanelMain)).EndInit();
            this.SharpenBlurFlowPanel.PanelMain.ResumeLayout(false);
            this.SharpenBlurFlowPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SharpenBlurFlowPanel)).EndInit();
            this.SharpenBlurFlowPanel.ResumeLayout(false);
            this.SharpenBlurFlowPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ColorFlowPanel.PanelHeader)).EndInit();
            this.ColorFlowPanel.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ColorFlowPanel.PanelMain)).EndInit();
            this.ColorFlowPanel.PanelMain.ResumeLayout(false);
            this.ColorFlowPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ColorFlowPanel)).EndInit();
            this.ColorFlowPanel.ResumeLayout(false);
            this.ColorFlowPanel.PerformLayout();
            this.tableLayoutPanelSimple2.ResumeLayout(false);
            this.tableLayoutPanelSimple2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ThresholdingFlowPanel.PanelHeader)).EndInit();
            this.ThresholdingFlowPanel.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ThresholdingFlowPanel.PanelMain)).EndInit();
            this.ThresholdingFlowPanel.PanelMain.ResumeLayout(false);
            this.ThresholdingFlowPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ThresholdingFlowPanel)).EndInit();
            this.ThresholdingFlowPanel.ResumeLayout(false);
            this.ThresholdingFlowPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BWThresholdFlowPanel.PanelHeader)).EndInit();
            this.BWThresholdFlowPanel.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.BWThresholdFlowPanel.PanelMain)).EndInit();
            this.BWThresholdFlowPanel.PanelMain.ResumeLayout(false);
            this.BWThresholdFlowPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BWThresholdFlowPanel)).EndInit();
            this.BWThresholdFlowPanel.ResumeLayout(false);
            this.BWThresholdFlowPanel.PerformLayout();
            this.tableBWNegative.ResumeLayout(false);
            this.tableBWNegative.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BWHistogramFlowPanel.PanelHeader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BWHistogramFlowPanel.PanelMain)).EndInit();
            this.BWHistogramFlowPanel.PanelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.BWHistogramFlowPanel)).EndInit();
            this.BWHistogramFlowPanel.ResumeLayout(false);
            this.BWHistogramFlowPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CropPanel.PanelHeader)).EndInit();
            this.CropPanel.PanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CropPanel.PanelMain)).EndInit();
            this.CropPanel.PanelMain.ResumeLayout(false);
            this.CropPanel.PanelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CropPanel)).EndInit();
            this.CropPanel.ResumeLayout(false);
            this.CropPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageAdjustFlowPanel)).EndInit();
            this.imageAdjustFlowPanel.ResumeLayout(false);
            this.imageAdjustFlowPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
