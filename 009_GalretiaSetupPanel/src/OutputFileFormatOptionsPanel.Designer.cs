using System.ComponentModel;
using System.ComponentModel;
using System.Windows.Forms;
using Galretia;
using Controls = IxroRo;

namespace Galretia.SetupPanel
{
    partial class OutputFileFormatOptionsPanel
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputFileFormatOptionsPanel));
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.labelBmpCompression = new IxroRo.LabelSimple();
            this.labelBmpCompressionInfo = new IxroRo.LabelSimple();
            this.labelBmpDirection = new IxroRo.LabelSimple();
            this.labelBmpDirectionInfo = new IxroRo.LabelSimple();
            this.labelCalsOrientation = new IxroRo.LabelSimple();
            this.labelCalsSubType = new IxroRo.LabelSimple();
            this.sliderControlJpegQuality = new IxroRo.SliderControl();
            this.sliderControlJpeg2000ProgressiveScanLayers = new IxroRo.SliderControl();
            this.labelJpeg2000CompressionMode = new IxroRo.LabelSimple();
            this.sliderControlJpeg2000Ratio = new IxroRo.SliderControl();
            this.sliderControlJpeg2000FileSize = new IxroRo.SliderControl();
            this.labelPdfLosslessCompressionInfo = new IxroRo.LabelSimple();
            this.sliderControlPdfQuality = new IxroRo.SliderControl();
            this.labelPdfQualityInfo = new IxroRo.LabelSimple();
            this.tiffUseBigTiffCheckBox = new IxroRo.CheckBoxSimple();
            this.labelTiffByteOrder = new IxroRo.LabelSimple();
            this.labelTiffCompression = new IxroRo.LabelSimple();
            this.labelTiffCompressionInfo = new IxroRo.LabelSimple();
            this.labelTiffBwCompression = new IxroRo.LabelSimple();
            this.sliderControlDwfQuality = new IxroRo.SliderControl();
            this.labelDwfQualityInfo = new IxroRo.LabelSimple();
            this.sliderControlDwfSmoothing = new IxroRo.SliderControl();
            this.labelDwfSmoothingInfo = new IxroRo.LabelSimple();
            this.labelDwfBwCompression = new IxroRo.LabelSimple();
            this.sliderControlPngCompression = new IxroRo.SliderControl();
            this.bmpCompressionMenu = new IxroRo.ComboBox();
            this.bmpDirectionMenu = new IxroRo.ComboBox();
            this.calsOrientationMenu = new IxroRo.ComboBox();
            this.calsSubTypeMenu = new IxroRo.ComboBox();
            this.jpeg2000CompressionModeMenu = new IxroRo.ComboBox();
            this.pdfArchiveCheckBox = new IxroRo.CheckBoxSimple();
            this.pdfLosslessCompressionCheckBox = new IxroRo.CheckBoxSimple();
            this.tiffByteOrderMenu = new IxroRo.ComboBox();
            this.tiffCompressionMenu = new IxroRo.ComboBox();
            this.tiffBwCompressionMenu = new IxroRo.ComboBox();
            this.dwfBwCompressionMenu = new IxroRo.ComboBox();
            this.labelPngSaveAs16BitInfo = new IxroRo.LabelSimple();
            this.pngSaveAs16BitCheckBox = new IxroRo.CheckBoxSimple();
            this.labelTiffSaveAs16BitInfo = new IxroRo.LabelSimple();
            this.tiffSaveAs16BitCheckBox = new IxroRo.CheckBoxSimple();
            this.tableLayoutPanelSimple1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelSimple1.Controls.Add(this.tiffSaveAs16BitCheckBox, 0, 17);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelTiffSaveAs16BitInfo, 0, 18);
            this.tableLayoutPanelSimple1.Controls.Add(this.pngSaveAs16BitCheckBox, 0, 28);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelPngSaveAs16BitInfo, 0, 29);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelBmpCompression, 0, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelBmpCompressionInfo, 0, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelBmpDirection, 0, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelBmpDirectionInfo, 0, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelCalsOrientation, 0, 4);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelCalsSubType, 0, 5);
            this.tableLayoutPanelSimple1.Controls.Add(this.sliderControlJpegQuality, 0, 6);
            this.tableLayoutPanelSimple1.Controls.Add(this.sliderControlJpeg2000ProgressiveScanLayers, 0, 7);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelJpeg2000CompressionMode, 0, 8);
            this.tableLayoutPanelSimple1.Controls.Add(this.sliderControlJpeg2000Ratio, 0, 9);
            this.tableLayoutPanelSimple1.Controls.Add(this.sliderControlJpeg2000FileSize, 0, 10);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelPdfLosslessCompressionInfo, 0, 13);
            this.tableLayoutPanelSimple1.Controls.Add(this.sliderControlPdfQuality, 0, 14);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelPdfQualityInfo, 0, 15);
            this.tableLayoutPanelSimple1.Controls.Add(this.tiffUseBigTiffCheckBox, 0, 16);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelTiffByteOrder, 0, 19);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelTiffCompression, 0, 20);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelTiffCompressionInfo, 0, 21);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelTiffBwCompression, 0, 22);
            this.tableLayoutPanelSimple1.Controls.Add(this.sliderControlDwfQuality, 0, 23);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelDwfQualityInfo, 0, 24);
            this.tableLayoutPanelSimple1.Controls.Add(this.sliderControlDwfSmoothing, 0, 25);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelDwfSmoothingInfo, 0, 26);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelDwfBwCompression, 0, 27);
            this.tableLayoutPanelSimple1.Controls.Add(this.sliderControlPngCompression, 0, 30);
            this.tableLayoutPanelSimple1.Controls.Add(this.bmpCompressionMenu, 1, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.bmpDirectionMenu, 1, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.calsOrientationMenu, 1, 4);
            this.tableLayoutPanelSimple1.Controls.Add(this.calsSubTypeMenu, 1, 5);
            this.tableLayoutPanelSimple1.Controls.Add(this.jpeg2000CompressionModeMenu, 1, 8);
            this.tableLayoutPanelSimple1.Controls.Add(this.pdfArchiveCheckBox, 1, 11);
            this.tableLayoutPanelSimple1.Controls.Add(this.pdfLosslessCompressionCheckBox, 1, 12);
            this.tableLayoutPanelSimple1.Controls.Add(this.tiffByteOrderMenu, 1, 19);
            this.tableLayoutPanelSimple1.Controls.Add(this.tiffCompressionMenu, 1, 20);
            this.tableLayoutPanelSimple1.Controls.Add(this.tiffBwCompressionMenu, 1, 22);
            this.tableLayoutPanelSimple1.Controls.Add(this.dwfBwCompressionMenu, 1, 27);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // labelBmpCompression
            // 
            resources.ApplyResources(this.labelBmpCompression, "labelBmpCompression");
            this.labelBmpCompression.ForeColor = System.Drawing.Color.White;
            this.labelBmpCompression.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.labelBmpCompression.Name = "labelBmpCompression";
            // 
            // labelBmpCompressionInfo
            // 
            this.labelBmpCompressionInfo.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.labelBmpCompressionInfo, 2);
            resources.ApplyResources(this.labelBmpCompressionInfo, "labelBmpCompressionInfo");
            this.labelBmpCompressionInfo.ForeColor = System.Drawing.Color.White;
            this.labelBmpCompressionInfo.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.labelBmpCompressionInfo.Name = "labelBmpCompressionInfo";
            // 
            // labelBmpDirection
            // 
            resources.ApplyResources(this.labelBmpDirection, "labelBmpDirection");
            this.labelBmpDirection.ForeColor = System.Drawing.Color.White;
            this.labelBmpDirection.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.labelBmpDirection.Name = "labelBmpDirection";
            // 
            // labelBmpDirectionInfo
            // 
            resources.ApplyResources(this.labelBmpDirectionInfo, "labelBmpDirectionInfo");
            this.tableLayoutPanelSimple1.SetColumnSpan(this.labelBmpDirectionInfo, 2);
            this.labelBmpDirectionInfo.ForeColor = System.Drawing.Color.White;
            this.labelBmpDirectionInfo.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.labelBmpDirectionInfo.Name = "labelBmpDirectionInfo";
            // 
            // labelCalsOrientation
            // 
            resources.ApplyResources(this.labelCalsOrientation, "labelCalsOrientation");
            this.labelCalsOrientation.ForeColor = System.Drawing.Color.White;
            this.labelCalsOrientation.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.labelCalsOrientation.Name = "labelCalsOrientation";
            // 
            // labelCalsSubType
            // 
            resources.ApplyResources(this.labelCalsSubType, "labelCalsSubType");
            this.labelCalsSubType.ForeColor = System.Drawing.Color.White;
            this.labelCalsSubType.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.labelCalsSubType.Name = "labelCalsSubType";
            // 
            // sliderControlJpegQuality
            // 
            resources.ApplyResources(this.sliderControlJpegQuality, "sliderControlJpegQuality");
            this.sliderControlJpegQuality.AutoTics = true;
            this.sliderControlJpegQuality.AutoValidation = true;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.sliderControlJpegQuality, 2);
            this.sliderControlJpegQuality.DelayedValueChangedEvent = true;
            this.sliderControlJpegQuality.DelayedValueChangedEventDelay = 800;
            this.sliderControlJpegQuality.ForeColor = System.Drawing.Color.White;
            this.sliderControlJpegQuality.LargeChange = 1D;
            this.sliderControlJpegQuality.Maximum = 0D;
            this.sliderControlJpegQuality.Minimum = 0D;
            this.sliderControlJpegQuality.Name = "sliderControlJpegQuality";
            this.sliderControlJpegQuality.NumericFormat = "F0";
            this.sliderControlJpegQuality.Reset = 75D;
            this.sliderControlJpegQuality.SliderEnabled = true;
            this.sliderControlJpegQuality.SmallChange = 1D;
            this.sliderControlJpegQuality.TickFrequency = 0.1D;
            this.sliderControlJpegQuality.Title = null;
            this.sliderControlJpegQuality.TitleWidth = 90;
            this.sliderControlJpegQuality.ValidationDelay = 2000;
            this.sliderControlJpegQuality.Value = 0D;
            // 
            // sliderControlJpeg2000ProgressiveScanLayers
            // 
            resources.ApplyResources(this.sliderControlJpeg2000ProgressiveScanLayers, "sliderControlJpeg2000ProgressiveScanLayers");
            this.sliderControlJpeg2000ProgressiveScanLayers.AutoTics = true;
            this.sliderControlJpeg2000ProgressiveScanLayers.AutoValidation = true;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.sliderControlJpeg2000ProgressiveScanLayers, 2);
            this.sliderControlJpeg2000ProgressiveScanLayers.DelayedValueChangedEvent = true;
            this.sliderControlJpeg2000ProgressiveScanLayers.DelayedValueChangedEventDelay = 800;
            this.sliderControlJpeg2000ProgressiveScanLayers.ForeColor = System.Drawing.Color.White;
            this.sliderControlJpeg2000ProgressiveScanLayers.LargeChange = 1D;
            this.sliderControlJpeg2000ProgressiveScanLayers.Maximum = 0D;
            this.sliderControlJpeg2000ProgressiveScanLayers.Minimum = 0D;
            this.sliderControlJpeg2000ProgressiveScanLayers.Name = "sliderControlJpeg2000ProgressiveScanLayers";
            this.sliderControlJpeg2000ProgressiveScanLayers.NumericFormat = "F0";
            this.sliderControlJpeg2000ProgressiveScanLayers.Reset = 0D;
            this.sliderControlJpeg2000ProgressiveScanLayers.SliderEnabled = true;
            this.sliderControlJpeg2000ProgressiveScanLayers.SmallChange = 1D;
            this.sliderControlJpeg2000ProgressiveScanLayers.TickFrequency = 0.1D;
            this.sliderControlJpeg2000ProgressiveScanLayers.Title = null;
            this.sliderControlJpeg2000ProgressiveScanLayers.TitleWidth = 90;
            this.sliderControlJpeg2000ProgressiveScanLayers.ValidationDelay = 2000;
            this.sliderControlJpeg2000ProgressiveScanLayers.Value = 0D;
            // 
            // labelJpeg2000CompressionMode
            // 
            resources.ApplyResources(this.labelJpeg2000CompressionMode, "labelJpeg2000CompressionMode");
            this.labelJpeg2000CompressionMode.ForeColor = System.Drawing.Color.White;
            this.labelJpeg2000CompressionMode.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.labelJpeg2000CompressionMode.Name = "labelJpeg2000CompressionMode";
            // 
            // sliderControlJpeg2000Ratio
            // 
            resources.ApplyResources(this.sliderControlJpeg2000Ratio, "sliderControlJpeg2000Ratio");
            this.sliderControlJpeg2000Ratio.AutoTics = true;
            this.sliderControlJpeg2000Ratio.AutoValidation = true;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.sliderControlJpeg2000Ratio, 2);
            this.sliderControlJpeg2000Ratio.DelayedValueChangedEvent = true;
            this.sliderControlJpeg2000Ratio.DelayedValueChangedEventDelay = 800;
            this.sliderControlJpeg2000Ratio.ForeColor = System.Drawing.Color.White;
            this.sliderControlJpeg2000Ratio.LargeChange = 1D;
            this.sliderControlJpeg2000Ratio.Maximum = 0D;
            this.sliderControlJpeg2000Ratio.Minimum = 0D;
            this.sliderControlJpeg2000Ratio.Name = "sliderControlJpeg2000Ratio";
            this.sliderControlJpeg2000Ratio.NumericFormat = "F0";
            this.sliderControlJpeg2000Ratio.Reset = 0D;
            this.sliderControlJpeg2000Ratio.SliderEnabled = true;
            this.sliderControlJpeg2000Ratio.SmallChange = 1D;
            this.sliderControlJpeg2000Ratio.TickFrequency = 0.1D;
            this.sliderControlJpeg2000Ratio.Title = null;
            this.sliderControlJpeg2000Ratio.TitleWidth = 90;
            this.sliderControlJpeg2000Ratio.ValidationDelay = 2000;
            this.sliderControlJpeg2000Ratio.Value = 0D;
            // 
            // sliderControlJpeg2000FileSize
            // 
            resources.ApplyResources(this.sliderControlJpeg2000FileSize, "sliderControlJpeg2000FileSize");
            this.sliderControlJpeg2000FileSize.AutoTics = true;
            this.sliderControlJpeg2000FileSize.AutoValidation = true;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.sliderControlJpeg2000FileSize, 2);
            this.sliderControlJpeg2000FileSize.DelayedValueChangedEvent = true;
            this.sliderControlJpeg2000FileSize.DelayedValueChangedEventDelay = 800;
            this.sliderControlJpeg2000FileSize.ForeColor = System.Drawing.Color.White;
            this.sliderControlJpeg2000FileSize.LargeChange = 1D;
            this.sliderControlJpeg2000FileSize.Maximum = 0D;
            this.sliderControlJpeg2000FileSize.Minimum = 0D;
            this.sliderControlJpeg2000FileSize.Name = "sliderControlJpeg2000FileSize";
            this.sliderControlJpeg2000FileSize.NumericFormat = "F0";
            this.sliderControlJpeg2000FileSize.Reset = 0D;
            this.sliderControlJpeg2000FileSize.SliderEnabled = true;
            this.sliderControlJpeg2000FileSize.SmallChange = 1D;
            this.sliderControlJpeg2000FileSize.TickFrequency = 0.1D;
            this.sliderControlJpeg2000FileSize.Title = null;
            this.sliderControlJpeg2000FileSize.TitleWidth = 90;
            this.sliderControlJpeg2000FileSize.ValidationDelay = 2000;
            this.sliderControlJpeg2000FileSize.Value = 0D;
            // 
            // labelPdfLosslessCompressionInfo
            // 
            resources.ApplyResources(this.labelPdfLosslessCompressionInfo, "labelPdfLosslessCompressionInfo");
            this.tableLayoutPanelSimple1.SetColumnSpan(this.labelPdfLosslessCompressionInfo, 2);
            this.labelPdfLosslessCompressionInfo.ForeColor = System.Drawing.Color.White;
            this.labelPdfLosslessCompressionInfo.ForeColorDisabled = System.Drawing.Color.DarkGray;
            this.labelPdfLosslessCompressionInfo.Name = "labelPdfLosslessCompressionInfo";
            // 
            // sliderControlPdfQuality
            // 
            resources.ApplyResources(this.sliderControlPdfQuality, "sliderControlPdfQuality");
            this.sliderControlPdfQuality.AutoTics = true;
            this.sliderControlPdfQuality.AutoValidation = true;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.sliderControlPdfQuality, 2);
            this.sliderControlPdfQuality.DelayedValueChangedEvent = true;
            this.sliderControlPdfQuality.DelayedValueChangedEventDelay = 800;
            this.sliderControlPdfQuality.ForeColor = System.Drawing.Color.White;
            this.sliderControlPdfQuality.LargeChange = 1D;
            this.sliderControlPdfQuality.Maximum = 0D;
            this.sliderControlPdfQuality.Minimum = 0D;
            this.sliderControlPdfQuality.Name = "sliderControlPdfQuality";
            this.sliderControlPdfQuality.NumericFormat = "F0";
            this.sliderControlPdfQuality.Reset = 75D;
            this.sliderControlPdfQuality.SliderEnabled = true;
            this.sliderControlPdfQuality.SmallChange = 1D;
            this.sliderControlPdfQuality.TickFrequency = 0.1D;
            this.sliderControlPdfQuality.Title = null;
            this.sliderControlPdfQuality.TitleWidth = 90;
            this.sliderControlPdfQuality.ValidationDelay = 2000;
            this.sliderControlPdfQuality.Value = 0D;
            // 
            // labelPdfQualityInfo
            // 
            this.tableLayoutPanelSimple1.SetColumnSpan(this.labelPdfQualityInfo, 2);
            resources.ApplyResources(this.labelPdfQualityInfo, "labelPdfQualityInfo");
            this.labelPdfQualityInfo.ForeColor = System.Drawing.Color.White;
            this.labelPdfQualityInfo.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.labelPdfQualityInfo.Name = "labelPdfQualityInfo";
            // 
            // tiffUseBigTiffCheckBox
            // 
            resources.ApplyResources(this.tiffUseBigTiffCheckBox, "tiffUseBigTiffCheckBox");
            this.tiffUseBigTiffCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.tiffUseBigTiffCheckBox, 2);
            this.tiffUseBigTiffCheckBox.ForeColor = System.Drawing.Color.White;
            this.tiffUseBigTiffCheckBox.Name = "tiffUseBigTiffCheckBox";
            this.tiffUseBigTiffCheckBox.UseVisualStyleBackColor = true;
            // 
            // labelTiffByteOrder
            // 
            resources.ApplyResources(this.labelTiffByteOrder, "labelTiffByteOrder");
            this.labelTiffByteOrder.ForeColor = System.Drawing.Color.White;
            this.labelTiffByteOrder.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.labelTiffByteOrder.Name = "labelTiffByteOrder";
            // 
            // labelTiffCompression
            // 
            resources.ApplyResources(this.labelTiffCompression, "labelTiffCompression");
            this.labelTiffCompression.ForeColor = System.Drawing.Color.White;
            this.labelTiffCompression.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.labelTiffCompression.Name = "labelTiffCompression";
            // 
            // labelTiffCompressionInfo
            // 
            resources.ApplyResources(this.labelTiffCompressionInfo, "labelTiffCompressionInfo");
            this.labelTiffCompressionInfo.AutoEllipsis = true;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.labelTiffCompressionInfo, 2);
            this.labelTiffCompressionInfo.ForeColor = System.Drawing.Color.White;
            this.labelTiffCompressionInfo.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.labelTiffCompressionInfo.Name = "labelTiffCompressionInfo";
            // 
            // labelTiffBwCompression
            // 
            resources.ApplyResources(this.labelTiffBwCompression, "labelTiffBwCompression");
            this.labelTiffBwCompression.ForeColor = System.Drawing.Color.White;
            this.labelTiffBwCompression.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.labelTiffBwCompression.Name = "labelTiffBwCompression";
            // 
            // sliderControlDwfQuality
            // 
            resources.ApplyResources(this.sliderControlDwfQuality, "sliderControlDwfQuality");
            this.sliderControlDwfQuality.AutoTics = true;
            this.sliderControlDwfQuality.AutoValidation = true;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.sliderControlDwfQuality, 2);
            this.sliderControlDwfQuality.DelayedValueChangedEvent = true;
            this.sliderControlDwfQuality.DelayedValueChangedEventDelay = 800;
            this.sliderControlDwfQuality.ForeColor = System.Drawing.Color.White;
            this.sliderControlDwfQuality.LargeChange = 1D;
            this.sliderControlDwfQuality.Maximum = 0D;
            this.sliderControlDwfQuality.Minimum = 0D;
            this.sliderControlDwfQuality.Name = "sliderControlDwfQuality";
            this.sliderControlDwfQuality.NumericFormat = "F0";
            this.sliderControlDwfQuality.Reset = 0D;
            this.sliderControlDwfQuality.SliderEnabled = true;
            this.sliderControlDwfQuality.SmallChange = 1D;
            this.sliderControlDwfQuality.TickFrequency = 0.1D;
            this.sliderControlDwfQuality.Title = null;
            this.sliderControlDwfQuality.TitleWidth = 90;
            this.sliderControlDwfQuality.ValidationDelay = 2000;
            this.sliderControlDwfQuality.Value = 0D;
            // 
            // labelDwfQualityInfo
            // 
            resources.ApplyResources(this.labelDwfQualityInfo, "labelDwfQualityInfo");
            this.labelDwfQualityInfo.AutoEllipsis = true;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.labelDwfQualityInfo, 2);
            this.labelDwfQualityInfo.ForeColor = System.Drawing.Color.White;
            this.labelDwfQualityInfo.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.labelDwfQualityInfo.Name = "labelDwfQualityInfo";
            // 
            // sliderControlDwfSmoothing
            // 
            resources.ApplyResources(this.sliderControlDwfSmoothing, "sliderControlDwfSmoothing");
            this.sliderControlDwfSmoothing.AutoTics = true;
            this.sliderControlDwfSmoothing.AutoValidation = true;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.sliderControlDwfSmoothing, 2);
            this.sliderControlDwfSmoothing.DelayedValueChangedEvent = true;
            this.sliderControlDwfSmoothing.DelayedValueChangedEventDelay = 800;
            this.sliderControlDwfSmoothing.ForeColor = System.Drawing.Color.White;
            this.sliderControlDwfSmoothing.LargeChange = 1D;
            this.sliderControlDwfSmoothing.Maximum = 0D;
            this.sliderControlDwfSmoothing.Minimum = 0D;
            this.sliderControlDwfSmoothing.Name = "sliderControlDwfSmoothing";
            this.sliderControlDwfSmoothing.NumericFormat = "F0";
            this.sliderControlDwfSmoothing.Reset = 0D;
            this.sliderControlDwfSmoothing.SliderEnabled = true;
            this.sliderControlDwfSmoothing.SmallChange = 1D;
            this.sliderControlDwfSmoothing.TickFrequency = 0.1D;
            this.sliderControlDwfSmoothing.Title = null;
            this.sliderControlDwfSmoothing.TitleWidth = 90;
            this.sliderControlDwfSmoothing.ValidationDelay = 2000;
            this.sliderControlDwfSmoothing.Value = 0D;
            // 
            // labelDwfSmoothingInfo
            // 
            resources.ApplyResources(this.labelDwfSmoothingInfo, "labelDwfSmoothingInfo");
            this.labelDwfSmoothingInfo.AutoEllipsis = true;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.labelDwfSmoothingInfo, 2);
            this.labelDwfSmoothingInfo.ForeColor = System.Drawing.Color.White;
            this.labelDwfSmoothingInfo.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.labelDwfSmoothingInfo.Name = "labelDwfSmoothingInfo";
            // 
            // labelDwfBwCompression
            // 
            resources.ApplyResources(this.labelDwfBwCompression, "labelDwfBwCompression");
            this.labelDwfBwCompression.ForeColor = System.Drawing.Color.White;
            this.labelDwfBwCompression.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.labelDwfBwCompression.Name = "labelDwfBwCompression";
            // 
            // sliderControlPngCompression
            // 
            resources.ApplyResources(this.sliderControlPngCompression, "sliderControlPngCompression");
            this.sliderControlPngCompression.AutoTics = true;
            this.sliderControlPngCompression.AutoValidation = true;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.sliderControlPngCompression, 2);
            this.sliderControlPngCompression.DelayedValueChangedEvent = true;
            this.sliderControlPngCompression.DelayedValueChangedEventDelay = 800;
            this.sliderControlPngCompression.ForeColor = System.Drawing.Color.White;
            this.sliderControlPngCompression.LargeChange = 1D;
            this.sliderControlPngCompression.Maximum = 0D;
            this.sliderControlPngCompression.Minimum = 0D;
            this.sliderControlPngCompression.Name = "sliderControlPngCompression";
            this.sliderControlPngCompression.NumericFormat = "F0";
            this.sliderControlPngCompression.Reset = 0D;
            this.sliderControlPngCompression.SliderEnabled = true;
            this.sliderControlPngCompression.SmallChange = 1D;
            this.sliderControlPngCompression.TickFrequency = 0.1D;
            this.sliderControlPngCompression.Title = null;
            this.sliderControlPngCompression.TitleWidth = 90;
            this.sliderControlPngCompression.ValidationDelay = 2000;
            this.sliderControlPngCompression.Value = 0D;
            // 
            // bmpCompressionMenu
            // 
            resources.ApplyResources(this.bmpCompressionMenu, "bmpCompressionMenu");
            this.bmpCompressionMenu.DropDownEnable = true;
            this.bmpCompressionMenu.ForeColor = System.Drawing.Color.White;
            this.bmpCompressionMenu.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.bmpCompressionMenu.Name = "bmpCompressionMenu";
            this.bmpCompressionMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // bmpDirectionMenu
            // 
            resources.ApplyResources(this.bmpDirectionMenu, "bmpDirectionMenu");
            this.bmpDirectionMenu.DropDownEnable = true;
            this.bmpDirectionMenu.ForeColor = System.Drawing.Color.White;
            this.bmpDirectionMenu.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.bmpDirectionMenu.Name = "bmpDirectionMenu";
            this.bmpDirectionMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // calsOrientationMenu
            // 
            resources.ApplyResources(this.calsOrientationMenu, "calsOrientationMenu");
            this.calsOrientationMenu.DropDownEnable = true;
            this.calsOrientationMenu.ForeColor = System.Drawing.Color.White;
            this.calsOrientationMenu.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.calsOrientationMenu.Name = "calsOrientationMenu";
            this.calsOrientationMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // calsSubTypeMenu
            // 
            resources.ApplyResources(this.calsSubTypeMenu, "calsSubTypeMenu");
            this.calsSubTypeMenu.DropDownEnable = true;
            this.calsSubTypeMenu.ForeColor = System.Drawing.Color.White;
            this.calsSubTypeMenu.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.calsSubTypeMenu.Name = "calsSubTypeMenu";
            this.calsSubTypeMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // jpeg2000CompressionModeMenu
            // 
            resources.ApplyResources(this.jpeg2000CompressionModeMenu, "jpeg2000CompressionModeMenu");
            this.jpeg2000CompressionModeMenu.DropDownEnable = true;
            this.jpeg2000CompressionModeMenu.ForeColor = System.Drawing.Color.White;
            this.jpeg2000CompressionModeMenu.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.jpeg2000CompressionModeMenu.Name = "jpeg2000CompressionModeMenu";
            this.jpeg2000CompressionModeMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pdfArchiveCheckBox
            // 
            resources.ApplyResources(this.pdfArchiveCheckBox, "pdfArchiveCheckBox");
            this.pdfArchiveCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.pdfArchiveCheckBox, 2);
            this.pdfArchiveCheckBox.ForeColor = System.Drawing.Color.White;
            this.pdfArchiveCheckBox.Name = "pdfArchiveCheckBox";
            this.pdfArchiveCheckBox.UseVisualStyleBackColor = true;
            // 
            // pdfLosslessCompressionCheckBox
            // 
            resources.ApplyResources(this.pdfLosslessCompressionCheckBox, "pdfLosslessCompressionCheckBox");
            this.pdfLosslessCompressionCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.pdfLosslessCompressionCheckBox, 2);
            this.pdfLosslessCompressionCheckBox.ForeColor = System.Drawing.Color.White;
            this.pdfLosslessCompressionCheckBox.Name = "pdfLosslessCompressionCheckBox";
            this.pdfLosslessCompressionCheckBox.UseVisualStyleBackColor = true;
            // 
            // tiffByteOrderMenu
            // 
            resources.ApplyResources(this.tiffByteOrderMenu, "tiffByteOrderMenu");
            this.tiffByteOrderMenu.DropDownEnable = true;
            this.tiffByteOrderMenu.ForeColor = System.Drawing.Color.White;
            this.tiffByteOrderMenu.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.tiffByteOrderMenu.Name = "tiffByteOrderMenu";
            this.tiffByteOrderMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tiffCompressionMenu
            // 
            resources.ApplyResources(this.tiffCompressionMenu, "tiffCompressionMenu");
            this.tiffCompressionMenu.DropDownEnable = true;
            this.tiffCompressionMenu.ForeColor = System.Drawing.Color.White;
            this.tiffCompressionMenu.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.tiffCompressionMenu.Name = "tiffCompressionMenu";
            this.tiffCompressionMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tiffBwCompressionMenu
            // 
            resources.ApplyResources(this.tiffBwCompressionMenu, "tiffBwCompressionMenu");
            this.tiffBwCompressionMenu.DropDownEnable = true;
            this.tiffBwCompressionMenu.ForeColor = System.Drawing.Color.White;
            this.tiffBwCompressionMenu.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.tiffBwCompressionMenu.Name = "tiffBwCompressionMenu";
            this.tiffBwCompressionMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dwfBwCompressionMenu
            // 
            resources.ApplyResources(this.dwfBwCompressionMenu, "dwfBwCompressionMenu");
            this.dwfBwCompressionMenu.DropDownEnable = true;
            this.dwfBwCompressionMenu.ForeColor = System.Drawing.Color.White;
            this.dwfBwCompressionMenu.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.dwfBwCompressionMenu.Name = "dwfBwCompressionMenu";
            this.dwfBwCompressionMenu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelPngSaveAs16BitInfo
            // 
            resources.ApplyResources(this.labelPngSaveAs16BitInfo, "labelPngSaveAs16BitInfo");
            this.labelPngSaveAs16BitInfo.AutoEllipsis = true;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.labelPngSaveAs16BitInfo, 2);
            this.labelPngSaveAs16BitInfo.ForeColor = System.Drawing.Color.White;
            this.labelPngSaveAs16BitInfo.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.labelPngSaveAs16BitInfo.Name = "labelPngSaveAs16BitInfo";
            // 
            // pngSaveAs16BitCheckBox
            // 
            resources.ApplyResources(this.pngSaveAs16BitCheckBox, "pngSaveAs16BitCheckBox");
            this.pngSaveAs16BitCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.pngSaveAs16BitCheckBox, 2);
            this.pngSaveAs16BitCheckBox.ForeColor = System.Drawing.Color.White;
            this.pngSaveAs16BitCheckBox.Name = "pngSaveAs16BitCheckBox";
            this.pngSaveAs16BitCheckBox.UseVisualStyleBackColor = true;
            // 
            // labelTiffSaveAs16BitInfo
            // 
            resources.ApplyResources(this.labelTiffSaveAs16BitInfo, "labelTiffSaveAs16BitInfo");
            this.labelTiffSaveAs16BitInfo.AutoEllipsis = true;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.labelTiffSaveAs16BitInfo, 2);
            this.labelTiffSaveAs16BitInfo.ForeColor = System.Drawing.Color.White;
            this.labelTiffSaveAs16BitInfo.ForeColorDisabled = System.Drawing.Color.DimGray;
            this.labelTiffSaveAs16BitInfo.Name = "labelTiffSaveAs16BitInfo";
            // 
            // tiffSaveAs16BitCheckBox
            // 
            resources.ApplyResources(this.tiffSaveAs16BitCheckBox, "tiffSaveAs16BitCheckBox");
            this.tiffSaveAs16BitCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.tiffSaveAs16BitCheckBox, 2);
            this.tiffSaveAs16BitCheckBox.ForeColor = System.Drawing.Color.White;
            this.tiffSaveAs16BitCheckBox.Name = "tiffSaveAs16BitCheckBox";
            this.tiffSaveAs16BitCheckBox.UseVisualStyleBackColor = true;
            // 
            // OutputFileFormatOptionsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanelSimple1);
            this.Name = "OutputFileFormatOptionsPanel";
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Controls.TableLayoutPanelSimple tableLayoutPanelSimple1;
        internal Controls.SliderControl sliderControlJpeg2000FileSize;
        internal Controls.SliderControl sliderControlJpeg2000Ratio;
        internal Controls.LabelSimple  labelJpeg2000CompressionMode;
        internal Controls.SliderControl sliderControlJpeg2000ProgressiveScanLayers;
        internal Controls.SliderControl sliderControlJpegQuality;
        private Controls.LabelSimple labelCalsOrientation;
        private Controls.LabelSimple labelCalsSubType;
        private Controls.SliderControl sliderControlPdfQuality;
        private Controls.LabelSimple labelTiffByteOrder;
        private Controls.LabelSimple labelTiffCompression;
        private Controls.LabelSimple labelTiffBwCompression;
        private Controls.SliderControl sliderControlDwfQuality;
        private Controls.SliderControl sliderControlDwfSmoothing;
        private Controls.LabelSimple labelDwfBwCompression;
        private Controls.SliderControl sliderControlPngCompression;
        private Controls.LabelSimple labelBmpDirection;
        private Controls.LabelSimple labelBmpDirectionInfo;
        private Controls.LabelSimple labelBmpCompression;
        private Controls.LabelSimple labelBmpCompressionInfo;
        private Controls.LabelSimple labelPdfLosslessCompressionInfo;
        private Controls.LabelSimple labelPdfQualityInfo;
        private Controls.LabelSimple labelTiffCompressionInfo;
        private Controls.LabelSimple labelDwfQualityInfo;
        private Controls.LabelSimple labelDwfSmoothingInfo;
        private Controls.ComboBox bmpCompressionMenu;
        private Controls.ComboBox bmpDirectionMenu;
        private Controls.ComboBox calsOrientationMenu;
        private Controls.ComboBox calsSubTypeMenu;
        internal Controls.ComboBox jpeg2000CompressionModeMenu;
        private Controls.ComboBox tiffByteOrderMenu;
        private Controls.ComboBox tiffCompressionMenu;
        private Controls.ComboBox tiffBwCompressionMenu;
        private Controls.ComboBox dwfBwCompressionMenu;
        private Controls.CheckBoxSimple pdfArchiveCheckBox;
        private Controls.CheckBoxSimple pdfLosslessCompressionCheckBox;
        private Controls.CheckBoxSimple tiffUseBigTiffCheckBox;
        private Controls.CheckBoxSimple pngSaveAs16BitCheckBox;
        private Controls.LabelSimple labelPngSaveAs16BitInfo;
        private Controls.CheckBoxSimple tiffSaveAs16BitCheckBox;
        private Controls.LabelSimple labelTiffSaveAs16BitInfo;
    }
}
