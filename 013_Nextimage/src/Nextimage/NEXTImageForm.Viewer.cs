/*
 * Ties the form's image viewer to the current file or scan-edit settings. The four private
 * accessors pick their objects from fileState each time they are read, so every method below works
 * on whichever mode is active. ViewersInitialize must run before ViewerTimerStart, since it
 * creates the timer. Viewer events are marshalled to the form's thread, and a polling timer
 * refreshes the viewer while data is loading. The frame tool's rectangle is kept in step with the
 * stored offset and size in both directions: UpdatePaperFrame pushes settings to the frame, and
 * UpdateFrameCoordinates pushes the frame back to the size policy, both through the rotation
 * helpers.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using TELSALIA.GUI.Viewer.Tools;
using System.Windows.Threading;
using IxnoRel.Settings.Group;
using IxnoRel.Settings;
using IxnoRel.Settings.SizePolicy;
using IxnoRel.StateMachine;
using TELSALIA.GUI.Viewer;
using TELSALIA.GUI.Viewer.ExtensionMethods;
using IxnoRel.Primitives;
using Nextimage.Helpers;
using IxnoRel.Settings.Item;
using System.Runtime.InteropServices;
using VelnoTia;
using Nextimage.Properties;

namespace Nextimage
{
    public partial class NEXTImageForm : Form
    {
        /// <summary>
        /// fileState is re-read on every access, so a reference kept by a caller stays on the old
        /// mode after a state change.
        /// </summary>
        private OriginalSettings originalSettingsEdit
        {
            get { return fileState ? BusinessEngine.Instance.FileOperations.OriginalSettings : BusinessEngine.Instance.ScanOperations.OriginalSettingsEdit; }
        }

        private InputOutputSizePolicy sizePolicy
        {
            get { return fileState ? BusinessEngine.Instance.FileOperations.SizePolicy : BusinessEngine.Instance.ScanOperations.SizePolicyEdit; }
        }

        private GalretiaUnits units
        {
            get { return fileState ? GalretiaUnits.File : GalretiaUnits.ScanEdit; }
        }

        private AdjustBaseSettings adjustSettings
        {
            get { return fileState ? BusinessEngine.Instance.FileOperations.AdjustmentSettings : BusinessEngine.Instance.ScanOperations.ScannerSettings; }
        }
      
        #region Viewer initialize

        private void ViewersInitialize()
        {
            ViewerHost.VisibleChanged += ViewerHost_VisibleChanged;
            SetupViewer();
            SubscribeToViewerEvents();
            IntializeViewerUpdateTimer();
        }

        private void SetupViewer()
        {
            Viewer.ZoomMaximum = 64;
            // Set after ZoomMaximum because it is computed from it.
            Viewer.ZoomMinimum = 1 / Viewer.ZoomMaximum;
            Viewer.SamplingFactorFast = 1;
            Viewer.SamplingFactorQuality = 3;
        }

        private void SubscribeToViewerEvents()
        {
            // The viewer raises WPF input events, and Invoke runs each handler synchronously on
            // the form's thread, so the raising thread waits until the handler returns.
            Viewer.MouseLeftButtonUp += (sender, args) => Invoke(new Action(() => Viewer_MouseLeftButtonUp(sender, args)));
            Viewer.MouseMove += (sender, args) => Invoke(new Action(() => Viewer_MouseMove(sender, args)));
            Viewer.ZoomChanged += (sender, zoom) => Invoke(new Action(() => Viewer_ZoomChanged(sender, zoom)));
            Viewer.Tools.MeasureLine.ToolModeChanged += (sender, mode) => Invoke(new Action(() => MeasureLine_ToolModeChanged(sender, mode)));
            Viewer.Tools.Frame.ToolModeChanged += (sender, mode) => Invoke(new Action(() => Frame_ToolModeChanged(sender, mode)));

            // Unlike the handlers above, the drag-and-drop handlers are attached directly, without
            // Invoke.
            Viewer.DragEnterOccured += NextimageForm_DragEnter;
            Viewer.DropOccured += NEXTImageForm_DragDrop;
        }

        private void ViewerSubscribeToLogicEvents()
        {
            // Subscribes to whichever settings object fileState selects at the time of the call.
            // Only width and length changes redraw the frame; offset changes do not trigger it
            // here.
            originalSettingsEdit.Width.ParamChanged += (_, __) => UpdatePaperFrame();
            originalSettingsEdit.Length.ParamChanged += (_, __) => UpdatePaperFrame();
        }
        #endregion

        #region Responding to viewers events

        private void ViewerHost_VisibleChanged(object sender, EventArgs e)
        {
            if (ViewerHost.Visible)
            {
                // When the host becomes visible with a size different from the panel's display
                // area, the panel's layout is re-run so the host's size catches up.
                if (ViewerBorderPanel.DisplayRectangle.Width != ViewerHost.Width ||
                    ViewerBorderPanel.DisplayRectangle.Height != ViewerHost.Height)
                {
                    ViewerBorderPanel.PerformLayout();
                }
            }
        }

        #region UpdateTimer Initialize

        /// <summary>
        /// Read in the tick's finally block to decide whether to re-arm the timer. ViewerTimerStop
        /// clears it, so a tick already running does not restart the timer.
        /// </summary>
        public bool TimerEnabled { get; set; }

        private void IntializeViewerUpdateTimer()
        {
            // A DispatcherTimer raises Tick on the dispatcher of the thread that creates it.
            viewerUpdateTimer = new DispatcherTimer();
            viewerUpdateTimer.Interval = TimeSpan.FromMilliseconds(20);
            viewerUpdateTimer.Tick += viewerUpdateTimer_Tick;
        }

        private void viewerUpdateTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Stopping first and restarting in finally means ticks never overlap, and the next
                // tick comes 20 ms after the previous one finished. The timer is re-armed even if
                // UpdateData throws, as long as TimerEnabled is still set.
                viewerUpdateTimer.Stop();
                Viewer.UpdateData(MemoryViewer.UpdateMethodFlags.UpdateKeepZoom | MemoryViewer.UpdateMethodFlags.UpdateData);

                if (fileState && importState)
                {
                    FileLoadLabel.Text = String.Format(Resources.FileLoadLabel, BusinessEngine.Instance.TaskProgress);
                }
            }
            finally
            {
                if (TimerEnabled)
                {
                    viewerUpdateTimer.Start();
                }
            }
        }

        private void ViewerTimerStart()
        {
            if (fileState && importState)
            {
                // Shows 0 before the first tick replaces it with BusinessEngine's TaskProgress.
                FileLoadLabel.Text = String.Format(Resources.FileLoadLabel, 0);
                FileLoadLabel.Visible = true;
            }
            TimerEnabled = true;
            // The viewer's own update pause is raised to 500 ms while this timer drives updates;
            // ViewerTimerStop restores the default.
            Viewer.SleepBetweenUpdates = TimeSpan.FromMilliseconds(500);
            viewerUpdateTimer.Start();
        }

        private void ViewerTimerStop()
        {
            if (fileState && importState)
            {
                FileLoadLabel.Visible = false;
            }
            TimerEnabled = false;
            viewerUpdateTimer.Stop();
            Viewer.SleepBetweenUpdates = Viewer.DefaultSleepBetweenUpdates;
        }
        #endregion

        private void Viewer_ZoomChanged(object sender, float zoom)
        {
            // For example, a zoom of 1.5 shows 150, and 0.125 gives 12.5, which Math.Round rounds
            // to even, giving 12.
            ZoomText.Text = String.Format("{0} {1}", Math.Round(100 * zoom), Resources.Percent);
            EnableZoomButtons(MainProvider.StateMachineProperties, false);
        }

        private void Viewer_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The last tool used decides the handling. Selection zooms into the chosen area, the
            // measure line reports its angle to the setup panel, the color picker sends the
            // averaged color, and the frame writes its rectangle back to the settings.
            var last = Viewer.Tools.Last;
            if (last == Viewer.Tools.MeasureLine)
            {
                ShowMeasureLabel();
            }
        }

        private void Viewer_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var last = Viewer.Tools.Last;
            if (last == Viewer.Tools.Selection)
            {
                OnSelectionDone();
            }
            else if (last == Viewer.Tools.MeasureLine)
            {
                SetupPanel.MeasureToolSet(true, Viewer.Tools.MeasureLine.AngleInDegrees);
                ShowMeasureLabel();
            }
            else if (last == Viewer.Tools.ColorPicker)
            {
                var averageColor = Viewer.Tools.Image.GetAverageColor(Viewer.Tools.ColorPicker.SelectedImageCoordinates);
                SetupPanel.CurrentImageAdjustControl.ViewModel.ColorPickerDone(averageColor, Viewer.Tools.ColorPicker.ImageCoordinates.ToRectangle(), Viewer.Zoom, Viewer.RotationInDegrees, Viewer.Mirror);
            }
            else if (last == Viewer.Tools.Frame)
            {
                UpdateFrameCoordinates();
            }
        }
        
        private void MeasureLine_ToolModeChanged(object sender, ToolModeType mode)
        {
            // Layout is suspended so both labels change visibility within a single layout pass.
            // Modes other than Disabled and Create are ignored.
            this.SuspendLayout();

            switch (mode)
            {
                case ToolModeType.Disabled:
                    MeasureToolLabel.Visible = false;
                    MeasureToolLabel2.Visible = false;
                    SetupPanel.MeasureToolSet(false, 0);
                    break;

                case ToolModeType.Create:
                    MeasureToolLabel.Visible = true;
                    MeasureToolLabel2.Visible = true;
                    // Starts the new measurement from zero values.
                    SetMeasureToolLabelText(new Size(0, 0), 0, 0, 0);

                    MeasureToolLabel.BringToFront();
                    MeasureToolLabel2.BringToFront();
                    break;
            }

            this.ResumeLayout();
        }

        private void Frame_ToolModeChanged(object sender, ToolModeType mode)
        {

        }
        #endregion

        #region Responding to panel events

        private void OnSelectionDone()
        {
            // The selection tool is disabled before zooming to its rectangle. ZoomAreaButton is
            // unchecked so the toggle reads off after one use.
            Viewer.Tools.SetToolMode(Viewer.Tools.Selection, ToolModeType.Disabled);
            Viewer.ZoomRectangle(Viewer.Tools.Selection.ImageCoordinates);
            Viewer.UpdateData(MemoryViewer.UpdateMethodFlags.UpdateKeepZoom);
            ZoomAreaButton.Checked = false;
        }

        private void ShowMeasureLabel()
        {
            // Width and height are taken as absolute values, rounded to whole pixels and kept at
            // zero or above; a width of -12.6 becomes 13. The length is converted from pixels to
            // the current units.
            var pixels = new Size(Math.Max(0, Convert.ToInt32(Math.Abs(Viewer.Tools.MeasureLine.Width))), Math.Max(0, Convert.ToInt32(Math.Abs(Viewer.Tools.MeasureLine.Height))));
            var lengthUnit = units.ConvertToCurrent(Viewer.Tools.MeasureLine.Length, unitType.Pixels);
            SetMeasureToolLabelText(pixels, lengthUnit, Viewer.Tools.MeasureLine.AngleInDegrees, Viewer.Tools.MeasureLine.AngleChangeInDegrees);
        }

        private void UpdateFrameCoordinates()
        {
            var imageRect = Viewer.Tools.Frame.ImageCoordinates;
            // A frame that misses the image, or is narrower or shorter than 1 mm at
            // finalResolution, is rejected, and the frame is redrawn from the stored settings. For
            // example, if 1 mm works out to 11.8 pixels, a frame 10 pixels wide is rejected.
            if (!imageRect.IntersectsWith(Viewer.Tools.Image.FullCoordinates) ||
                imageRect.Width < GalretiaUnits.Convert(1, unitType.Millimeters, unitType.Pixels, finalResolution) ||
                imageRect.Height < GalretiaUnits.Convert(1, unitType.Millimeters, unitType.Pixels, finalResolution))
            {
                UpdatePaperFrame();
                return;
            }
            // The frame is in rotated, mirrored display space, so it is first mapped back to
            // unrotated scan coordinates and then converted to the current units.
            var scanRect = FromRotatedCoordinates(imageRect);
            var scanX = GalretiaUnits.Convert(scanRect.X, unitType.Pixels, GalretiaUnits.CurrentUnits, finalResolution);
            var scanY = GalretiaUnits.Convert(scanRect.Y, unitType.Pixels, GalretiaUnits.CurrentUnits, finalResolution);
            var scanWidth = GalretiaUnits.Convert(scanRect.Width, unitType.Pixels, GalretiaUnits.CurrentUnits, finalResolution);
            var scanHeight = GalretiaUnits.Convert(scanRect.Height, unitType.Pixels, GalretiaUnits.CurrentUnits, finalResolution);
            // Any nonzero difference in offset or size counts, with no tolerance. A frame left
            // exactly in place does not call ChangeInputSize.
            if (Math.Abs(scanX - originalSettingsEdit.XOffset.Value) > 0 ||
                Math.Abs(scanY - originalSettingsEdit.YOffset.Value) > 0 ||
                Math.Abs(scanWidth - originalSettingsEdit.Width.Value) > 0 ||
                Math.Abs(scanHeight - originalSettingsEdit.Length.Value) > 0)
            {
                sizePolicy.ChangeInputSize(scanX, scanY, scanWidth, scanHeight);
            }
        }

        #endregion
      
        #region State machine

        private void UpdateViewerState(GuiStateType state)
        {
            // The tools are reset before the state changes. Only ScanEdit gets an ICC source;
            // every other state clears it.
            Viewer.Tools.ResetToolModes();

            MainProvider.StateMachineProperties.State = state;

            SetViewersRotationAndMirror();

            Viewer.Tools.Image.IccSource = state == GuiStateType.ScanEdit ? MainProvider.ParamsDestinationCurrent.FileIccFile.Value : "";

            // Only the two edit states re-enable the image and frame tools; any other state leaves
            // them reset.
            if (state == GuiStateType.ScanEdit || state == GuiStateType.FileEdit)
            {
                EnableViewerEdit();
            }
        }

        #endregion      
  
        #region Viewers Methods

        /// <summary>
        /// The setter applies the frame mode immediately: crop mode gives Resize, otherwise Edit.
        /// </summary>
        public bool ViewerCropMode
        {
            get { return viewerCropMode; }
            set
            {
                viewerCropMode = value;
                UpdateFrameToolMode();
            }
        }

        private void UpdateFrameToolMode()
        {
            Viewer.Tools.SetToolMode(Viewer.Tools.Frame, viewerCropMode ? ToolModeType.Resize : ToolModeType.Edit);
        }

        private void EnableViewerEdit()
        {
            Viewer.Tools.SetToolMode(Viewer.Tools.Image, ToolModeType.Edit);
            UpdateFrameToolMode();
        }

        #region Display Data in Viewers

        public void ZoomToFrame()
        {
            // Without image data there is nothing to zoom to, so the call returns without changing
            // the zoom.
            if (dataSize.Width <= 0 || dataSize.Height <= 0)
            {
                return;
            }

            // Inflating by zoomBorderPixels leaves a margin around the frame.
            var rect = Viewer.Tools.Frame.ImageCoordinates.AddInflate(zoomBorderPixels);
            Viewer.ZoomRectangle(rect);
            Viewer.UpdateData(MemoryViewer.UpdateMethodFlags.UpdateKeepZoom);
        }

        public void ZoomToImage()
        {
            if (dataSize.Width <= 0 || dataSize.Height <= 0)
            {
                return;
            }
            // The full image rectangle starts at the origin in unrotated coordinates and is
            // rotated into display space before zooming.
            var rect = ToRotatedCoordinates(new RectangleF(PointF.Empty, dataSize)).AddInflate(zoomBorderPixels);
            Viewer.ZoomRectangle(rect);
            Viewer.UpdateData(MemoryViewer.UpdateMethodFlags.UpdateKeepZoom);
        }
        #endregion

        #region UpdatePaperFrame
        public void UpdatePaperFrame()
        {
            // Only the height is checked. The stored settings, in current units, become pixels,
            // then rotated display coordinates.
            if (dataSize.Height > 0)
            {
                var selectedRect = GetSelectedCoordinates();
                Viewer.Tools.Frame.ImageCoordinates = ToRotatedCoordinates(selectedRect);
            }
        }

        private RectangleF GetSelectedCoordinates()
        {
            // The stored Length fills the rectangle's height.
            return new RectangleF(
                (float)units.ConvertFromCurrent(originalSettingsEdit.XOffset.Value, unitType.Pixels),
                (float)units.ConvertFromCurrent(originalSettingsEdit.YOffset.Value, unitType.Pixels),                      
                (float)units.ConvertFromCurrent(originalSettingsEdit.Width.Value, unitType.Pixels),
                (float)units.ConvertFromCurrent(originalSettingsEdit.Length.Value, unitType.Pixels));
        }
        
        /// <summary>
        /// Inverse of ToRotatedCoordinates. Both use the active mode's FixedRotation, Align and
        /// Mirror together with dataSize.
        /// </summary>
        private RectangleF FromRotatedCoordinates(RectangleF rect)
        {
            return RotationHelper.FromRotatedCoordinates(
                rect,
                adjustSettings.FixedRotation.Value,
                adjustSettings.Align.Value,
                adjustSettings.Mirror.Value,
                dataSize);
        }

        private RectangleF ToRotatedCoordinates(RectangleF rect)
        {
            return RotationHelper.ToRotatedCoordinates(
                rect,
                adjustSettings.FixedRotation.Value,
                adjustSettings.Align.Value,
                adjustSettings.Mirror.Value,
                dataSize);
        }

        #endregion

        #region SetViewer Properties

        private void SetViewersRotationAndMirror()
        {
            // The rotation comes from the mode-dependent adjustSettings, while the mirror always
            // comes from MainProvider.ParamsAdjustCurrent.
            Viewer.RotationInDegrees = (float)adjustSettings.FullRotation;
            Viewer.Mirror = MainProvider.ParamsAdjustCurrent.Mirror.Value;
        }

        /// <summary>
        /// Sets the decimals per unit: inches 1, centimetres 2, millimetres none, so 12.34 inches
        /// shows as 12.3 and 25.4 mm as 25. Any other unit shows "0".
        /// </summary>
        private void SetMeasureToolLabelText(Size pixels, double lengthUnit, double angle, double angleDelta)
        {
            var lengthUnitText = "0";
            switch (GalretiaUnits.CurrentUnits)
            {
                case unitType.Inches:
                    lengthUnitText = lengthUnit.ToString("F1");
                    break;
                case unitType.Cm:
                    lengthUnitText = lengthUnit.ToString("F2");
                    break;
                case unitType.Millimeters:
                    lengthUnitText = lengthUnit.ToString("F0");
                    break;
            }

            // MeasureToolLabel holds the captions and MeasureToolLabel2 holds the values, with
            // lines matched through the newline.
            MeasureToolLabel.Text = string.Format("{0}:\n{1}:", Resources.Length, Resources.Angle);
            // The delta is shown only when it is at least 1E-6, for example as a bracketed delta
            // of 2.5 degrees.
            var angleDeltaText = Math.Abs(angleDelta) < 1E-6 ? "" : string.Format("({0} {1:F1}{2})", 'Δ', angleDelta, '°');
            MeasureToolLabel2.Text = string.Format("{0} {1} ({2} x {3} {4})\n{5:F1}{6} {7}", lengthUnitText, GalretiaUnits.CurrentUnits.Text(), pixels.Width, pixels.Height, Resources.Pixels, angle, '°', angleDeltaText);
        }
        
        #endregion
        #endregion

        #region External tools

        /// <summary>
        /// These static properties are evaluated once, at type initialization. A null tool path
        /// makes each executable path null.
        /// </summary>
        private static bool WideSystemSupported { get; } = VelnoTiaModule.WideSystem.ProductExists;

        /// <summary>
        /// Re-checks on every read that the calibration executable exists; a null path makes
        /// File.Exists return false.
        /// </summary>
        private static bool CalibrationSupported => WideSystemSupported && File.Exists(WideSystemCalibrateExe);

        private static string WideSystemExe { get; } = VelnoTiaModule.WideSystem.Path == null ? null : Path.Combine(VelnoTiaModule.WideSystem.Path, "WS.exe");

        private static string WideSystemCalibrateExe { get; } = VelnoTiaModule.WideSystem.Path == null ? null : Path.Combine(VelnoTiaModule.WideSystem.Path, "WScalibrate.exe");

        private static string WideSystemServiceExe { get; } = VelnoTiaModule.WideSystem.Path == null ? null : Path.Combine(VelnoTiaModule.WideSystem.Path, "ScanTrustServiceGui.exe");

        private static string ScanTestExe { get; } = VelnoTiaModule.ScanTest.Path == null ? null : Path.Combine(VelnoTiaModule.ScanTest.Path, "SCANtst6.exe");

        #endregion

        #region Types

        private delegate void InitializeDelegate();

        public delegate void MediaButtonEnabledEventHandler(object sender, bool enable);

        private enum PanelType
        {
            FreePanel = 0,
            SharePanel = 1,
            SetupPanel = 2,
        }

        /// <summary>
        /// Each value is set explicitly, so reordering the members does not change their numbers.
        /// </summary>
        private enum PresetMenuCommand
        {
            Preset = 0,
            Save = 1,
            SaveAs = 2,
            Delete = 3,
            ResetAllSettings = 4,
        }

        #endregion
    }
}
