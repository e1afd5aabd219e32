using System;
using System.Windows.Forms;
using IxroRo;
using Galretia.SetupPanel.Properties;

namespace Galretia.SetupPanel
{
    public partial class ScanControl : UserControl
    {
        /// <summary>
        /// Copies the view model's state into the controls. Each control's visibility follows the
        /// view model's IsVisible or Supported flag for that setting.
        /// </summary>
        private void UpdateScanner()
        {
            // Layout is suspended so the many visibility changes below cause one relayout at
            // ResumeLayout instead of one each.
            SuspendLayout();
            SoftLoadCheckBox.Visible = ViewModel.SoftLoadSupported;
            ManualLoadCheckbox.Visible = ViewModel.ManualLoadSupported;

            EjectDirectionMenu.Text = ViewModel.EjectDirectionMenu.Selected;
            OptimizeMenu.Visible = ViewModel.OptimizeMenu.IsVisible;
            OptimizeMenu.Text = ViewModel.OptimizeMenu.Selected;
            OptimizeLabel.Visible = ViewModel.OptimizeMenu.IsVisible;
            ExposuresPerLineComboBox.Visible = ViewModel.ExposuresPerLineMenu.IsVisible;
            ExposuresPerLineComboBox.Text = ViewModel.ExposuresPerLineMenu.Selected;
            ExposuresPerLineLabel.Visible = ViewModel.ExposuresPerLineMenu.IsVisible;
            OffsetForThickOriginalsCheckBox.Visible = ViewModel.OffsetForThickOriginal.IsVisible;
            OffsetForThinOriginalsCheckBox.Visible = ViewModel.OffsetForThinOriginal.IsVisible;
            AutoSizeMethodMenu.Text = ViewModel.AutoSizeMenu.Selected;
            
            UpdateUnits();
            // Runs before the live alignment update because that update inserts its page at a
            // fixed index, which depends on the pages already in the tab control.
            UpdateAdvancedTabCtrl();
            UpdateQualityTabPage();
            UpdatePaperHandlingPage();
            UpdateStitchingTabPage();
            UpdateLiveAlignmentTabPage();
            ResumeLayout();

        }

        #region UpdateControl Methods
        private void UpdatePaperHandlingPage()
        {
            UpdateMediaOffset();
            UpdateScanSpeedLimit();
        }

        /// <summary>
        /// Shows the stitching page only while some stitch area is supported. The whole advanced
        /// block is hidden when no advanced option applies.
        /// </summary>
        private void UpdateAdvancedTabCtrl()
        {
            if (ViewModel.IsStitchCorrectionSupported)
            {
                // The Contains check keeps the page from being added twice on repeated updates.
                if (!AdvancedOptionsTabControl.TabPages.Contains(StitchingTabPage))
                {
                    AdvancedOptionsTabControl.TabPages.Add(StitchingTabPage);
                }
            }
            else
            {
                AdvancedOptionsTabControl.TabPages.Remove(StitchingTabPage);
            }

            AdvancedHorizontalLine.Visible = ViewModel.AdvancedTabVisible;
            FlowHeaderPanel.Visible = ViewModel.AdvancedTabVisible;
            AdvancedOptionsTabControl.Visible = ViewModel.AdvancedTabVisible;

            // This makes the advancedoptionstabcontrol BringToFront
            AdvancedOptionsTabControl.SelectedIndex = (int)eAdvancedOptionsTabs.ePaperHandlingTab;
            // Assigning a different index first means the index really changes each time, so every
            // update ends on the quality tab.
            AdvancedOptionsTabControl.SelectedIndex = (int)eAdvancedOptionsTabs.eQualityTab;
        }

        private void UpdateQualityTabPage()
        {
            HighQualityCheckBox.Visible = ViewModel.HighQuality.IsVisible;
            LensALECorrectionCheckbox.Visible = ViewModel.ALECorrection.IsVisible;
            // Setting Checked from the view model fires the checkbox handler, which writes the
            // same value back. The view model raises nothing for an unchanged value, so this does
            // not loop.
            LensALECorrectionCheckbox.Checked = ViewModel.ALECorrection.Value;

            UpdateHorizontalCorrection();
            UpdateVerticalLensCorrection();
            UpdateLightSource();
        }

        private void UpdateLiveAlignmentTabPage()
        {
            if (ViewModel.AlignmentMethodMenu.IsVisible)
            {
                if (!AdvancedOptionsTabControl.TabPages.Contains(LiveAlignmentTabPage))
                {
                    // Inserting at the fixed enum position puts the page back in the same place
                    // after it was hidden.
                    AdvancedOptionsTabControl.TabPages.Insert((int)eAdvancedOptionsTabs.eLiveAlignmentTab, LiveAlignmentTabPage);
                }
            }
            else if (AdvancedOptionsTabControl.TabPages.Contains(LiveAlignmentTabPage))
            {
                AdvancedOptionsTabControl.TabPages.Remove(LiveAlignmentTabPage);
            }
        }

        private void UpdateMediaOffsetVisibility()
        {
            // The shared heading is shown when at least one of the three offsets is shown.
            PaperOffsetLabel.Visible = ViewModel.MediaTopOffset.IsVisible || ViewModel.MediaBottomOffset.IsVisible || ViewModel.MediaSideOffset.IsVisible;

            TopPaperOffsetLabel.Visible = ViewModel.MediaTopOffset.IsVisible;
            TopOffsetNumericUpDown.Visible = ViewModel.MediaTopOffset.IsVisible;
            TopPaperOffsetUnitLabel.Visible = ViewModel.MediaTopOffset.IsVisible;

            BottomPaperOffsetLabel.Visible = ViewModel.MediaBottomOffset.IsVisible;
            BottomOffsetNumericUpDown.Visible = ViewModel.MediaBottomOffset.IsVisible;
            BottomOffsetUnitLabel.Visible = ViewModel.MediaBottomOffset.IsVisible;

            LeftPaperOffsetLabel.Visible = ViewModel.MediaSideOffset.IsVisible;
            LeftOffsetNumericUpDown.Visible = ViewModel.MediaSideOffset.IsVisible;
            LeftPaperOffsetUnitLabel.Visible = ViewModel.MediaSideOffset.IsVisible;

        }

        /// <summary>
        /// The increment is not copied, so these editors keep the step set on the control.
        /// </summary>
        private void UpdateMediaOffset()
        {
            UpdateLimitedNumeric(TopOffsetNumericUpDown, ViewModel.MediaTopOffset, false);
            UpdateLimitedNumeric(BottomOffsetNumericUpDown, ViewModel.MediaBottomOffset, false);
            UpdateLimitedNumeric(LeftOffsetNumericUpDown, ViewModel.MediaSideOffset, false);        
        }

        private void UpdateStitchingTabPage()
        {
            // The loop is bounded by the view model's seven areas, so the slider array built in
            // InitializeStitchingTab must have at least that many entries.
            for (var a = 0; a < ViewModel.StitchCorrections.Length; a++)
            {
                stitchCorrectionSliderControls[a].Visible = ViewModel.StitchCorrectionSupported(a);
            }
        }

        /// <summary>
        /// Rebuilds the delay list on every call, clearing it first so entries from an earlier
        /// scanner do not pile up.
        /// </summary>
        private void UpdateAutoLoadDelayNumericComboBoxControl()
        {
            bool visible = ViewModel.AutoLoadDelaySupported;
            AutoLoadDelayLabel.Visible = visible;
            AutoLoadDelayNumericComboBox.Visible = visible;
            AutoLoadDelayDeciSecondLabel.Visible = visible;
            // The delay is editable only while auto load itself can be changed.
            AutoLoadDelayNumericComboBox.Enabled = ViewModel.AutoLoadPaper.IsEnabled;
            AutoLoadDelayNumericComboBox.Items.Clear();

            var items = ViewModel.AutoLoadDelays;
            foreach (var item in items)
            {
                AutoLoadDelayNumericComboBox.Items.Add(item);
            }

            // The range is set before the value so the new value is checked against the new
            // limits, not the old ones.
            AutoLoadDelayNumericComboBox.Minimum = ViewModel.AutoLoadDelay.Min;
            AutoLoadDelayNumericComboBox.Maximum = ViewModel.AutoLoadDelay.Max;
            AutoLoadDelayNumericComboBox.Value = ViewModel.AutoLoadDelay.Value;

        }

        /// <summary>
        /// The horizontal factor editor follows EHA when the scanner offers it and otherwise falls
        /// back to ALE. For example, with EHA hidden and ALE shown but off, the editor is visible
        /// but disabled.
        /// </summary>
        private void UpdateHorizontalCorrection()
        {
            bool isVisible = ViewModel.EHACorrection.IsVisible;
            bool isChecked = isVisible && ViewModel.EHACorrection.Value;
            if(!isVisible && ViewModel.ALECorrection.IsVisible)
            {
                isVisible = ViewModel.ALECorrection.IsVisible;
                isChecked = isVisible && ViewModel.ALECorrection.Value;
            }

            HorizontalCorrectionNumericUpDown.Visible = isVisible;
            HorizontalCorrectionLabel.Visible = isVisible;
            HorizontalCorrectionPercentLabel.Visible = isVisible;

            HorizontalCorrectionLabel.Enabled = isChecked;
            HorizontalCorrectionNumericUpDown.Enabled = isChecked;


            // Unlike the offsets, the correction editors take the increment from the model.
            UpdateLimitedNumeric(HorizontalCorrectionNumericUpDown, ViewModel.HorizontalCorrectionFactor, true);
        }

        private void UpdateVerticalLensCorrection()
        {
            bool isVisible = ViewModel.VerticalCorrectionFactor.IsVisible;

            VerticalCorrectionLabel.Visible = isVisible;
            VerticalCorrectionPercentLabel.Visible = isVisible;
            VerticalCorrectionNumericUpDown.Visible = isVisible;
            // The vertical editor has no checkbox of its own, so it is enabled whenever it is
            // shown.
            VerticalCorrectionNumericUpDown.Enabled = isVisible;

            UpdateLimitedNumeric(VerticalCorrectionNumericUpDown, ViewModel.VerticalCorrectionFactor, true);
        }


        private void UpdateLightSource()
        {
            LightSourceComboBox.SelectedString = ViewModel.LightSourceMenu.Selected;
            LightSourceComboBox.Text = ViewModel.LightSourceMenu.Selected;
        }

        private void UpdateAlignmentMethod()
        {
            AlignmentMethodComboBox.SelectedString = ViewModel.AlignmentMethodMenu.Selected;
            AlignmentMethodComboBox.Text = ViewModel.AlignmentMethodMenu.Selected;

        }

        private void UpdateScanSpeedLimit()
        {
            // Visibility follows IsEnabled here, because the view model signals speed limit
            // support through IsEnabled.
            bool isEnabled = ViewModel.ScanSpeedLimit.IsEnabled;

            ScanSpeedLimitLabel.Visible = isEnabled;
            ScanSpeedLimitMumericUpDown.Visible = isEnabled;
            ScanSpeedLimitUnitLabel.Visible = isEnabled;

            // Converting a double to decimal throws OverflowException for NaN, infinity, or values
            // outside the decimal range.
            ScanSpeedLimitMumericUpDown.Minimum = (decimal)ViewModel.ScanSpeedLimit.Min;
            ScanSpeedLimitMumericUpDown.Maximum = (decimal)ViewModel.ScanSpeedLimit.Max;
            ScanSpeedLimitMumericUpDown.DecimalPlaces = 0; // hardcoded no decimals on the scan speed limit
            ScanSpeedLimitMumericUpDown.Increment = (decimal)ViewModel.ScanSpeedLimit.Increment;
            ScanSpeedLimitMumericUpDown.Value = (decimal)ViewModel.ScanSpeedLimit.Value;
            ScanSpeedLimitUnitLabel.Text = ScanControlViewModel.ScanSpeedLimitUnit;

        }

        /// <summary>
        /// Sets Minimum and Maximum before Value so the value lands inside the new range. When
        /// updateIncrement is false, the control keeps its own step.
        /// </summary>
        private static void UpdateLimitedNumeric(IxroRo.NumericUpDown control, LimitedDouble model, bool updateIncrement)
        {
            control.Minimum = ((decimal)model.Min);
            control.Maximum = ((decimal)model.Max);

            if (updateIncrement)
            {
                control.Increment = ((decimal)model.Increment);
            }

            control.Value = ((decimal)model.Value);
        }

        private static void UpdateLimitedNumeric(IxroRo.NumericUpDown control, LimitedDecimal model)
        {
            control.Minimum = model.Min;
            control.Maximum = model.Max;
            control.Increment = model.Increment;
            control.Value = model.Value;
        }

        #endregion


        #region GUI Initializers

        /// <summary>
        /// The array order is the stitch area index used by the view model, so the first slider is
        /// area 0 and the last is area 6.
        /// </summary>
        private void InitializeStitchingTab()
        {

            stitchCorrectionSliderControls = new[] {
                OffsetABSliderControl,
                OffsetBCSliderControl,
                OffsetCDSliderControl,
                OffsetDESliderControl,
                OffsetEFSliderControl,
                OffsetFGSliderControl,
                OffsetGHSliderControl
            };

            Localize();

            OversizeTableLayoutPanel.Location = new System.Drawing.Point(OversizeTableLayoutPanel.Location.X, 16); // A little ugly we're basically resetting this, so designer doesnt override the fixed value of 16
        }

        #endregion


        #region Event Hooks


        /// <summary>
        /// Changing an auto flag makes the view model switch the size method and refresh all
        /// values.
        /// </summary>
        private void AutoWidthCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            ViewModel.WidthIsAuto.Value = AutoWidthCheckBox.Checked;
        }

        private void AutoLengthCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            ViewModel.LengthIsAuto.Value = AutoLengthCheckBox.Checked; 
        }

        private void WidthNumericUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            // SetWidth ignores the value while width is auto.
            ViewModel.SetWidth(WidthNumericUpDown.Value);
        }

        private void LengthNumericUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            ViewModel.SetLength(LengthNumericUpDown.Value);
        }

        private void OverSizeNumericUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            ViewModel.OverSizeProcent.Value = OverSizeNumericUpDown.Value;
        }

        private void FastLoadCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            ViewModel.FastLoadPaper.Value = FastLoadCheckBox.Checked;
        }

        private void HighQualityCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            ViewModel.HighQuality.Value = HighQualityCheckBox.Checked;
        }

        private void VerticalLensCorrectionCheckbox_CheckedChanged(object sender, System.EventArgs e)
        {
            ViewModel.ALECorrection.Value = LensALECorrectionCheckbox.Checked;
        }

        private void HorizontalAccuracyCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            ViewModel.EHACorrection.Value = HorizontalAccuracyCheckBox.Checked;
        }

        private void VerticalCorrectionNumericUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            ViewModel.VerticalCorrectionFactor.Value = (double)VerticalCorrectionNumericUpDown.Value;
        }

        private void HorizontalCorrectionNumericUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            ViewModel.HorizontalCorrectionFactor.Value = (double)HorizontalCorrectionNumericUpDown.Value;
        }

        private void InputSizeDropDownMenu_MenuItemSelected(object sender, int index)
        {
            // Matches on the displayed text, so two menu entries with the same text resolve to the
            // first one.
            var methodItem = ViewModel.InputSizeMethods.Find(x => x.Item2 == InputSizeDropDownMenu.SelectedString);
            
            switch (methodItem.Item1)
            {
                // Auto choices go through the checkboxes, whose handlers write the flags. A
                // checkbox already in the wanted state raises no event.
                case ScanControlViewModel.EInputSizeChoices.AutoSize:
                    AutoWidthCheckBox.Checked = true;
                    AutoLengthCheckBox.Checked = true;
                    break;
                case ScanControlViewModel.EInputSizeChoices.AutoLength:
                    // The flag being cleared is written first, so the intermediate size method
                    // never becomes auto on both sides.
                    AutoWidthCheckBox.Checked = false;
                    AutoLengthCheckBox.Checked = true;
                    break;
                case ScanControlViewModel.EInputSizeChoices.AutoWidth:
                    AutoLengthCheckBox.Checked = false;
                    AutoWidthCheckBox.Checked = true;
                    break;
                default:
                    // Paper sizes, Save, Delete and separators go to the view model. A separator
                    // only rebuilds the input panel there.
                    ViewModel.InputSizeMethodSelected = methodItem;
                    break;
            }

        }

        private void OffsetForThinOriginalsCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            ViewModel.OffsetForThinOriginal.Value = OffsetForThinOriginalsCheckBox.Checked;
        }

        private void OffsetForThickOriginalsCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            ViewModel.OffsetForThickOriginal.Value = OffsetForThickOriginalsCheckBox.Checked;
        }

        private void SoftLoadCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            ViewModel.SoftLoad.Value = SoftLoadCheckBox.Checked;
        }

        private void ManualLoadCheckbox_CheckedChanged(object sender, System.EventArgs e)
        {
            // Only a user check asks for confirmation. While manualLoadChanging is set, the value
            // is written without the dialog.
            if(manualLoadChanging == false && ManualLoadCheckbox.Checked)
            {
                var result = IxroRo.MessageBox.MessageBox.ShowDialog(this, Resources.ScanControl_ManualLoadInfoText, Resources.ScanControl_ManualLoadInfoTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                if (result != DialogResult.Yes)
                {
                    // Unchecking re-enters this handler with Checked false, and that inner call
                    // writes false to the view model before this return.
                    ManualLoadCheckbox.Checked = false;
                    return;
                }
            }

            ViewModel.ManualLoad.Value = ManualLoadCheckbox.Checked;
        }

        private void bookSpineRadiusEdit_ValueChanged(object sender, System.EventArgs e)
        {
            ViewModel.BookSpineRadius.Value = bookSpineRadiusEdit.Value;
        }

        private void AutoLoadCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            ViewModel.AutoLoadPaper.Value = AutoLoadPaperCheckBox.Checked;
        }

        private void ScanSpeedLimitMumericUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            // Viewmodel deals with eventual descrepancies (Max value 300)
            // in speed when requesting from service layer. Done to avoid
            // rounding errors when setting values manually.
            ViewModel.ScanSpeedLimitChange((double)ScanSpeedLimitMumericUpDown.Value);
        }

        private void AutoLoadDelayNumericComboBox_ValueChanged(object sender, System.EventArgs e)
        {
            ViewModel.AutoLoadDelay.Value = AutoLoadDelayNumericComboBox.Value;
        }

        private void PaperOffsetNumericUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            // One handler serves all three offset editors. The sender decides which setting is
            // written.
            var control = (IxroRo.NumericUpDown)sender;
            double value = (double)control.Value;

            if(sender == TopOffsetNumericUpDown) { ViewModel.MediaTopOffset.Value = value; }
            if(sender == BottomOffsetNumericUpDown) { ViewModel.MediaBottomOffset.Value = value; }
            if(sender == LeftOffsetNumericUpDown) { ViewModel.MediaSideOffset.Value = value; }
        }


        private void StitchCorrection_ValueChanged(int stitchArea)
        {
            // The slider value is truncated to an int, and stitchArea indexes both the slider
            // array and the view model's areas.
            ViewModel.SetStitchCorrection(stitchArea, (int)(stitchCorrectionSliderControls[stitchArea]).Value);
        }
       
        #endregion
    }
}
