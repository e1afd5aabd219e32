/*
 * Hosts the image-adjustment panels (levels, color, sharpen and blur, rotation and mirror,
 * thresholding, palette, output size, crop) and links them to one ImageAdjustViewModel, whose
 * PropertyChanged the constructor subscribes to. The constructor runs in a fixed order: designer
 * components are built first, then button sizes and the crop view and data models, then the
 * view-model subscription, control event handlers and localization, and last the margin offsets
 * that line the auto checkboxes up with their sliders. The drop-down menus share two handlers that
 * tell them apart by sender. OnMenuDropDownEvent fills a menu from a view-model list just before
 * it opens, and OnMenuItemSelected routes the chosen entry to the matching handler. FileMode is
 * stored in both the view model and the crop data model, and it decides whether image availability
 * is read from the file operations or the scan operations.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.Primitives;
using IxnoRel.Settings;
using IxnoRel.StateMachine;
using Galretia.SetupPanel.Properties;
using Galretia.SetupPanel.SubPanels;
using TELSALIA.Logic.IO;
using ComboBox = IxroRo.ComboBox;
using NumericUpDown = IxroRo.NumericUpDown;

namespace Galretia.SetupPanel
{
    public partial class ImageAdjustControl : UserControl
    {
        /// <summary>
        /// May be null; ViewerHasImage checks it before changing its Enabled state.
        /// </summary>
        MenuItemAdapter blackPointColorPickerToolStripMenuItem;

        /// <summary>
        /// Read by HaveImportedImage only when FileMode is true.
        /// </summary>
        private GalretiaFileOperations fileOperations;

        /// <summary>
        /// Read by HaveImportedImage only when FileMode is false.
        /// </summary>
        private GalretiaScanOperations scanOperations;

        /// <summary>
        /// May be null, like the black-point picker item; ViewerHasImage checks it before enabling
        /// or disabling it.
        /// </summary>
        MenuItemAdapter whitePointColorPickerToolStripMenuItem;

        /// <summary>
        /// Dispose tests this for null, and when it is null the event handlers are not removed
        /// either.
        /// </summary>
        private IContainer components;

        private SliderControlAppearance sliderControlAppearance1;

        private ComboBox ImageTypeDropMenu;

        private CheckBoxSimple ApplyPaletteCheckBox;

        /// <summary>
        /// Its color count decides whether ApplyPaletteCheckBox is enabled; its hover and selection
        /// events are wired in AddEventHandlers.
        /// </summary>
        internal PaletteControl IndexedColorPaletteControl;

        private ZedGraph.ZedGraphControl ColorHistogram;

        private HorizontalLine horizontalLine1;

        /// <summary>
        /// The TitleWidth of each of these sliders moves the matching auto checkbox to the right in
        /// the constructor.
        /// </summary>
        private SliderControl EnhanceBlackSlider;

        private SliderControl BlackPointSlider;

        private SliderControl EnhanceWhiteSlider;

        private SliderControl WhitePointSlider;

        private SliderControl BalanceBSlider;

        private SliderControl BalanceGSlider;

        private SliderControl BalanceRSlider;

        private ComboBox ColorDropDownMenu;

        private CheckBoxSimple EnhanceGrayCheckBox;

        private SliderControl SmoothenRadiusSlider;

        private SliderControl SharpenThresholdSlider;

        private SliderControl SharpenRadiusSlider;

        private SliderControl SharpenIntensitySlider;

        private ComboBox FilterDropDownMenu;

        private Label SharpenLabel;

        private ComboBox ThresholdingDropDownMenu;

        private ZedGraph.ZedGraphControl BWHistogram;

        private HorizontalLine horizontalLine2;

        private ComboBox BWThresholdingDropDownMenu;

        private SliderControl BWThresholdThresholdSlider;

        private SliderControl BWThresholdDespeckleSlider;

        private SliderControl BWThresholdHolefillingSlider;

        private HorizontalLine horizontalLine4;

        private Label label5;

        private TableLayoutPanelSimple RotateMirrorTableLayoutPanel;

        private CheckBoxSimple BWThresholdInvertCheckBox;

        internal HorizontalLine horizontalLine6;

        private TableLayoutPanelSimple OutputSizeTableLayoutPanel;

        private Label SizeWidthLabel;

        private Label SizeLengthLabel;

        private ComboBox OutputSizeDropDownMenu;

        private NumericUpDown WidthNumericUpDown;

        private NumericUpDown LengthNumericUpDown;

        private NumericUpDown ScaleNumericUpDown;

        private RadioButtonSimple radioSMSize;

        private RadioButtonSimple radioSMScale;

        private Label WidthUnitLabel;

        private Label LengthUnitLabel;

        private Label PercentLabel;

        private CheckBoxSimple EnhanceWhiteAutoCheckBox;

        private CheckBoxSimple EnhanceBlackAutoCheckBox;

        private ToolTip ToolTip;

        private RadioButtonSimple IndexedAutoRadioButton;

        private TableLayoutPanelSimple PanelIndexedAuto;

        private Label IndexedColorCountLabel;

        private NumericUpDown IndexedAutoColorCountNumericUpDown;

        private RadioButtonSimple IndexedManualRadioButton;

        private TableLayoutPanelSimple PanelIndexedManual;

        private ButtonSimple PaletteDeleteAllButton;

        private Label PaletteRGBLabel;

        private ButtonSimple PaletteAddButton;

        private ButtonSimple PaletteRestoreButton;

        private ButtonSimple PaletteMergeButton;

        private ButtonSimple PaletteDeleteButton;

        private TableLayoutPanelSimple tableLayoutPanelSimple1;

        private ButtonSimple PaletteColorButton;

        private Label RGBLabel;

        private ColorDialog paletteChangeColorDialog;

        private FlowPanelAppearance flowPanelAppearance2;

        private FlowPanelAppearance flowPanelAppearance1;

        private WrapPanel imageAdjustFlowPanel;

        private FlowHeaderPanel OutputSizeFlowPanel;

        private FlowHeaderPanel RotationMirrorFlowPanel;

        private FlowHeaderPanel SharpenBlurFlowPanel;

        private FlowHeaderPanel ColorFlowPanel;

        private FlowHeaderPanel ThresholdingFlowPanel;

        private FlowHeaderPanel BWThresholdFlowPanel;

        private FlowHeaderPanel BWHistogramFlowPanel;

        private FlowHeaderPanel LevelsFlowPanel;

        private FlowHeaderPanel ColorHistogramFlowPanel;

        private FlowHeaderPanel AdvancedLevelsFlowPanel;

        private ComboBox LevelsDropDownMenu;

        private FlowHeaderPanel PaletteFlowPanel;

        private FlowHeaderPanel ImageTypeHeaderPanel;

        private TableLayoutPanelSimple tableLayoutPanelSimple2;

        private SliderControl SaturationSlider;

        internal ButtonSimple GrayBalanceButton;

        private CheckBoxSimple MirrorCheckBox;

        private RepeatButton AlignRightButton;

        private RepeatButton AlignLeftButton;

        private RadioButtonSimple AlignManualRadioButton;

        private TableLayoutPanelSimple RotationTableLayoutPanel;

        private ComboBox RotationDropDownMenu;

        private LabelSimple RotationHeaderLabel;

        private RadioButtonSimple AlignOffRadioButton;

        private CheckBoxSimple InvertCheckBox;

        private HorizontalLine horizontalLine3;

        private LabelSimple PaletteHeaderLabel;

        private TableLayoutPanelSimple tableNegative;

        private TableLayoutPanelSimple tableBWNegative;

        private TableLayoutPanelSimple tableColorLevelsAdvanced;

        private Galretia.SetupPanel.SubPanels.BwaLevels bwaLevels;

        private SliderControl BrightnessSlider;

        private SliderControl GammaSlider;

        private SliderControl ContrastSlider;

        internal CheckBoxSimple checkBoxAutoBlackPoint;

        internal CheckBoxSimple checkBoxAutoWhitePoint;

        private LabelSimple labelAlign;

        private LabelSimple labelSimple1;

        private RadioButtonSimple AlignAutoRadioButton;

        private ButtonSimple AlignToMeasureToolButton;

        private ComboBox fixedRotationMenu;

        private SliderControl SmoothenIntensitySlider;

        private Label SmoothenLabel;

        private FlowHeaderPanel CropPanel;

        private Galretia.SetupPanel.SubPanels.CropViewControl cropViewControl;

        private ComboBox CropDropDownMenu;

        private CheckBoxSimple BWErrorDiffusionCheckBox;

        public bool FileChangedSinceLoaded { get; set; }

        /// <summary>
        /// Returns false when there is no view model; otherwise the view model holds the value.
        /// </summary>
        public bool FileMode
        {
            get
            {
                if (this.ViewModel == null)
                {
                    return false;
                }
                return this.ViewModel.FileMode;
            }
            // The value is written to both the view model and the crop data model so the crop
            // panel matches the rest of the control; when ViewModel is null the assignment is
            // dropped.
            set
            {
                if (this.ViewModel != null)
                {
                    this.ViewModel.FileMode = value;
                    // Relies on InitializeCropPanel having given cropViewControl a view model
                    // whose DataModel is set; before that, this dereference would throw.
                    this.cropViewControl.ViewModel.DataModel.FileMode = value;
                }
            }
        }

        /// <summary>
        /// Created by its initializer before the constructor body runs, so the constructor can
        /// subscribe to it and InitializeCropPanel can attach the crop data model to it.
        /// </summary>
        public ImageAdjustViewModel ViewModel { get; } = new ImageAdjustViewModel();

        public ImageAdjustControl()
        {
            // Must run first, because every later step reads or changes controls that the designer
            // code creates.
            this.InitializeComponent();
            this.InitializeButtons();
            // Runs after InitializeComponent so that cropViewControl exists when its view model is
            // assigned.
            this.InitializeCropPanel();
            // Goes through the sealed AutoSize override, which forwards to the base property.
            base.AutoSize = true;
            // These three styles together give double-buffered painting that is redrawn on every
            // resize.
            base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            base.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            base.SetStyle(ControlStyles.ResizeRedraw, true);
            // Attached after the crop data model is linked, so view-model notifications only start
            // once that link is in place.
            this.ViewModel.PropertyChanged += new PropertyChangedEventHandler(this.viewModel_PropertyChanged);
            // Initial text for the palette RGB readout, shown until the label is changed.
            this.PaletteRGBLabel.Text = "-";
            // Wiring is done once here and undone in Dispose through RemoveEventHandlers.
            this.AddEventHandlers();
            this.Localize();
            // Shifts the checkbox right by the slider's title width so it lines up with the slider
            // track instead of the title. For example, a left margin of 3 and a TitleWidth of 80
            // give 83. The checked arithmetic throws OverflowException instead of wrapping around.
            Padding margin = this.checkBoxAutoWhitePoint.Margin;
            margin.Left = checked(margin.Left + this.WhitePointSlider.TitleWidth);
            this.checkBoxAutoWhitePoint.Margin = margin;
            margin = this.checkBoxAutoBlackPoint.Margin;
            margin.Left = checked(margin.Left + this.BlackPointSlider.TitleWidth);
            this.checkBoxAutoBlackPoint.Margin = margin;
            margin = this.EnhanceWhiteAutoCheckBox.Margin;
            margin.Left = checked(margin.Left + this.EnhanceWhiteSlider.TitleWidth);
            this.EnhanceWhiteAutoCheckBox.Margin = margin;
            margin = this.EnhanceBlackAutoCheckBox.Margin;
            margin.Left = checked(margin.Left + this.EnhanceBlackSlider.TitleWidth);
            this.EnhanceBlackAutoCheckBox.Margin = margin;
            // The two histogram graphs are set to a fixed height of 150 pixels after the designer
            // layout has been applied.
            this.ColorHistogram.Height = 150;
            this.BWHistogram.Height = 150;
        }

        /// <summary>
        /// Builds a crop data model and a crop view model and links each to the other. It then
        /// gives the view model to cropViewControl and the data model to this control's ViewModel,
        /// so the crop panel and the image-adjust view model work on the same crop state.
        /// </summary>
        private void InitializeCropPanel()
        {
            CropDataModel cropDataModel = new CropDataModel();
            CropViewModel cropViewModel = new CropViewModel();
            cropDataModel.ViewModel = cropViewModel;
            cropViewModel.DataModel = cropDataModel;
            this.cropViewControl.ViewModel = cropViewModel;
            this.ViewModel.CropDataModel = cropDataModel;
        }

        /// <summary>
        /// Sealed so derived controls cannot change it; it only forwards to the base property,
        /// which the constructor sets to true.
        /// </summary>
        public sealed override bool AutoSize
        {
            get
            {
                return base.AutoSize;
            }
            set
            {
                base.AutoSize = value;
            }
        }

        /// <summary>
        /// Event handlers are detached and components disposed only on an explicit dispose with a
        /// non-null container; the base dispose always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.RemoveEventHandlers();
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fixes both repeat alignment buttons at 25 by 25 pixels.
        /// </summary>
        private void InitializeButtons()
        {
            this.AlignRightButton.Width = 25;
            this.AlignRightButton.Height = 25;
            this.AlignLeftButton.Width = 25;
            this.AlignLeftButton.Height = 25;
        }

        /// <summary>
        /// Write-only. Setting it to true disables the image type menu and the palette header,
        /// false enables them again, and the indexed-color UI is then refreshed to match.
        /// </summary>
        public bool DisableCriticalControls
        {
            set
            {
                this.ImageTypeDropMenu.Enabled = !value;
                this.PaletteHeaderLabel.Enabled = !value;
                this.UpdateIndexedColorUI();
            }
        }

        /// <summary>
        /// Write-only. Gray balance and both color-picker menu items follow the value directly.
        /// ApplyPaletteCheckBox is enabled only when the palette has more than one color, whatever
        /// the value is: 1 color disables it and 2 enable it. The value is then stored in the view
        /// model and the indexed-color UI is refreshed.
        /// </summary>
        public bool ViewerHasImage
        {
            set
            {
                this.GrayBalanceButton.Enabled = value;
                this.ApplyPaletteCheckBox.Enabled = (this.IndexedColorPaletteControl.Colors.Count > 1);
                if (this.whitePointColorPickerToolStripMenuItem != null)
                {
                    this.whitePointColorPickerToolStripMenuItem.Enabled = value;
                }
                if (this.blackPointColorPickerToolStripMenuItem != null)
                {
                    this.blackPointColorPickerToolStripMenuItem.Enabled = value;
                }
                // With no image, the manual palette radio button gets a tooltip chosen by FileMode
                // (file or scan text); with an image, an empty string removes the tooltip.
                if (!value)
                {
                    this.ToolTip.SetToolTip(this.IndexedManualRadioButton, this.FileMode ? Resources.PaletteToolTipFile : Resources.PaletteToolTipScan);
                }
                else
                {
                    this.ToolTip.SetToolTip(this.IndexedManualRadioButton, "");
                }
                this.ViewModel.ViewerHasImage = value;
                this.UpdateIndexedColorUI();
            }
        }

        /// <summary>
        /// Gets its answer from whichever source the current mode uses: the scan operations in scan
        /// mode and the file operations in file mode. The matching field must be set before this is
        /// read.
        /// </summary>
        private bool HaveImportedImage
        {
            get
            {
                if (!this.FileMode)
                {
                    return this.scanOperations.HaveImportedScan;
                }
                return this.fileOperations.HaveLoadedFile;
            }
        }

        /// <summary>
        /// Each drop-down subscribes the same two handlers, OnMenuDropDownEvent and
        /// OnMenuItemSelected, and these pick their branch by sender. The rotation header label and
        /// the rotation table layout share one click handler, so clicking either does the same
        /// thing.
        /// </summary>
        private void AddEventHandlers()
        {
            this.LevelsDropDownMenu.DroppingDown += new EventHandler(this.OnMenuDropDownEvent);
            this.LevelsDropDownMenu.MenuItemSelected += new EventHandler<int>(this.OnMenuItemSelected);
            this.ColorDropDownMenu.DroppingDown += new EventHandler(this.OnMenuDropDownEvent);
            this.ColorDropDownMenu.MenuItemSelected += new EventHandler<int>(this.OnMenuItemSelected);
            this.FilterDropDownMenu.DroppingDown += new EventHandler(this.OnMenuDropDownEvent);
            this.FilterDropDownMenu.MenuItemSelected += new EventHandler<int>(this.OnMenuItemSelected);
            this.RotationDropDownMenu.DroppingDown += new EventHandler(this.OnMenuDropDownEvent);
            this.RotationDropDownMenu.MenuItemSelected += new EventHandler<int>(this.OnMenuItemSelected);
            this.ThresholdingDropDownMenu.DroppingDown += new EventHandler(this.OnMenuDropDownEvent);
            this.ThresholdingDropDownMenu.MenuItemSelected += new EventHandler<int>(this.OnMenuItemSelected);
            this.BWThresholdingDropDownMenu.DroppingDown += new EventHandler(this.OnMenuDropDownEvent);
            this.BWThresholdingDropDownMenu.MenuItemSelected += new EventHandler<int>(this.OnMenuItemSelected);
            this.fixedRotationMenu.DroppingDown += new EventHandler(this.OnMenuDropDownEvent);
            this.fixedRotationMenu.MenuItemSelected += new EventHandler<int>(this.OnMenuItemSelected);
            this.CropDropDownMenu.DroppingDown += new EventHandler(this.OnMenuDropDownEvent);
            this.CropDropDownMenu.MenuItemSelected += new EventHandler<int>(this.OnMenuItemSelected);
            this.RotateMirrorTableLayoutPanel.Click += new EventHandler(this.RotateMirrorTableLayoutPanel_Click);
            this.OutputSizeTableLayoutPanel.Click += new EventHandler(this.OutputSizeTableLayoutPanel_Click);
            this.AlignLeftButton.RepeatClickIncremented += new EventHandler<int>(this.AlignLeftButton_RepeatClickEvent);
            this.AlignLeftButton.RepeatClickDone += new EventHandler<int>(this.AlignLeftButton_RepeatClickDoneEvent);
            this.AlignRightButton.RepeatClickIncremented += new EventHandler<int>(this.AlignRightButton_RepeatClickEvent);
            this.AlignRightButton.RepeatClickDone += new EventHandler<int>(this.AlignRightButton_RepeatClickDoneEvent);
            this.RotationHeaderLabel.Click += new EventHandler(this.RotationHeaderLabel_Click);
            this.RotationTableLayoutPanel.Click += new EventHandler(this.RotationHeaderLabel_Click);
            this.RotationMirrorFlowPanel.Expanded += new EventHandler(this.RotationMirrorFlowPanel_Expanded);
            this.RotationMirrorFlowPanel.Collapsed += new EventHandler(this.RotationMirrorFlowPanel_Collapsed);
            this.PaletteHeaderLabel.Click += new EventHandler(this.PaletteHeaderLabel_Click);
            this.IndexedColorPaletteControl.ColorMouseOver += new EventHandler<int>(this.IndexedColorPaletteControl_ColorMouseOver);
            this.IndexedColorPaletteControl.ColorSelected += new EventHandler<int>(this.IndexedColorPaletteControl_ColorSelected);
            this.MirrorCheckBox.CheckedChanged += new EventHandler(this.MirrorCheckBox_CheckedChanged);
            this.GrayBalanceButton.Click += new EventHandler(this.OnPickGrayBalance);
        }

        /// <summary>
        /// Undoes each subscription made in AddEventHandlers. Removing with a new delegate instance
        /// works because delegates compare equal when their target and method match.
        /// </summary>
        private void RemoveEventHandlers()
        {
            this.LevelsDropDownMenu.DroppingDown -= new EventHandler(this.OnMenuDropDownEvent);
            this.LevelsDropDownMenu.MenuItemSelected -= new EventHandler<int>(this.OnMenuItemSelected);
            this.ColorDropDownMenu.DroppingDown -= new EventHandler(this.OnMenuDropDownEvent);
            this.ColorDropDownMenu.MenuItemSelected -= new EventHandler<int>(this.OnMenuItemSelected);
            this.FilterDropDownMenu.DroppingDown -= new EventHandler(this.OnMenuDropDownEvent);
            this.FilterDropDownMenu.MenuItemSelected -= new EventHandler<int>(this.OnMenuItemSelected);
            this.RotationDropDownMenu.DroppingDown -= new EventHandler(this.OnMenuDropDownEvent);
            this.RotationDropDownMenu.MenuItemSelected -= new EventHandler<int>(this.OnMenuItemSelected);
            this.ThresholdingDropDownMenu.DroppingDown -= new EventHandler(this.OnMenuDropDownEvent);
            this.ThresholdingDropDownMenu.MenuItemSelected -= new EventHandler<int>(this.OnMenuItemSelected);
            this.BWThresholdingDropDownMenu.DroppingDown -= new EventHandler(this.OnMenuDropDownEvent);
            this.BWThresholdingDropDownMenu.MenuItemSelected -= new EventHandler<int>(this.OnMenuItemSelected);
            this.fixedRotationMenu.DroppingDown -= new EventHandler(this.OnMenuDropDownEvent);
            this.fixedRotationMenu.MenuItemSelected -= new EventHandler<int>(this.OnMenuItemSelected);
            this.MirrorCheckBox.CheckedChanged -= new EventHandler(this.MirrorCheckBox_CheckedChanged);
            this.GrayBalanceButton.Click -= new EventHandler(this.OnPickGrayBalance);
            this.CropDropDownMenu.DroppingDown -= new EventHandler(this.OnMenuDropDownEvent);
            this.CropDropDownMenu.MenuItemSelected -= new EventHandler<int>(this.OnMenuItemSelected);
            this.RotateMirrorTableLayoutPanel.Click -= new EventHandler(this.RotateMirrorTableLayoutPanel_Click);
            this.OutputSizeTableLayoutPanel.Click -= new EventHandler(this.OutputSizeTableLayoutPanel_Click);
            this.AlignLeftButton.RepeatClickIncremented -= new EventHandler<int>(this.AlignLeftButton_RepeatClickEvent);
            this.AlignLeftButton.RepeatClickDone -= new EventHandler<int>(this.AlignLeftButton_RepeatClickDoneEvent);
            this.AlignRightButton.RepeatClickIncremented -= new EventHandler<int>(this.AlignRightButton_RepeatClickEvent);
            this.AlignRightButton.RepeatClickDone -= new EventHandler<int>(this.AlignRightButton_RepeatClickDoneEvent);
            this.RotationHeaderLabel.Click -= new EventHandler(this.RotationHeaderLabel_Click);
            this.RotationTableLayoutPanel.Click -= new EventHandler(this.RotationHeaderLabel_Click);
            this.RotationMirrorFlowPanel.Expanded -= new EventHandler(this.RotationMirrorFlowPanel_Expanded);
            this.RotationMirrorFlowPanel.Collapsed -= new EventHandler(this.RotationMirrorFlowPanel_Collapsed);
            this.PaletteHeaderLabel.Click -= new EventHandler(this.PaletteHeaderLabel_Click);
            this.IndexedColorPaletteControl.ColorMouseOver -= new EventHandler<int>(this.IndexedColorPaletteControl_ColorMouseOver);
            this.IndexedColorPaletteControl.ColorSelected -= new EventHandler<int>(this.IndexedColorPaletteControl_ColorSelected);
            this.GrayBalanceButton.Click -= new EventHandler(this.OnPickGrayBalance);
        }

        /// <summary>
        /// Refills the opening menu every time it drops down, so its entries reflect the current
        /// view-model lists. Only one branch matches, because the sender is a single control. The
        /// six reset menus all draw from ResetMenuList, the fixed-rotation menu from an int-typed
        /// list, and the crop menu from a list of InputOutputFormatSize entries.
        /// </summary>
        private void OnMenuDropDownEvent(object sender, EventArgs e)
        {
            if (sender == this.fixedRotationMenu)
            {
                // The generic overload is given the int type explicitly here, unlike the reset
                // menus, which call the untyped form.
                Helpers.FillMenuEntries<int>(this.fixedRotationMenu, this.ViewModel.FixedRotationMenu);
            }
            if (sender == this.LevelsDropDownMenu)
            {
                Helpers.FillMenuEntries(this.LevelsDropDownMenu, this.ViewModel.ResetMenuList);
            }
            if (sender == this.ColorDropDownMenu)
            {
                Helpers.FillMenuEntries(this.ColorDropDownMenu, this.ViewModel.ResetMenuList);
            }
            if (sender == this.FilterDropDownMenu)
            {
                Helpers.FillMenuEntries(this.FilterDropDownMenu, this.ViewModel.ResetMenuList);
            }
            if (sender == this.RotationDropDownMenu)
            {
                Helpers.FillMenuEntries(this.RotationDropDownMenu, this.ViewModel.ResetMenuList);
            }
            if (sender == this.ThresholdingDropDownMenu)
            {
                Helpers.FillMenuEntries(this.ThresholdingDropDownMenu, this.ViewModel.ResetMenuList);
            }
            if (sender == this.BWThresholdingDropDownMenu)
            {
                Helpers.FillMenuEntries(this.BWThresholdingDropDownMenu, this.ViewModel.ResetMenuList);
            }
            if (sender == this.CropDropDownMenu)
            {
                // Crop entries come from CropDropDownList, typed as format sizes, not from the
                // shared reset list.
                Helpers.FillMenuEntries<IxnoRel.Primitives.InputOutputFormat.InputOutputFormatSize>(this.CropDropDownMenu, this.ViewModel.CropDropDownList);
            }
        }

        /// <summary>
        /// Maps the menu that raised the event to its action. The fixed-rotation menu copies its
        /// selected string into the view model's FixedRotationMenu.Selected. Each other menu calls
        /// its own OnReset… method, and the crop menu calls OnCropImageSelected. A sender that
        /// matches none of the menus is ignored.
        /// </summary>
        private void OnMenuItemSelected(object sender, int index)
        {
            if (sender == this.fixedRotationMenu)
            {
                // Stores the text of the choice, not the index, so the view model's rotation list
                // identifies the entry by its string.
                this.ViewModel.FixedRotationMenu.Selected = this.fixedRotationMenu.SelectedString;
            }
            if (sender == this.LevelsDropDownMenu)
            {
                this.OnResetLevels();
            }
            if (sender == this.ColorDropDownMenu)
            {
                this.OnResetColorPanel();
            }
            if (sender == this.FilterDropDownMenu)
            {
                this.OnResetFilters();
            }
            if (sender == this.RotationDropDownMenu)
            {
                this.OnResetRotation();
            }
            if (sender == this.ThresholdingDropDownMenu)
            {
                this.OnResetBWAThresholds();
            }
            if (sender == this.BWThresholdingDropDownMenu)
            {
                this.OnResetBWThresholds();
            }
            if (sender == this.CropDropDownMenu)
            {
                this.OnCropImageSelected();
            }
        }
    }
}
