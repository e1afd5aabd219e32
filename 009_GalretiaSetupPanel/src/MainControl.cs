/*
 * Hosts a vertical stack of collapsible header panels inside a scroll panel, each holding one
 * settings control: scan, input file, image adjust, output file, printer or accounting. The Mode
 * setter decides which panels are shown. Scan and Copy show the scan-side panels, File shows the
 * file-side panels, and accounting shows in all three. EnableTwain narrows the work done by engine
 * hookup, control initialization and several setters to the scan-side controls. InitializeControls
 * reads the ScanOperations property, so that property must be assigned before the method runs.
 * Validate and Save only combine the validation results of the child controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IxroRo;
using IxroRo.TouchSupport;
using IxnoRel.StateMachine;
using Galretia.SetupPanel.ActionPanel;

namespace Galretia.SetupPanel
{
    public partial class MainControl : UserControl, ITouchScroll
    {
        public IActionPanelHandler ActionPanelHandler
        {
            // Write-only pass-through; nothing is stored on this control, the handler lives on the
            // scan control's view model.
            set { ScanControl.ViewModel.ActionPanelHandler = value; }
        }

        public ScanControlViewModel ScanControlViewModel
        {
            get { return ScanControl.ViewModel; }
        }

        /// <summary>
        /// Returns the copy-side printer control when file is false and the file-side one when it
        /// is true.
        /// </summary>
        public OutputPrinterControl GetPrinterControl(bool file)
        {
            if (!file)
            {
                return CopyPrintControl;
            }
            return FilePrintControl;
        }

        /// <summary>
        /// Assigned from outside; InitializeControls dereferences it, so it must be non-null before
        /// that call.
        /// </summary>
        public GalretiaScanOperations ScanOperations { get; set; }

        #region constructor

        public MainControl()
        {
            InitializeComponent();
            // Must follow InitializeComponent because it walks the panels created there; it
            // overrides designer colours and border values (for example, header BorderThickness
            // goes from 0 to 1 and main-area BorderThickness from 1 to 0).
            InitializePanels();

            FileOutputFileControl.FileMode = true;
            ScanOutputFileControl.FileMode = false;

            FilePrintControl.FileMode = true;
            CopyPrintControl.FileMode = false;

            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            // Set before Mode because the Mode setter reads EnableTwain to decide whether the scan
            // output panel is shown.
            EnableTwain = false;

            Mode = Mode.Scan;

            // Both image-adjust controls forward into the same three handlers, so subscribers to
            // this control's events are notified whichever mode is active.
            var imageAdjControls = new[]
            {ScanImageAdjustControl, FileImageAdjustControl};
            foreach (var ctrl in imageAdjControls)
            {
                ctrl.ViewModel.ColorPickerStart += ImageAdjustControl_ColorPicker;
                ctrl.ViewModel.ColorPickerStop += ImageAdjustControl_StopColorPicker;
                ctrl.ViewModel.AlignedToMeasureTool += ImageAdjustControl_AlignedToMeasureTool;
            }

            // Copy printing is grouped with the scan side here, matching the Mode setter, where
            // Copy shows the scan panels plus CopyPrintFlowPanel.
            MountExpandingHandler(ScanControl, ScanFlowPanel_Expanding);
            MountExpandingHandler(ScanImageAdjustControl, ScanFlowPanel_Expanding);
            MountExpandingHandler(ScanOutputFileControl, ScanFlowPanel_Expanding);
            MountExpandingHandler(CopyPrintControl, ScanFlowPanel_Expanding);

            MountExpandingHandler(FileInputFileControl, FileFlowPanel_Expanding);
            MountExpandingHandler(FileImageAdjustControl, FileFlowPanel_Expanding);
            MountExpandingHandler(FileOutputFileControl, FileFlowPanel_Expanding);
            MountExpandingHandler(FilePrintControl, FileFlowPanel_Expanding);

            // Brings each panel's Enabled in line with this control's Enabled before first
            // display.
            UpdateEnabled();
        }
        #endregion

        /// <summary>
        /// Write-only pass-through; only ScanControl receives the form.
        /// </summary>
        public Form MainForm
        {            
            set
            {
                ScanControl.MainForm = value;
            }
        }

		#region panel initialization

		/// <summary>
		/// Applies one common look to each FlowHeaderPanel that is a direct child of the scroll
		/// panel's main area; other child types are skipped.
		/// </summary>
		private void InitializePanels()
		{
			foreach (Control ctrl in ScrollPanel.PanelMain.Controls)
			{                
				if (ctrl is FlowHeaderPanel fhp)
				{
					fhp.PanelHeader.BackgroundImage = Properties.Resources.Blank_ico;
					fhp.PanelHeader.BorderColor = GalretiaColors.BackColorFrame;
					fhp.PanelHeader.BackColor = GalretiaColors.TopPanelColor;
					fhp.PanelHeader.ForeColor = Color.Black;
					fhp.PanelHeader.BorderStyle = BorderStyle.None;
					fhp.PanelHeader.BorderThickness = 1;
					fhp.PanelHeader.RoundedRectRadiusLower = 0;
					fhp.PanelHeader.RoundedRectRadiusUpper = 0;

					fhp.PanelMain.ForeColor = Color.Black;
					fhp.PanelMain.BackColor = GalretiaColors.BackColorFrame;
					fhp.PanelMain.BorderColor = GalretiaColors.BackColorFrame;
					fhp.PanelMain.BorderThickness = 0;
				}
			}
		}

		#endregion

		#region touch support

		/// <summary>
		/// Implements ITouchScroll by delegating the pixel offset straight to the scroll panel.
		/// </summary>
		public void PixelScroll(int change)
        {
            ScrollPanel.PixelScroll(change);
        }

        public ImageAdjustControl CurrentImageAdjustControl
        {
            // File mode maps to the file-side control; Scan and Copy both map to the scan-side
            // one.
            get { return Mode == Mode.File ? FileImageAdjustControl : ScanImageAdjustControl; }
        }

        #endregion

        #region image adjustment control notifications

        /// <summary>
        /// These are re-raised with this control as the sender and fresh EventArgs, so handlers
        /// never see the originating view model.
        /// </summary>
        public event EventHandler ColorPicker;
        public event EventHandler ColorPickerStop;
        public event EventHandler AlignedToMeasureTool;

        public bool FileChangedSinceLoaded
        {
            set
            {
                // With Twain enabled, the value is discarded entirely, because the file-side
                // controls take no part in that setup.
                if (EnableTwain)
                {
                    return;
                }

                FileImageAdjustControl.FileChangedSinceLoaded = value;
                FileOutputFileControl.FileChangedSinceLoaded = value;
            }
        }
        #endregion

        public bool DisableCriticalControls
        {
            set
            {
                // The scan-side controls always receive the flag; the file image-adjust control
                // receives it only when Twain is off.
                ScanControl.DisableCriticalControls = value;
                ScanImageAdjustControl.DisableCriticalControls = value;

                if (EnableTwain)
                {
                    return;
                }

                FileImageAdjustControl.DisableCriticalControls = value;
            }
        }

        /// <summary>
        /// Read at the moment each dependent member runs, so it must be set before
        /// EngineInitialized, InitializeControls and the Mode assignment. Changing it later does
        /// not re-evaluate the scan output panel's visibility until Mode is assigned again.
        /// </summary>
        public bool EnableTwain { private get; set; }

        public bool ViewerHasImage
        {
            // Goes only to the control for the current mode; switching Mode afterwards does not
            // carry the value over to the other control.
            set { CurrentImageAdjustControl.ViewerHasImage = value; }
        }

        private void ImageAdjustControl_ColorPicker(object sender, EventArgs e)
        {
            ColorPicker?.Invoke(this, new EventArgs());
        }

        private void ImageAdjustControl_StopColorPicker(object sender, EventArgs e)
        {
            ColorPickerStop?.Invoke(this, new EventArgs());
        }

        private void ImageAdjustControl_AlignedToMeasureTool(object sender, EventArgs e)
        {
            AlignedToMeasureTool?.Invoke(this, new EventArgs());
        }

        #region initialization

        public void EngineInitialized(BusinessEngine engine)
        {
            // The operations objects are pulled out up front, but only the controls after the
            // Twain check use them.
            GalretiaFileOperations fileOperations = engine.FileOperations;
            GalretiaScanOperations scanOperations = engine.ScanOperations;
            GalretiaGeneralOperations generalOperations = engine.GeneralOperations;
            StateMachine stateMachine = engine.StateMachine;
            Events events = engine.Events;


            // Only the two scan-side controls are wired when Twain is on; everything below,
            // including AccountingControl, is skipped.
            ScanControl.EngineInitialized(engine);
            ScanImageAdjustControl.EngineInitialized(engine);

            if (EnableTwain)
            {
                return;
            }

            FileInputFileControl.EngineInitialized(engine);
            FileImageAdjustControl.EngineInitialized(engine);

            // The output and printer controls receive individual operations objects instead of the
            // whole engine.
            ScanOutputFileControl.EngineInitialized(fileOperations, scanOperations, events);
            FileOutputFileControl.EngineInitialized(fileOperations, scanOperations, events);

            CopyPrintControl.EngineInitialized(fileOperations, scanOperations, generalOperations, stateMachine);
            FilePrintControl.EngineInitialized(fileOperations, scanOperations, generalOperations, stateMachine);

            AccountingControl.EngineInitialized(engine);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

            // Re-applies Enabled to the panels each time this control's Enabled changes.
            UpdateEnabled();
        }

        public void UpdateEnabled()
        {
            // Layout is suspended so that toggling several panels causes a single relayout on
            // ResumeLayout.
            SuspendLayout();
            foreach (Control ctrl in ScrollPanel.PanelMain.Controls)
            {
                if (ctrl is FlowHeaderPanel fhp)
                {
                    fhp.Enabled = Enabled;
                }
            }
            ResumeLayout();
            
            // This child is the only one told explicitly to refresh its own enabled state after
            // the panels change.
            ScanOutputFileControl.UpdateEnabled();
        }
        #endregion

        #region load and save
        
        /// <summary>
        /// The panels are disabled for the whole sequence so the user cannot edit while controls
        /// are being filled.
        /// </summary>
        public void InitializeControls()
        {            
            foreach (Control ctrl in ScrollPanel.PanelMain.Controls)
            {
                if (ctrl is FlowHeaderPanel)
                {
                    ctrl.Enabled = false;
                }
            }
            // Each DoEvents processes pending window messages between steps, which keeps the UI
            // painting but also lets other queued handlers run before this method returns.
            Application.DoEvents();
            if (!EnableTwain)
            {
                FileInputFileControl.InitializeControls();
                Application.DoEvents();
            }

            ScanImageAdjustControl.InitializeControls();
            Application.DoEvents();

            if (!EnableTwain)
            {
                FileImageAdjustControl.InitializeControls();
                Application.DoEvents();

                ScanOutputFileControl.InitializeControls();
                Application.DoEvents();
                FileOutputFileControl.InitializeControls();
                Application.DoEvents();

                CopyPrintControl.InitializeControls();
                Application.DoEvents();
                FilePrintControl.InitializeControls();
                Application.DoEvents();
            }

            // Each ForceNotifyParams call makes a settings object push its current parameters to
            // listeners, so the freshly initialized controls pick up the stored values. The file,
            // destination, printer and adjustment settings are skipped under Twain.
            if (!EnableTwain)
            {
                BusinessEngine.Instance.FileOperations.DestinationSettings.ForceNotifyParams();
                Application.DoEvents();
                ScanOperations.DestinationSettings.ForceNotifyParams();
                Application.DoEvents();
                BusinessEngine.Instance.GeneralOperations.PrinterSettings.ForceNotifyParams();
                Application.DoEvents();
                BusinessEngine.Instance.FileOperations.AdjustmentSettings.ForceNotifyParams();
                Application.DoEvents();
            }

            // Preference and scan settings are re-notified in every configuration.
            BusinessEngine.Instance.GeneralOperations.PreferenceSettings.ForceNotifyParams();            
            Application.DoEvents();

            ScanOperations.OriginalSettingsScan.ForceNotifyParams();
            Application.DoEvents();
            ScanOperations.ScannerSettings.ForceNotifyParams(); ;
            Application.DoEvents();

            // Sets every panel to enabled unconditionally, whatever this control's own Enabled
            // value is at that point.
            foreach (Control ctrl in ScrollPanel.PanelMain.Controls)
            {
                if (ctrl is FlowHeaderPanel)
                {
                    ctrl.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Only validates: it checks each UserControl placed directly in a panel's main area.
        /// Because of the &amp;&amp; short-circuit, once one control fails, the later controls are
        /// not validated at all. With no user controls found, the result is true.
        /// </summary>
        public bool Save()
        {
            bool ok = true;

            foreach (Control ctrl in ScrollPanel.PanelMain.Controls)
            {
                if (ctrl is FlowHeaderPanel flowPanel)
                {
                    foreach (Control mainCtrl in flowPanel.PanelMain.Controls)
                    {
                        if (mainCtrl is UserControl user)
                        {
                            ok = ok && user.ValidateChildren(ValidationConstraints.Enabled);
                        }
                    }
                }
            }

            return ok;
        }
        #endregion

        #region validation

        public bool Validate(ValidateOperation operation)
        {
			// Runs for every operation, but its result is ignored and never affects the return
			// value.
			AccountingControl.ValidateChildren();

            switch (operation)
            {
                case ValidateOperation.Preview:
                    return ScanControl.ValidateChildren() &&
                           ScanImageAdjustControl.ValidateChildren();

                case ValidateOperation.Scan:
                    // With Twain on, the output-file check is left out, matching the Mode setter,
                    // which hides that panel under Twain.
                    if (EnableTwain)
                    {
                        return ScanControl.ValidateChildren() &&
                               ScanImageAdjustControl.Validate(ImageAdjustControl.ValidateOperation.Scan) &&
                               ScanImageAdjustControl.ValidateChildren();
                    }

                    return ScanControl.ValidateChildren() &&
                           ScanImageAdjustControl.Validate(ImageAdjustControl.ValidateOperation.Scan) &&
                           ScanImageAdjustControl.ValidateChildren() &&
                           ScanOutputFileControl.Validate(OutputFileControl.ValidateOperation.Save);

                case ValidateOperation.Print:
                    switch (Mode)
                    {
                        case Mode.Scan:
                        case Mode.Copy:
                            // Example: Print in Copy mode checks the scan settings, the scan
                            // image-adjust values and then CopyPrintControl's print setup,
                            // stopping at the first failure.
                            return ScanControl.ValidateChildren() &&
                                   ScanImageAdjustControl.Validate(ImageAdjustControl.ValidateOperation.Scan) &&
                                   ScanImageAdjustControl.ValidateChildren() &&
                                   CopyPrintControl.ValidatePrintSetup();

                        case Mode.File:
                            return FileInputFileControl.ValidateChildren() &&
                                   FileImageAdjustControl.Validate(ImageAdjustControl.ValidateOperation.Scan) &&
                                   FileImageAdjustControl.ValidateChildren() &&
                                   FilePrintControl.ValidatePrintSetup();
                    }

                    // Unmatched combinations fall out of the switch and end at the final return
                    // false.
                    break;

                case ValidateOperation.OpenFile:
                    // OpenFile is accepted only in File mode; in Scan or Copy mode it returns
                    // false.
                    if (Mode == Mode.File)
                    {
                        return FileInputFileControl.ValidateChildren() &&
                               FileImageAdjustControl.ValidateChildren() &&
                               FileOutputFileControl.Validate(OutputFileControl.ValidateOperation.Open);
                    }

                    break;

                case ValidateOperation.SaveFile:
                    // SaveFile has no Copy case, so in Copy mode the result is false.
                    switch (Mode)
                    {
                        case Mode.Scan:
                            return ScanImageAdjustControl.Validate(ImageAdjustControl.ValidateOperation.Save) &&
                                   ScanOutputFileControl.Validate(OutputFileControl.ValidateOperation.Save);

                        case Mode.File:
                            return FileInputFileControl.ValidateChildren() &&
                                   FileImageAdjustControl.Validate(ImageAdjustControl.ValidateOperation.Save) &&
                                   FileOutputFileControl.Validate(OutputFileControl.ValidateOperation.Save);
                    }

                    break;
            }

            return false;
        }
        #endregion


        /// <summary>
        /// Backing field for Mode; the getter is private, so only this class reads the current
        /// mode.
        /// </summary>
        private Mode mode;

        public Mode Mode
        {
            private get { return mode; }
            set
            {
                mode = value;

                // Hidden while the panels are toggled so the stack is not redrawn half-switched.
                // It is made visible again at the end whatever its previous visibility was.
                Visible = false;
                switch (mode)
                {
                    case Mode.Scan:
                        {
                            FilePrintFlowPanel.Visible = false;
                            CopyPrintFlowPanel.Visible = false;

                            FileOutputFileFlowPanel.Visible = false;
                            FileImageAdjustFlowPanel.Visible = false;
                            FileInputFileFlowPanel.Visible = false;

                            ScanFlowPanel.Visible = true;
                            ScanImageAdjustFlowPanel.Visible = true;
                            // Under Twain, scan output to file is not offered, so this panel stays
                            // hidden.
                            ScanOutputFileFlowPanel.Visible = !EnableTwain;

                            // The accounting panel is shown in all three modes.
                            AccountingFlowPanel.Visible = true;
                        }
                        break;
                    case Mode.Copy:
                    {
                        FilePrintFlowPanel.Visible = false;

                        FileOutputFileFlowPanel.Visible = false;
                        ScanOutputFileFlowPanel.Visible = false;
                        FileImageAdjustFlowPanel.Visible = false;
                        FileInputFileFlowPanel.Visible = false;

                        ScanFlowPanel.Visible = true;
                        ScanImageAdjustFlowPanel.Visible = true;
                        CopyPrintFlowPanel.Visible = true;

                        AccountingFlowPanel.Visible = true;
                        break;
                    }
                    case Mode.File:
                    {
                        CopyPrintFlowPanel.Visible = false;
                        ScanOutputFileFlowPanel.Visible = false;
                        ScanImageAdjustFlowPanel.Visible = false;
                        ScanFlowPanel.Visible = false;

                        FileInputFileFlowPanel.Visible = true;
                        FileImageAdjustFlowPanel.Visible = true;
                        FileOutputFileFlowPanel.Visible = true;                        
                        FilePrintFlowPanel.Visible = true;

                        AccountingFlowPanel.Visible = true;
                        break;
                    }
                }

                PerformLayout();
                Visible = true;
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            // base.OnLayout is not called, so layout here consists only of stretching the scroll
            // panel to this control's size and re-flowing its panel stack.
            ScrollPanel.Size = Size;
            ScrollPanel.PanelMain.PerformLayout();
        }

        /// <summary>
        /// Walks the entire control tree below parent recursively, including inside
        /// FlowHeaderPanels themselves. It attaches the handler to each panel whose
        /// CollapseAllOtherPanels is true, and calling it twice on the same tree attaches the
        /// handler twice.
        /// </summary>
        private static void MountExpandingHandler(Control parent, EventHandler expanding)
        {
            foreach (Control ctrl in parent.Controls)
            {
                FlowHeaderPanel fhp = ctrl as FlowHeaderPanel;
                if (fhp != null)
                {
                    if (fhp.CollapseAllOtherPanels)
                    {
                        fhp.Expanding += expanding;
                    }
                }
                MountExpandingHandler(ctrl, expanding);
            }
        }

        private void ScanFlowPanel_Expanding(object sender, EventArgs e)
        {
            // Accordion behaviour applies only in touch mode; with mouse input, several panels may
            // stay expanded at once.
            if (!AppMode.TouchMode)
                return;
            FlowHeaderPanel fhp = sender as FlowHeaderPanel;
            if (fhp == null)
                return;

            // Collapses the panels under each of the four scan-side controls except the one being
            // expanded.
            fhp.CollpaseAllButThis(ScanControl, fhp);
            fhp.CollpaseAllButThis(ScanImageAdjustControl, fhp);
            fhp.CollpaseAllButThis(ScanOutputFileControl, fhp);
            fhp.CollpaseAllButThis(CopyPrintControl, fhp);
        }

        private void FileFlowPanel_Expanding(object sender, EventArgs e)
        {
            if (!AppMode.TouchMode)
                return;
            FlowHeaderPanel fhp = sender as FlowHeaderPanel;
            if (fhp == null)
                return;
            
            // The file-side counterpart: it collapses the panels under the four file-side controls
            // other than the sender.
            fhp.CollpaseAllButThis(FileInputFileControl, fhp);
            fhp.CollpaseAllButThis(FileImageAdjustControl, fhp);
            fhp.CollpaseAllButThis(FileOutputFileControl, fhp);
            fhp.CollpaseAllButThis(FilePrintControl, fhp);
        }

        #region propagation of measuretool-on

        public void MeasureToolSet(bool on, double angle)
        {
            // Forwards the measure-tool state and angle to the image-adjust control for the
            // current mode only.
            CurrentImageAdjustControl.MeasureToolSet(on, angle);
        }
        #endregion

        /// <summary>
        /// The float argument is ignored; any zoom change switches the current mode's colour picker
        /// off.
        /// </summary>
        public void OnZoomChangedInView(object sender, float e)
        {
            CurrentImageAdjustControl.ViewModel.CurrentColorPicker.Value = ImageAdjustViewModel.ColorPickerMode.Off;
        }
    }
}
