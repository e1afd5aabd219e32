/*
 * Binds a scanner setup panel to a ScanControlViewModel. Control changes are written into the view
 * model, and the panel listens for the view model's PropertyChanged notifications. The constructor
 * builds the controls, creates the view model, prepares the stitching sliders and then subscribes
 * every handler, in that order. Scan-related data arrives only later, when EngineInitialized
 * passes the engine's operations to the view model and initializes the panels. Most drop-down
 * menus share two handlers. OnDropDown refills a menu from its view-model counterpart just before
 * it opens, and OnMenuItemSelected writes the chosen string back. Dispose undoes the
 * subscriptions.
 */
using IxroRo;
using IxnoRel.StateMachine;
using TELSALIA.Logic.OS;
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Galretia.Errors;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.Settings.Group;
using IxnoRel.TaskEngine;

namespace Galretia.SetupPanel
{
    /// <summary>
    /// View for the GalreTia Setting panel.
    /// </summary>
    public partial class ScanControl : UserControl
    {
        /// <summary>
        /// Sliders for the stitch correction areas; a slider's position in this array is the
        /// stitch-area index passed to StitchCorrection_ValueChanged. It must be filled before
        /// AddStitchingEventHandlers runs, because that method reads its Length.
        /// </summary>
        private SliderControl[] stitchCorrectionSliderControls;

        private bool manualLoadChanging = false;

        /// <summary>
        /// Container for designer-created components; Dispose releases it when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip ToolTip;
        internal IxroRo.NumericUpDown WidthNumericUpDown;
        private IxroRo.LabelSimple SizeWidthLabel;
        internal IxroRo.NumericUpDown LengthNumericUpDown;
        private IxroRo.CheckBoxSimple AutoWidthCheckBox;
        private IxroRo.LabelSimple SizeLengthLabel;
        private IxroRo.CheckBoxSimple AutoLengthCheckBox;
        internal IxroRo.LabelSimple WidthUnitLabel;
        internal IxroRo.LabelSimple LengthUnitLabel;
        private IxroRo.LabelSimple ResolutionDPILabel;
        private IxroRo.LabelSimple label5;
        private IxroRo.SliderControlAppearance sliderControlAppearance1;
        private IxroRo.TableLayoutPanelSimple InputSizeTableLayoutPanel;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanel6;
        private IxroRo.ComboBox InputSizeDropDownMenu;
        private IxroRo.WrapPanel flowPanel1;
        private IxroRo.FlowHeaderPanel AdvancedFlowPanel;
        private IxroRo.FlowHeaderPanel InputSizeFlowPanel;
        private IxroRo.FlowHeaderPanel ResolutionFlowPanel;
        private IxroRo.FlowPanelAppearance flowPanelAppearance1;
        private IxroRo.FlowPanelAppearance flowPanelAppearance2;
        private IxroRo.FlowHeaderPanel InputSizeOptionsFlowPanel;
        private IxroRo.LabelSimple ResolutionTypeLabel;
        private IxroRo.LabelSimple PercentLabel;
        private IxroRo.NumericUpDown OverSizeNumericUpDown;
        private IxroRo.LabelSimple OversizeLabel;
        private IxroRo.TableLayoutPanelSimple OversizeTableLayoutPanel;
        private IxroRo.LabelSimple AutoSizeMethodLabel;
        private IxroRo.FlowHeaderPanel FlowHeaderPanel;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanel3;
        private IxroRo.CheckBoxSimple SoftLoadCheckBox;
        private IxroRo.LabelSimple EjectLabel;
        private IxroRo.LabelSimple label2;
        private IxroRo.HorizontalLine AdvancedHorizontalLine;
        private System.Windows.Forms.TabControl AdvancedOptionsTabControl;
        private System.Windows.Forms.TabPage QualityTabPage;
        private IxroRo.TableLayoutPanelSimple QualityTableLayoutPanel;
        private IxroRo.CheckBoxSimple HorizontalAccuracyCheckBox;
        private IxroRo.NumericUpDown HorizontalCorrectionNumericUpDown;
        private IxroRo.LabelSimple HorizontalCorrectionPercentLabel;
        private IxroRo.CheckBoxSimple HighQualityCheckBox;
        private IxroRo.CheckBoxSimple LensALECorrectionCheckbox;
        private IxroRo.LabelSimple VerticalCorrectionLabel;
        private IxroRo.NumericUpDown VerticalCorrectionNumericUpDown;
        private IxroRo.LabelSimple VerticalCorrectionPercentLabel;
        private System.Windows.Forms.TabPage PaperHandlingTabPage;
        private IxroRo.TableLayoutPanelSimple PaperHandlingTableLayoutPanel;
        private IxroRo.CheckBoxSimple FastLoadCheckBox;
        private IxroRo.LabelSimple ScanSpeedLimitLabel;
        internal IxroRo.NumericUpDown ScanSpeedLimitMumericUpDown;
        private IxroRo.LabelSimple ScanSpeedLimitUnitLabel;
        internal IxroRo.NumericUpDown LeftOffsetNumericUpDown;
        internal IxroRo.NumericUpDown TopOffsetNumericUpDown;
        internal IxroRo.NumericUpDown BottomOffsetNumericUpDown;
        internal IxroRo.LabelSimple LeftPaperOffsetUnitLabel;
        private IxroRo.LabelSimple TopPaperOffsetLabel;
        private IxroRo.LabelSimple BottomPaperOffsetLabel;
        private IxroRo.LabelSimple LeftPaperOffsetLabel;
        internal IxroRo.LabelSimple BottomOffsetUnitLabel;
        internal IxroRo.LabelSimple TopPaperOffsetUnitLabel;
        private IxroRo.LabelSimple AutoLoadDelayLabel;
        private IxroRo.LabelSimple AutoLoadDelayDeciSecondLabel;
        private IxroRo.NumericFloatComboBox AutoLoadDelayNumericComboBox;
        private IxroRo.CheckBoxSimple AutoLoadPaperCheckBox;
        private System.Windows.Forms.TabPage StitchingTabPage;
        private IxroRo.TableLayoutPanelSimple StitchingTableLP;
        private IxroRo.CheckBoxSimple OffsetForThickOriginalsCheckBox;
        private IxroRo.SliderControl OffsetABSliderControl;
        private IxroRo.CheckBoxSimple OffsetForThinOriginalsCheckBox;
        private IxroRo.SliderControl OffsetCDSliderControl;
        private IxroRo.SliderControl OffsetBCSliderControl;
        private IxroRo.SliderControl OffsetDESliderControl;
        private IxroRo.SliderControl OffsetEFSliderControl;
        private IxroRo.SliderControl OffsetFGSliderControl;
        private IxroRo.SliderControl OffsetGHSliderControl;
        private System.Windows.Forms.ImageList imageListRefresh;
        internal IxroRo.LabelSimple OptimizeLabel;
        private System.Windows.Forms.Button ScannerRefreshButton;
        private IxroRo.TableLayoutPanelSimple TableLayoutPanelSimple1;
        private IxroRo.CheckBoxSimple CenterDetectionCheckBox;
        private IxroRo.LabelSimple PaperOffsetLabel;
        private IxroRo.ComboBox AutoSizeMethodMenu;
        private IxroRo.ComboBox ResolutionMethodMenu;
        internal IxroRo.NumericComboBox ResolutionComboBox;
        private IxroRo.ComboBox ScannerSelectionMenu;
        internal IxroRo.ComboBox OptimizeMenu;
        private IxroRo.ComboBox EjectDirectionMenu;
        private IxroRo.LabelSimple ResolutionLabel;
        private IxroRo.ComboBox ResolutionNumericDropDownMenu;
        private IxroRo.ComboBox LoadPositionMenu;
        private IxroRo.LabelSimple LoadPositionLabel;
        private IxroRo.LabelSimple bookSpineRadiusLabel;
        internal IxroRo.LabelSimple bookSpineRadiusUnitLabel;
        internal IxroRo.NumericUpDown bookSpineRadiusEdit;
        private IxroRo.CheckBoxSimple ManualLoadCheckbox;
        private IxroRo.LabelSimple HorizontalCorrectionLabel;
        private IxroRo.CheckBoxSimple FullLengthAutoSizeCheckBox;
        internal IxroRo.ComboBox ExposuresPerLineComboBox;
        internal IxroRo.LabelSimple ExposuresPerLineLabel;
        private IxroRo.ComboBox AlignmentMethodComboBox;
        private IxroRo.LabelSimple AlignmentMethodLabel;
        private System.Windows.Forms.TabPage LiveAlignmentTabPage;
        private IxroRo.TableLayoutPanelSimple LiveAlignmentTableLayoutPanel;
        private IxroRo.ComboBox LightSourceComboBox;
        private IxroRo.LabelSimple LightSourceLabel;

        /// <summary>
        /// Gets the View Model, to get access to its properties.
        /// </summary>
        public ScanControlViewModel ViewModel { get; private set; }

        /// <summary>
        /// Gets/sets the scan operations object, used to get valid values for the controls.
        /// </summary>
        public GalretiaScanOperations ScanOperations { get; set; } = null;

        /// <summary>
        /// Sets critical controls to enabled or disabled state.
        /// </summary>
        public bool DisableCriticalControls
        {
            // Write-only: true disables the resolution value menus, the resolution method menu and
            // the input size menu together, and false re-enables all four. Other controls are left
            // as they are.
            set
            {
                this.ResolutionNumericDropDownMenu.Enabled = !value;
                this.ResolutionComboBox.Enabled = !value;
                this.ResolutionMethodMenu.Enabled = !value;
                this.InputSizeDropDownMenu.Enabled = !value;
            }
        }

        /// <summary>
        /// Initializes the ScanControl.
        /// </summary>
        public ScanControl()
        {
            // Creates every child control, so it must run before anything below touches a control
            // field.
            InitializeComponent();

            // Painting in WM_PAINT with optimized double buffering draws each frame off-screen
            // before showing it, which reduces flicker. ResizeRedraw repaints the whole control
            // whenever its size changes.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            // The control sizes itself to its content, so expanding or collapsing the flow panels
            // changes its overall size.
            this.AutoSize = true;

            // The view model must exist before AddEventHandlers, which subscribes to its
            // PropertyChanged event; reversing the order would throw a NullReferenceException.
            ViewModel = new ScanControlViewModel();

            // Runs before AddEventHandlers because AddStitchingEventHandlers loops over
            // stitchCorrectionSliderControls and needs the array in place.
            InitializeStitchingTab();

            // Subscriptions go last so that no handler runs while the controls and view model are
            // still being built.
            AddEventHandlers();
        }

        public Form MainForm
        {
            // Write-only pass-through: the form is stored only on the view model, not on this
            // control.
            set { ViewModel.MainForm = value; }
        }

        protected override void Dispose(bool disposing)
        {
            // Managed cleanup happens only on an explicit Dispose, not when the finalizer path
            // passes false.
            if (disposing)
            {
                // Unhooks control and view-model events first, so no handler runs against
                // components that are being torn down.
                RemoveEventHandlers();

                // The null-conditional call covers the case where the designer created no
                // component container.
                components?.Dispose();
            }

            // Always called, whatever disposing is, so the base control releases its own
            // resources.
            base.Dispose(disposing);
        }

        public void EngineInitialized(BusinessEngine engine)
        {
            // ScanOperations stays null until this method runs, so code that reads it before
            // engine initialization sees null.
            ScanOperations = engine.ScanOperations;
            // Passes the same operations object that was just stored, plus the engine's general
            // operations, so the view model and this control work from one instance.
            ViewModel.EngineInitialized(ScanOperations, engine.GeneralOperations);
            // Panels are initialized only after the view model has its operations, so they can
            // read engine-backed values.
            InitializePanels();
        }

        private void AddEventHandlers()
        {
            // Lets the control react when the view model changes a property, such as after engine
            // initialization.
            this.ViewModel.PropertyChanged += ViewModel_PropertyChanged;

            // Subscriptions are grouped by panel; each group has a matching removal method called
            // from RemoveEventHandlers.
            AddInputSizeFlowPanelEventHandlers();
            AddResolutionPanelEventHandlers();
            AddAdvancedOptionsPanelEventHandlers();
        }

        private void RemoveEventHandlers()
        {
            // Mirrors AddEventHandlers. Removing a method-group handler that was added earlier
            // detaches it, because delegates to the same method on the same instance compare
            // equal.
            this.ViewModel.PropertyChanged -= ViewModel_PropertyChanged;

            RemoveInputSizeFlowPanelEventHandlers();
            RemoveResolutionPanelEventHandlers();
            RemoveOptionsPanelEventHandlers();
        }

        private void AddInputSizeFlowPanelEventHandlers()
        {
            // The input size menu has its own selection, click and drop-down handlers rather than
            // the shared OnDropDown and OnMenuItemSelected dispatchers.
            this.InputSizeFlowPanel.Expanded += this.InputSizelowPanel_Expanded;
            this.InputSizeDropDownMenu.MenuItemSelected += this.InputSizeDropDownMenu_MenuItemSelected;
            this.InputSizeDropDownMenu.Click += this.InputSizeDropDownMenu_Click;
            this.InputSizeDropDownMenu.DroppingDown += this.InputSizeDropDownMenu_DropDownEvent;
            // The auto checkboxes and numeric boxes for width and length each have a dedicated
            // handler.
            this.AutoLengthCheckBox.CheckedChanged += this.AutoLengthCheckBox_CheckedChanged;
            this.AutoWidthCheckBox.CheckedChanged += this.AutoWidthCheckBox_CheckedChanged;
            this.LengthNumericUpDown.ValueChanged += this.LengthNumericUpDown_ValueChanged;
            this.WidthNumericUpDown.ValueChanged += this.WidthNumericUpDown_ValueChanged;
            this.OverSizeNumericUpDown.ValueChanged += this.OverSizeNumericUpDown_ValueChanged;
            // The auto-size method menu goes through the shared dispatchers, which pick the
            // view-model menu by comparing the sender.
            this.AutoSizeMethodMenu.DroppingDown += this.OnDropDown;
            this.AutoSizeMethodMenu.MenuItemSelected += this.OnMenuItemSelected;
        }

        private void RemoveInputSizeFlowPanelEventHandlers() {
            this.InputSizeFlowPanel.Expanded -= this.InputSizelowPanel_Expanded;
            this.InputSizeDropDownMenu.MenuItemSelected -= this.InputSizeDropDownMenu_MenuItemSelected;
            this.InputSizeDropDownMenu.Click -= this.InputSizeDropDownMenu_Click;
            this.InputSizeDropDownMenu.DroppingDown -= this.InputSizeDropDownMenu_DropDownEvent;
            this.AutoLengthCheckBox.CheckedChanged -= this.AutoLengthCheckBox_CheckedChanged;
            this.AutoWidthCheckBox.CheckedChanged -= this.AutoWidthCheckBox_CheckedChanged;
            this.LengthNumericUpDown.ValueChanged -= this.LengthNumericUpDown_ValueChanged;
            this.WidthNumericUpDown.ValueChanged -= this.WidthNumericUpDown_ValueChanged;
            this.OverSizeNumericUpDown.ValueChanged -= this.OverSizeNumericUpDown_ValueChanged;
            this.AutoSizeMethodMenu.DroppingDown -= this.OnDropDown;
            this.AutoSizeMethodMenu.MenuItemSelected -= this.OnMenuItemSelected;
        }

        private void AddResolutionPanelEventHandlers()
        {
            // Expanding and collapsing the resolution panel each have a handler of their own.
            this.ResolutionFlowPanel.Collapsed += this.ResolutionFlowPanel_Collapsed;
            this.ResolutionFlowPanel.Expanded += this.ResolutionFlowPanel_Expanded;
            // Two controls show resolution values. The numeric combo box reports typed values
            // through OnValueChanged, and the drop-down menu reports picks through
            // OnMenuItemSelected.
            this.ResolutionComboBox.DroppingDown += this.OnDropDown;
            this.ResolutionComboBox.ValueChanged += this.OnValueChanged;
            this.ResolutionNumericDropDownMenu.DroppingDown += this.OnDropDown;
            this.ResolutionNumericDropDownMenu.MenuItemSelected += this.OnMenuItemSelected;
            // The resolution drop-down menu also gets a click handler, in addition to the shared
            // dispatchers.
            this.ResolutionNumericDropDownMenu.Click += this.ResolutionNumericDropDownMenu_Click;
            this.ResolutionMethodMenu.DroppingDown += this.OnDropDown;
            this.ResolutionMethodMenu.MenuItemSelected += this.OnMenuItemSelected;
        }

        private void RemoveResolutionPanelEventHandlers()
        {
            this.ResolutionFlowPanel.Collapsed -= this.ResolutionFlowPanel_Collapsed;
            this.ResolutionFlowPanel.Expanded -= this.ResolutionFlowPanel_Expanded;
            this.ResolutionComboBox.DroppingDown -= this.OnDropDown;
            this.ResolutionComboBox.ValueChanged -= this.OnValueChanged;
            this.ResolutionNumericDropDownMenu.DroppingDown -= this.OnDropDown;
            this.ResolutionNumericDropDownMenu.MenuItemSelected -= this.OnMenuItemSelected;
            this.ResolutionNumericDropDownMenu.Click -= this.ResolutionNumericDropDownMenu_Click;
            this.ResolutionMethodMenu.DroppingDown -= this.OnDropDown;
            this.ResolutionMethodMenu.MenuItemSelected -= this.OnMenuItemSelected;
        }

        /// <summary>
        /// Shared selection dispatcher. It finds the sender by reference among the known menus and
        /// copies that menu's SelectedString into the matching view-model menu's Selected. A sender
        /// that matches none of the branches is ignored.
        /// </summary>
        private void OnMenuItemSelected(object sender, int index)
        {
            // Resolution values are not stored as a menu selection; the choice is handed to
            // ResolutionNumericValueChanged instead.
            if (sender == this.ResolutionNumericDropDownMenu)
            {
                ResolutionNumericValueChanged();
            }
            else if (sender == this.ResolutionMethodMenu)
            {
                // The view model receives the displayed text, so the strings put in by
                // FillMenuEntries must be ones the view-model menu accepts as a selection.
                this.ViewModel.ResolutionMethods.Selected = this.ResolutionMethodMenu.SelectedString;
            }
            else if (sender == this.ScannerSelectionMenu)
            {
                this.ViewModel.ScannerMenu.Selected = ScannerSelectionMenu.SelectedString;
            }
            else if (sender == this.EjectDirectionMenu)
            {
                this.ViewModel.EjectDirectionMenu.Selected = this.EjectDirectionMenu.SelectedString;
            }
            else if (sender == this.OptimizeMenu)
            {
                this.ViewModel.OptimizeMenu.Selected = this.OptimizeMenu.SelectedString;
            }
            else if (sender == this.ExposuresPerLineComboBox)
            {
                this.ViewModel.ExposuresPerLineMenu.Selected = this.ExposuresPerLineComboBox.SelectedString;
            }
            else if (sender == this.LightSourceComboBox)
            {
                this.ViewModel.LightSourceMenu.Selected = this.LightSourceComboBox.SelectedString;
            }
            else if (sender == this.AlignmentMethodComboBox)
            {
                this.ViewModel.AlignmentMethodMenu.Selected = this.AlignmentMethodComboBox.SelectedString;
            }
            else if (sender == this.AutoSizeMethodMenu)
            {
                this.ViewModel.AutoSizeMenu.Selected = this.AutoSizeMethodMenu.SelectedString;
            }
            else if (sender == this.LoadPositionMenu)
            {
                ViewModel.LoadPosition.Selected = LoadPositionMenu.SelectedString;
            }
        }

        /// <summary>
        /// Shared value-changed handler; only the resolution combo box is acted on, and its value
        /// is copied directly into ViewModel.Resolution.Value.
        /// </summary>
        private void OnValueChanged(object sender, EventArgs e)
        {
            if (sender == this.ResolutionComboBox)
            {
                this.ViewModel.Resolution.Value = this.ResolutionComboBox.Value;
            }
        }

        /// <summary>
        /// Shared drop-down dispatcher. Each menu is refilled from the view model just before its
        /// list opens, so the entries reflect the view model's state at that moment rather than at
        /// construction. Unmatched senders are ignored.
        /// </summary>
        private void OnDropDown(object sender, EventArgs e)
        {
            if (sender == this.ResolutionComboBox)
            {
                // Both resolution controls are filled from ResolutionsToDisplay, and the current
                // Resolution is passed along with the entries.
                Helpers.FillMenuEntries(this.ResolutionComboBox, this.ViewModel.ResolutionsToDisplay, this.ViewModel.Resolution);
            }
            else if (sender == this.ResolutionMethodMenu)
            {
                Helpers.FillMenuEntries(this.ResolutionMethodMenu, this.ViewModel.ResolutionMethods);
            }
            else if (sender == this.ResolutionNumericDropDownMenu)
            {
                Helpers.FillMenuEntries(this.ResolutionNumericDropDownMenu, this.ViewModel.ResolutionsToDisplay, this.ViewModel.Resolution);
                // After refilling, the displayed selection is reset to the string form of the
                // current resolution value; string interpolation turns a value of 300 into the
                // text "300".
                this.ResolutionNumericDropDownMenu.SelectedString = $"{this.ViewModel.Resolution.Value}";
            }
            else if (sender == this.EjectDirectionMenu)
            {
                Helpers.FillMenuEntries(this.EjectDirectionMenu, this.ViewModel.EjectDirectionMenu);
            }
            else if (sender == this.ScannerSelectionMenu)
            {
                Helpers.FillMenuEntries(this.ScannerSelectionMenu, this.ViewModel.ScannerMenu);
            }
            else if (sender == this.OptimizeMenu)
            {
                Helpers.FillMenuEntries(this.OptimizeMenu, this.ViewModel.OptimizeMenu);
            }
            else if (sender == this.ExposuresPerLineComboBox)
            {
                Helpers.FillMenuEntries(this.ExposuresPerLineComboBox, this.ViewModel.ExposuresPerLineMenu);
            }
            else if (sender == this.AutoSizeMethodMenu)
            {
                Helpers.FillMenuEntries(this.AutoSizeMethodMenu, this.ViewModel.AutoSizeMenu);
            }
            else if (sender == this.LoadPositionMenu)
            {
                Helpers.FillMenuEntries(this.LoadPositionMenu, ViewModel.LoadPosition);
            }
            else if (sender == this.LightSourceComboBox)
            {
                Helpers.FillMenuEntries(this.LightSourceComboBox, this.ViewModel.LightSourceMenu);
            }
            else if (sender == this.AlignmentMethodComboBox)
            {
                Helpers.FillMenuEntries(this.AlignmentMethodComboBox, this.ViewModel.AlignmentMethodMenu);
            }
        }

        /// <summary>
        /// Wires the advanced options tab control, the scanner, eject and optimize menus, and the
        /// load checkboxes, then delegates to one helper per tab.
        /// </summary>
        private void AddAdvancedOptionsPanelEventHandlers()
        {
            this.AdvancedOptionsTabControl.SelectedIndexChanged += this.AdvancedTabControl_SelectedIndexChanged;
            this.AdvancedOptionsTabControl.HelpRequested += this.AdvancedTabControl_HelpRequested;
            this.AdvancedOptionsTabControl.SizeChanged += this.AdvancedTabControl_SizeChanged;
            this.EjectDirectionMenu.DroppingDown += this.OnDropDown;
            this.EjectDirectionMenu.MenuItemSelected += this.OnMenuItemSelected;
            this.OptimizeMenu.DroppingDown += this.OnDropDown;
            this.OptimizeMenu.MenuItemSelected += this.OnMenuItemSelected;
            this.ExposuresPerLineComboBox.DroppingDown += this.OnDropDown;
            this.ExposuresPerLineComboBox.MenuItemSelected += this.OnMenuItemSelected;

            // In the embedded edition the refresh button is hidden and gets no click handler. The
            // scanner selection menu then spans three columns to take the freed space in its table
            // layout.
            if (SystemOptions.IsEmbeddedEdition)
            {
                ScannerRefreshButton.Hide();
                TableLayoutPanelSimple1.SetColumnSpan(ScannerSelectionMenu, 3);
            }
            else
            {
                // The click handler is attached only outside the embedded edition, which is why
                // the removal method detaches it under the same condition.
                ScannerRefreshButton.Click += this.ScannerRefreshButton_Click;
            }

            // Soft load and manual load each have dedicated handlers.
            this.SoftLoadCheckBox.CheckedChanged += this.SoftLoadCheckBox_CheckedChanged;
            this.ManualLoadCheckbox.CheckedChanged += this.ManualLoadCheckbox_CheckedChanged;
            this.ScannerSelectionMenu.DroppingDown += this.OnDropDown;
            this.ScannerSelectionMenu.MenuItemSelected += this.OnMenuItemSelected;

            // The tab helpers run after the panel-level subscriptions; each has a removal
            // counterpart called from RemoveOptionsPanelEventHandlers.
            AddQualityEventHandlers();
            AddPaperEventHandlers();
            AddStitchingEventHandlers();
            AddLiveAlignmentEventHandlers();
        }

        private void RemoveOptionsPanelEventHandlers()
        {
            // Mirrors AddAdvancedOptionsPanelEventHandlers, detaching the same handlers from the
            // same controls.
            this.AdvancedOptionsTabControl.SelectedIndexChanged -= this.AdvancedTabControl_SelectedIndexChanged;
            this.AdvancedOptionsTabControl.HelpRequested -= this.AdvancedTabControl_HelpRequested;
            this.AdvancedOptionsTabControl.SizeChanged -= this.AdvancedTabControl_SizeChanged;
            this.EjectDirectionMenu.DroppingDown -= this.OnDropDown;
            this.EjectDirectionMenu.MenuItemSelected -= this.OnMenuItemSelected;
            this.OptimizeMenu.DroppingDown -= this.OnDropDown;
            this.OptimizeMenu.MenuItemSelected -= this.OnMenuItemSelected;
            this.ExposuresPerLineComboBox.DroppingDown -= this.OnDropDown;
            this.ExposuresPerLineComboBox.MenuItemSelected -= this.OnMenuItemSelected;

            // The branch uses the same edition test as the add method, so the refresh click
            // handler is detached only where it was attached.
            if (SystemOptions.IsEmbeddedEdition)
            {
                ScannerRefreshButton.Hide();
                TableLayoutPanelSimple1.SetColumnSpan(ScannerSelectionMenu, 3);
            }
            else
            {
                ScannerRefreshButton.Click -= this.ScannerRefreshButton_Click;
            }

            this.SoftLoadCheckBox.CheckedChanged -= this.SoftLoadCheckBox_CheckedChanged;
            this.ManualLoadCheckbox.CheckedChanged -= this.ManualLoadCheckbox_CheckedChanged;
            this.ScannerSelectionMenu.DroppingDown -= this.OnDropDown;
            this.ScannerSelectionMenu.MenuItemSelected -= this.OnMenuItemSelected;

            RemoveQualityEventHandlers();
            RemovePaperEventHandlers();
            RemoveStitchingEventHandlers();
            RemoveLiveAlignmentEventHandlers();
        }

        /// <summary>
        /// Quality tab wiring. The load position menu is also hooked here, through the shared
        /// dispatchers.
        /// </summary>
        private void AddQualityEventHandlers()
        {
            this.HorizontalAccuracyCheckBox.CheckedChanged += this.HorizontalAccuracyCheckBox_CheckedChanged;
            this.HorizontalCorrectionNumericUpDown.ValueChanged += this.HorizontalCorrectionNumericUpDown_ValueChanged;
            this.HighQualityCheckBox.CheckedChanged += this.HighQualityCheckBox_CheckedChanged;
            // The lens correction checkbox is hooked to
            // VerticalLensCorrectionCheckbox_CheckedChanged, and the center detection checkbox to
            // CenterLoadCheckBox_CheckedChanged; the handler names differ from the control names.
            this.LensALECorrectionCheckbox.CheckedChanged += this.VerticalLensCorrectionCheckbox_CheckedChanged;
            this.CenterDetectionCheckBox.CheckedChanged += this.CenterLoadCheckBox_CheckedChanged;
            this.FullLengthAutoSizeCheckBox.CheckedChanged += this.FullLengthAutoSizeCheckBox_CheckedChanged;
            this.LoadPositionMenu.DroppingDown += this.OnDropDown;
            this.LoadPositionMenu.MenuItemSelected += this.OnMenuItemSelected;
        }

        private void RemoveQualityEventHandlers()
        {
            this.HorizontalAccuracyCheckBox.CheckedChanged -= this.HorizontalAccuracyCheckBox_CheckedChanged;
            this.HorizontalCorrectionNumericUpDown.ValueChanged -= this.HorizontalCorrectionNumericUpDown_ValueChanged;
            this.HighQualityCheckBox.CheckedChanged -= this.HighQualityCheckBox_CheckedChanged;
            this.LensALECorrectionCheckbox.CheckedChanged -= this.VerticalLensCorrectionCheckbox_CheckedChanged;
            this.CenterDetectionCheckBox.CheckedChanged -= this.CenterLoadCheckBox_CheckedChanged;
            this.FullLengthAutoSizeCheckBox.CheckedChanged -= this.FullLengthAutoSizeCheckBox_CheckedChanged;
            this.LoadPositionMenu.DroppingDown -= this.OnDropDown;
            this.LoadPositionMenu.MenuItemSelected -= this.OnMenuItemSelected;
        }

        /// <summary>
        /// Paper handling wiring, including the vertical correction box and the light source menu.
        /// </summary>
        private void AddPaperEventHandlers()
        {
            this.ScanSpeedLimitMumericUpDown.ValueChanged += this.ScanSpeedLimitMumericUpDown_ValueChanged;
            this.AutoLoadPaperCheckBox.CheckedChanged += this.AutoLoadCheckBox_CheckedChanged;
            this.VerticalCorrectionNumericUpDown.ValueChanged += this.VerticalCorrectionNumericUpDown_ValueChanged;
            this.FastLoadCheckBox.CheckedChanged += this.FastLoadCheckBox_CheckedChanged;
            this.AutoLoadDelayNumericComboBox.ValueChanged += this.AutoLoadDelayNumericComboBox_ValueChanged;
            // The top, left and bottom offset boxes share PaperOffsetNumericUpDown_ValueChanged,
            // so a change to any of the three calls the same method.
            this.TopOffsetNumericUpDown.ValueChanged += this.PaperOffsetNumericUpDown_ValueChanged;
            this.LeftOffsetNumericUpDown.ValueChanged += this.PaperOffsetNumericUpDown_ValueChanged;
            this.BottomOffsetNumericUpDown.ValueChanged += this.PaperOffsetNumericUpDown_ValueChanged;
            // The light source menu uses the shared dispatchers, like the other menus.
            this.LightSourceComboBox.DroppingDown += this.OnDropDown;
            this.LightSourceComboBox.MenuItemSelected += this.OnMenuItemSelected;
        }

        private void RemovePaperEventHandlers()
        {
            this.ScanSpeedLimitMumericUpDown.ValueChanged -= this.ScanSpeedLimitMumericUpDown_ValueChanged;
            this.AutoLoadPaperCheckBox.CheckedChanged -= this.AutoLoadCheckBox_CheckedChanged;
            this.VerticalCorrectionNumericUpDown.ValueChanged -= this.VerticalCorrectionNumericUpDown_ValueChanged;
            this.FastLoadCheckBox.CheckedChanged -= this.FastLoadCheckBox_CheckedChanged;
            this.AutoLoadDelayNumericComboBox.ValueChanged -= this.AutoLoadDelayNumericComboBox_ValueChanged;
            this.TopOffsetNumericUpDown.ValueChanged -= this.PaperOffsetNumericUpDown_ValueChanged;
            this.LeftOffsetNumericUpDown.ValueChanged -= this.PaperOffsetNumericUpDown_ValueChanged;
            this.BottomOffsetNumericUpDown.ValueChanged -= this.PaperOffsetNumericUpDown_ValueChanged;
            this.LightSourceComboBox.DroppingDown -= this.OnDropDown;
            this.LightSourceComboBox.MenuItemSelected -= this.OnMenuItemSelected;
        }

        /// <summary>
        /// The thin-originals and thick-originals checkboxes each have their own handler; the
        /// sliders are hooked in the loop below.
        /// </summary>
        private void AddStitchingEventHandlers()
        {
            this.OffsetForThinOriginalsCheckBox.CheckedChanged += this.OffsetForThinOriginalsCheckBox_CheckedChanged;
            this.OffsetForThickOriginalsCheckBox.CheckedChanged += this.OffsetForThickOriginalsCheckBox_CheckedChanged;
            for (int i = 0; i < this.stitchCorrectionSliderControls.Length; i++)
            {
                // Copies the loop index into a fresh local on each pass. C# shares one loop
                // variable across all iterations of a for loop, so capturing i directly would make
                // every lambda see its final value, which equals Length.
                int stitchArea = i;
                // Each slider gets its own lambda that forwards its captured index; a change on
                // the slider at index 2 calls StitchCorrection_ValueChanged(2). The event
                // arguments are discarded.
                this.stitchCorrectionSliderControls[i].ValueChanged += (_, __) =>
                {
                    StitchCorrection_ValueChanged(stitchArea);
                };
            }
        }

        private void RemoveStitchingEventHandlers()
        {
            // The two checkbox handlers are method groups, so removing them detaches the delegates
            // that AddStitchingEventHandlers attached.
            this.OffsetForThinOriginalsCheckBox.CheckedChanged -= this.OffsetForThinOriginalsCheckBox_CheckedChanged;
            this.OffsetForThickOriginalsCheckBox.CheckedChanged -= this.OffsetForThickOriginalsCheckBox_CheckedChanged;
            for (int i = 0; i < this.stitchCorrectionSliderControls.Length; i++)
            {
                int stitchArea = i;
                this.stitchCorrectionSliderControls[i].ValueChanged -= (_, __) =>
                {
                    StitchCorrection_ValueChanged(stitchArea);
                };
            }
        }

        /// <summary>
        /// Live alignment tab wiring: the alignment method menu is filled and read through the
        /// shared OnDropDown and OnMenuItemSelected dispatchers.
        /// </summary>
        private void AddLiveAlignmentEventHandlers()
        {
            this.AlignmentMethodComboBox.DroppingDown += this.OnDropDown;
            this.AlignmentMethodComboBox.MenuItemSelected += this.OnMenuItemSelected;
        }
    }
}
