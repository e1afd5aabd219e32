/*
 * Keeps a WinForms scan-setup panel in step with its view model and sends a few user edits back to
 * it. ViewModel_PropertyChanged is the hub. It maps each property-name string raised by the view
 * model to the controls that show that value, visibility or enabled state, and it detaches itself
 * while it writes to the controls. Other handlers react to panels expanding and collapsing, a menu
 * dropping down, checkboxes changing and tabs switching. They rebuild menus from view-model lists
 * and resize the advanced tab control to fit the selected page. InitializePanels fills menus and
 * checkboxes from the view model, and Localize and SliderAdjust line up the stitch-correction
 * slider titles.
 */
using IxroRo;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.Settings;
using IxnoRel.TaskEngine;
using IxroRo;
using TELSALIA.Logic.IO;
using TELSALIA.Logic.OS;
using TELSALIA.Logic.TaskWrapper;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZedGraph;

namespace Galretia.SetupPanel
{
    public partial class ScanControl : UserControl
    {
        #region Event handling setup methods
        /// <summary>
        /// Detaches the two live-alignment handlers from AlignmentMethodComboBox, so the combo box
        /// stops routing drop-down and selection events to this control.
        /// </summary>
        private void RemoveLiveAlignmentEventHandlers()
        {
            AlignmentMethodComboBox.DroppingDown -= OnDropDown;
            AlignmentMethodComboBox.MenuItemSelected -= OnMenuItemSelected;
        }
        #endregion


        #region Event Handling
        /// <summary>
        /// Chooses a case by exact string match on e.PropertyName. A rename in the view model must
        /// be mirrored here, including the ".Visible", ".Enabled", ".Selected" and ".Entries"
        /// suffixes and the indexed "StitchCorrection,N" form. A name that matches no case only
        /// resets the cursor.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // While detached, control writes that fire control events, which in turn set
            // view-model values, cannot re-enter this handler. The re-subscription at the end runs
            // only if the switch finishes without throwing.
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            
            switch (e.PropertyName)
            {
                case "Units.Selected":
                    // A units change relabels and reformats every length input, not just one
                    // field.
                    UpdateUnits();
                    break;
                case "Enabled":
                    this.Enabled = ViewModel.Enabled.Value;
                    break;
                // Input Size
                case "InputSizeText":
                    InputSizeDropDownMenu.Text = ViewModel.InputSizeText.Value;
                    break;
                case "Width.Enabled":
                    this.WidthNumericUpDown.Enabled = ViewModel.Width.IsEnabled;
                    break;
                case "Width":
                    // Width and Length also refresh the collapsed drop-down caption, because
                    // InputSizeText summarises the size as text.
                    InputSizeDropDownMenu.Text = ViewModel.InputSizeText.Value;
                    this.WidthNumericUpDown.Value = ViewModel.Width.Value;
                    break;
                case "Length.Enabled":
                    this.LengthNumericUpDown.Enabled = ViewModel.Length.IsEnabled;
                    break;
                case "Length":
                    InputSizeDropDownMenu.Text = ViewModel.InputSizeText.Value;
                    this.LengthNumericUpDown.Value = ViewModel.Length.Value;
                    break;
                case "WidthIsAuto":
                    this.AutoWidthCheckBox.Checked = ViewModel.WidthIsAuto.Value;
                    break;
                case "WidthIsAuto.Enabled":
                    // The auto-size method menu and its label follow the enabled state of auto
                    // width, not of auto length.
                    this.AutoWidthCheckBox.Enabled = ViewModel.WidthIsAuto.IsEnabled;
                    this.AutoSizeMethodMenu.Enabled = ViewModel.WidthIsAuto.IsEnabled;
                    this.AutoSizeMethodLabel.Enabled = ViewModel.WidthIsAuto.IsEnabled;
                    break;
                case "LengthIsAuto":
                    this.AutoLengthCheckBox.Checked = ViewModel.LengthIsAuto.Value;
                    break;
                case "OverSizeProcent":
                    // Passes the control together with the view-model value; the media offsets
                    // below use the three-argument form with false.
                    UpdateLimitedNumeric(this.OverSizeNumericUpDown, ViewModel.OverSizeProcent);
                    break;
                case "AutoSize.Visible":
                    AutoSizeMethodMenu.Visible = ViewModel.AutoSizeMenu.IsVisible;
                    AutoSizeMethodLabel.Visible = ViewModel.AutoSizeMenu.IsVisible;
                    break;
                case "AutoSize.Selected":
                    // Sets both SelectedString and Text so that the menu's choice and its visible
                    // caption agree. The input-size caption is refreshed too, because the
                    // auto-size method feeds it.
                    AutoSizeMethodMenu.SelectedString = ViewModel.AutoSizeMenu.Selected;
                    AutoSizeMethodMenu.Text = ViewModel.AutoSizeMenu.Selected;
                    InputSizeDropDownMenu.Text = ViewModel.InputSizeText.Value;
                    break;
                case "DetectCenter.Visible":
                    this.CenterDetectionCheckBox.Visible = ViewModel.DetectCenter.IsVisible;
                    break;
                case "DetectCenter":
                    this.CenterDetectionCheckBox.Checked = ViewModel.DetectCenter.Value;
                    break;
                case "FullLengthAutoSize.Visible":
                    this.FullLengthAutoSizeCheckBox.Visible = ViewModel.FullLengthAutoSize.IsVisible;
                    break;
                case "FullLengthAutoSize":
                    this.FullLengthAutoSizeCheckBox.Checked = ViewModel.FullLengthAutoSize.Value;
                    break;
                case "LoadPosition.Visible":
                    this.LoadPositionLabel.Visible = ViewModel.LoadPosition.IsVisible;
                    this.LoadPositionMenu.Visible = ViewModel.LoadPosition.IsVisible;
                    break;
                case "LoadPosition.Selected":
                    LoadPositionMenu.SelectedString = ViewModel.LoadPosition.Selected;
                    LoadPositionMenu.Text = ViewModel.LoadPosition.Selected;
                    break;
                case "ResolutionPanelText":
                    ResolutionNumericDropDownMenu.Text = ViewModel.ResolutionPanelText.Value;
                    break;
                case "Resolution":
                    // Minimum and Maximum are set before Value, so the new value is checked
                    // against the new range rather than the old one.
                    this.ResolutionComboBox.Minimum = ViewModel.Resolution.Min;
                    this.ResolutionComboBox.Maximum = ViewModel.Resolution.Max;
                    this.ResolutionComboBox.Value = ViewModel.Resolution.Value;
                    break;
                case "ResolutionMethods.Selected":
                    this.ResolutionMethodMenu.SelectedString = ViewModel.ResolutionMethods.Selected;
                    this.ResolutionMethodMenu.Text = ViewModel.ResolutionMethods.Selected;
                    break;
                case "ResolutionMethods.Visible":
                    ResolutionTypeLabel.Visible = ViewModel.ResolutionMethods.IsVisible;
                    ResolutionMethodMenu.Visible = ViewModel.ResolutionMethods.IsVisible;
                    break;
                case "ScannerMenu.Selected":
                    ScannerSelectionMenu.SelectedString = ViewModel.ScannerMenu.Selected;
                    ScannerSelectionMenu.Text = ViewModel.ScannerMenu.Selected;
                    // After the selection is shown, UpdateScanner applies whatever follows from
                    // the newly chosen scanner.
                    UpdateScanner();
                    break;
                case "Optimize.Visible":
                    this.OptimizeMenu.Visible = ViewModel.OptimizeMenu.IsVisible;
                    this.OptimizeLabel.Visible = ViewModel.OptimizeMenu.IsVisible;
                    break;
                case "Optimize.Selected":
                    OptimizeMenu.SelectedString = ViewModel.OptimizeMenu.Selected;
                    OptimizeMenu.Text = ViewModel.OptimizeMenu.Selected;
                    // A selection change also reapplies the menu's visibility, so one event
                    // updates both.
                    OptimizeMenu.Visible = ViewModel.OptimizeMenu.IsVisible;
                    OptimizeLabel.Visible = ViewModel.OptimizeMenu.IsVisible;
                    break;
                case "ExposuresPerLine.Visible":
                    this.ExposuresPerLineComboBox.Visible = ViewModel.ExposuresPerLineMenu.IsVisible;
                    this.ExposuresPerLineLabel.Visible = ViewModel.ExposuresPerLineMenu.IsVisible;
                    break;
                case "ExposuresPerLine.Enabled":
                    this.ExposuresPerLineComboBox.Enabled = ViewModel.ExposuresPerLineMenu.IsEnabled;
                    this.ExposuresPerLineLabel.Enabled = ViewModel.ExposuresPerLineMenu.IsEnabled;
                    break;
                case "ExposuresPerLine.Selected":
                    // The entries are refilled before the selection is set, so the selected string
                    // is present in the list when it is assigned.
                    Helpers.FillMenuEntries<int>(this.ExposuresPerLineComboBox, ViewModel.ExposuresPerLineMenu);
                    ExposuresPerLineComboBox.SelectedString = ViewModel.ExposuresPerLineMenu.Selected;
                    ExposuresPerLineComboBox.Text = ViewModel.ExposuresPerLineMenu.Selected;
                    ExposuresPerLineComboBox.Visible = ViewModel.ExposuresPerLineMenu.IsVisible;
                    break;
                case "EjectDirection.Entries":
                    // When only the entry list changes, the caption is refreshed from the current
                    // selection.
                    EjectDirectionMenu.Text = ViewModel.EjectDirectionMenu.Selected;
                    break;
                case "EjectDirection.Selected":
                    EjectDirectionMenu.SelectedString = ViewModel.EjectDirectionMenu.Selected;
                    EjectDirectionMenu.Text = ViewModel.EjectDirectionMenu.Selected;
                    break;
                case "EjectDirection.Visible":
                    this.EjectDirectionMenu.Visible = ViewModel.EjectDirectionMenu.IsVisible;
                    this.EjectLabel.Visible = ViewModel.EjectDirectionMenu.IsVisible;
                    break;
                case "EjectDirection.Enabled":
                    this.EjectDirectionMenu.Enabled = ViewModel.EjectDirectionMenu.IsEnabled;
                    this.EjectLabel.Enabled = ViewModel.EjectDirectionMenu.IsEnabled;
                    break;
                case "SoftLoad":
                    this.SoftLoadCheckBox.Checked = ViewModel.SoftLoad.Value;
                    break;
                case "SoftLoad.Visible":
                    this.SoftLoadCheckBox.Visible = ViewModel.SoftLoad.IsVisible;
                    break;
                case "SoftLoad.Enabled":
                    this.SoftLoadCheckBox.Visible = ViewModel.SoftLoad.IsEnabled;
                    break;
                case "ManualLoad":
                    try
                    {
                        // manualLoadChanging is true only while the checkbox is set from the view
                        // model. Code that reads it can tell this write from a user click, and the
                        // finally block clears it even if the write throws.
                        manualLoadChanging = true;
                        this.ManualLoadCheckbox.Checked = ViewModel.ManualLoad.Value;
                    }
                    finally
                    {
                        manualLoadChanging = false;
                    }
                    break;
                case "ManualLoad.Visible":
                    this.ManualLoadCheckbox.Visible = ViewModel.ManualLoad.IsVisible;
                    break;
                case "ManualLoad.Enabled":
                    this.ManualLoadCheckbox.Visible = ViewModel.ManualLoad.IsEnabled;
                    break;
                case "BookSpineRadius.Visible":
                    {
                        // The braces give vis its own scope. Without them, every variable declared
                        // in any switch section shares one scope.
                        var vis = ViewModel.BookSpineRadius.IsVisible;

                        this.bookSpineRadiusLabel.Visible = vis;
                        this.bookSpineRadiusEdit.Visible = vis;
                        this.bookSpineRadiusUnitLabel.Visible = vis;
                    }
                    break;
                case "BookSpineRadius.Enabled":
                    {
                        var ena = ViewModel.BookSpineRadius.IsEnabled;

                        this.bookSpineRadiusLabel.Visible = ena;
                        this.bookSpineRadiusEdit.Visible = ena;
                        this.bookSpineRadiusUnitLabel.Visible = ena;
                    }
                    break;
                case "BookSpineRadius":
                    {
                        // Range first, then value, then step and precision. This Increment and
                        // DecimalPlaces override the ones UpdateUnits set for this editor.
                        var info = ViewModel.BookSpineRadius;

                        bookSpineRadiusEdit.Minimum = info.Min;
                        bookSpineRadiusEdit.Maximum = info.Max;
                        bookSpineRadiusEdit.Value = info.Value;

                        bookSpineRadiusEdit.Increment = info.Increment;
                        bookSpineRadiusEdit.DecimalPlaces = info.DecimalPlaces;
                    }
                    break;
                case "HighQuality.Visible":
                    this.HighQualityCheckBox.Visible = ViewModel.HighQuality.IsVisible;
                    break;
                case "HighQuality.Enabled":
                    this.HighQualityCheckBox.Enabled = ViewModel.HighQuality.IsEnabled;
                    break;
                case "HighQuality":
                    this.HighQualityCheckBox.Checked = ViewModel.HighQuality.Value;
                    break;
                case "HorizontalCorrectionFactor":
                    // The factor and the EHA and ALE checkbox states all feed
                    // UpdateHorizontalCorrection, so each of their cases calls it again.
                    UpdateHorizontalCorrection();
                    break;
                case "EHACorrection":
                    this.HorizontalAccuracyCheckBox.Checked = ViewModel.EHACorrection.Value;
                    UpdateHorizontalCorrection();
                    break;
                case "EHACorrection.Visible":
                    this.HorizontalAccuracyCheckBox.Visible = ViewModel.EHACorrection.IsVisible;
                    UpdateHorizontalCorrection();
                    break;
                case "EHACorrection.Enabled":
                    this.HorizontalAccuracyCheckBox.Enabled = ViewModel.EHACorrection.IsEnabled;
                    break;
                case "ALECorrection":
                    this.LensALECorrectionCheckbox.Checked = ViewModel.ALECorrection.Value;
                    UpdateHorizontalCorrection();
                    break;
                case "ALECorrection.Visible":
                    this.LensALECorrectionCheckbox.Visible = ViewModel.ALECorrection.IsVisible;
                    UpdateHorizontalCorrection();
                    break;
                case "ALECorrection.Enabled":
                    this.LensALECorrectionCheckbox.Enabled = ViewModel.ALECorrection.IsEnabled;
                    break;
                case "VerticalCorrectionFactor":
                    UpdateVerticalLensCorrection();
                    break;
                case "LightSource.Selected":
                    UpdateLightSource();
                    break;
                case "LightSource.Visible":
                    // Declared without braces, so lsVisible is visible across the whole switch and
                    // its name must not be reused in another section.
                    var lsVisible = ViewModel.LightSourceMenu.IsVisible;

                    LightSourceComboBox.Visible = lsVisible;
                    LightSourceLabel.Visible = lsVisible;
                    break;
                case "LightSource.Enabled":
                    LightSourceComboBox.Enabled = ViewModel.LightSourceMenu.IsEnabled;
                    LightSourceLabel.Enabled = ViewModel.LightSourceMenu.IsEnabled;
                    break;
                case "AlignmentMethod.Selected":
                    UpdateAlignmentMethod();
                    break;
                case "AlignmentMethod.Visible":
                    // The live-alignment tab page is updated before the combo box and label
                    // visibility are applied.
                    UpdateLiveAlignmentTabPage();
                    var amVisible = ViewModel.AlignmentMethodMenu.IsVisible;

                    AlignmentMethodComboBox.Visible = amVisible;
                    AlignmentMethodLabel.Visible = amVisible;
                    break;
                case "AlignmentMethod.Enabled":
                    AlignmentMethodComboBox.Enabled = ViewModel.AlignmentMethodMenu.IsEnabled;
                    AlignmentMethodLabel.Enabled = ViewModel.AlignmentMethodMenu.IsEnabled;

                    break;
                #region Paper handling
                case "FastLoad.Visible":
                    FastLoadCheckBox.Visible = ViewModel.FastLoadPaper.IsVisible;
                    break;
                case "FastLoad.Enabled":
                    FastLoadCheckBox.Enabled = ViewModel.FastLoadPaper.IsEnabled;
                    break;
                case "FastLoad":
                    FastLoadCheckBox.Checked = ViewModel.FastLoadPaper.Value;
                    break;
                case "AutoLoadPaper.Visible":
                    {
                        var vis = ViewModel.AutoLoadPaper.IsVisible;
                        AutoLoadPaperCheckBox.Visible = vis;
                        AutoLoadDelayLabel.Visible = vis;
                        AutoLoadDelayNumericComboBox.Visible = vis;
                        AutoLoadDelayDeciSecondLabel.Visible = vis;
                    }

                    break;
                case "AutoLoadPaper.Enabled":
                    {
                        var ena = ViewModel.AutoLoadPaper.IsEnabled;
                        // The checkbox is enabled only if the view model enables it and the
                        // connected scanner family's AllowAutoLoadToggle is true. The delay
                        // controls follow the view model alone.
                        AutoLoadPaperCheckBox.Enabled = ena 
                                                        && ViewModel.ScannerOperations.ScannerPropertyInterface.Family.AllowAutoLoadToggle;
                        AutoLoadDelayLabel.Enabled = ena;
                        AutoLoadDelayNumericComboBox.Enabled = ena;
                        AutoLoadDelayDeciSecondLabel.Enabled = ena;
                    }
                    break;
                case "AutoLoadPaper":
                    AutoLoadPaperCheckBox.Checked = ViewModel.AutoLoadPaper.Value;
                    break;
                case "AutoLoadDelay":
                    UpdateAutoLoadDelayNumericComboBoxControl();
                    break;
                case "MediaTopOffset":
                    UpdateLimitedNumeric(TopOffsetNumericUpDown, ViewModel.MediaTopOffset, false);
                    break;
                case "MediaTopOffset.Visible":
                    // Each of the three offset ".Visible" names runs the same
                    // UpdateMediaOffsetVisibility, which reads the state of all of them.
                    UpdateMediaOffsetVisibility();
                    break;
                case "MediaBottomOffset":
                    UpdateLimitedNumeric(BottomOffsetNumericUpDown, ViewModel.MediaBottomOffset, false);
                    break;
                case "MediaBottomOffset.Visible":
                    UpdateMediaOffsetVisibility();
                    break;
                case "MediaSideOffset":
                    UpdateLimitedNumeric(LeftOffsetNumericUpDown, ViewModel.MediaSideOffset, false);
                    break;
                case "MediaSideOffset.Visible":
                    UpdateMediaOffsetVisibility();
                    break;

                #endregion Paper handling
                case "ScanSpeedLimit":
                    UpdateScanSpeedLimit();
                    break;
                // Seven fixed names, indexes 0 to 6, share one handler, and the index is taken
                // from the text after the comma.
                case "StitchCorrection,0":
                case "StitchCorrection,1":
                case "StitchCorrection,2":
                case "StitchCorrection,3":
                case "StitchCorrection,4":
                case "StitchCorrection,5":
                case "StitchCorrection,6":
                    UpdateSliderCorrection(e.PropertyName);
                    break;
                case "OffsetForThinOriginal":
                    // One property name drives both the visibility and the checked state of this
                    // checkbox.
                    OffsetForThinOriginalsCheckBox.Visible = ViewModel.OffsetForThinOriginal.IsVisible;
                    OffsetForThinOriginalsCheckBox.Checked = ViewModel.OffsetForThinOriginal.Value;
                    break;
                case "OffsetForThickOriginal":
                    OffsetForThickOriginalsCheckBox.Visible = ViewModel.OffsetForThickOriginal.IsVisible;
                    OffsetForThickOriginalsCheckBox.Checked = ViewModel.OffsetForThickOriginal.Value;
                    break;
            }
            // Runs for every notification, matched or not, so a wait cursor set elsewhere is
            // cleared once any property change arrives.
            this.Cursor = Cursors.Default;

            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        /// <summary>
        /// The selected unit string becomes the text of every unit label. Units.Value is passed to
        /// UnitDefines to get the decimal places and the increment. Width and length receive the
        /// decimal places but not the increment.
        /// </summary>
        private void UpdateUnits()
        {
            var units = ViewModel.Units.Selected;

            WidthUnitLabel.Text = units;
            LengthUnitLabel.Text = units;
            TopPaperOffsetUnitLabel.Text = units;
            LeftPaperOffsetUnitLabel.Text = units;
            BottomOffsetUnitLabel.Text = units;
            bookSpineRadiusUnitLabel.Text = units;

            var dp = UnitDefines.DecimalPlaces(ViewModel.Units.Value);
            WidthNumericUpDown.DecimalPlaces = dp;
            LengthNumericUpDown.DecimalPlaces = dp;
            TopOffsetNumericUpDown.DecimalPlaces = dp;
            BottomOffsetNumericUpDown.DecimalPlaces = dp;
            LeftOffsetNumericUpDown.DecimalPlaces = dp;
            bookSpineRadiusEdit.DecimalPlaces = dp;

            var inc = UnitDefines.Increment(ViewModel.Units.Value);
            bookSpineRadiusEdit.Increment = inc;
            TopOffsetNumericUpDown.Increment = inc;
            LeftOffsetNumericUpDown.Increment = inc;
            BottomOffsetNumericUpDown.Increment = inc;
        }

        /// <summary>
        /// For "StitchCorrection,3", Split(',')[1] gives "3" and Int32.Parse gives 3. That index
        /// then selects both stitchCorrectionSliderControls[3] and ViewModel.StitchCorrections[3],
        /// so both lists must hold an item at every index from 0 to 6. Min and Max are set before
        /// Value, as for the other ranged controls.
        /// </summary>
        private void UpdateSliderCorrection(string propertyName)
        {
            var posString = propertyName.Split(',')[1];
            var pos = Int32.Parse(posString);

            var control = stitchCorrectionSliderControls[pos];
            var inf = ViewModel.StitchCorrections[pos];

            control.Minimum = inf.Min;
            control.Maximum = inf.Max;
            control.Value = inf.Value;
        }
        #region Input Size Event Handling
        private void InputSizelowPanel_Expanded(object sender, EventArgs e)
        {
            // Unit labels and precision are reapplied each time the input-size panel opens.
            UpdateUnits();
        }

        /// <summary>
        /// Rebuilds the menu on every drop-down, so changes in the view model's list or state show
        /// up without a separate refresh.
        /// </summary>
        private void InputSizeDropDownMenu_DropDownEvent(
            object sender,
            EventArgs e)
        {
            InputSizeDropDownMenu.MenuItemsClear();

            var methods=ViewModel.InputSizeMethods;

            foreach(var cur in methods)
            {
                // A "---" entry becomes a separator and any other entry becomes a checkable item.
                // Separators are added through a different call, but each entry still adds one
                // menu item.
                if(cur.Item2=="---")
                {
                    InputSizeDropDownMenu.MenuItemsAddSeparator();
                }
                else
                {
                    InputSizeDropDownMenu.MenuItemsAdd(cur.Item2,
                        true,
                        MenuItemStyle.CheckBox,
                        null);
                }
            }

            foreach(MenuItemAdapter item
                in InputSizeDropDownMenu.DropDownMenuItems)
            {
                // The return value of DisablePaperSizeSupport is used directly as the item's
                // Enabled flag.
                item.Enabled=ViewModel.DisablePaperSizeSupport(item.Text);
            }

            // The last two items get their own rules, so the menu needs at least two items. With
            // 10 items, index 9 follows IsDeletedEnabled and index 8 is enabled when IsAuto is
            // false or IsDeletedEnabled is false.
            var count=InputSizeDropDownMenu.DropDownMenuItems.Count;
            InputSizeDropDownMenu.DropDownMenuItems[count-1].Enabled=
                ViewModel.IsDeletedEnabled;
            InputSizeDropDownMenu.DropDownMenuItems[count-2].Enabled=
                !ViewModel.IsAuto||
                !ViewModel.IsDeletedEnabled;

            // Both dimensions auto selects AutoSize, width only selects AutoWidth, and length only
            // selects AutoLength. With neither, the item whose text equals the current caption is
            // chosen. An index found in methods is reused as a menu-item index, which relies on
            // each entry adding exactly one item.
            var selected=0;
            if(ViewModel.WidthIsAuto.Value&&ViewModel.LengthIsAuto.Value)
            {
                selected=methods.FindIndex(x=>x.Item1==ScanControlViewModel.EInputSizeChoices.AutoSize);
            }
            else if(ViewModel.WidthIsAuto.Value&&!ViewModel.LengthIsAuto.Value)
            {
                selected=methods.FindIndex(x => x.Item1==ScanControlViewModel.EInputSizeChoices.AutoWidth);
            }
            else if(!ViewModel.WidthIsAuto.Value&&ViewModel.LengthIsAuto.Value)
            {
                selected = methods.FindIndex(x => x.Item1 == ScanControlViewModel.EInputSizeChoices.AutoLength);
            }
            else
            {
                
                selected=InputSizeDropDownMenu.DropDownMenuItems.FindIndex(
                    x=>x.Text == InputSizeDropDownMenu.Text);
            }

            // FindIndex returns -1 when nothing matches, and then no item is marked.
            if(selected>=0)
            {
                InputSizeDropDownMenu.DropDownMenuItems[selected].Selected=true;
            }
        } //end of InputSizeDropDownMenuDropDownEvent

        private void InputSizeDropDownMenu_Click(object sender, EventArgs e)
        {
            // Toggles the input-size panel open or closed, then restores the caption from the view
            // model.
            this.InputSizeFlowPanel.PanelStateSwap();
            InputSizeDropDownMenu.Text=ViewModel.InputSizeText.Value;
        }
        #endregion
        #region Select Media Type controls

        private void CenterLoadCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Writes the user's choice to the view model. The "DetectCenter" case sends the same
            // value back while that handler is detached.
            ViewModel.DetectCenter.Value = CenterDetectionCheckBox.Checked;
        }

        private void FullLengthAutoSizeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ViewModel.FullLengthAutoSize.Value = FullLengthAutoSizeCheckBox.Checked;
        }
        #endregion

        #region Load Position controls
        private void LoadPosition_Expanded(object sender, EventArgs e)
        {
            LoadPositionMenu.Visible = false;
            LoadPositionMenu.Text = ViewModel.ResolutionMethods.Selected;
        }
        #endregion

        #region Scanning Parameters controls
        private void ResolutionFlowPanel_Expanded(object sender, EventArgs e)
        {
            ResolutionNumericDropDownMenu.Visible = false;
            ResolutionMethodMenu.Text = ViewModel.ResolutionMethods.Selected;
        }

        private void ResolutionFlowPanel_Collapsed(object sender, EventArgs e)
        {
            // Asks the view model to recompute the summary text first. The new text then reaches
            // the caption through the "ResolutionPanelText" case before it is shown again.
            ViewModel.UpdateResolutionPanelText();
            ResolutionNumericDropDownMenu.Visible = true;
        }

        private void ResolutionNumericDropDownMenu_Click(object sender, EventArgs e)
        {
            ResolutionFlowPanel.PanelStateSwap();
        }

        private void ResolutionNumericValueChanged()
        {
            // Validate runs the form's validation and returns false if it fails, in which case
            // nothing is written.
            if (!this.Validate()) return;
            // The method is stored before the number. Convert.ToInt32 throws if the caption text
            // is not an integer.
            ViewModel.ResolutionMethods.Selected = ResolutionMethodMenu.SelectedString;
            ViewModel.Resolution.Value = Convert.ToInt32(ResolutionNumericDropDownMenu.Text);
            ResolutionNumericDropDownMenu.Text = ResolutionNumericDropDownMenu.Text;
        }
        #endregion

        #region Scanner selection

        private void ScannerRefreshButton_Click(object sender, EventArgs e)
        {
            // Disables the panel before the refresh; the "Enabled" case applies the view model's
            // value when it changes again.
            ViewModel.Enabled.Value = false;
            ViewModel.ScannerRefresh(true);
        }
        #endregion

        #region Advanced Tab-control
        private async void AdvancedTabControl_HelpRequested(object sender, HelpEventArgs helpevent)
        {
            // Returns early if another handler already marked the help request as handled.
            // Otherwise it sets Handled after OpenHelp completes.
            if (helpevent.Handled) return;
            await WebsiteHelper.OpenHelp(null);
            helpevent.Handled = true;
        }

        private void AdvancedTabControl_SizeChanged(object sender, EventArgs e)
        {
            AdjustAdvancedTabControl();
        }

        private void AdvancedTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            AdjustAdvancedTabControl();
        }

        /// <summary>
        /// Sets the tab control's height to the selected page's table layout height plus
        /// AppMode.FontScaledValue(50). Layout is suspended so the resize is applied once, at
        /// ResumeLayout.
        /// </summary>
        private void AdjustAdvancedTabControl()
        {
            SuspendLayout();
            const int sneakMargin = 50;
            switch (AdvancedOptionsTabControl.SelectedIndex)
            {
                case (int)eAdvancedOptionsTabs.eQualityTab:
                    AdvancedOptionsTabControl.Height = 
                        QualityTableLayoutPanel.Height + 
                        AppMode.FontScaledValue(sneakMargin);
                    break;
                case (int)eAdvancedOptionsTabs.ePaperHandlingTab:
                    AdvancedOptionsTabControl.Height = 
                        PaperHandlingTableLayoutPanel.Height + 
                        AppMode.FontScaledValue(sneakMargin);
                    break;
                case (int)eAdvancedOptionsTabs.eLiveAlignmentTab: //Stitching & Live Alignment share case, and are mutually exclusive.
                case (int)eAdvancedOptionsTabs.eStitchingTab:
                    // Live-alignment and stitching pages share one case, and a height is set only
                    // when exactly one of the two pages is present. With both pages or neither,
                    // the height stays as it was.
                    if (AdvancedOptionsTabControl.TabPages.Contains(LiveAlignmentTabPage) 
                        && !AdvancedOptionsTabControl.TabPages.Contains(StitchingTabPage))
                    {
                        AdvancedOptionsTabControl.Height = 
                            LiveAlignmentTableLayoutPanel.Height + 
                            AppMode.FontScaledValue(sneakMargin);
                    }
                    else if (AdvancedOptionsTabControl.TabPages.Contains(StitchingTabPage)
                             && !AdvancedOptionsTabControl.TabPages.Contains(LiveAlignmentTabPage))
                    {
                        // AutoSize is turned on briefly to read the table's natural height. It is
                        // then turned off, and that height and a width of the page width minus
                        // AppMode.FontScaledValue(10) are fixed.
                        StitchingTableLP.AutoSize = true;
                        var h = StitchingTableLP.Height;
                        var w = StitchingTabPage.Width - AppMode.FontScaledValue(10);
                        StitchingTableLP.AutoSize = false;
                        StitchingTableLP.Height = h;
                        StitchingTableLP.Width = w;
                        AdvancedOptionsTabControl.Height = StitchingTableLP.Height + AppMode.FontScaledValue(sneakMargin);
                    }
                    break;
            }
            ResumeLayout();
        }
        private void Localize()
        {
            // Lines up the stitch-correction slider titles with a 4-pixel gap.
            this.SliderAdjust(this.stitchCorrectionSliderControls, 4);
        }

        private void SliderAdjust(SliderControl[] sliders, int margin)
        {
            // Finds the rightmost title edge, location X plus measured title width. Concat with 0
            // keeps Max from throwing on an empty array.
            var maxWidth = sliders.Select(slider=>slider.Location.X + slider.MeasureTitleWidth()).Concat(new []{0}).Max();

            foreach(var slider in sliders)
            {
                // Gives every title the same right edge. For sliders at X 0 and 10 with titles 80
                // and 60 wide, the edges are 80 and 70, so the maximum is 80. With margin 4 the
                // widths become 84 and 74, and both titles end at 84.
                slider.TitleWidth = maxWidth + margin - slider.Location.X;
            }
        }

        private void InitializePanels()
        {
            // Here every entry, including any "---", is added as a checkable item. The drop-down
            // handler rebuilds the list with separators each time it opens.
            InputSizeDropDownMenu.MenuItemsClear();
            foreach (var entry in ViewModel.InputSizeMethods)
            {
                InputSizeDropDownMenu.MenuItemsAdd(entry.Item2, true, MenuItemStyle.CheckBox, null);
            }

            this.CenterDetectionCheckBox.Visible = ViewModel.DetectCenter.IsVisible;
            this.CenterDetectionCheckBox.Checked = ViewModel.DetectCenter.Value;

            this.FullLengthAutoSizeCheckBox.Visible = ViewModel.FullLengthAutoSize.IsVisible;
            this.FullLengthAutoSizeCheckBox.Checked = ViewModel.FullLengthAutoSize.Value;

            // Fills the light-source and alignment-method menus from their view-model menu models,
            // each typed by its entry type.
            Helpers.FillMenuEntries<LightSourceType>(LightSourceComboBox, ViewModel.LightSourceMenu);
            Helpers.FillMenuEntries<AlignmentMethodType>(AlignmentMethodComboBox, ViewModel.AlignmentMethodMenu);

            // Runs after the menus and checkboxes are filled, so the view model's input-panel
            // update acts on populated controls.
            ViewModel.UpdateInputPanel();
        }

        #endregion


        #endregion
    }
}
