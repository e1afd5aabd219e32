namespace Galretia.SetupPanel.SubPanels
{
	partial class BwaLevels
	{
		private System.ComponentModel.IContainer components;
		private IxroRo.SliderControl sliderBrightness;
		private IxroRo.CheckBoxSimple checkBoxInvert;
		private IxroRo.TableLayoutPanelSimple tableLayout;
		private IxroRo.SliderControl sliderGamma;
		private IxroRo.SliderControl sliderWhitePoint;
		private IxroRo.SliderControl sliderBlackPoint;
		private ZedGraph.ZedGraphControl graphHistogram;
		private IxroRo.FlowHeaderPanel flowPanelHistogram;
		private IxroRo.HorizontalLine horizontalLine;
		private IxroRo.FlowPanelAppearance flowPanelAppearance;
		private IxroRo.CheckBoxSimple checkBoxAutoWhitePoint;
		private IxroRo.CheckBoxSimple checkBoxAutoBlackPoint;
		private IxroRo.SliderControl sliderBrightness2012;
		private IxroRo.SliderControl sliderDespeckle;
		private IxroRo.SliderControl sliderHolefill;
		private IxroRo.CheckBoxSimple checkBoxGrayscale;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BwaLevels));
			this.flowPanelHistogram = new IxroRo.FlowHeaderPanel();
			this.flowPanelAppearance = new IxroRo.FlowPanelAppearance(this.components);
			this.graphHistogram = new ZedGraph.ZedGraphControl();
			this.tableLayout = new IxroRo.TableLayoutPanelSimple();
			this.sliderBrightness = new IxroRo.SliderControl();
			this.horizontalLine = new IxroRo.HorizontalLine();
			this.sliderBrightness2012 = new IxroRo.SliderControl();
			this.checkBoxGrayscale = new IxroRo.CheckBoxSimple();
			this.sliderDespeckle = new IxroRo.SliderControl();
			this.sliderHolefill = new IxroRo.SliderControl();
			this.sliderGamma = new IxroRo.SliderControl();
			this.sliderWhitePoint = new IxroRo.SliderControl();
			this.sliderBlackPoint = new IxroRo.SliderControl();
			this.checkBoxInvert = new IxroRo.CheckBoxSimple();
			this.checkBoxAutoWhitePoint = new IxroRo.CheckBoxSimple();
			this.checkBoxAutoBlackPoint = new IxroRo.CheckBoxSimple();
			((System.ComponentModel.ISupportInitialize)(this.flowPanelHistogram)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.flowPanelHistogram.PanelHeader)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.flowPanelHistogram.PanelMain)).BeginInit();
			this.flowPanelHistogram.PanelMain.SuspendLayout();
			this.flowPanelHistogram.SuspendLayout();
			this.tableLayout.SuspendLayout();
			this.SuspendLayout();
			// 
			// flowPanelHistogram
			// 
			this.flowPanelHistogram.Appearance = this.flowPanelAppearance;
			this.flowPanelHistogram.BackColor = System.Drawing.Color.Transparent;
			this.flowPanelHistogram.CollapseAllOtherPanels = false;
			this.tableLayout.SetColumnSpan(this.flowPanelHistogram, 3);
			resources.ApplyResources(this.flowPanelHistogram, "flowPanelHistogram");
			this.flowPanelHistogram.ForeColor = System.Drawing.Color.Black;
			this.flowPanelHistogram.HeaderOnly = false;
			this.flowPanelHistogram.Name = "flowPanelHistogram";
			// 
			// flowPanelHistogram.PanelHeader
			// 
			resources.ApplyResources(this.flowPanelHistogram.PanelHeader, "flowPanelHistogram.HeaderPanel");
			this.flowPanelHistogram.PanelHeader.BackColor = System.Drawing.Color.Transparent;
			this.flowPanelHistogram.PanelHeader.BorderColor = System.Drawing.Color.Transparent;
			this.flowPanelHistogram.PanelHeader.BorderThickness = 1;
			this.flowPanelHistogram.PanelHeader.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DontSort;
			this.flowPanelHistogram.PanelHeader.Flow = System.Windows.Forms.FlowDirection.LeftToRight;
			this.flowPanelHistogram.PanelHeader.ForeColor = System.Drawing.Color.White;
			this.flowPanelHistogram.PanelHeader.ManualLayout = false;
			this.flowPanelHistogram.PanelHeader.Name = "HeaderPanel";
			this.flowPanelHistogram.PanelHeader.RoundedRectRadiusLower = 0;
			this.flowPanelHistogram.PanelHeader.RoundedRectRadiusUpper = 1;
			// 
			// flowPanelHistogram.PanelMain
			// 
			this.flowPanelHistogram.PanelMain.BackColor = System.Drawing.Color.Transparent;
			this.flowPanelHistogram.PanelMain.BorderColor = System.Drawing.Color.Transparent;
			this.flowPanelHistogram.PanelMain.BorderThickness = 1;
			this.flowPanelHistogram.PanelMain.Controls.Add(this.graphHistogram);
			this.flowPanelHistogram.PanelMain.ControlSortingMethod = IxroRo.WrapPanel.ControlSortingMethodEnum.DontSort;
			resources.ApplyResources(this.flowPanelHistogram.PanelMain, "flowPanelHistogram.MainPanel");
			this.flowPanelHistogram.PanelMain.Flow = System.Windows.Forms.FlowDirection.TopDown;
			this.flowPanelHistogram.PanelMain.ManualLayout = false;
			this.flowPanelHistogram.PanelMain.Name = "MainPanel";
			this.flowPanelHistogram.PanelMain.RoundedRectRadiusLower = 1;
			this.flowPanelHistogram.PanelMain.RoundedRectRadiusUpper = 0;
			// 
			// flowPanelAppearance
			// 
			this.flowPanelAppearance.BorderColor = System.Drawing.Color.Transparent;
			this.flowPanelAppearance.ButtonAlignment = IxroRo.Alignment.Left;
			this.flowPanelAppearance.ButtonBorderColor = System.Drawing.Color.DarkGray;
			this.flowPanelAppearance.ButtonMargin = new System.Windows.Forms.Padding(7, 0, 5, 0);
			this.flowPanelAppearance.ExpandButtonBackColor = System.Drawing.Color.Gainsboro;
			this.flowPanelAppearance.ExpandButtonBorderColor = System.Drawing.Color.DarkGray;
			this.flowPanelAppearance.ExpandButtonForeColor = System.Drawing.Color.DimGray;
			this.flowPanelAppearance.ExpandButtonSize = IxroRo.ExpandButtonSize.Large;
			this.flowPanelAppearance.HeaderBackgroundImage = null;
			this.flowPanelAppearance.HeaderColor = System.Drawing.Color.Transparent;
			this.flowPanelAppearance.HeaderHeight = 20;
			this.flowPanelAppearance.HeaderMargin = new System.Windows.Forms.Padding(1, 0, 0, 0);
			this.flowPanelAppearance.LineColor = System.Drawing.Color.LightGray;
			this.flowPanelAppearance.PanelColor = System.Drawing.Color.Transparent;
			this.flowPanelAppearance.PanelExpandCollapseTime = 250;
			this.flowPanelAppearance.RoundedRectRadius = 1;
			this.flowPanelAppearance.ShowHeaderLineWhenExpanded = true;
			// 
			// graphHistogram
			// 
			this.graphHistogram.BackColor = System.Drawing.Color.Transparent;
			this.graphHistogram.EditButtons = System.Windows.Forms.MouseButtons.Left;
			resources.ApplyResources(this.graphHistogram, "graphHistogram");
			this.graphHistogram.ForeColor = System.Drawing.Color.Black;
			this.graphHistogram.IsEnableHPan = false;
			this.graphHistogram.IsEnableHZoom = false;
			this.graphHistogram.IsEnableVPan = false;
			this.graphHistogram.IsEnableVZoom = false;
			this.graphHistogram.IsPrintFillPage = false;
			this.graphHistogram.IsPrintKeepAspectRatio = false;
			this.graphHistogram.IsShowContextMenu = false;
			this.graphHistogram.IsShowCopyMessage = false;
			this.graphHistogram.Name = "graphHistogram";
			this.graphHistogram.PanModifierKeys = System.Windows.Forms.Keys.Shift;
			this.graphHistogram.ScrollGrace = 0D;
			this.graphHistogram.ScrollMaxX = 0D;
			this.graphHistogram.ScrollMaxY = 0D;
			this.graphHistogram.ScrollMaxY2 = 0D;
			this.graphHistogram.ScrollMinX = 0D;
			this.graphHistogram.ScrollMinY = 0D;
			this.graphHistogram.ScrollMinY2 = 0D;
			this.graphHistogram.TabStop = false;
			this.graphHistogram.Click += new System.EventHandler(this.graphHistogram_Click);
			// 
			// tableLayout
			// 
			resources.ApplyResources(this.tableLayout, "tableLayout");
			this.tableLayout.BackColor = System.Drawing.Color.Transparent;
			this.tableLayout.Controls.Add(this.sliderBrightness, 0, 2);
			this.tableLayout.Controls.Add(this.flowPanelHistogram, 0, 0);
			this.tableLayout.Controls.Add(this.horizontalLine, 0, 1);
			this.tableLayout.Controls.Add(this.sliderBrightness2012, 0, 3);
			this.tableLayout.Controls.Add(this.checkBoxGrayscale, 1, 4);
			this.tableLayout.Controls.Add(this.sliderDespeckle, 0, 8);
			this.tableLayout.Controls.Add(this.sliderHolefill, 0, 9);
			this.tableLayout.Controls.Add(this.sliderGamma, 0, 10);
			this.tableLayout.Controls.Add(this.sliderWhitePoint, 0, 11);
			this.tableLayout.Controls.Add(this.sliderBlackPoint, 0, 13);
			this.tableLayout.Controls.Add(this.checkBoxInvert, 0, 16);
			this.tableLayout.Controls.Add(this.checkBoxAutoWhitePoint, 0, 12);
			this.tableLayout.Controls.Add(this.checkBoxAutoBlackPoint, 0, 14);
			this.tableLayout.ForeColor = System.Drawing.Color.White;
			this.tableLayout.Name = "tableLayout";
			// 
			// sliderBrightness
			// 
			this.sliderBrightness.AllowDrop = true;
			resources.ApplyResources(this.sliderBrightness, "sliderBrightness");
			this.sliderBrightness.AutoTics = true;
			this.sliderBrightness.AutoValidation = true;
			this.sliderBrightness.BackColor = System.Drawing.Color.Transparent;
			this.tableLayout.SetColumnSpan(this.sliderBrightness, 3);
			this.sliderBrightness.DelayedValueChangedEvent = true;
			this.sliderBrightness.DelayedValueChangedEventDelay = 800;
			this.sliderBrightness.ForeColor = System.Drawing.Color.White;
			this.sliderBrightness.LargeChange = 1D;
			this.sliderBrightness.Maximum = 10D;
			this.sliderBrightness.Minimum = 0D;
			this.sliderBrightness.Name = "sliderBrightness";
			this.sliderBrightness.NumericFormat = "F0";
			this.sliderBrightness.Reset = 0D;
			this.sliderBrightness.SliderEnabled = true;
			this.sliderBrightness.SmallChange = 1D;
			this.sliderBrightness.TickFrequency = 1D;
			this.sliderBrightness.Title = null;
			this.sliderBrightness.TitleWidth = 65;
			this.sliderBrightness.ValidationDelay = 2000;
			this.sliderBrightness.Value = 5D;
			// 
			// horizontalLine
			// 
			resources.ApplyResources(this.horizontalLine, "horizontalLine");
			this.horizontalLine.BackColor = System.Drawing.Color.Transparent;
			this.tableLayout.SetColumnSpan(this.horizontalLine, 3);
			this.horizontalLine.DoubleLine = false;
			this.horizontalLine.ForeColor = System.Drawing.Color.Black;
			this.horizontalLine.LineColor = System.Drawing.Color.LightGray;
			this.horizontalLine.LineMargin = new System.Windows.Forms.Padding(0);
			this.horizontalLine.Name = "horizontalLine";
			// 
			// sliderBrightness2012
			// 
			this.sliderBrightness2012.AllowDrop = true;
			resources.ApplyResources(this.sliderBrightness2012, "sliderBrightness2012");
			this.sliderBrightness2012.AutoTics = true;
			this.sliderBrightness2012.AutoValidation = true;
			this.sliderBrightness2012.BackColor = System.Drawing.Color.Transparent;
			this.tableLayout.SetColumnSpan(this.sliderBrightness2012, 3);
			this.sliderBrightness2012.DelayedValueChangedEvent = true;
			this.sliderBrightness2012.DelayedValueChangedEventDelay = 800;
			this.sliderBrightness2012.ForeColor = System.Drawing.Color.White;
			this.sliderBrightness2012.LargeChange = 1D;
			this.sliderBrightness2012.Maximum = 10D;
			this.sliderBrightness2012.Minimum = 0D;
			this.sliderBrightness2012.Name = "sliderBrightness2012";
			this.sliderBrightness2012.NumericFormat = "F0";
			this.sliderBrightness2012.Reset = 0D;
			this.sliderBrightness2012.SliderEnabled = true;
			this.sliderBrightness2012.SmallChange = 1D;
			this.sliderBrightness2012.TickFrequency = 1D;
			this.sliderBrightness2012.Title = null;
			this.sliderBrightness2012.TitleWidth = 65;
			this.sliderBrightness2012.ValidationDelay = 2000;
			this.sliderBrightness2012.Value = 5D;
			// 
			// checkBoxGrayscale
			// 
			resources.ApplyResources(this.checkBoxGrayscale, "checkBoxGrayscale");
			this.checkBoxGrayscale.BackColor = System.Drawing.Color.Transparent;
			this.tableLayout.SetColumnSpan(this.checkBoxGrayscale, 3);
			this.checkBoxGrayscale.ForeColor = System.Drawing.Color.White;
			this.checkBoxGrayscale.Name = "checkBoxGrayscale";
			this.checkBoxGrayscale.UseVisualStyleBackColor = false;
			this.checkBoxGrayscale.CheckedChanged += new System.EventHandler(this.OnCheckBoxCheckedChanged);
			// 
			// sliderDespeckle
			// 
			resources.ApplyResources(this.sliderDespeckle, "sliderDespeckle");
			this.sliderDespeckle.AutoTics = true;
			this.sliderDespeckle.AutoValidation = true;
			this.sliderDespeckle.BackColor = System.Drawing.Color.Transparent;
			this.tableLayout.SetColumnSpan(this.sliderDespeckle, 3);
			this.sliderDespeckle.DelayedValueChangedEvent = true;
			this.sliderDespeckle.DelayedValueChangedEventDelay = 800;
			this.sliderDespeckle.ForeColor = System.Drawing.Color.White;
			this.sliderDespeckle.LargeChange = 5D;
			this.sliderDespeckle.Maximum = 15D;
			this.sliderDespeckle.Minimum = 0D;
			this.sliderDespeckle.Name = "sliderDespeckle";
			this.sliderDespeckle.NumericFormat = "F0";
			this.sliderDespeckle.Reset = 0D;
			this.sliderDespeckle.SliderEnabled = true;
			this.sliderDespeckle.SmallChange = 1D;
			this.sliderDespeckle.TickFrequency = 5D;
			this.sliderDespeckle.Title = null;
			this.sliderDespeckle.TitleWidth = 65;
			this.sliderDespeckle.ValidationDelay = 2000;
			this.sliderDespeckle.Value = 5D;
			// 
			// sliderHolefill
			// 
			resources.ApplyResources(this.sliderHolefill, "sliderHolefill");
			this.sliderHolefill.AutoTics = true;
			this.sliderHolefill.AutoValidation = true;
			this.sliderHolefill.BackColor = System.Drawing.Color.Transparent;
			this.tableLayout.SetColumnSpan(this.sliderHolefill, 3);
			this.sliderHolefill.DelayedValueChangedEvent = true;
			this.sliderHolefill.DelayedValueChangedEventDelay = 800;
			this.sliderHolefill.ForeColor = System.Drawing.Color.White;
			this.sliderHolefill.LargeChange = 5D;
			this.sliderHolefill.Maximum = 15D;
			this.sliderHolefill.Minimum = 0D;
			this.sliderHolefill.Name = "sliderHolefill";
			this.sliderHolefill.NumericFormat = "F0";
			this.sliderHolefill.Reset = 0D;
			this.sliderHolefill.SliderEnabled = true;
			this.sliderHolefill.SmallChange = 1D;
			this.sliderHolefill.TickFrequency = 5D;
			this.sliderHolefill.Title = null;
			this.sliderHolefill.TitleWidth = 65;
			this.sliderHolefill.ValidationDelay = 2000;
			this.sliderHolefill.Value = 5D;
			// 
			// sliderGamma
			// 
			resources.ApplyResources(this.sliderGamma, "sliderGamma");
			this.sliderGamma.AutoTics = true;
			this.sliderGamma.AutoValidation = true;
			this.sliderGamma.BackColor = System.Drawing.Color.Transparent;
			this.tableLayout.SetColumnSpan(this.sliderGamma, 3);
			this.sliderGamma.DelayedValueChangedEvent = true;
			this.sliderGamma.DelayedValueChangedEventDelay = 800;
			this.sliderGamma.ForeColor = System.Drawing.Color.White;
			this.sliderGamma.LargeChange = 1D;
			this.sliderGamma.Maximum = 10D;
			this.sliderGamma.Minimum = 0D;
			this.sliderGamma.Name = "sliderGamma";
			this.sliderGamma.NumericFormat = "F1";
			this.sliderGamma.Reset = 0D;
			this.sliderGamma.SliderEnabled = true;
			this.sliderGamma.SmallChange = 1D;
			this.sliderGamma.TickFrequency = 1D;
			this.sliderGamma.Title = null;
			this.sliderGamma.TitleWidth = 65;
			this.sliderGamma.ValidationDelay = 2000;
			this.sliderGamma.Value = 5D;
			// 
			// sliderWhitePoint
			// 
			resources.ApplyResources(this.sliderWhitePoint, "sliderWhitePoint");
			this.sliderWhitePoint.AutoTics = true;
			this.sliderWhitePoint.AutoValidation = true;
			this.sliderWhitePoint.BackColor = System.Drawing.Color.Transparent;
			this.tableLayout.SetColumnSpan(this.sliderWhitePoint, 3);
			this.sliderWhitePoint.DelayedValueChangedEvent = true;
			this.sliderWhitePoint.DelayedValueChangedEventDelay = 800;
			this.sliderWhitePoint.ForeColor = System.Drawing.Color.White;
			this.sliderWhitePoint.LargeChange = 1D;
			this.sliderWhitePoint.Maximum = 10D;
			this.sliderWhitePoint.Minimum = 0D;
			this.sliderWhitePoint.Name = "sliderWhitePoint";
			this.sliderWhitePoint.NumericFormat = "F0";
			this.sliderWhitePoint.Reset = 0D;
			this.sliderWhitePoint.SliderEnabled = true;
			this.sliderWhitePoint.SmallChange = 1D;
			this.sliderWhitePoint.TickFrequency = 1D;
			this.sliderWhitePoint.Title = null;
			this.sliderWhitePoint.TitleWidth = 84;
			this.sliderWhitePoint.ValidationDelay = 2000;
			this.sliderWhitePoint.Value = 5D;
			// 
			// sliderBlackPoint
			// 
			resources.ApplyResources(this.sliderBlackPoint, "sliderBlackPoint");
			this.sliderBlackPoint.AutoTics = true;
			this.sliderBlackPoint.AutoValidation = true;
			this.sliderBlackPoint.BackColor = System.Drawing.Color.Transparent;
			this.tableLayout.SetColumnSpan(this.sliderBlackPoint, 3);
			this.sliderBlackPoint.DelayedValueChangedEvent = true;
			this.sliderBlackPoint.DelayedValueChangedEventDelay = 800;
			this.sliderBlackPoint.ForeColor = System.Drawing.Color.White;
			this.sliderBlackPoint.LargeChange = 1D;
			this.sliderBlackPoint.Maximum = 10D;
			this.sliderBlackPoint.Minimum = 0D;
			this.sliderBlackPoint.Name = "sliderBlackPoint";
			this.sliderBlackPoint.NumericFormat = "F0";
			this.sliderBlackPoint.Reset = 0D;
			this.sliderBlackPoint.SliderEnabled = true;
			this.sliderBlackPoint.SmallChange = 1D;
			this.sliderBlackPoint.TickFrequency = 1D;
			this.sliderBlackPoint.Title = null;
			this.sliderBlackPoint.TitleWidth = 84;
			this.sliderBlackPoint.ValidationDelay = 2000;
			this.sliderBlackPoint.Value = 5D;
			// 
			// checkBoxInvert
			// 
			resources.ApplyResources(this.checkBoxInvert, "checkBoxInvert");
			this.checkBoxInvert.BackColor = System.Drawing.Color.Transparent;
			this.tableLayout.SetColumnSpan(this.checkBoxInvert, 3);
			this.checkBoxInvert.ForeColor = System.Drawing.Color.White;
			this.checkBoxInvert.Name = "checkBoxInvert";
			this.checkBoxInvert.UseVisualStyleBackColor = false;
			// 
			// checkBoxAutoWhitePoint
			// 
			resources.ApplyResources(this.checkBoxAutoWhitePoint, "checkBoxAutoWhitePoint");
			this.checkBoxAutoWhitePoint.BackColor = System.Drawing.Color.Transparent;
			this.tableLayout.SetColumnSpan(this.checkBoxAutoWhitePoint, 3);
			this.checkBoxAutoWhitePoint.ForeColor = System.Drawing.Color.White;
			this.checkBoxAutoWhitePoint.Name = "checkBoxAutoWhitePoint";
			this.checkBoxAutoWhitePoint.UseVisualStyleBackColor = false;
			// 
			// checkBoxAutoBlackPoint
			// 
			resources.ApplyResources(this.checkBoxAutoBlackPoint, "checkBoxAutoBlackPoint");
			this.checkBoxAutoBlackPoint.BackColor = System.Drawing.Color.Transparent;
			this.tableLayout.SetColumnSpan(this.checkBoxAutoBlackPoint, 3);
			this.checkBoxAutoBlackPoint.ForeColor = System.Drawing.Color.White;
			this.checkBoxAutoBlackPoint.Name = "checkBoxAutoBlackPoint";
			this.checkBoxAutoBlackPoint.UseVisualStyleBackColor = false;
			// 
			// BwaLevels
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.tableLayout);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.ForeColor = System.Drawing.Color.White;
			this.Name = "BwaLevels";
			((System.ComponentModel.ISupportInitialize)(this.flowPanelHistogram.PanelHeader)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.flowPanelHistogram.PanelMain)).EndInit();
			this.flowPanelHistogram.PanelMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.flowPanelHistogram)).EndInit();
			this.flowPanelHistogram.ResumeLayout(false);
			this.flowPanelHistogram.PerformLayout();
			this.tableLayout.ResumeLayout(false);
			this.tableLayout.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
