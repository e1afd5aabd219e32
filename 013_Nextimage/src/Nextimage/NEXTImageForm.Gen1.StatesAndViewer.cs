/*
 * Drives the main form's image viewer as the GUI state machine moves between scan and file
 * editing, importing, exporting and analysing. Each entry handler sets
 * MainProvider.StateMachineProperties.State to its own state and ends running tools. For import
 * and export it also starts the viewer timer with a call rate. The matching exit handler stops the
 * timer, stores the viewer's center and zoom into MainProvider for the scan or file side, and sets
 * State back to None. The two switch methods restore those saved values when the viewer changes
 * between file and scan images, bracketing the change with a buffered picture box. Viewer mouse
 * events feed the select, measure, color-picker and paper-frame tools, whose life cycle is kept in
 * the tools collection.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using IxroRo;
using IxnoRel.StateMachine;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.SizePolicy;
using IxnoRel.Primitives;
using NEXTImage.Properties;
using NEXTImage.Helpers;
using System.Timers;
using Galretia.SetupPanel;

namespace NEXTImage
{
    // The NEXTImage main form. Contains main controls and main image viewer
    public partial class NEXTImageForm : Form
    {

        #region Variables

        private enum _act_margin
        {
            RectTop = 37,
            RectBottom = 84,
            ArrowMargin = 8,
            LeftMargin = 12,
            RightMarginFile = 17,
            RightMarginScan = 6,
            Radius = 10
        }
        private delegate void InitializeDelegate();
        #endregion

        private enum ContinouosScanningMethodType
        {
            BatchScanning = 0,
            RdScanning = 1
        }

        /// <summary>
        /// Signature for handlers that receive whether a media button should be enabled, passed as
        /// enable.
        /// </summary>
        public delegate void MediaButtonEnabledEventHandler(object sender, bool enable);

        private enum PresetMenuCommand
        {
            Preset,
            Save,
            SaveAs,
            Delete,
            ResetAllSettings
        };

        private enum PanelType
        {
            FreePanel,
            SharePanel,
            SetupPanel
        }

        #region Entry and exit state methods

        // Exit scan editing
        private void OnExitEditScan()
        {
            // Ignore session state changes
            if (BusinessEngine.Instance.Session.ScanHistoryMode)
            {
                // In scan history mode only the buttons are refreshed: center, zoom and State are
                // left as they are, and an active color picker is not ended.
                SetButtons(MainProvider.StateMachineProperties);
                return;
            }

            // An active color picker is ended through ToolEnd, which also stops the setup panel's
            // picker, before the scan view is left.
            if (ActiveTool == Tool.ColorPicker) ToolEnd();

            // Save last settings
            MainProvider.ScanImageCenter = MainViewer.ImageCenter;
            // These two values are what OnSwitchToScanViewer restores when the scan image is shown
            // again.
            MainProvider.ScanZoomFactor = MainViewer.Zoom;

            // Every exit handler resets State to None; the next entry handler then sets its own
            // state.
            MainProvider.StateMachineProperties.State = GuiStateType.None;
        }

        // Entry importing scan file
        private void OnEntryImportingScan()
        {
            // If the business engine reports the task as not started, nothing changes: State,
            // tools and timer stay as they were.
            if (BusinessEngine.Instance.TaskNotStarted) return;

            ToolsEnd();

            // With any TWAIN mode other than Off, a named event is opened or created once and kept
            // in g_NIBatchEvent for later entries.
            if (TwainArgument != TwainArgumentType.Off)
            {
                if (g_NIBatchEvent == null)
                {
                    bool createdNew;
                    // Opens the named manual-reset event if it already exists, or creates it
                    // unsignaled; createdNew is not read afterwards.
                    g_NIBatchEvent = new EventWaitHandle(false, EventResetMode.ManualReset, "CtxNITwainResidentEvent", out createdNew);
                }

                if (g_NIBatchEvent != null)
                {
                    // Autoscan signals the event and every other non-Off mode clears it; being
                    // manual-reset, it keeps that state until set or reset again.
                    if (TwainArgument == TwainArgumentType.Autoscan)
                    {
                        g_NIBatchEvent.Set();
                    }
                    else
                    {
                        g_NIBatchEvent.Reset();
                    }
                }
            }

            // State is set before the timer starts because ViewerTimerStart reads the state's
            // flags to decide whether to show the load label.
            MainProvider.StateMachineProperties.State = GuiStateType.ScanImporting;

            // The high sample zoom is lowered to 1.0 while data arrives; the exit handler sets it
            // back to 3.0.
            MainViewer.SampleZoomHigh = 1.0;
            // Polls every 500 ms, with the first viewer update after one call and then an update
            // on every call.
            ViewerTimerStart(500, 1, 1);
        }

        // Exit importing scan file
        private void OnExitImportingScan()
        {
            IxnoRel.StateMachine.CtxScanOperations scanOperations = BusinessEngine.Instance.ScanOperations;

            // Stop timer
            ViewerTimerStop();

            // Save last settings
            MainProvider.ScanDataSize = new Size(scanOperations.DataWidth, scanOperations.DataHeight);

            // Flag that TWAIN Autoscan is complete
            bTwainAutoScanDone = true;

            // When the viewer's auto zoom is pending after the timer ran, all frames are fitted
            // first, so the center and zoom saved next match the fitted view.
            if (MainViewer.AutoZoomOnTimerElapsed)
            {
                MainViewer.ZoomToAllFrames(true);
            }

            MainProvider.ScanImageCenter = MainViewer.ImageCenter;
            MainProvider.ScanZoomFactor = MainViewer.Zoom;

            MainViewer.SampleZoomHigh = 3.0;
            MainProvider.StateMachineProperties.State = GuiStateType.None;

            // Runs last, after State is back to None.
            UpdateCloseMultipageButton(); 
        }

        // Entry exporting scan file
        private void OnEntryExportingScan()
        {
            if (BusinessEngine.Instance.TaskNotStarted) return;

            ToolsEnd();

            MainProvider.StateMachineProperties.State = GuiStateType.ScanExporting;

            // Applied after the state change because the mirror flag depends on whether the
            // current State carries the ActionExporting flag.
            SetViewersRotationAndMirror();

            // Exporting a scan polls every 100 ms and updates the viewer on every call.
            ViewerTimerStart(100, 1, 1);
        }

        // Exit exporting scan file
        private void OnExitExportingScan()
        {
            ViewerTimerStop();

            // Save last settings

            if (MainViewer.AutoZoomOnTimerElapsed)
            {
                MainViewer.ZoomToAllFrames(true);
            }

            MainProvider.ScanImageCenter = MainViewer.ImageCenter;
            MainProvider.ScanZoomFactor = MainViewer.Zoom;

            MainViewer.SampleZoomHigh = 3.0;
            MainProvider.StateMachineProperties.State = GuiStateType.None;

            UpdateCloseMultipageButton(); 
        }


        // Entry file is empty
        private void OnEntryEmptyFile()
        {
            // The current view is copied into a buffer picture box before the state change and
            // cleared at the end, bracketing the viewer switch.
            CreateAndSetImageBuffer(ViewerBorderPanel, bufferPictureBox);

            ToolsEnd();

            MainProvider.StateMachineProperties.State = GuiStateType.FileEmpty;

            // OnSwitchToFileViewer reads State, so FileEmpty must be set before it is called.
            OnSwitchToFileViewer();

            ClearImageBuffer(bufferPictureBox);
        }

        // Exit file is empty
        private void OnExitEmptyFile()
        {

                MainProvider.StateMachineProperties.State = GuiStateType.None;

        }

        // Entry importing file
        private void OnEntryImportingFile()
        {
            if (BusinessEngine.Instance.TaskNotStarted) return;

            IxnoRel.StateMachine.CtxFileOperations fileOperations = BusinessEngine.Instance.FileOperations;

            ToolsEnd();

            MainViewer.SampleZoomHigh = 1.0;

            // The zoom label reads 0 until the viewer reports its first zoom change.
            ZoomText.Text = string.Format("0 {0}", Resources.Percent);

            MainProvider.StateMachineProperties.State = GuiStateType.FileImporting;
            // Start a timer that loads a pixel batch into viewer during task progress
            if (fileOperations.FileReaderInterface.Pixels > 200000000)
            {
                // Larger files poll less often. For example, 250,000,000 pixels polls every 1000
                // ms, updates first after 3 calls and then every 10. A 50,000,000-pixel file takes
                // the 500 ms, 3, 4 branch, and 40,000,000 or fewer uses 500 ms, 2, 2.
                ViewerTimerStart(1000, 3, 10);
            }
            else if (fileOperations.FileReaderInterface.Pixels > 40000000)
            {
                ViewerTimerStart(500, 3, 4);
            }
            else
            {
                ViewerTimerStart(500, 2, 2);
            }

        }

        // Exit importing file
        private void OnExitImportingFile()
        {
            IxnoRel.StateMachine.CtxFileOperations fileOperations = BusinessEngine.Instance.FileOperations;

            // Stop timer
            ViewerTimerStop();

            // The freshly loaded file counts as unchanged in the setup panel.
            SetupPanel.FileChangedSinceLoaded = false;

            MainProvider.FileDataSize = new Size(fileOperations.DataWidth, fileOperations.DataHeight);

            if (MainViewer.AutoZoomOnTimerElapsed)
            {
                // Unlike the scan exit handlers, this calls ZoomToAllFrames without an argument.
                MainViewer.ZoomToAllFrames();
            }

        
            MainProvider.FileImageCenter = MainViewer.ImageCenter;
            MainProvider.FileZoomFactor = MainViewer.Zoom;

            MainViewer.SampleZoomHigh = 3.0;
            // Redraws the viewer with the fitted view and restored sample zoom before State
            // returns to None.
            MainViewer.UpdateImage();

            MainProvider.StateMachineProperties.State = GuiStateType.None;
            
        }

        // Entry analysing file
        private void OnEntryAnalysingFile()
        {
            MainProvider.StateMachineProperties.State = GuiStateType.FileAnalyzing;
            // Busy is set only while analysing and cleared by OnExitAnalysingFile, so the two
            // handlers must stay paired.
            Busy = true;
        }

        // Exit analysing file
        private void OnExitAnalysingFile()
        {
            MainProvider.StateMachineProperties.State = GuiStateType.None;
            Busy = false;
        }

        // Entry editing file
        private void OnEntryEditFile()
        {
            CreateAndSetImageBuffer(ViewerBorderPanel, bufferPictureBox);

            MainProvider.StateMachineProperties.State = GuiStateType.FileEdit;

            // The image tool is put into ants mode for file editing.
            MainViewer.ToolImage.Mode = CtxNextImageViewerWrapper.Tools.ToolMode.Ants;

            OnSwitchToFileViewer();

            // The paper frame tool is begun only when it is not already defined, so re-entering
            // file editing does not begin it twice.
            if (!ToolDefined(Tool.PaperFrame))
            {
                ToolBegin(Tool.PaperFrame);
            }


            ClearImageBuffer(bufferPictureBox);

        }

        // Exit editing file
        private void OnExitEditFile()
        {
            if (ActiveTool == Tool.ColorPicker) ToolEnd();

            // Save last settings
            MainProvider.FileImageCenter = MainViewer.ImageCenter;
            MainProvider.FileZoomFactor = MainViewer.Zoom;

            MainProvider.StateMachineProperties.State = GuiStateType.None;
        }

        // Entry exporting file
        private void OnEntryExportingFile()
        {
            if (BusinessEngine.Instance.TaskNotStarted) return;

            MainViewer.SampleZoomHigh = 1.0;
            MainProvider.StateMachineProperties.State = GuiStateType.FileExporting;

            SetViewersRotationAndMirror();

            // Polls every 500 ms, with the first update after 3 calls and then every 3 calls.
            ViewerTimerStart(500, 3, 3);
        }

        // Exit exporting file
        private void OnExitExportingFile()
        {
            ViewerTimerStop();

            MainViewer.SampleZoomHigh = 3.0;
            MainProvider.StateMachineProperties.State = GuiStateType.None;
        }

        #endregion Entry and exit state methods

        // Initialize viewers and slider
        private void ViewersInitialize()
        {
            // Wires viewer events to this form's handlers; timer ticks arrive through
            // ViewerTimer_Elapsed.
            MainViewer.OnLButtonUp += MainViewer_OnLButtonUp;
            MainViewer.OnMouseMove += MainViewer_OnMouseMove;
            MainViewer.OnZoomChanged += MainViewer_OnZoomChanged;
            MainViewer.VisibleChanged += MainViewer_VisibleChanged;

            MainViewer.ViewerTimer_Elapsed += ViewerTimer_Elapsed;

            // These are the defaults; import and export handlers lower the high value to 1.0 and
            // set 3.0 again on exit.
            MainViewer.SampleZoomLow = 1.0;
            MainViewer.SampleZoomHigh = 3.0;
        }

        #region Viewer methods

        // Start viewer timer
        private void ViewerTimerStart(int timeBetweenCalls, int callsBeforeFirstUpdate, int callsBetweenViewerUpdates)
        {
            // Only a state with both the File and ViewerImport flags shows the load label,
            // starting at 0 in the Resources.FileLoadLabel format.
            if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File) &&
                MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ViewerImport))
            {
                FileLoadLabel.Text = string.Format(Resources.FileLoadLabel, 0);
                    FileLoadLabel.Visible = true;
            }
            // Arguments pass straight through: interval in milliseconds, calls before the first
            // viewer update, and calls between later updates.
            MainViewer.ViewerTimerStart(timeBetweenCalls, callsBeforeFirstUpdate, callsBetweenViewerUpdates);
        }

        // Stop viewer timer
        private void ViewerTimerStop()
        {
                // This flag check needs the import state still in place, which is why exit
                // handlers call ViewerTimerStop before resetting State.
                if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File) &&
                MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ViewerImport))
                {
                        FileLoadLabel.Visible = false;
                }

            // Auto zoom and auto centering are switched off together with the timer.
            MainViewer.AutoZoomExtents = false;
            MainViewer.AutoCenterImage = false;
            MainViewer.ViewerTimerStop();

        }

        // Callback when viewer timer elapsed
        private void ViewerTimer_Elapsed(object source, ElapsedEventArgs e)
        {
            if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File) &&
                MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ViewerImport))
            {
                        // Each tick rewrites the load label with the engine's TaskProgress, under
                        // the same File and ViewerImport check used when starting.
                        FileLoadLabel.Text = string.Format(Resources.FileLoadLabel, BusinessEngine.Instance.TaskProgress);
                }
        }

        // Event when viewer zoom has changed
        private void MainViewer_OnZoomChanged(object sender, EventArgs e)
        {
            double viewerZoom = MainViewer.Zoom;

            // Non-final settings are refreshed on every zoom change, with a flag telling the
            // engine whether the file side is active.
            BusinessEngine.Instance.UpdateNonFinalSettings(MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File));

            // Zoom is a factor: 0.5 shows 50 followed by Resources.Percent, and 0.123 rounds to
            // 12. Factors of 100 or more show an ellipsis instead of a number.
            if (viewerZoom < 100.0)
            {
                ZoomText.Text = string.Format("{0} {1}", Math.Round(100.0 * viewerZoom), Resources.Percent);
            }
            else
            {
                ZoomText.Text = string.Format("... {0}", Resources.Percent);
            }

            EnableZoomButtons(MainProvider.StateMachineProperties);
        }

        // Event main viewer when mouse move used to calculate measures
        private void MainViewer_OnMouseMove(object sender, AxCtxNextImageViewerLib._ICtxNextImageViewerControlEvents_OnMouseMoveEvent ev)
        {
            // Only the measure tool reacts to mouse moves here; any other active tool is ignored.
            if (ActiveTool == Tool.Measure)
            {
                Size pixels = MainViewer.ToolMeasure.Pixels;
                double lengthUnit;
                if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File))
                {
                    // File lengths convert with the file unit set, and scan lengths with the
                    // scan-edit set, both into the current view units.
                    lengthUnit = IxnoRel.Primitives.CtxUnits.File.ConvertToCurrent(MainViewer.ToolMeasure.Length, unitType.View);
                }
                else
                {
                    lengthUnit = IxnoRel.Primitives.CtxUnits.ScanEdit.ConvertToCurrent(MainViewer.ToolMeasure.Length, unitType.View);

                    // In Scan, ensure pixel done in integer values
                    if (pixels.Width <= 1 && pixels.Height <= 1)
                    {
                        // When both sides are 1 or less, the size shows as 0 x 0. Otherwise any
                        // side of 1 or less is raised to 1, so 5 x 0 becomes 5 x 1, while 1 x 1
                        // becomes 0 x 0.
                        pixels = new Size(0, 0);
                    }
                    else
                    {
                        pixels.Width = pixels.Width > 1 ? Convert.ToInt32(pixels.Width) : 1;
                        pixels.Height = pixels.Height > 1 ? Convert.ToInt32(pixels.Height) : 1;
                    }
                }
                SetMeasureToolLabelText(pixels, lengthUnit, MainViewer.ToolMeasure.AngleDegrees, MainViewer.ToolMeasure.AngleDeltaDegrees);
            }
        }

        // Event main viewer mouse button is released that uses active tool
        private void MainViewer_OnLButtonUp(object sender, AxCtxNextImageViewerLib._ICtxNextImageViewerControlEvents_OnLButtonUpEvent ev)
        {
            // Each tool finishes its mouse gesture when the left button is released.
            switch (ActiveTool)
            {
                case Tool.Select:
                    // Select zooms to the ants rectangle, redraws, and then ends itself, so it
                    // acts once per use.
                    MainViewer.ZoomRect(MainViewer.ToolAnts.Position);
                    MainViewer.UpdateImage();
                    ToolEnd();
                    break;

                case Tool.Measure:
                    // Measure stays active: it switches to ants mode and passes its current angle
                    // to the setup panel.
                    MainViewer.ToolMeasure.Mode = CtxNextImageViewerWrapper.Tools.ToolMode.Ants;
                    SetupPanel.MeasureToolSet(true, MainViewer.ToolMeasure.AngleDegrees);
                    break;

                case Tool.ColorPicker:
                    // The picked color and position go to the setup panel together with the
                    // viewer's zoom, rotation and horizontal flip at release time.
                    SetupPanel.ColorPickerDone(MainViewer.ToolColorPicker.Color, MainViewer.ToolColorPicker.Position, MainViewer.Zoom, MainViewer.Rotation, MainViewer.FlipHorizontal);
                    break;

                case Tool.PaperFrame:

                    // A dragged paper frame becomes new input size settings for whichever side,
                    // file or scan, the current State marks as active.
                    Rectangle frameRect = MainViewer.PaperFrame.Position;

                    int resolution = MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File) ?
                        BusinessEngine.Instance.FileOperations.FileReaderInterface.Resolution : BusinessEngine.Instance.ScanOperations.ScannerSettings.Resolution.Value;

                    SettingsOriginal originalSettings = MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File) ?
                        BusinessEngine.Instance.FileOperations.OriginalSettings : BusinessEngine.Instance.ScanOperations.OriginalSettingsEdit;

                    InputOutputSizePolicy inputOutputSizePolicy = MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File) ?
                        BusinessEngine.Instance.FileOperations.InputOutputSizePolicy : BusinessEngine.Instance.ScanOperations.InputOutputSizePolicyEdit;

                    // A frame lying wholly left of or above the image, starting at or past its
                    // full width or height, or thinner than one pixel in view units, is rejected.
                    // The viewer then redraws the frame from current settings.
                    if (frameRect.Right <= 0 || frameRect.Bottom <= 0 || frameRect.X >= MainViewer.ImageFullWidth || frameRect.Y >= MainViewer.ImageFullHeight ||
                        frameRect.Width < CtxUnits.Convert(1.0, unitType.Pixels, unitType.View, resolution) || frameRect.Height < CtxUnits.Convert(1.0, unitType.Pixels, unitType.View, resolution))
                    {
                        // Zero or too narrow frame rect, lets put it back
                        MainViewer.UpdatePaperFrame();
                        return;
                    }

                    // The rectangle is turned back from rotated viewer coordinates before unit
                    // conversion.
                    Rectangle rectInitial = MainHelper.RotatedPixelRectToPixelRect(frameRect, true);

                    // Convert pixels to real units (if clicked the current "None" alternative it will remain Pixels)
                    double x_u = CtxUnits.Convert(rectInitial.X, unitType.View, CtxUnits.CurrentUnits, resolution);
                    double y_u = CtxUnits.Convert(rectInitial.Y, unitType.View, CtxUnits.CurrentUnits, resolution);
                    double width_u = CtxUnits.Convert(rectInitial.Width, unitType.View, CtxUnits.CurrentUnits, resolution);
                    double length_u = CtxUnits.Convert(rectInitial.Height, unitType.View, CtxUnits.CurrentUnits, resolution);

                    // Has anything changed?
                    if ((Math.Abs(x_u - originalSettings.XOffset.Value) > 0.0) ||
                        (Math.Abs(y_u - originalSettings.YOffset.Value) > 0.0) ||
                        (Math.Abs(width_u - originalSettings.Width.Value) > 0.0) ||
                        (Math.Abs(length_u - originalSettings.Length.Value) > 0.0))
                    {

                        // Any nonzero difference in offset, width or length calls ChangeInputSize
                        // with all four values; an unchanged frame leaves the settings alone.
                        inputOutputSizePolicy.ChangeInputSize(x_u, y_u, width_u, length_u);
                    }
                    break;
            }
        }

        // Event when main viewer visibility has changed
        private void MainViewer_VisibleChanged(object sender, EventArgs e)
        {
            // When the viewer becomes visible with a size different from the panel's display
            // rectangle, the panel lays out again.
            if (MainViewer.Visible)
            {
                Rectangle dr = ViewerBorderPanel.DisplayRectangle;
                if ((dr.Width != MainViewer.Width) ||
                    (ViewerBorderPanel.DisplayRectangle.Height != MainViewer.Height))
                {
                    ViewerBorderPanel.PerformLayout();
                }
            }
        }

        // Move image to main viewer
        private void OnSwitchToFileViewer()
        {
            IxnoRel.StateMachine.CtxScanOperations scanOperations = BusinessEngine.Instance.ScanOperations;

            CreateAndSetImageBuffer(ViewerBorderPanel, bufferPictureBox);

            // State still holds the previous side here, so the scan data size is saved only when
            // leaving scan; State is overwritten a few lines later.
            if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.Scan))
            {
                SetCropMode(false);

                MainProvider.ScanDataSize = new Size(scanOperations.DataWidth, scanOperations.DataHeight);
            }

            ToolsEnd();

            // The new state depends on whether MainProvider has an image available.
            MainProvider.StateMachineProperties.State = MainProvider.ImageAvailable ? GuiStateType.EditFileImage : GuiStateType.EditFileNoImage;

            // FillColor holds an ARGB value, cast to int for the background color.
            MainViewer.colorBackgroundImage = Color.FromArgb((int)MainProvider.ParamsAdjustCurrent.FillColor.Value);


            SetViewersRotationAndMirror();

            // The file view sets the file ICC input profile; OnSwitchToScanViewer passes an empty
            // string instead.
            MainViewer.IccInputSet(MainProvider.ParamsDestinationCurrent.FileIccFile.Value);

            if (MainProvider.ImageAvailable)
            {
                // Create new paper frame and set mode
                MainViewer.UpdatePaperFrame();
                // The new paper frame takes the mode chosen by GetToolModeChange, the same call
                // ToolEnd uses when restoring the frame.
                MainViewer.PaperFrame.Mode = GetToolModeChange();

                // Restore file image center and zoom
                MainViewer.ImageCenter = MainProvider.FileImageCenter;
                MainViewer.Zoom = MainProvider.FileZoomFactor;

                // Finally, move buffered image to main viewer
                MainViewer.UpdateImage();
            }

            ClearImageBuffer(bufferPictureBox);
        }

        // Move image to main viewer
        private void OnSwitchToScanViewer()
        {
            IxnoRel.StateMachine.CtxFileOperations fileOperations = BusinessEngine.Instance.FileOperations;

            CreateAndSetImageBuffer(ViewerBorderPanel, bufferPictureBox);

            if (MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File))
            {
                SetCropMode(false);

                // Mirrors OnSwitchToFileViewer: the file data size is saved only when leaving the
                // file side, before State is replaced.
                MainProvider.FileDataSize = new Size(fileOperations.DataWidth, fileOperations.DataHeight);
            }

            ToolsEnd();

            MainProvider.StateMachineProperties.State = MainProvider.ImageAvailable ? GuiStateType.EditScanImage : GuiStateType.EditScanNoImage;

            MainViewer.colorBackgroundImage = Color.FromArgb((int)MainProvider.ParamsAdjustCurrent.FillColor.Value);

            SetViewersRotationAndMirror();

            MainViewer.IccInputSet("");

            if (MainProvider.ImageAvailable)
            {
                // Create new paper frame and set mode
                MainViewer.UpdatePaperFrame();
                MainViewer.PaperFrame.Mode = GetToolModeChange();

                // Restore scan image center and zoom factor
                MainViewer.ImageCenter = MainProvider.ScanImageCenter;
                MainViewer.Zoom = MainProvider.ScanZoomFactor;

                // Finally, move buffered image to main viewer
                MainViewer.UpdateImage();
            }

            ClearImageBuffer(bufferPictureBox);
        }

        #endregion Viewer methods

        #region Tool methods

        // Begin new active tool
        public void ToolBegin(Tool tool)
        {
            // The tool helpers below delegate to the tools collection; only ToolEnd(Tool) also
            // resets viewer and panel UI.
            tools.ToolBegin(tool);
        }

        // Check if tool is defined
        public bool ToolDefined(Tool tool)
        {
            return tools.ToolDefined(tool);
        }

        // End active tool
        public void ToolEnd()
        {
            // Ends whichever tool is active at the moment of the call.
            ToolEnd(ActiveTool);
        }

        // End all defined tools
        public void ToolsEnd()
        {
            // The number of defined tools at call time sets how many times ToolEnd is called on
            // the tool active at each step.
            Tool[] toolsArray = tools.ToArray();
            for (int i = 0; i < toolsArray.Length; i++)
            {
                ToolEnd(ActiveTool);
            }
        }

        // Get or set active tool
        public Tool ActiveTool
        {
            get
            {
                return tools.ActiveTool;
            }

            set
            {
                tools.ActiveTool = value;
            }
        }

        // End specified tool
        private void ToolEnd(Tool tool)
        {
            // Remove tool from tools
            if (!tools.ToolEnd(tool))
            {
                // When tools.ToolEnd returns false, no buttons, labels or viewer modes are
                // touched.
                return;
            }

            switch (tool)
            {
                case Tool.Select:
                    ZoomSelectButton.Checked = false;
                    MainViewer.ToolAnts.Mode = CtxNextImageViewerWrapper.Tools.ToolMode.Off;

                    if (ToolDefined(Tool.PaperFrame))
                    {
                        // A defined paper frame gets its mode back, and the viewer's last frame
                        // tool is reactivated when that value is positive.
                        MainViewer.PaperFrame.Mode = GetToolModeChange();

                        if (MainViewer.LastActiveFrameTool > 0)
                        {
                            MainViewer.ActiveTool = MainViewer.LastActiveFrameTool;
                        }
                    }
                    break;

                case Tool.Measure:
                    MeasureButton.Checked = false;
                    MainViewer.ToolMeasure.Mode = CtxNextImageViewerWrapper.Tools.ToolMode.Off;
                    // Clears the measure rectangle and both labels, then tells the setup panel
                    // that measuring stopped, with angle 0.
                    MainViewer.ToolMeasure.Position = new Rectangle(0, 0, 0, 0);
                    MeasureToolLabel.Visible = false;
                    MeasureToolLabel2.Visible = false;

                    if (ToolDefined(Tool.PaperFrame))
                    {
                        MainViewer.PaperFrame.Mode = GetToolModeChange();
                    }
                    SetupPanel.MeasureToolSet(false, 0);
                    break;

                case Tool.ColorPicker:
                    MainViewer.ToolColorPicker.Mode = CtxNextImageViewerWrapper.Tools.ToolMode.Off;
                    SetupPanel.StopColorPicker();
                    break;
            }
        }

        #endregion Tool methods


        // Set viewer rotation and mirror
        private void SetViewersRotationAndMirror()
        {
            // Rotation adds align and fixed rotation, e.g. 1.5 + 90 gives 91.5.
            MainViewer.Rotation = MainProvider.ParamsAdjustCurrent.Align.Value + MainProvider.ParamsAdjustCurrent.FixedRotation.Value;
            // Mirroring is shown only when the Mirror setting is on and the current State lacks
            // the ActionExporting flag.
            MainViewer.FlipHorizontal = MainProvider.ParamsAdjustCurrent.Mirror.Value && !MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.ActionExporting);
        }


        // Called to update units in the measure tool label
        private void SetMeasureToolLabelText(Size pixels, double lengthUnit, double angle, double angleDelta)
        {
            // Length precision follows the unit: one decimal for mm, two for inch, none for
            // pixels. Any other unit leaves the text as "0".
            string lengthValuestr = "0";
            switch (CtxUnits.CurrentUnits)
            {
                case unitType.Mm:
                    lengthValuestr = lengthUnit.ToString("F1");
                    break;

                case unitType.Inch:
                    lengthValuestr = lengthUnit.ToString("F2");
                    break;

                case unitType.Pixels:
                    lengthValuestr = lengthUnit.ToString("F0");
                    break;
            }

            MeasureToolLabel.Text = string.Format("{0}:\n{1}:", Resources.Length, Resources.Angle);
            // The delta part is empty when its magnitude is below 0.000001; otherwise it reads
            // like (Δ 2.5°).
            string strAngleDelta = (Math.Abs(angleDelta) < 0.000001) ? "" : string.Format("({0} {1:F1}{2})", 'Δ', angleDelta, '°');
            // First line: length, unit text, and pixel size with the Resources.Pixels word. Second
            // line: angle with one decimal and a degree sign, then the optional delta.
            MeasureToolLabel2.Text = string.Format("{0} {1} ({2} x {3} {5})\n{4:F1}{6} {7}",
                lengthValuestr, CtxUnits.CurrentUnits.Text(), pixels.Width, pixels.Height, angle, Resources.Pixels, '°', strAngleDelta);
        }
    }
}
