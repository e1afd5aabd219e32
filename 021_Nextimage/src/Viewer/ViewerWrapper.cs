/*
 * Connects a MemoryViewer to the paper and book workflows. It keeps the viewer's rotation, mirror,
 * crop frames and tool modes in step with whichever settings set is active, file or scan, chosen
 * on every access from the File flag of the GUI state. Frames flow both ways: UpdateFrame turns
 * stored offsets and sizes in the current unit into rotated pixel rectangles on the paper or book
 * frame, and OnFrameDone turns a dragged frame back into settings through the size policy. Viewer
 * and timer events are re-raised with this wrapper as sender, and each zoom action ends with
 * UpdateData so the view redraws.
 */
using Galretia.Errors;
using IxnoRel.Primitives;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.StateMachine;
using TELSALIA.GUI.Viewer;
using TELSALIA.GUI.Viewer.ExtensionMethods;
using Nextimage.Helpers;
using System;
using System.Drawing;

namespace Nextimage.Viewer
{
    public class ViewerWrapper
    {
        private readonly MemoryViewer viewer;
        private readonly ViewerUpdateTimer timer;

        /// <summary>
        /// Margin, in image pixels, added around a frame or the whole image by ZoomToFrame and
        /// ZoomToImage.
        /// </summary>
        private const float zoomBorderPixels = 10;

        public ViewerWrapper(MemoryViewer viewer)
        {
            this.viewer = viewer;
            // The timer drives the same viewer instance; AutoUpdate switches it on and off.
            timer = new ViewerUpdateTimer(viewer);
            Initialize();
        }

        public event EventHandler UpdateTick;
        public event EventHandler<float> ZoomChanged;
        public event EventHandler MeasureLineShown;
        public event EventHandler MeasureLineUpdate;
        public event EventHandler MeasureLineHidden;
        public event EventHandler<ColorPickerResult> ColorPickerDone;
        public event EventHandler ZoomSelectionDone;
        /// <summary>
        /// Occurs when a user drags an object within the boundaries of this element.
        /// </summary>
        public event EventHandler<System.Windows.DragEventArgs> DragEnter;
        /// <summary>
        /// Occurs when the drag-and-drop operation is completed.
        /// </summary>
        public event EventHandler<System.Windows.DragEventArgs> DragDrop;

        public bool AutoUpdate
        {
            get => timer.Enabled;
            set => timer.Enabled = value;
        }

        public bool CropMode
        {
            get => cropMode;
            set 
            {
                cropMode = value;
                // Toggling crop mode switches the visible frame between Resize and Move.
                UpdateFrameToolMode();
            }
        }
        private bool cropMode;

        private void Initialize()
        {
            viewer.ZoomMaximum = 64;
            // The minimum zoom is the reciprocal of the maximum, so the range runs from 1/64 to
            // 64.
            viewer.ZoomMinimum = 1 / viewer.ZoomMaximum;
            viewer.SamplingFactorFast = 1;
            viewer.SamplingFactorQuality = 3;
            // Seeds the static lastRotation so the first RotateSelectedArea call has a rotation to
            // map the center from.
            lastRotation = BusinessEngine.Instance.FileOperations.AdjustmentSettings.FullRotation;

            timer.Tick += (_, __) => UpdateTick?.Invoke(this, null);
            // TranslationDelta and TranslationCompleted act as mouse-move and button-release
            // hooks; the handlers check which tool was used last.
            viewer.TranslationDelta += (_, __) => Viewer_MouseMove();
            viewer.TranslationCompleted += (_, __) => Viewer_MouseLeftButtonUp();
            viewer.Tools.MeasureLine.ToolModeChanged += MeasureLine_ToolModeChanged;
            viewer.ZoomChanged += (sender, e) => ZoomChanged?.Invoke(this, e);
            viewer.DragEnter += (sender, e) => DragEnter?.Invoke(this, e);
            viewer.DropOccured += (sender, e) => DragDrop?.Invoke(this, e);

            // Both settings sets are watched whichever mode is active. UpdateFrame reads the
            // active set itself, so a change to the inactive set only redraws the current frame.
            foreach (var settings in new[] { BusinessEngine.Instance.FileOperations.OriginalSettings, BusinessEngine.Instance.ScanOperations.OriginalSettingsEdit })
            {
                settings.XOffset.ParamChanged += (_, __) => UpdateFrame();
                settings.YOffset.ParamChanged += (_, __) => UpdateFrame();
                settings.Width.ParamChanged += (_, __) => UpdateFrame();
                settings.Length.ParamChanged += (_, __) => UpdateFrame();
                settings.SpineCropRadius.ParamChanged += (_, __) => UpdateFrame();
            }

            // A change to the book-mode preference makes UpdateFrameToolMode pick again which
            // frame is shown.
            BusinessEngine.Instance.GeneralOperations.PreferenceSettings.BookMode.ParamChanged += (_, __) => UpdateFrameToolMode();
        }

        public void UpdateState(GuiStateType state)
        {
            // Every tool is reset before the new state applies, so any state other than FileEdit
            // ends with all tools off.
            viewer.Tools.ResetToolModes();
            MainProvider.StateMachineProperties.State = state;
            // Must follow the state assignment, because the rotation and mirror properties read
            // the new state.
            SetViewersRotationAndMirror();

            switch (state)
            {
                // A file page, paper or book, is being edited; UpdateFrameToolMode picks the frame.
                case GuiStateType.FileEdit:
                    viewer.Tools.SetToolMode(viewer.Tools.Image, TELSALIA.GUI.Viewer.Helpers.ToolModeType.Move);
                    UpdateFrameToolMode();
                    break;
            }
        }

        /// <summary>
        /// These properties are re-evaluated on each read, so they follow GUI state changes without
        /// caching anything.
        /// </summary>
        private bool fileState => MainProvider.StateMachineProperties.State.HasFlag(GuiStateType.File);
        private Size dataSize => fileState ? BusinessEngine.Instance.FileOperations.DataSize : BusinessEngine.Instance.ScanOperations.DataSize;
        private OriginalSettings originalSettingsEdit => fileState ? BusinessEngine.Instance.FileOperations.OriginalSettings : BusinessEngine.Instance.ScanOperations.OriginalSettingsEdit;
        /// <summary>
        /// Book mode applies only outside file mode, and only when the scan is set to output a
        /// book.
        /// </summary>
        private bool BookMode => !MainProvider.StateMachineProperties.IsFileMode && BusinessEngine.Instance.ScanOperations.ShouldOutputBook;

        private AdjustBaseSettings adjustSettings => fileState ? BusinessEngine.Instance.FileOperations.AdjustmentSettings : BusinessEngine.Instance.ScanOperations.ScannerSettings;
        /// <summary>
        /// In book mode, full and fixed rotation both come from BookRotation, alignment is zero and
        /// mirroring is off.
        /// </summary>
        private double FullRotation => BookMode ? adjustSettings.BookRotation : adjustSettings.FullRotation;
        private double FixedRotation => BookMode ? adjustSettings.BookRotation : adjustSettings.FixedRotation.Value;
        private double Alignment => BookMode ? 0 : adjustSettings.Align.Value;
        private bool Mirror => BookMode ? false : adjustSettings.Mirror.Value;

        public void RotateSelectedArea(double rotation, bool mirror, Size dataSize)
        {
            // Rotation of the viewer might be set by book mode for instance. Make sure it is set per settings (before RecalculateCenter() and CenterImage() are called).
            SetViewersRotationAndMirror();

            // With no image, or in book mode, recentering is skipped and lastRotation keeps its
            // old value.
            if (MainProvider.ImageAvailable && !BookMode)
            {
                // Zoom to same relative area
                var center = viewer.Tools.Image.ViewedCoordinates.GetCenter();
                // Maps the center viewed under lastRotation to the point where the same image
                // content lies under the new rotation and mirror.
                center = RotationHelper.RecalculateCenter(center, lastRotation, rotation, mirror, dataSize);

                // The GUI has only one ImageView for the paper/book and needs to recalculate the frame since they are independent in Nextimage.
                UpdateFrame();
                viewer.CenterImage(center);
                viewer.UpdateData(false, false);

                lastRotation = rotation;
            }
        }

        /// <summary>
        /// Update all viewer settings that are effected by the book vs paper mode
        /// </summary>
        public void SetViewersRotationAndMirror()
        {
            viewer.RotationInDegrees = (float)FullRotation;
            viewer.Mirror = Mirror;
        }

        public void ZoomToFrame()
        {
            // Empty data leaves nothing to zoom to.
            if (dataSize.Width <= 0 || dataSize.Height <= 0)
                return;
            // Frame coordinates are already in rotated viewer space, so they only need inflating
            // by zoomBorderPixels.
            var frameCoordinates = BookMode ? viewer.Tools.BookFrame.ImageCoordinates : viewer.Tools.PaperFrame.ImageCoordinates;
            frameCoordinates = frameCoordinates.AddInflate(zoomBorderPixels);
            viewer.ZoomRectangle(frameCoordinates);
            viewer.UpdateData(false, false);
        }

        public void ZoomToImage()
        {
            if (dataSize.Width <= 0 || dataSize.Height <= 0)
                return;
            // The full data rectangle at the origin is rotated into viewer orientation using fixed
            // rotation, alignment and mirror, then grown by the border.
            var rectangle = ToRotatedCoordinates(new RectangleF(PointF.Empty, dataSize)).AddInflate(zoomBorderPixels);
            viewer.ZoomRectangle(rectangle);
            viewer.UpdateData(false, false);
        }

        public void UpdateFrame()
        {
            // Only the height is checked; zero-height data leaves both frames unchanged.
            if (dataSize.Height <= 0)
                return;
            // Stored settings are converted to pixels and then to rotated coordinates, the reverse
            // of the path in OnFrameDone.
            var coordinates = GetSelectedCoordinates();
            var rotated = ToRotatedCoordinates(coordinates);
            if (BookMode)
            {
                viewer.Tools.BookFrame.ImageCoordinates = rotated;
                var unit = fileState ? GalretiaUnits.File : GalretiaUnits.ScanEdit;
                // The spine radius is stored in the current unit and handed to the book frame in
                // pixels.
                viewer.Tools.BookFrame.SpineRadius = (float)unit.ConvertFromCurrent(originalSettingsEdit.SpineCropRadius.Value, unitType.pixels);
            }
            else
                viewer.Tools.PaperFrame.ImageCoordinates = rotated;
        }

        /// <summary>
        /// Width and height are made non-negative and rounded by Convert.ToInt32, which rounds
        /// halves to even: a width of -12.5 gives 12 and 13.5 gives 14. Length stays in pixels for
        /// MeasureLabelHandler to convert.
        /// </summary>
        public MeasureResult GetMeasurements() => new MeasureResult
        {
            Width = Math.Max(0, Convert.ToInt32(Math.Abs(viewer.Tools.MeasureLine.Width))),
            Height = Math.Max(0, Convert.ToInt32(Math.Abs(viewer.Tools.MeasureLine.Height))),
            Length = viewer.Tools.MeasureLine.Length,
            AngleInDegrees = viewer.Tools.MeasureLine.AngleInDegrees,
            AngleChangeInDegrees = viewer.Tools.MeasureLine.AngleChangeInDegrees
        };

        /// <summary>
        /// true puts the tool in Edit mode and false in None; the same rule applies to the two
        /// setters below.
        /// </summary>
        public bool ShowMeasureLine { set => viewer.Tools.SetToolMode(viewer.Tools.MeasureLine, value ? TELSALIA.GUI.Viewer.Helpers.ToolModeType.Edit : TELSALIA.GUI.Viewer.Helpers.ToolModeType.None); }
        public bool ShowSelectionRectangle { set => viewer.Tools.SetToolMode(viewer.Tools.Selection, value ? TELSALIA.GUI.Viewer.Helpers.ToolModeType.Edit : TELSALIA.GUI.Viewer.Helpers.ToolModeType.None); }
        public bool ShowColorPicker { set => viewer.Tools.SetToolMode(viewer.Tools.ColorPicker, value ? TELSALIA.GUI.Viewer.Helpers.ToolModeType.Edit : TELSALIA.GUI.Viewer.Helpers.ToolModeType.None); }

        public void ZoomIn()
        {
            // Each step is a factor of sqrt(2), so two ZoomIn calls double the zoom (1 → 1.414 →
            // 2), and ZoomOut undoes one step.
            viewer.Zoom *= (float)Math.Sqrt(2);
            viewer.UpdateData(false, false);
        }

        public void ZoomOut()
        {
            viewer.Zoom /= (float)Math.Sqrt(2);
            viewer.UpdateData(false, false);
        }

        public void Zoom100Percent()
        {
            viewer.Zoom = 1;
            viewer.UpdateData(false, false);
        }

        public void Clear() => viewer.ClearImage();

        private void Viewer_MouseMove()
        {
            // Only a measure-line drag notifies while dragging; the other tools act only when the
            // drag completes.
            if (viewer.Tools.Last == viewer.Tools.MeasureLine)
                MeasureLineUpdate?.Invoke(this, null);
        }

        private void Viewer_MouseLeftButtonUp()
        {
            // Dispatches on the tool used last, so each release triggers at most one action.
            var last = viewer.Tools.Last;
            if (last == viewer.Tools.Selection)
                OnSelectionDone();
            else if (last == viewer.Tools.MeasureLine)
                MeasureLineUpdate?.Invoke(this, null);
            else if (last == viewer.Tools.ColorPicker)
                OnColorPickerDone();
            else if (last == viewer.Tools.PaperFrame)
                OnFrameDone(viewer.Tools.PaperFrame.ImageCoordinates);
            else if (last == viewer.Tools.BookFrame)
                OnFrameDone(viewer.Tools.BookFrame.ImageCoordinates, viewer.Tools.BookFrame.SpineRadius);
        }

        private void MeasureLine_ToolModeChanged(object sender, TELSALIA.GUI.Viewer.Helpers.ToolModeType mode)
        {
            // Modes other than None and Edit raise no event.
            switch (mode)
            {
                case TELSALIA.GUI.Viewer.Helpers.ToolModeType.None:
                    MeasureLineHidden?.Invoke(this, null);
                    break;
                case TELSALIA.GUI.Viewer.Helpers.ToolModeType.Edit:
                    MeasureLineShown?.Invoke(this, null);
                    break;
            }
        }

        private void OnSelectionDone()
        {
            // The selection tool is turned off before zooming into its rectangle, so each
            // selection zooms once.
            viewer.Tools.SetToolMode(viewer.Tools.Selection, TELSALIA.GUI.Viewer.Helpers.ToolModeType.None);
            viewer.ZoomRectangle(viewer.Tools.Selection.ImageCoordinates);
            viewer.UpdateData(false, false);
            ZoomSelectionDone?.Invoke(this, null);
        }

        /// <summary>
        /// Sends the average color of the picked image area along with the view's zoom, rotation
        /// and mirror.
        /// </summary>
        private void OnColorPickerDone() => ColorPickerDone?.Invoke(this, new ColorPickerResult
        {
            Color = viewer.Tools.Image.GetAverageColor(viewer.Tools.ColorPicker.SelectedImageCoordinates),
            Selection = viewer.Tools.ColorPicker.ImageCoordinates.ToRectangle(),
            Zoom = viewer.Zoom,
            RotationInDegrees = viewer.RotationInDegrees,
            Mirror = viewer.Mirror

        });

        private void OnFrameDone(RectangleF imageCoordinates, float spineRadius = 0)
        {
            // Resolution comes from the file reader in file state and from the scanner settings
            // otherwise.
            var resolution = fileState ? BusinessEngine.Instance.FileOperations.FileReaderInterface.Resolution : BusinessEngine.Instance.ScanOperations.ScannerSettings.Resolution.Value;
            // A frame that misses the image, or is narrower or shorter than 1 mm at this
            // resolution, is rejected, and UpdateFrame snaps it back to the stored settings.
            if (!imageCoordinates.IntersectsWith(viewer.Tools.Image.FullCoordinates) || imageCoordinates.Width < GalretiaUnits.Convert(1, unitType.mm, unitType.pixels, resolution) || imageCoordinates.Height < GalretiaUnits.Convert(1, unitType.mm, unitType.pixels, resolution))
            {
                UpdateFrame();
                return;
            }

            // Removes rotation, alignment and mirror to get unrotated pixels, then converts those
            // pixels to the current unit.
            var coordinates = FromRotatedCoordinates(imageCoordinates);
            var spineRadiusUnits = ConvertToCurrentUnit(spineRadius, resolution);
            var converted = ConvertToCurrentUnit(coordinates, resolution);

            // Differences of 0.001 or less count as unchanged, so a release without real movement
            // writes nothing.
            if (Math.Abs(converted.X - originalSettingsEdit.XOffset.Value) > 0.001 ||
                Math.Abs(converted.Y - originalSettingsEdit.YOffset.Value) > 0.001 ||
                Math.Abs(converted.Width - originalSettingsEdit.Width.Value) > 0.001 ||
                Math.Abs(converted.Height - originalSettingsEdit.Length.Value) > 0.001 ||
                Math.Abs(spineRadiusUnits - originalSettingsEdit.SpineCropRadius.Value) > 0.001)
            {
                // The spine radius enters history only when it changed; the offset and size go
                // through the active size policy's ChangeInputSize.
                if (Math.Abs(spineRadiusUnits - originalSettingsEdit.SpineCropRadius.Value) > 0.001)
                    originalSettingsEdit.SpineCropRadius.AddValueToHistory(spineRadiusUnits);
                (fileState ? BusinessEngine.Instance.FileOperations.SizePolicy : BusinessEngine.Instance.ScanOperations.SizePolicyEdit).ChangeInputSize(converted.X, converted.Y, converted.Width, converted.Height);
            }
        }

        private double ConvertToCurrentUnit(double val, int resolution) => GalretiaUnits.Convert(val, unitType.pixels, GalretiaUnits.CurrentUnits, resolution);
        private RectangleF ConvertToCurrentUnit(RectangleF rect, int resolution) => new RectangleF
        {
            X = (float)ConvertToCurrentUnit(rect.X, resolution),
            Y = (float)ConvertToCurrentUnit(rect.Y, resolution),
            Width = (float)ConvertToCurrentUnit(rect.Width, resolution),
            Height = (float)ConvertToCurrentUnit(rect.Height, resolution)
        };

        /// <summary>
        /// Update the visuals of the frames (should also be done whenever the CropMode is changed)
        /// </summary>
        private void UpdateFrameToolMode()
        {
            // CropMode selects Resize, otherwise Move. The inactive frame always gets None, so
            // only one frame is shown at a time.
            var mode = CropMode ? TELSALIA.GUI.Viewer.Helpers.ToolModeType.Resize : TELSALIA.GUI.Viewer.Helpers.ToolModeType.Move;
            if (BookMode)
            {
                viewer.Tools.SetToolMode(viewer.Tools.PaperFrame, TELSALIA.GUI.Viewer.Helpers.ToolModeType.None);
                viewer.Tools.SetToolMode(viewer.Tools.BookFrame, mode);
            }
            else
            {
                viewer.Tools.SetToolMode(viewer.Tools.BookFrame, TELSALIA.GUI.Viewer.Helpers.ToolModeType.None);
                viewer.Tools.SetToolMode(viewer.Tools.PaperFrame, mode);
            }
        }

        /// <returns>The selected coordinates of the original settings (coordinates are in pixels top-left of image)</returns>
        private RectangleF GetSelectedCoordinates()
        {
            // Converts the stored offsets and size from the current unit to pixels; the Length
            // setting becomes the rectangle height.
            var unit = fileState ? GalretiaUnits.File : GalretiaUnits.ScanEdit;
            return new RectangleF(
                            (float)unit.ConvertFromCurrent(originalSettingsEdit.XOffset.Value, unitType.pixels),
                            (float)unit.ConvertFromCurrent(originalSettingsEdit.YOffset.Value, unitType.pixels),
                            (float)unit.ConvertFromCurrent(originalSettingsEdit.Width.Value, unitType.pixels),
                            (float)unit.ConvertFromCurrent(originalSettingsEdit.Length.Value, unitType.pixels)
                            );
        }

        /// <summary>
        /// Frames use FixedRotation rather than FullRotation, though in book mode both resolve to
        /// BookRotation.
        /// </summary>
        private RectangleF FromRotatedCoordinates(RectangleF rect) => RotationHelper.FromRotatedCoordinates(rect, FixedRotation, Alignment, Mirror, dataSize);
        private RectangleF ToRotatedCoordinates(RectangleF rect) => RotationHelper.ToRotatedCoordinates(rect, FixedRotation, Alignment, Mirror, dataSize);

        /// <summary>
        /// Static, so every ViewerWrapper instance shares the last applied rotation, and each
        /// constructor's Initialize overwrites it.
        /// </summary>
        private static double lastRotation = 0;
    }
}
