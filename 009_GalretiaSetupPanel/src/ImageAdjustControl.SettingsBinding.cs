/*
 * Binds the image adjust panel's sliders, check boxes, radio buttons, menus, output size fields
 * and palette editor to whichever adjust settings object is active: the file adjustment settings
 * in file mode, the scanner settings otherwise. Data flows both ways. A ParamChanged event from
 * the settings rebuilds the controls through UpdateControlsFromSettings, and each control's change
 * handler writes its value back. The shared updatingControls flag is raised during every refresh,
 * so the write-back handlers that test it ignore values set by the refresh itself. The palette
 * editor works on a local copy of the indexed colour map and writes a clone back after each edit
 * that changes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.Primitives;
using IxnoRel.Features;
using IxnoRel.Settings.ExtensionMethods;
using IxnoRel.Primitives.InputOutputFormat;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;
using Galretia.SetupPanel.Properties;
using ZedGraph;

namespace Galretia.SetupPanel
{
    /// <summary>
    /// The joining of the image adjust section to the engine: each slider, check box and menu is
    /// bound to its adjust setting (the scanner settings in scan mode, the file adjust settings in
    /// file mode); a settings change moves the controls, a control change writes the setting.
    /// </summary>
    public partial class ImageAdjustControl
    {
        /// <summary>
        /// Each slider is paired with a selector, not a fixed setting object. The selector runs
        /// against AdjustParams each time it is used, so in the other mode the same binding reaches
        /// the other settings object. The setting is typed as object because the bound settings can
        /// be int or double range settings.
        /// </summary>
        private readonly List<Tuple<SliderControl, Func<AdjustBaseSettings, object>>> sliderBindings = new List<Tuple<SliderControl, Func<AdjustBaseSettings, object>>>();
        /// <summary>
        /// Keyed by check box, so binding the same box twice keeps only the last selector. Two
        /// different boxes may share one setting.
        /// </summary>
        private readonly Dictionary<CheckBoxSimple, Func<AdjustBaseSettings, SimpleSetting<bool>>> checkBindings = new Dictionary<CheckBoxSimple, Func<AdjustBaseSettings, SimpleSetting<bool>>>();
        /// <summary>
        /// True only inside the try blocks of UpdateControlsFromSettings and UpdateOutputSize.
        /// Handlers that test it skip their write-back, so values assigned by a refresh are not
        /// written back to the settings.
        /// </summary>
        private bool updatingControls;
        /// <summary>
        /// Set only through MeasureToolSet. AlignToMeasureToolButton_Click reads it together with
        /// measureToolAngle.
        /// </summary>
        private bool measureToolOn;
        private double measureToolAngle;
        /// <summary>
        /// Working copy of the indexed colour map, replaced by a fresh clone on each refresh. The
        /// palette buttons edit it in place, and StorePalette then writes it back.
        /// </summary>
        private IndexedColorMap palette;

        /// <summary>
        /// Evaluated on every access, so a FileMode change takes effect on the next read. It is
        /// null until EngineInitialized has stored the operations. The cast gives both branches of
        /// the conditional operator a common type.
        /// </summary>
        private AdjustBaseSettings AdjustParams => FileMode ? (AdjustBaseSettings)fileOperations?.AdjustmentSettings : scanOperations?.ScannerSettings;

        private DestinationSettings DestinationParams => FileMode ? fileOperations?.DestinationSettings : scanOperations?.DestinationSettings;

        private GalretiaUnits Units => FileMode ? GalretiaUnits.File : GalretiaUnits.ScanEdit;

        /// <summary>
        /// Stores the scan and file operations, hands them to both view models, and subscribes to
        /// change events. The subscriptions attach to the objects AdjustParams and
        /// DestinationParams return at the moment of this call.
        /// </summary>
        public void EngineInitialized(BusinessEngine engine)
        {
            scanOperations = engine.ScanOperations;
            fileOperations = engine.FileOperations;
            ViewModel.EngineInitialized(scanOperations, fileOperations);
            // The levels view model receives the adjust settings of the mode that is current at
            // this call.
            bwaLevels.ViewModel.EngineInitialized(AdjustParams, scanOperations);
            AdjustParams.ParamChanged += (s, e) => UpdateControlsFromSettings();
            DestinationParams.ParamChanged += (s, e) => UpdateOutputSize();
        }

        /// <summary>Binds the controls to their settings and shows the stored values.</summary>
        public void InitializeControls()
        {
            // Each call adds one entry to sliderBindings. A refresh walks the entries in this
            // order.
            Bind(BrightnessSlider, a => a.Brightness);
            Bind(ContrastSlider, a => a.Contrast);
            Bind(GammaSlider, a => a.Gamma);
            Bind(WhitePointSlider, a => a.WhitePoint);
            Bind(BlackPointSlider, a => a.BlackPoint);
            Bind(EnhanceWhiteSlider, a => a.EnhanceWhite);
            Bind(EnhanceBlackSlider, a => a.EnhanceBlack);
            Bind(BalanceRSlider, a => a.BalanceR);
            Bind(BalanceGSlider, a => a.BalanceG);
            Bind(BalanceBSlider, a => a.BalanceB);
            Bind(SaturationSlider, a => a.Saturation);
            Bind(SharpenRadiusSlider, a => a.UnsharpRadius);
            Bind(SharpenIntensitySlider, a => a.UnsharpIntensity);
            Bind(SharpenThresholdSlider, a => a.UnsharpThreshold);
            Bind(SmoothenRadiusSlider, a => a.SmoothenRadius);
            Bind(SmoothenIntensitySlider, a => a.SmoothenIntensity);
            Bind(BWThresholdThresholdSlider, a => a.BwThreshold);
            Bind(BWThresholdDespeckleSlider, a => a.Despeckle);
            Bind(BWThresholdHolefillingSlider, a => a.Holefilling);
            // Invert has two check boxes. Both stay bound because the dictionary key is the box,
            // so a refresh sets both to the same value.
            Bind(InvertCheckBox, a => a.Invert);
            Bind(BWThresholdInvertCheckBox, a => a.Invert);
            Bind(EnhanceGrayCheckBox, a => a.EnhanceGray);
            Bind(ApplyPaletteCheckBox, a => a.IndexedColorShowInViewer);
            // The error diffusion box shows an enum as a bool. Checking it picks the last valid
            // enum value, or the enum's default value if the list is empty. Unchecking it picks
            // Off, and a refresh shows it checked for any value other than Off.
            BWErrorDiffusionCheckBox.CheckedChanged += (s, e) =>
            {
                if (!updatingControls && AdjustParams != null)
                    AdjustParams.BwErrorDiffusion.Value = BWErrorDiffusionCheckBox.Checked ? AdjustParams.BwErrorDiffusion.ValidEnums.LastOrDefault() : BwErrorDiffusionType.Off;
            };
            // The entries are refilled each time the menu opens, so they list the modes that are
            // valid for the current settings. Unlike the other handlers, this one and the next use
            // AdjustParams without a null check.
            ImageTypeDropMenu.DroppingDown += (s, e) => Helpers.FillMenuEntries(ImageTypeDropMenu, AdjustParams.ScanMode.ValidEnumStrings);
            ImageTypeDropMenu.MenuItemSelected += (s, i) => AdjustParams.ScanMode.ValueLocalized = ImageTypeDropMenu.SelectedString;
            // Shows the stored values. Both calls return at once while there are no settings yet.
            UpdateControlsFromSettings();
            UpdateOutputSize();
        }

        /// <summary>
        /// Registers the slider for refreshes and writes its changes back. The branch is chosen by
        /// the setting's runtime type, tested in order, so a RangeReadonlySetting&lt;int&gt; takes
        /// the first branch. The white point goes through SetWhitePoint instead of a direct write.
        /// A setting of none of the three types ignores the slider.
        /// </summary>
        private void Bind(SliderControl slider, Func<AdjustBaseSettings, object> setting)
        {
            sliderBindings.Add(Tuple.Create(slider, setting));
            slider.ValueChanged += (s, e) =>
            {
                if (updatingControls || AdjustParams == null)
                    return;
                // The selector is evaluated at event time, so the value goes to the settings of
                // the current mode.
                var target = setting(AdjustParams);
                if (target is RangeReadonlySetting<int> readOnly)
                {
                    // target is typed object here, so == compares references: only the WhitePoint
                    // instance itself takes this branch.
                    if (target == AdjustParams.WhitePoint)
                        AdjustParams.SetWhitePoint(slider.ValueInt);
                    else
                        readOnly.ValueInternal = slider.ValueInt;
                }
                else if (target is RangeSetting<int> intSetting)
                    intSetting.Value = slider.ValueInt;
                else if (target is RangeSetting<double> doubleSetting)
                    doubleSetting.Value = slider.Value;
            };
        }

        private void Bind(CheckBoxSimple checkBox, Func<AdjustBaseSettings, SimpleSetting<bool>> setting)
        {
            checkBindings[checkBox] = setting;
            checkBox.CheckedChanged += (s, e) =>
            {
                if (!updatingControls && AdjustParams != null)
                    setting(AdjustParams).Value = checkBox.Checked;
            };
        }

        /// <summary>
        /// Copies the range, step, reset value and value of a setting onto the slider. An int step
        /// of 0 becomes 1 through Math.Max, while a step of 5 stays 5. A double step that is zero
        /// or negative becomes 0.1. A setting that matches neither type leaves the slider as it is.
        /// </summary>
        private static void ShowRange(SliderControl slider, object setting)
        {
            if (setting is RangeSetting<int> intSetting)
            {
                slider.Minimum = intSetting.Min;
                slider.Maximum = intSetting.Max;
                slider.SmallChange = Math.Max(1, intSetting.Increment);
                slider.LargeChange = slider.SmallChange;
                slider.Reset = intSetting.Default;
                // Value is assigned last, after the new minimum and maximum are in place.
                slider.Value = intSetting.Value;
            }
            else if (setting is RangeSetting<double> doubleSetting)
            {
                slider.Minimum = doubleSetting.Min;
                slider.Maximum = doubleSetting.Max;
                slider.SmallChange = doubleSetting.Increment > 0 ? doubleSetting.Increment : 0.1;
                slider.LargeChange = slider.SmallChange;
                slider.Reset = doubleSetting.Default;
                slider.Value = doubleSetting.Value;
            }
        }

        /// <summary>
        /// Pushes every adjust value into the controls with updatingControls raised. The finally
        /// block lowers the flag even if a control setter throws, so the write-back handlers are
        /// not left blocked.
        /// </summary>
        private void UpdateControlsFromSettings()
        {
            var adjust = AdjustParams;
            if (adjust == null)
                return;
            updatingControls = true;
            try
            {
                foreach (var binding in sliderBindings)
                    ShowRange(binding.Item1, binding.Item2(adjust));
                foreach (var binding in checkBindings)
                    binding.Key.Checked = binding.Value(adjust).Value;
                checkBoxAutoWhitePoint.Checked = adjust.AutoWhitePoint.Value;
                checkBoxAutoBlackPoint.Checked = adjust.AutoBlackPoint.Value;
                EnhanceWhiteAutoCheckBox.Checked = adjust.AutoEnhanceWhite.Value;
                EnhanceBlackAutoCheckBox.Checked = adjust.AutoEnhanceBlack.Value;
                // A point slider is disabled while its automatic mode is on.
                WhitePointSlider.SliderEnabled = !adjust.AutoWhitePoint.Value;
                BlackPointSlider.SliderEnabled = !adjust.AutoBlackPoint.Value;
                MirrorCheckBox.Checked = adjust.Mirror.Value;
                BWErrorDiffusionCheckBox.Checked = adjust.BwErrorDiffusion.Value != BwErrorDiffusionType.Off;
                ImageTypeDropMenu.Text = adjust.ScanMode.ValueLocalized;
                AlignAutoRadioButton.Checked = adjust.AutoAlign.Value;
                // Three-way choice. Auto alignment selects Auto. Otherwise any non-zero angle
                // selects Manual, for example 0.5, and exactly 0 selects Off.
                AlignManualRadioButton.Checked = !adjust.AutoAlign.Value && Math.Abs(adjust.Align.Value) > double.Epsilon;
                AlignOffRadioButton.Checked = !adjust.AutoAlign.Value && Math.Abs(adjust.Align.Value) <= double.Epsilon;
                fixedRotationMenu.Text = ViewModel.FixedRotationMenu.Selected;
                IndexedAutoRadioButton.Checked = adjust.AutoIndexedColor.Value;
                IndexedManualRadioButton.Checked = !adjust.AutoIndexedColor.Value;
                IndexedAutoColorCountNumericUpDown.Value = adjust.AutoIndexedWantedNumberOfColor.Value;
                // The map is cloned so palette edits stay local until StorePalette. A null map
                // gives an empty palette.
                palette = adjust.IndexedColorMap.Value?.Clone() ?? new IndexedColorMap();
                UpdateIndexedColorUI();
            }
            finally
            {
                updatingControls = false;
            }
        }

        /// <summary>
        /// Refreshes the unit labels, width, length, scale and the scale/size radio pair from the
        /// destination settings and the view model, with updatingControls raised.
        /// </summary>
        private void UpdateOutputSize()
        {
            var destination = DestinationParams;
            if (destination == null)
                return;
            updatingControls = true;
            try
            {
                var unit = GalretiaUnits.CurrentUnits;
                WidthUnitLabel.Text = unit.Text();
                LengthUnitLabel.Text = unit.Text();
                WidthNumericUpDown.DecimalPlaces = UnitDefines.DecimalPlaces(unit);
                LengthNumericUpDown.DecimalPlaces = UnitDefines.DecimalPlaces(unit);
                // The maximum is raised before Value is set, because NumericUpDown throws when
                // Value lies outside Minimum to Maximum.
                WidthNumericUpDown.Maximum = decimal.MaxValue;
                LengthNumericUpDown.Maximum = decimal.MaxValue;
                // Math.Max shows a negative width or length as 0.
                WidthNumericUpDown.Value = (decimal)Math.Max(0, destination.OutputWidth.Value);
                LengthNumericUpDown.Value = (decimal)Math.Max(0, destination.OutputLength.Value);
                // The scale range is copied before the value, so the value is checked against the
                // setting's own limits.
                ScaleNumericUpDown.Minimum = (decimal)destination.OutputScale.Min;
                ScaleNumericUpDown.Maximum = (decimal)destination.OutputScale.Max;
                ScaleNumericUpDown.Value = (decimal)destination.OutputScale.Value;
                radioSMScale.Checked = ViewModel.UseScale.Value;
                radioSMSize.Checked = !ViewModel.UseScale.Value;
            }
            finally
            {
                updatingControls = false;
            }
        }

        /// <summary>
        /// Checks the adjust values before a scan or a save: a white point must lie above the black
        /// point, and a manual palette needs at least two colours.
        /// </summary>
        public bool Validate(ValidateOperation operation)
        {
            // With no settings yet there is nothing to check, so the call passes.
            var adjust = AdjustParams;
            if (adjust == null)
                return true;
            // Applies only when both points are manual. Equal values also fail: black 200 and
            // white 200 give false.
            if (!adjust.AutoWhitePoint.Value && !adjust.AutoBlackPoint.Value && adjust.BlackPoint.Value >= adjust.WhitePoint.Value)
            {
                IxroRo.MessageBox.MessageBox.ShowDialog(this, Resources.ImageAdjust_WhiteBelowBlack, Resources.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // Applies only to a save in indexed colour mode with a manual palette. It reads the
            // stored map, not the local copy, and a null map counts as 0 colours.
            if (operation == ValidateOperation.Save && adjust.ScanMode.Value == ScanModeType.COLORINDEXED &&
                !adjust.AutoIndexedColor.Value && (adjust.IndexedColorMap.Value?.GetPalette().Count ?? 0) < 2)
            {
                IxroRo.MessageBox.MessageBox.ShowDialog(this, Resources.ImageAdjust_PaletteTooSmall, Resources.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>The viewer's measure tool: while on, its angle can become the align angle.</summary>
        public void MeasureToolSet(bool on, double angle)
        {
            measureToolOn = on;
            measureToolAngle = angle;
            // The align button is usable only while the tool is on. Its click handler checks
            // measureToolOn again.
            AlignToMeasureToolButton.Enabled = on;
        }

        /// <summary>Sets up a histogram chart: no zoom, pan or menu, no titles, axes from 0 to 255.</summary>
        public static void InitializeGraphControl(ZedGraphControl graph)
        {
            graph.IsEnableHZoom = false;
            graph.IsEnableVZoom = false;
            graph.IsEnableHPan = false;
            graph.IsEnableVPan = false;
            graph.IsShowContextMenu = false;
            var pane = graph.GraphPane;
            pane.Title.IsVisible = false;
            pane.XAxis.Title.IsVisible = false;
            pane.YAxis.Title.IsVisible = false;
            pane.Legend.IsVisible = false;
            pane.XAxis.Scale.Min = 0;
            pane.XAxis.Scale.Max = 255;
            pane.YAxis.Scale.IsVisible = false;
            pane.Border.IsVisible = false;
            // AxisChange applies the scale settings above before the chart is drawn.
            graph.AxisChange();
        }

        /// <summary>
        /// Dispatches on the property name string, which must match exactly, including the dotted
        /// "FixedRotationMenu.Selected". Any other name is ignored.
        /// </summary>
        private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "FixedRotationMenu.Selected":
                    fixedRotationMenu.Text = ViewModel.FixedRotationMenu.Selected;
                    break;
                case "UseScale":
                case "Scale":
                    UpdateOutputSize();
                    break;
                case "CurrentColorPicker":
                    // The button is shown highlighted only while the picker is in gray balance
                    // mode.
                    GrayBalanceButton.BackColor = ViewModel.CurrentColorPicker.Value == ImageAdjustViewModel.ColorPickerMode.GrayBalance
                        ? GalretiaColors.GetBackColor(true) : GalretiaColors.GetBackColor(false);
                    break;
            }
        }

        private void Localize()
        {
            WhitePointSlider.Text = Resources.ImageAdjust_WhitePoint;
            BlackPointSlider.Text = Resources.ImageAdjust_BlackPoint;
        }

        /// <summary>
        /// Shows the palette section only in indexed colour mode. It enables the auto and manual
        /// panels from the radio buttons, not from the settings. It then rebuilds the swatches in
        /// ascending key order, so swatch positions are the indices that the palette handlers pass
        /// to the palette.
        /// </summary>
        private void UpdateIndexedColorUI()
        {
            var adjust = AdjustParams;
            bool indexed = adjust != null && adjust.ScanMode.Value == ScanModeType.COLORINDEXED;
            PaletteFlowPanel.Visible = indexed;
            PanelIndexedAuto.Enabled = IndexedAutoRadioButton.Checked;
            PanelIndexedManual.Enabled = IndexedManualRadioButton.Checked;
            IndexedColorPaletteControl.Colors.Clear();
            if (palette != null)
            {
                foreach (var color in palette.GetPalette().OrderBy(x => x.Key))
                    IndexedColorPaletteControl.Colors.Add(new ColorSwatch(color.Value));
            }
            IndexedColorPaletteControl.Invalidate();
            // Needs at least two swatches, the same minimum that Validate requires before a save.
            ApplyPaletteCheckBox.Enabled = IndexedColorPaletteControl.Colors.Count > 1;
        }

        private void StorePalette()
        {
            // Writes a clone, so later in-place edits to palette do not reach the stored map until
            // the next store.
            if (AdjustParams != null)
                AdjustParams.IndexedColorMap.Value = palette.Clone();
        }

        private List<int> SelectedPaletteIndices()
        {
            // Positions of the selected swatches in ascending order. With swatches 1 and 3
            // selected it returns [1, 3].
            return IndexedColorPaletteControl.Colors.Select((c, i) => new { c, i }).Where(x => x.c.Selected).Select(x => x.i).ToList();
        }

        /// <summary>
        /// Resets each setting with ParameterNotifyType.Always.
        /// </summary>
        private void ResetSettings(params SimpleSetting<int>[] settings)
        {
            foreach (var setting in settings)
                setting.Reset(IxnoRel.Settings.Group.ParameterNotifyType.Always);
        }

        /// <summary>
        /// This and the other OnReset methods have no null check, so AdjustParams must be set when
        /// they are called.
        /// </summary>
        private void OnResetLevels()
        {
            var adjust = AdjustParams;
            ResetSettings(adjust.Brightness, adjust.Contrast, adjust.WhitePoint, adjust.BlackPoint, adjust.EnhanceWhite, adjust.EnhanceBlack);
            // Gamma is reset by its own call, with the same notify type.
            adjust.Gamma.Reset(IxnoRel.Settings.Group.ParameterNotifyType.Always);
        }

        private void OnResetColorPanel()
        {
            var adjust = AdjustParams;
            ResetSettings(adjust.BalanceR, adjust.BalanceG, adjust.BalanceB, adjust.Saturation);
        }

        private void OnResetFilters()
        {
            var adjust = AdjustParams;
            ResetSettings(adjust.UnsharpIntensity, adjust.UnsharpThreshold, adjust.SmoothenRadius, adjust.SmoothenIntensity);
            adjust.UnsharpRadius.Reset(IxnoRel.Settings.Group.ParameterNotifyType.Always);
        }

        /// <summary>
        /// Align and FixedRotation go back to their defaults. Mirror and AutoAlign are set to false
        /// through ValueInternal rather than reset.
        /// </summary>
        private void OnResetRotation()
        {
            var adjust = AdjustParams;
            adjust.Align.Reset(IxnoRel.Settings.Group.ParameterNotifyType.Always);
            adjust.FixedRotation.Reset(IxnoRel.Settings.Group.ParameterNotifyType.Always);
            adjust.Mirror.ValueInternal = false;
            adjust.AutoAlign.ValueInternal = false;
        }

        private void OnResetBWAThresholds()
        {
            var adjust = AdjustParams;
            // Despeckle and Holefilling are shared with OnResetBWThresholds, so resetting either
            // panel resets both of these values.
            ResetSettings(adjust.BwAdaptiveLevel, adjust.Despeckle, adjust.Holefilling);
        }

        private void OnResetBWThresholds()
        {
            var adjust = AdjustParams;
            ResetSettings(adjust.BwThreshold, adjust.Despeckle, adjust.Holefilling);
        }

        /// <summary>
        /// Finds the crop entry whose text (Item2) matches the selected menu string and copies its
        /// width and length into the crop model. If no entry matches or there is no crop model,
        /// nothing changes.
        /// </summary>
        private void OnCropImageSelected()
        {
            var selected = ViewModel.CropDropDownList.Entries.Find(x => x.Item2 == CropDropDownMenu.SelectedString);
            if (selected == null || ViewModel.CropDataModel == null)
                return;
            ViewModel.CropDataModel.Width = selected.Item1.Width;
            ViewModel.CropDataModel.Length = selected.Item1.Length;
        }

        private void OutputSizeDropDownMenu_MenuItemSelected(object sender, int index)
        {
            // The edit size policy is used when present, otherwise the scan policy. The handler
            // does nothing in file mode or when nothing is selected.
            var policy = scanOperations?.SizePolicyEdit ?? scanOperations?.SizePolicyScan;
            if (!FileMode && policy != null && !string.IsNullOrEmpty(OutputSizeDropDownMenu.SelectedString))
                policy.ChangeOutputPaperFormat(OutputSizeDropDownMenu.SelectedString);
        }

        private void OutputSizeDropDownMenu_DropDownEvent(object sender, EventArgs e)
        {
            var policy = scanOperations?.SizePolicyEdit ?? scanOperations?.SizePolicyScan;
            // The menu lists the format names of the policy's paper series. Without a policy or
            // series it is emptied.
            var names = policy?.Setup.PaperSeries?.ValidFormats.Select(f => f.Name).ToList() ?? new List<string>();
            Helpers.FillMenuEntries(OutputSizeDropDownMenu, names);
        }

        private void OutputSizeDropDownMenu_Click(object sender, EventArgs e)
        {
            OutputSizeFlowPanel.PanelStateSwap();
        }

        /// <summary>
        /// CheckedChanged also fires on the button being unchecked, so each align radio handler
        /// acts only when its own button becomes checked.
        /// </summary>
        private void AlignAutoRadioButtonOnCheckedChanged(object sender, EventArgs e)
        {
            if (!updatingControls && AlignAutoRadioButton.Checked && AdjustParams != null)
                AdjustParams.AutoAlign.ValueInternal = true;
        }

        /// <summary>
        /// Manual only turns auto alignment off and keeps the current angle.
        /// </summary>
        private void AlignManualRadioButtonCheckedChanged(object sender, EventArgs e)
        {
            if (!updatingControls && AlignManualRadioButton.Checked && AdjustParams != null)
                AdjustParams.AutoAlign.ValueInternal = false;
        }

        private void AlignOffRadioButtonCheckedChanged(object sender, EventArgs e)
        {
            if (updatingControls || !AlignOffRadioButton.Checked || AdjustParams == null)
                return;
            // Off turns auto alignment off and sets the angle to 0.
            AdjustParams.AutoAlign.ValueInternal = false;
            AdjustParams.Align.Value = 0;
        }

        private void AlignToMeasureToolButton_Click(object sender, EventArgs e)
        {
            if (!measureToolOn || AdjustParams == null)
                return;
            AdjustParams.AutoAlign.ValueInternal = false;
            // The measured angle is added to the current one. An align of 1.5 and a measured -0.5
            // give 1.0.
            AdjustParams.Align.Value = AdjustParams.Align.Value + measureToolAngle;
            ViewModel.OnAlignedToMeasureTool();
        }

        private void fixedRotationMenu_MenuItemSelected(object sender, int index)
        {
            ViewModel.FixedRotationMenu.Selected = fixedRotationMenu.SelectedString;
        }

        /// <summary>
        /// Turns auto alignment off and moves the angle by whole steps. With an increment of 0.05,
        /// one step left adds 0.05 and one step right subtracts it. A non-positive increment is
        /// treated as 0.1.
        /// </summary>
        private void AlignBy(int steps)
        {
            if (AdjustParams == null)
                return;
            var align = AdjustParams.Align;
            AdjustParams.AutoAlign.ValueInternal = false;
            align.Value = align.Value + steps * (align.Increment > 0 ? align.Increment : 0.1);
        }

        private void AlignLeftButton_RepeatClickEvent(object sender, int count)
        {
            AlignBy(1);
        }

        private void AlignLeftButton_RepeatClickDoneEvent(object sender, int count)
        {
            // Each step of a held run is written as it comes (AlignBy), so its end has no final
            // value left to send.
        }

        private void AlignRightButton_RepeatClickEvent(object sender, int count)
        {
            AlignBy(-1);
        }

        private void AlignRightButton_RepeatClickDoneEvent(object sender, int count)
        {
            // Each step of a held run is written as it comes (AlignBy), so its end has no final
            // value left to send.
        }

        private void RotateMirrorTableLayoutPanel_Click(object sender, EventArgs e)
        {
            RotationMirrorFlowPanel.PanelStateSwap();
        }

        private void OutputSizeTableLayoutPanel_Click(object sender, EventArgs e)
        {
            OutputSizeFlowPanel.PanelStateSwap();
        }

        private void RotationHeaderLabel_Click(object sender, EventArgs e)
        {
            RotationMirrorFlowPanel.PanelStateSwap();
        }

        private void RotationMirrorFlowPanel_Expanded(object sender, EventArgs e)
        {
            // Expanding the panel refreshes all adjust controls, not only the rotation ones.
            UpdateControlsFromSettings();
        }

        private void RotationMirrorFlowPanel_Collapsed(object sender, EventArgs e)
        {
            // The header holds only its title and reset menu: no summary to refresh.
        }

        private void PaletteHeaderLabel_Click(object sender, EventArgs e)
        {
            PaletteFlowPanel.PanelStateSwap();
        }

        private void IndexedColorPaletteControl_ColorMouseOver(object sender, int index)
        {
            // An index outside the swatch list shows "-" instead of a colour.
            if (index < 0 || index >= IndexedColorPaletteControl.Colors.Count)
            {
                PaletteRGBLabel.Text = "-";
                return;
            }
            var color = IndexedColorPaletteControl.Colors[index].Color;
            PaletteRGBLabel.Text = $"{color.R}, {color.G}, {color.B}";
        }

        /// <summary>
        /// Delete needs at least one selected swatch, Merge at least two, and the colour button
        /// exactly one. Restore is decided by the event's index, not by the selection, and needs
        /// the palette to allow undoing a merge or a colour change there.
        /// </summary>
        private void IndexedColorPaletteControl_ColorSelected(object sender, int index)
        {
            var any = SelectedPaletteIndices().Count > 0;
            PaletteDeleteButton.Enabled = any;
            PaletteMergeButton.Enabled = SelectedPaletteIndices().Count > 1;
            PaletteColorButton.Enabled = SelectedPaletteIndices().Count == 1;
            PaletteRestoreButton.Enabled = index >= 0 && palette != null && (palette.CanRestoreMerge(index) || palette.CanRestoreSetColor(index));
        }

        private void MirrorCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!updatingControls && AdjustParams != null)
                AdjustParams.Mirror.ValueInternal = MirrorCheckBox.Checked;
        }

        /// <summary>Starts the colour picker for gray balance; a second press stops it.</summary>
        private void OnPickGrayBalance(object sender, EventArgs e)
        {
            // Toggles only between gray balance and Off. Any other picker mode switches to gray
            // balance.
            ViewModel.CurrentColorPicker.Value = ViewModel.CurrentColorPicker.Value == ImageAdjustViewModel.ColorPickerMode.GrayBalance
                ? ImageAdjustViewModel.ColorPickerMode.Off
                : ImageAdjustViewModel.ColorPickerMode.GrayBalance;
        }

        private void IndexedAutoRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // UpdateIndexedColorUI runs even during a refresh, so the panels follow the radio
            // buttons that the refresh set.
            if (!updatingControls && IndexedAutoRadioButton.Checked && AdjustParams != null)
                AdjustParams.AutoIndexedColor.Value = true;
            UpdateIndexedColorUI();
        }

        private void IndexedAutoColorCountNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!updatingControls && AdjustParams != null)
                AdjustParams.AutoIndexedWantedNumberOfColor.Value = (int)IndexedAutoColorCountNumericUpDown.Value;
        }

        private void IndexedManualRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (!updatingControls && IndexedManualRadioButton.Checked && AdjustParams != null)
                AdjustParams.AutoIndexedColor.Value = false;
            UpdateIndexedColorUI();
        }

        private void PaletteAddButton_CheckedChanged(object sender, EventArgs e)
        {
            // Cancelling the dialog leaves the palette unchanged. The palette is stored only when
            // Add reports a change.
            if (paletteChangeColorDialog.ShowDialog(this) != DialogResult.OK)
                return;
            if (palette.Add(paletteChangeColorDialog.Color))
                StorePalette();
        }

        private void PaletteDeleteButton_Click(object sender, EventArgs e)
        {
            var changed = false;
            // Indices are removed from highest to lowest, for example 3 before 1, so each removal
            // only touches entries above the positions still waiting. Any single success triggers
            // one store.
            foreach (var index in SelectedPaletteIndices().OrderByDescending(i => i))
                changed |= palette.Remove(index);
            if (changed)
                StorePalette();
        }

        private void PaletteClearAllButton_Click(object sender, EventArgs e)
        {
            // Clearing always stores, even when the palette was already empty.
            palette.Clear();
            StorePalette();
        }

        private void PaletteRestoreButton_Click(object sender, EventArgs e)
        {
            var changed = false;
            // |= does not short-circuit, so Restore runs for every selected index, and one success
            // is enough to store.
            foreach (var index in SelectedPaletteIndices())
                changed |= palette.Restore(index);
            if (changed)
                StorePalette();
        }

        private void PaletteMergeButton_Click(object sender, EventArgs e)
        {
            if (palette.Merge(SelectedPaletteIndices()))
                StorePalette();
        }

        private void PaletteColorButton_Click(object sender, EventArgs e)
        {
            var selected = SelectedPaletteIndices();
            // The colour button edits exactly one swatch. The dialog opens at that swatch's
            // current colour.
            if (selected.Count != 1)
                return;
            paletteChangeColorDialog.Color = IndexedColorPaletteControl.Colors[selected[0]].Color;
            if (paletteChangeColorDialog.ShowDialog(this) == DialogResult.OK && palette.SetColor(selected[0], paletteChangeColorDialog.Color))
                StorePalette();
        }

        private void checkBoxAutoBlackPoint_CheckedChanged(object sender, EventArgs e)
        {
            if (!updatingControls && AdjustParams != null)
                AdjustParams.AutoBlackPoint.ValueInternal = checkBoxAutoBlackPoint.Checked;
        }

        private void checkBoxAutoWhitePoint_CheckedChanged(object sender, EventArgs e)
        {
            if (!updatingControls && AdjustParams != null)
                AdjustParams.AutoWhitePoint.ValueInternal = checkBoxAutoWhitePoint.Checked;
        }
    }
}
