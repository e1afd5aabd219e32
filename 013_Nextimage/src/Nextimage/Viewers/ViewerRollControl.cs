/*
 * Pairs two roll viewers in a horizontal split, a detail view above an overview. A solid rectangle
 * tool on the overview marks the slice of the image the detail view is zoomed to. Clicking or
 * dragging on the overview sets a horizontal fraction, which SetScroll turns into both the detail
 * zoom rectangle and the overview rectangle's position. The overview's timer drives each run:
 * ViewerTimerStart enables scrolling, the first tick that finds image data positions the slice
 * once, and ViewerTimerStop does a final update. A resize that leaves the overview empty after a
 * completed run raises ClearImageEvent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CtxNextImageViewerLib;
using CtxNextImageViewerWrapper.Tools;

namespace NEXTImage.Viewers
{
    public partial class ViewerRollControl : UserControl
    {
        /// <summary>
        /// Filled by ToolRectangleSolidAdd in the constructor. SetScroll does nothing while it is
        /// negative.
        /// </summary>
        private int scrollToolId = -1;
        /// <summary>
        /// Click position as a fraction of the overview width, where 0.5 centres the slice.
        /// </summary>
        private float mouseX = 0.5f;
        /// <summary>
        /// True between ViewerTimerStart and ViewerTimerStop. Scrolling is only applied while it is
        /// set.
        /// </summary>
        private bool timerRunning;
        /// <summary>
        /// Set by the first timer tick that sees image data, and cleared by ClearImage.
        /// </summary>
        private bool imageUpdated;

        public ViewerRollControl()
        {
            InitializeComponent();

            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            ViewerRollDetail.ToolImageMode = eCtxNextImageViewer_ToolImageMode.eToolImageModeDetail;
            ViewerRollDetail.AutoZoomExtents = false;
            ViewerRollDetail.AutoCenterImage = false;
            ViewerRollDetail.SampleZoomLow = 1.0;
            ViewerRollDetail.SampleZoomHigh = 1.0;

            ViewerRollOverview.ToolImageMode = eCtxNextImageViewer_ToolImageMode.eToolImageModeOverview;
            ViewerRollOverview.AutoZoomExtents = false;
            ViewerRollOverview.AutoCenterImage = false;
            ViewerRollDetail.SampleZoomLow = 1.0;
            ViewerRollDetail.SampleZoomHigh = 1.0;
            // The overview's own image tool is disabled. Its mouse presses are handled below to
            // move the slice instead.
            ViewerRollOverview.ToolImage.Mode = ToolMode.Disabled;

            // Adds the rectangle that marks the detail slice and makes it visible.
            ViewerRollOverview.ToolRectangleSolidAdd(ref scrollToolId);
            ViewerRollOverview.ToolModeSet(scrollToolId, eCtxNextImageViewer_ToolMode.eToolModeVisible);

            ViewerRollOverview.OnLButtonDown += ViewerRollOverview_OnLButtonDown;
            ViewerRollOverview.OnMouseMove += ViewerRollOverview_OnMouseMove;
            ViewerRollOverview.SizeChanged += ViewerRollOverview_SizeChanged;
            ViewerRollOverview.ViewerTimerUpdate += ViewerRollOverview_ViewerTimerUpdate;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool HasImage
        {
            get
            {
                // Also true during a timer run before the detail view has any image width.
                return ViewerRollDetail.ImageFullWidth > 0 || timerRunning;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public double DetailHeightFactor
        {
            // Splitter position as a share of the control height; for example, 279 of 372 gives
            // 0.75.
            get { return (double)SplitContainer.SplitterDistance / Height; }
            set
            {
                // Values outside about 0 to 1 fall back to 0.75. The splitter never goes below 25
                // pixels, so 0.75 on a height of 372 gives 279.
                if (value < 1e-5 || value > 1.00001) value = 0.75;
                SplitContainer.SplitterDistance = Math.Max(25, Convert.ToInt32(value * Height));
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Applied here, where the control's height is available, so the starting split is
            // three quarters detail.
            DetailHeightFactor = 0.75;
        }

        public void SetFilterChain(
            object detailDataProvider,
            object overviewDataProvider, object overviewDataManager)
        {
            // Each provider or manager is removed before its replacement is set, so passing null
            // simply detaches it.
            ViewerRollDetail.RemoveImageDataProvider();
            if (detailDataProvider != null)
            {
                ViewerRollDetail.SetImageDataProvider(detailDataProvider);
            }
            ViewerRollOverview.RemoveImageDataProvider();
            if (overviewDataProvider != null)
            {
                ViewerRollOverview.SetImageDataProvider(overviewDataProvider);
            }
            ViewerRollOverview.DataManagerRemove();
            if (overviewDataManager != null)
            {
                ViewerRollOverview.DataManagerAdd(overviewDataManager);
            }
        }

        public void ViewerTimerStart(int timeBetweenCalls,
            int callsBeforeFirstUpdate, int callsBetweenViewerUpdates)
        {
            // Each run starts with the slice centred.
            mouseX = 0.5f;
            ViewerRollOverview.ViewerTimerStart(timeBetweenCalls, callsBeforeFirstUpdate, callsBetweenViewerUpdates);
            timerRunning = true;
            // Called after timerRunning is set because SetScroll returns early while it is false.
            SetScroll();
        }

        public void ViewerTimerStop()
        {
            // Both views are refreshed one last time while HasImage still reports the run as
            // active.
            UpdateImage();
            timerRunning = false;
        }

        public void ClearImage()
        {
            ViewerRollDetail.ClearImage();
            ViewerRollOverview.ClearImage();
            ClearScroll();
            // Cleared so the next run positions the slice again on its first tick that has data.
            imageUpdated = false;
        }

        public void UpdateImage()
        {
            ViewerRollDetail.UpdateImage();
            ViewerRollOverview.UpdateImage();
        }

        private void ViewerRollOverview_ViewerTimerUpdate(object sender, EventArgs e)
        {
            // Only the first tick with data positions the slice. Later ticks leave it where the
            // user placed it.
            if (!imageUpdated && ViewerRollOverview.ImageFullWidth > 0)
            {
                SetScroll();
                imageUpdated = true;
            }
        }
        private void ViewerRollOverview_OnLButtonDown(object sender, AxCtxNextImageViewerLib._ICtxNextImageViewerControlEvents_OnLButtonDownEvent e)
        {
            // Reads the current cursor rather than the event arguments, so OnMouseMove can call
            // this with nulls. For example, a click 150 pixels into a 600-pixel overview gives
            // 0.25.
            Point pt = new Point(MousePosition.X, MousePosition.Y);
            pt = ViewerRollOverview.PointToClient(pt);
            mouseX = (float)pt.X / ViewerRollOverview.Width;
            SetScroll();
        }

        private void ViewerRollOverview_OnMouseMove(object sender, AxCtxNextImageViewerLib._ICtxNextImageViewerControlEvents_OnMouseMoveEvent e)
        {
            // Holding the left button while moving keeps moving the slice.
            if ((Control.MouseButtons & MouseButtons.Left) > 0)
            {
                ViewerRollOverview_OnLButtonDown(null, null);
            }
        }

        private void ViewerRollOverview_SizeChanged(object sender, EventArgs e)
        {
            // A resize changes both widths, so the slice is recomputed first.
            SetScroll();

            // Check immediately after window resize as resizing may reduce the image width to 0.
            if (!timerRunning && imageUpdated && ViewerRollOverview.ImageFullWidth <= 0)
            {
                // Work done; image cleared.
                if (ClearImageEvent != null)
                {
                    ClearImageEvent(this, new EventArgs());
                }
            }
        }

        private void SetScroll()
        {
            if (scrollToolId < 0) return;
            // With no image width or no laid-out detail view there is no slice, so both rectangles
            // are collapsed.
            if (ViewerRollDetail.ImageFullWidth <= 0 || ViewerRollDetail.Width <= 0)
            {
                ClearScroll();
                return;
            }
            // Outside a timer run the last position is kept.
            if (!timerRunning) return;
            if (ViewerRollDetail.Width != ViewerRollOverview.Width) return; // sizechange in progress

            // Example: a detail width of 600 and an image width of 3000 give a scale of 5 and a
            // slice 120 pixels wide on the overview. With mouseX 0.25 on a 600-pixel overview, the
            // centre of 150 is clamped between 60 and 540, so firstX is 90 and lastX is 210. The
            // detail view then zooms to image x 450 to 1050, and a click at the left edge clamps
            // firstX to 0.
            float scale = (float)ViewerRollDetail.ImageFullWidth / ViewerRollDetail.Width;
            float w = ViewerRollDetail.Width / scale;
            float w_2 = w / 2;
            float minX = ViewerRollOverview.Width - w_2;
            float firstX = Math.Max(0, Math.Min(minX, Math.Max(w_2, mouseX * ViewerRollOverview.Width)) - w_2);
            float lastX = firstX + w;
            // Do ZoomRect first, as it could not work after regenning the rectangle tool.
            ViewerRollDetail.ZoomRect((int)(firstX * scale), 0, (int)(lastX * scale), 1);
            // this will regen the rectangle
            ViewerRollOverview.ToolRectanglePositionSet(scrollToolId, (int)firstX, -100000, (int)lastX, 100000);
        }
        
        private void ClearScroll()
        {
            // Collapses the overview rectangle and the detail zoom to zero size.
            ViewerRollOverview.ToolRectanglePositionSet(scrollToolId, 0, 0, 0, 0);
            ViewerRollDetail.ZoomRect(0, 0, 0, 0);
        }

        private void SplitContainer_MouseEnter(object sender, EventArgs e)
        {
            // The cursor follows the splitter direction: horizontal orientation shows HSplit.
            Cursor = SplitContainer.Orientation == Orientation.Horizontal ? Cursors.HSplit : Cursors.VSplit;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                // Call after parent control was hidden.
                ViewerRollDetail.Refresh();
                ViewerRollOverview.Refresh();
            }
        }
        /// <summary>
        /// Raised only from the resize handler, when no run is active, a run has produced data, and
        /// the overview's image width has fallen to zero.
        /// </summary>
        public event EventHandler ClearImageEvent;
    }
}
