/*
 * Binds a view model of output file format settings to a panel of sliders, drop-down menus and
 * check boxes, and shows only the controls for the chosen format. Data moves both ways: control
 * events write values into the view model, and the view model's PropertyChanged notifications,
 * keyed by names such as "TiffCompression.Selected" or "PdfQuality.Enabled", write values back
 * into the controls. UpdateVisibility runs again whenever the file format or the JPEG 2000
 * compression mode changes. After construction the owner calls InitializeControls to attach the
 * control handlers, load slider ranges and make the first visibility pass; Dispose calls
 * RemoveEventHandlers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Galretia;
using IxroRo;
using IxnoRel.Settings.Group;
using IxnoRel.TaskEngine;
using Galretia.SetupPanel.SubPanels;
using GalretiaLog;

namespace Galretia.SetupPanel
{
    public partial class OutputFileFormatOptionsPanel : UserControl
    {
        /// <summary>
        /// The one view model this panel reads from and writes to. It is created with the panel and
        /// never replaced, so handlers subscribed to it stay valid for the panel's lifetime.
        /// </summary>
        private readonly OutputFileFormatOptionsViewModel viewModel = new OutputFileFormatOptionsViewModel();

        /// <summary>
        /// Exposes the same instance, so the owner can load or read settings directly, and its
        /// changes reach the controls through viewModel_PropertyChanged.
        /// </summary>
        public OutputFileFormatOptionsViewModel ViewModel => viewModel;

        public OutputFileFormatOptionsPanel()
        {
            // Must run first, because every handler and UpdateVisibility refers to the controls it
            // creates.
            InitializeComponent();
            try
            {
                // UsageMode is Designtime only when the panel is hosted in the forms designer; the
                // format is then forced to TIFF. Because the PropertyChanged subscription is added
                // further down, this assignment does not reach viewModel_PropertyChanged.
                if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                {
                    viewModel.FileFormat.Value = FormatType.Tiff;
                }
            }
            catch
            {
                // Any exception from the design-time block is logged and swallowed, so
                // construction still finishes and the PropertyChanged subscription below is still
                // made.
                GalretiaLog.Log.WriteLine(Log.Level.Error, "Failed when creating OutputFileFormatOptionsPanel");
            }
            // Subscribed here rather than in InitializeControls, so view model changes update the
            // controls even before InitializeControls is called. User edits reach the view model
            // only after InitializeControls.
            viewModel.PropertyChanged += viewModel_PropertyChanged;
        }

        /// <summary>
        /// Detaches the control handlers on every call, whether disposing is true or false, before
        /// releasing the designer components and the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            RemoveEventHandlers();
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Mirrors one changed view model setting into its control. Plain property names (via
        /// nameof) carry value or range changes, and dotted names carry sub-property changes:
        /// ".Selected" for menu choices and ".Enabled" for enabled state. A name with no matching
        /// case is ignored.
        /// </summary>
        private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(viewModel.FileFormat):
                    UpdateVisibility();
                    break;

                // Menus get both SelectedString and Text, so the highlighted entry and the
                // displayed caption agree even if the entries have not been filled by a drop-down
                // yet.
                case "BmpCompression.Selected":
                    bmpCompressionMenu.SelectedString = viewModel.BmpCompression.Selected;
                    bmpCompressionMenu.Text = viewModel.BmpCompression.Selected;
                    break;

                case "BmpDirection.Selected":
                    bmpDirectionMenu.SelectedString = viewModel.BmpDirection.Selected;
                    bmpDirectionMenu.Text = viewModel.BmpDirection.Selected;
                    break;

                case "CalsOrientation.Selected":
                    calsOrientationMenu.SelectedString = viewModel.CalsOrientation.Selected;
                    calsOrientationMenu.Text = viewModel.CalsOrientation.Selected;
                    break;

                case "CalsSubType.Selected":
                    calsSubTypeMenu.SelectedString = viewModel.CalsSubType.Selected;
                    calsSubTypeMenu.Text = viewModel.CalsSubType.Selected;
                    break;

                // Sliders are refreshed as a whole through Helpers.UpdateRanges with the matching
                // setting, as InitializeControls does at start-up.
                case nameof(viewModel.JpegQuality):
                    Helpers.UpdateRanges(sliderControlJpegQuality, viewModel.JpegQuality);
                    break;

                case nameof(viewModel.Jpeg2000ProgressiveScanLayers):
                    Helpers.UpdateRanges(sliderControlJpeg2000ProgressiveScanLayers, viewModel.Jpeg2000ProgressiveScanLayers);
                    break;

                // Besides the caption, the mode decides which of the ratio and file-size sliders
                // is enabled, and that is set inside UpdateVisibility.
                case "Jpeg2000CompressionMode.Selected":
                    jpeg2000CompressionModeMenu.SelectedString = viewModel.Jpeg2000CompressionMode.Selected;
                    jpeg2000CompressionModeMenu.Text = viewModel.Jpeg2000CompressionMode.Selected;
                    UpdateVisibility();
                    break;

                case nameof(viewModel.Jpeg2000Ratio):
                    Helpers.UpdateRanges(sliderControlJpeg2000Ratio, viewModel.Jpeg2000Ratio);
                    break;

                case nameof(viewModel.Jpeg2000FileSize):
                    Helpers.UpdateRanges(sliderControlJpeg2000FileSize, viewModel.Jpeg2000FileSize);
                    break;

                case nameof(viewModel.PdfArchive):
                    pdfArchiveCheckBox.Checked = viewModel.PdfArchive.Value;
                    break;

                case nameof(viewModel.PdfLosslessCompression):
                    pdfLosslessCompressionCheckBox.Checked = viewModel.PdfLosslessCompression.Value;
                    break;

                // The slider and its info label share one enabled flag, so both turn grey or
                // active together.
                case "PdfQuality.Enabled":
                    sliderControlPdfQuality.Enabled = viewModel.PdfQuality.IsEnabled;
                    labelPdfQualityInfo.Enabled = viewModel.PdfQuality.IsEnabled;
                    break;

                case nameof(viewModel.PdfQuality):
                    Helpers.UpdateRanges(sliderControlPdfQuality, viewModel.PdfQuality);
                    break;

                case nameof(viewModel.TiffUseBigTiff):
                    tiffUseBigTiffCheckBox.Checked = viewModel.TiffUseBigTiff.Value;
                    break;

                case nameof(viewModel.TiffSaveAs16Bit):
                    tiffSaveAs16BitCheckBox.Checked = viewModel.TiffSaveAs16Bit.Value;
                    break;

                // The label and check box follow the setting's IsEnabled together, the same way as
                // the PNG 16-bit pair below.
                case "TiffSaveAs16Bit.Enabled":
                    labelTiffSaveAs16BitInfo.Enabled = viewModel.TiffSaveAs16Bit.IsEnabled;
                    tiffSaveAs16BitCheckBox.Enabled = viewModel.TiffSaveAs16Bit.IsEnabled;
                    break;

                case "TiffByteOrder.Selected":
                    tiffByteOrderMenu.SelectedString = viewModel.TiffByteOrder.Selected;
                    tiffByteOrderMenu.Text = viewModel.TiffByteOrder.Selected;
                    break;

                case "TiffCompression.Selected":
                    tiffCompressionMenu.SelectedString = viewModel.TiffCompression.Selected;
                    tiffCompressionMenu.Text = viewModel.TiffCompression.Selected;
                    break;

                case "TiffBwCompression.Selected":
                    tiffBwCompressionMenu.SelectedString = viewModel.TiffBwCompression.Selected;
                    tiffBwCompressionMenu.Text = viewModel.TiffBwCompression.Selected;
                    break;

                case nameof(viewModel.DwfQuality):
                    Helpers.UpdateRanges(sliderControlDwfQuality, viewModel.DwfQuality);
                    break;

                case nameof(viewModel.DwfSmoothing):
                    Helpers.UpdateRanges(sliderControlDwfSmoothing, viewModel.DwfSmoothing);
                    break;

                case "DwfBwCompression.Selected":
                    dwfBwCompressionMenu.SelectedString = viewModel.DwfBwCompression.Selected;
                    dwfBwCompressionMenu.Text = viewModel.DwfBwCompression.Selected;
                    break;

                case nameof(viewModel.PngSaveAs16Bit):
                    pngSaveAs16BitCheckBox.Checked = viewModel.PngSaveAs16Bit.Value;
                    break;

                case "PngSaveAs16Bit.Enabled":
                    labelPngSaveAs16BitInfo.Enabled = viewModel.PngSaveAs16Bit.IsEnabled;
                    pngSaveAs16BitCheckBox.Enabled = viewModel.PngSaveAs16Bit.IsEnabled;
                    break;

                case nameof(viewModel.PngCompression):
                    Helpers.UpdateRanges(sliderControlPngCompression, viewModel.PngCompression);
                    break;
            }
        }

        /// <summary>
        /// Shows exactly one format's group of controls, chosen by FileFormat, and hides every
        /// other group. Each group reuses isVisible. For example, with Jpeg2000Extended, the JPEG
        /// 2000 group shows and BMP, CALS, JPEG, PDF, TIFF, DWF and PNG all hide. Menu captions are
        /// refreshed only for the group that ends up visible.
        /// </summary>
        private void UpdateVisibility()
        {
            // Layout is suspended around the many Visible changes so the table lays out once at
            // ResumeLayout, not once per control.
            SuspendLayout();

            FormatType fileFormat = viewModel.FileFormat.Value;

            // BMP
            bool isVisible = fileFormat == FormatType.Bmp;
            // The BMP compression label, menu and info label are hidden for every format,
            // including BMP; only the direction controls follow isVisible.
            labelBmpCompression.Visible = false; // Hide when Windows has removed support for RLE compression
            bmpCompressionMenu.Visible = false; // Hide when Windows has removed support for RLE compression
            labelBmpCompressionInfo.Visible = false; // Hide when Windows has removed support for RLE compression
            labelBmpDirection.Visible = isVisible;
            bmpDirectionMenu.Visible = isVisible;
            labelBmpDirectionInfo.Visible = isVisible;
            if (isVisible)
            {
                // The compression caption is still refreshed even though its menu stays hidden.
                bmpCompressionMenu.Text = ViewModel.BmpCompression.Selected;
                bmpDirectionMenu.Text = ViewModel.BmpDirection.Selected;
            }

            // CALS
            isVisible = fileFormat == FormatType.Cals;
            labelCalsOrientation.Visible = isVisible;
            calsOrientationMenu.Visible = isVisible;
            // The CALS subtype label and menu are always hidden, while their caption below is
            // still kept up to date.
            labelCalsSubType.Visible = false; // Hide when CALS subtype selection is dececmated
            calsSubTypeMenu.Visible = false; // Hide when CALS subtype selection is dececmated
            if (isVisible)
            {
                calsOrientationMenu.Text = ViewModel.CalsOrientation.Selected;
                calsSubTypeMenu.Text = ViewModel.CalsSubType.Selected;
            }

            // JPEG
            isVisible = fileFormat == FormatType.Jpeg;
            sliderControlJpegQuality.Visible = isVisible;

            // JPEG 2000 and JPEG 2000 COD
            isVisible = fileFormat == FormatType.Jpeg2000 || fileFormat == FormatType.Jpeg2000Extended;
            sliderControlJpeg2000ProgressiveScanLayers.Visible = isVisible;
            labelJpeg2000CompressionMode.Visible = isVisible;
            jpeg2000CompressionModeMenu.Visible = isVisible;
            sliderControlJpeg2000Ratio.Visible = isVisible;
            sliderControlJpeg2000FileSize.Visible = isVisible;
            // Runs whatever the file format is. FixedRatio enables only the ratio slider,
            // FixedFileSize enables only the file-size slider, and Lossless disables both. Any
            // other mode value leaves both sliders as they were.
            switch (viewModel.Jpeg2000CompressionMode.Value)
            {
                case Jpeg2000CompressionModeType.FixedRatio:
                    sliderControlJpeg2000Ratio.Enabled = true;
                    sliderControlJpeg2000FileSize.Enabled = false;
                    break;
                case Jpeg2000CompressionModeType.FixedFileSize:
                    sliderControlJpeg2000Ratio.Enabled = false;
                    sliderControlJpeg2000FileSize.Enabled = true;
                    break;
                case Jpeg2000CompressionModeType.Lossless:
                    sliderControlJpeg2000Ratio.Enabled = false;
                    sliderControlJpeg2000FileSize.Enabled = false;
                    break;
            }
            // Set whether or not the JPEG 2000 group is visible, unlike the other groups'
            // captions.
            jpeg2000CompressionModeMenu.Text = viewModel.Jpeg2000CompressionMode.Selected;

            // PDF
            isVisible = fileFormat == FormatType.Pdf;
            pdfArchiveCheckBox.Visible = isVisible;
            pdfLosslessCompressionCheckBox.Visible = isVisible;
            labelPdfLosslessCompressionInfo.Visible = isVisible;
            sliderControlPdfQuality.Visible = isVisible;
            labelPdfQualityInfo.Visible = isVisible;
            if (isVisible)
            {
                // Only the archive box is re-read here; the lossless box and quality slider keep
                // their current state.
                pdfArchiveCheckBox.Checked = ViewModel.PdfArchive.Value;
            }

            // TIFF
            isVisible = fileFormat == FormatType.Tiff;
            // The TIFF group is the largest; it covers BigTIFF, 16-bit, byte order and both
            // compression menus with their labels.
            tiffUseBigTiffCheckBox.Visible = isVisible;
            labelTiffSaveAs16BitInfo.Visible = isVisible;
            tiffSaveAs16BitCheckBox.Visible = isVisible;
            labelTiffByteOrder.Visible = isVisible;
            tiffByteOrderMenu.Visible = isVisible;
            labelTiffCompression.Visible = isVisible;
            tiffCompressionMenu.Visible = isVisible;
            labelTiffCompressionInfo.Visible = isVisible;
            labelTiffBwCompression.Visible = isVisible;
            tiffBwCompressionMenu.Visible = isVisible;
            if (isVisible)
            {
                tiffByteOrderMenu.Text = ViewModel.TiffByteOrder.Selected;
                tiffCompressionMenu.Text = ViewModel.TiffCompression.Selected;
                tiffBwCompressionMenu.Text = ViewModel.TiffBwCompression.Selected;
            }

            // DWF
            isVisible = fileFormat == FormatType.Dwf;
            sliderControlDwfQuality.Visible = isVisible;
            labelDwfQualityInfo.Visible = isVisible;
            sliderControlDwfSmoothing.Visible = isVisible;
            labelDwfSmoothingInfo.Visible = isVisible;
            labelDwfBwCompression.Visible = isVisible;
            dwfBwCompressionMenu.Visible = isVisible;
            if (isVisible)
            {
                dwfBwCompressionMenu.Text = ViewModel.DwfBwCompression.Selected;
            }

            // PNG
            isVisible = fileFormat == FormatType.Png;
            // PNG has no menus, so no captions are refreshed for it.
            labelPngSaveAs16BitInfo.Visible = isVisible;
            pngSaveAs16BitCheckBox.Visible = isVisible;
            sliderControlPngCompression.Visible = isVisible;

            ResumeLayout();
        }

        /// <summary>
        /// Call once, after the view model holds its settings. A second call would attach every
        /// control handler again, and each event would then write to the view model twice.
        /// </summary>
        public void InitializeControls()
        {
            AddEventHandlers();

            // Update value ranges
            Helpers.UpdateRanges(sliderControlJpegQuality, viewModel.JpegQuality);
            Helpers.UpdateRanges(sliderControlJpeg2000ProgressiveScanLayers, viewModel.Jpeg2000ProgressiveScanLayers);
            Helpers.UpdateRanges(sliderControlJpeg2000Ratio, viewModel.Jpeg2000Ratio);
            Helpers.UpdateRanges(sliderControlJpeg2000FileSize, viewModel.Jpeg2000FileSize);
            Helpers.UpdateRanges(sliderControlPdfQuality, viewModel.PdfQuality);
            Helpers.UpdateRanges(sliderControlDwfQuality, viewModel.DwfQuality);
            Helpers.UpdateRanges(sliderControlDwfSmoothing, viewModel.DwfSmoothing);
            Helpers.UpdateRanges(sliderControlPngCompression, viewModel.PngCompression);

            // Run last so the first layout shows the right group and the captions already match
            // the view model.
            UpdateVisibility();
        }

        /// <summary>
        /// Each kind of event from every control shares one handler, which finds the setting by
        /// comparing the sender.
        /// </summary>
        private void AddEventHandlers()
        {
            // Add check box event handlers
            pdfArchiveCheckBox.CheckedChanged += OnCheckedChanged;
            pdfLosslessCompressionCheckBox.CheckedChanged += OnCheckedChanged;
            tiffUseBigTiffCheckBox.CheckedChanged += OnCheckedChanged;
            tiffSaveAs16BitCheckBox.CheckedChanged += OnCheckedChanged;
            pngSaveAs16BitCheckBox.CheckedChanged += OnCheckedChanged;
            // Add dropdown event handlers
            bmpCompressionMenu.DroppingDown += OnDropDownEvent;
            bmpDirectionMenu.DroppingDown += OnDropDownEvent;
            calsOrientationMenu.DroppingDown += OnDropDownEvent;
            calsSubTypeMenu.DroppingDown += OnDropDownEvent;
            jpeg2000CompressionModeMenu.DroppingDown += OnDropDownEvent;
            tiffByteOrderMenu.DroppingDown += OnDropDownEvent;
            tiffCompressionMenu.DroppingDown += OnDropDownEvent;
            tiffBwCompressionMenu.DroppingDown += OnDropDownEvent;
            dwfBwCompressionMenu.DroppingDown += OnDropDownEvent;
            // Add selection change event handlers
            bmpCompressionMenu.MenuItemSelected += OnMenuItemSelected;
            bmpDirectionMenu.MenuItemSelected += OnMenuItemSelected;
            calsOrientationMenu.MenuItemSelected += OnMenuItemSelected;
            calsSubTypeMenu.MenuItemSelected += OnMenuItemSelected;
            jpeg2000CompressionModeMenu.MenuItemSelected += OnMenuItemSelected;
            tiffByteOrderMenu.MenuItemSelected += OnMenuItemSelected;
            tiffCompressionMenu.MenuItemSelected += OnMenuItemSelected;
            tiffBwCompressionMenu.MenuItemSelected += OnMenuItemSelected;
            dwfBwCompressionMenu.MenuItemSelected += OnMenuItemSelected;
            // Add value change event handlers
            sliderControlJpegQuality.ValueChanged += SliderValueOnValueChanged;
            sliderControlJpeg2000ProgressiveScanLayers.ValueChanged += SliderValueOnValueChanged;
            sliderControlJpeg2000Ratio.ValueChanged += SliderValueOnValueChanged;
            sliderControlJpeg2000FileSize.ValueChanged += SliderValueOnValueChanged;
            sliderControlPdfQuality.ValueChanged += SliderValueOnValueChanged;
            sliderControlDwfQuality.ValueChanged += SliderValueOnValueChanged;
            sliderControlDwfSmoothing.ValueChanged += SliderValueOnValueChanged;
            sliderControlPngCompression.ValueChanged += SliderValueOnValueChanged;
        }

        /// <summary>
        /// Detaches the control handlers that AddEventHandlers attached. Detaching a handler that
        /// was never attached, as when InitializeControls was not called, has no effect in C#.
        /// </summary>
        private void RemoveEventHandlers()
        {
            // Remove check box event handlers
            pdfArchiveCheckBox.CheckedChanged -= OnCheckedChanged;
            pdfLosslessCompressionCheckBox.CheckedChanged -= OnCheckedChanged;
            // Remove dropdown event handlers
            bmpCompressionMenu.DroppingDown -= OnDropDownEvent;
            bmpDirectionMenu.DroppingDown -= OnDropDownEvent;
            calsOrientationMenu.DroppingDown -= OnDropDownEvent;
            calsSubTypeMenu.DroppingDown -= OnDropDownEvent;
            jpeg2000CompressionModeMenu.DroppingDown -= OnDropDownEvent;
            tiffByteOrderMenu.DroppingDown -= OnDropDownEvent;
            tiffCompressionMenu.DroppingDown -= OnDropDownEvent;
            tiffBwCompressionMenu.DroppingDown -= OnDropDownEvent;
            dwfBwCompressionMenu.DroppingDown -= OnDropDownEvent;
            // Remove selection change event handlers
            bmpCompressionMenu.MenuItemSelected -= OnMenuItemSelected;
            bmpDirectionMenu.MenuItemSelected -= OnMenuItemSelected;
            calsOrientationMenu.MenuItemSelected -= OnMenuItemSelected;
            calsSubTypeMenu.MenuItemSelected -= OnMenuItemSelected;
            jpeg2000CompressionModeMenu.MenuItemSelected -= OnMenuItemSelected;
            tiffByteOrderMenu.MenuItemSelected -= OnMenuItemSelected;
            tiffCompressionMenu.MenuItemSelected -= OnMenuItemSelected;
            tiffBwCompressionMenu.MenuItemSelected -= OnMenuItemSelected;
            dwfBwCompressionMenu.MenuItemSelected -= OnMenuItemSelected;
            // Remove value change event handlers
            sliderControlJpegQuality.ValueChanged -= SliderValueOnValueChanged;
            sliderControlJpeg2000ProgressiveScanLayers.ValueChanged -= SliderValueOnValueChanged;
            sliderControlJpeg2000Ratio.ValueChanged -= SliderValueOnValueChanged;
            sliderControlJpeg2000FileSize.ValueChanged -= SliderValueOnValueChanged;
            sliderControlPdfQuality.ValueChanged -= SliderValueOnValueChanged;
            sliderControlDwfQuality.ValueChanged -= SliderValueOnValueChanged;
            sliderControlDwfSmoothing.ValueChanged -= SliderValueOnValueChanged;
            sliderControlPngCompression.ValueChanged -= SliderValueOnValueChanged;
        }

        /// <summary>
        /// Each menu object is a separate control, so at most one branch matches the sender.
        /// Helpers.FillMenuEntries gets the menu together with its view model setting.
        /// </summary>
        private void OnDropDownEvent(object sender, EventArgs eventArgs)
        {
            if (sender == bmpCompressionMenu)
            {
                Helpers.FillMenuEntries(bmpCompressionMenu, viewModel.BmpCompression);
            }
            if (sender == bmpDirectionMenu)
            {
                Helpers.FillMenuEntries(bmpDirectionMenu, viewModel.BmpDirection);
            }
            if (sender == calsOrientationMenu)
            {
                Helpers.FillMenuEntries(calsOrientationMenu, viewModel.CalsOrientation);
            }
            if (sender == calsSubTypeMenu)
            {
                Helpers.FillMenuEntries(calsSubTypeMenu, viewModel.CalsSubType);
            }
            if (sender == jpeg2000CompressionModeMenu)
            {
                Helpers.FillMenuEntries(jpeg2000CompressionModeMenu, viewModel.Jpeg2000CompressionMode);
            }
            if (sender == tiffByteOrderMenu)
            {
                Helpers.FillMenuEntries(tiffByteOrderMenu, viewModel.TiffByteOrder);
            }
            if (sender == tiffCompressionMenu)
            {
                Helpers.FillMenuEntries(tiffCompressionMenu, viewModel.TiffCompression);
            }
            if (sender == tiffBwCompressionMenu)
            {
                Helpers.FillMenuEntries(tiffBwCompressionMenu, viewModel.TiffBwCompression);
            }
            if (sender == dwfBwCompressionMenu)
            {
                Helpers.FillMenuEntries(dwfBwCompressionMenu, viewModel.DwfBwCompression);
            }
        }

        /// <summary>
        /// The index argument is not used; the selection is passed to the view model as the menu's
        /// SelectedString. The view model then raises its ".Selected" notification, which writes
        /// the caption back.
        /// </summary>
        private void OnMenuItemSelected(object sender, int index)
        {
            if (sender == bmpCompressionMenu)
            {
                viewModel.BmpCompression.Selected = bmpCompressionMenu.SelectedString;
            }
            if (sender == bmpDirectionMenu)
            {
                viewModel.BmpDirection.Selected = bmpDirectionMenu.SelectedString;
            }
            if (sender == calsOrientationMenu)
            {
                viewModel.CalsOrientation.Selected = calsOrientationMenu.SelectedString;
            }
            if (sender == calsSubTypeMenu)
            {
                viewModel.CalsSubType.Selected = calsSubTypeMenu.SelectedString;
            }
            if (sender == jpeg2000CompressionModeMenu)
            {
                viewModel.Jpeg2000CompressionMode.Selected = jpeg2000CompressionModeMenu.SelectedString;
            }
            if (sender == tiffByteOrderMenu)
            {
                viewModel.TiffByteOrder.Selected = tiffByteOrderMenu.SelectedString;
            }
            if (sender == tiffCompressionMenu)
            {
                viewModel.TiffCompression.Selected = tiffCompressionMenu.SelectedString;
            }
            if (sender == tiffBwCompressionMenu)
            {
                viewModel.TiffBwCompression.Selected = tiffBwCompressionMenu.SelectedString;
            }
            if (sender == dwfBwCompressionMenu)
            {
                viewModel.DwfBwCompression.Selected = dwfBwCompressionMenu.SelectedString;
            }
        }

        /// <summary>
        /// Copies the slider's ValueInt into the matching view model setting; a sender that is none
        /// of the eight sliders changes nothing.
        /// </summary>
        private void SliderValueOnValueChanged(object sender, EventArgs eventArgs)
        {
            if (sender == sliderControlJpegQuality)
            {
                viewModel.JpegQuality.Value = sliderControlJpegQuality.ValueInt;
            }
            if (sender == sliderControlJpeg2000ProgressiveScanLayers)
            {
                viewModel.Jpeg2000ProgressiveScanLayers.Value = sliderControlJpeg2000ProgressiveScanLayers.ValueInt;
            }
            if (sender == sliderControlJpeg2000Ratio)
            {
                viewModel.Jpeg2000Ratio.Value = sliderControlJpeg2000Ratio.ValueInt;
            }
            if (sender == sliderControlJpeg2000FileSize)
            {
                viewModel.Jpeg2000FileSize.Value = sliderControlJpeg2000FileSize.ValueInt;
            }
            if (sender == sliderControlPdfQuality)
            {
                viewModel.PdfQuality.Value = sliderControlPdfQuality.ValueInt;
            }
            if (sender == sliderControlDwfQuality)
            {
                viewModel.DwfQuality.Value = sliderControlDwfQuality.ValueInt;
            }
            if (sender == sliderControlDwfSmoothing)
            {
                viewModel.DwfSmoothing.Value = sliderControlDwfSmoothing.ValueInt;
            }
            if (sender == sliderControlPngCompression)
            {
                viewModel.PngCompression.Value = sliderControlPngCompression.ValueInt;
            }
        }

        /// <summary>
        /// Copies the box's Checked state into the matching boolean setting in the view model.
        /// </summary>
        private void OnCheckedChanged(object sender, EventArgs e)
        {
            if (sender == pdfArchiveCheckBox)
            {
                viewModel.PdfArchive.Value = pdfArchiveCheckBox.Checked;
            }
            if (sender == pdfLosslessCompressionCheckBox)
            {
                viewModel.PdfLosslessCompression.Value = pdfLosslessCompressionCheckBox.Checked;
            }
            if (sender == tiffUseBigTiffCheckBox)
            {
                viewModel.TiffUseBigTiff.Value = tiffUseBigTiffCheckBox.Checked;
            }
            if (sender == tiffSaveAs16BitCheckBox)
            {
                viewModel.TiffSaveAs16Bit.Value = tiffSaveAs16BitCheckBox.Checked;
            }
            if (sender == pngSaveAs16BitCheckBox)
            {
                viewModel.PngSaveAs16Bit.Value = pngSaveAs16BitCheckBox.Checked;
            }
        }
    }
}
