/*
 * Main image viewer control. It fills its parent, uses the zoom tool, clamps zoom between 1/64 and
 * 64, and creates its ants, color picker, measure and paper frame tools on first use.
 * ZoomToAllFrames fits either the current edit rectangle or the whole rotated image into the
 * control with a margin. The paper frame is placed from the same edit rectangle. Timer-driven
 * refreshes inherited from ViewerBase zoom to extents and center the image when
 * AutoZoomOnTimerElapsed is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using AxGalretiaNextImageViewerLib;
using GalretiaNextImageViewerWrapper;
using GalretiaNextImageViewerWrapper.Annotations;
using GalretiaNextImageViewerWrapper.Annotations.Formatting;
using GalretiaNextImageViewerWrapper.Tools;

using IxnoRel.Settings;
using Galretia.Utilities.Helpers;

namespace NEXTImage.Viewers
{
    [ToolboxItem(true)]
    public class ViewerMain : ViewerBase
    {
        public ViewerMain()
        {
        }

        public bool IsMouseOver { get { return isMouseOver; } }

        /// <summary>
        /// Applied on control creation: the viewer docks to fill, starts with the zoom tool, uses
        /// ImageID for left-click centering, and turns touch crop off.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            Dock = DockStyle.Fill;
            ToolImage.Mode = ToolMode.Zoom;

            LeftClickCenterTool = ImageID;
            TouchModeCrop = false;
        }

        /// <summary>
        /// Hidden from the designer and property grid; it only forwards to the base TouchMode.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool TouchModeCrop { get { return base.TouchMode; } set { base.TouchMode = value; } }

        /// <summary>
        /// IsMouseOver is kept current through the enter and leave overrides.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            isMouseOver = true;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            isMouseOver = false;
        }

        protected override void ViewerTimerUpdateViewer()
        {
            // Both flags follow AutoZoomOnTimerElapsed, which ViewerTimerStart sets to true, and
            // are set before the base refresh runs.
            AutoZoomExtents = AutoZoomOnTimerElapsed;
            AutoCenterImage = AutoZoomOnTimerElapsed;

            base.ViewerTimerUpdateViewer();
        }

        public void UpdatePaperFrame()
        {
            // Skipped while there is no image (height 0). The edit offsets and size are in the
            // current unit and are converted to a rotated pixel rectangle.
            if (MainProvider.DataSize.Height > 0)
                PaperFrame.Position = MainHelper.CurrentUnitRectToRotatedPixelRect(MainProvider.ParamsEditOriginalCurrent.XOffset.Value, MainProvider.ParamsEditOriginalCurrent.YOffset.Value, MainProvider.ParamsEditOriginalCurrent.Width.Value, MainProvider.ParamsEditOriginalCurrent.Length.Value);
        }

        public void ZoomToAllFrames()
        {
            ZoomToAllFrames(false);
        }

        public static double MinZoom { get { return minZoom; } }
        public static double MaxZoom { get { return maxZoom; } }

        /// <summary>
        /// Returns without change when there is no image or the control has no height, which also
        /// keeps the divisions below from using a zero size.
        /// </summary>
        public void ZoomToAllFrames(bool forceFullImage)
        {
            // Adjust Zoom
            if (MainProvider.DataSize.Height <= 0 || Size.Height <= 0)
                return;

            var imageHeight = MainProvider.DataSize.Height;
            var imageWidth = MainProvider.DataSize.Width;

            Rectangle rect;
            if (forceFullImage)
            {
                // Rotating all four corners and taking the largest x and y gives a rectangle from
                // the origin that covers the rotated image.
                var xR = new int[4];
                var yR = new int[4];
                MainHelper.PixelPointToRotatedPixelPoint(0, 0, out xR[0], out yR[0]);
                MainHelper.PixelPointToRotatedPixelPoint(0, imageHeight, out xR[1], out yR[1]);
                MainHelper.PixelPointToRotatedPixelPoint(imageWidth, 0, out xR[2], out yR[2]);
                MainHelper.PixelPointToRotatedPixelPoint(imageWidth, imageHeight, out xR[3], out yR[3]);
                rect = new Rectangle(0, 0, xR.Max(), yR.Max());

            }
            else
            {
                rect = MainHelper.CurrentUnitRectToRotatedPixelRect(MainProvider.ParamsEditOriginalCurrent.XOffset.Value, MainProvider.ParamsEditOriginalCurrent.YOffset.Value, MainProvider.ParamsEditOriginalCurrent.Width.Value, MainProvider.ParamsEditOriginalCurrent.Length.Value);
            }

            // marginScale is image pixels per control pixel along the rectangle's longer side, so
            // the margin is 25 control pixels expressed in image pixels, with a minimum of 1.
            double marginScale = (rect.Width > rect.Height) ? (double)rect.Width / Size.Width : (double)rect.Height / Size.Height;
            var margin = Math.Max(Convert.ToInt32(25 * marginScale), 1);

            ImageCenter = new Point((rect.Left + rect.Right) / 2, (rect.Top + rect.Bottom) / 2);
            // The tighter direction decides. A 2400 by 1200 rectangle in an 800 by 600 control
            // gives ratios 3 and 2, so width wins: the margin is 25 × 3 = 75 and Zoom = 800 /
            // (2400 + 150) ≈ 0.31.
            if ((double)rect.Width / Size.Width > (double)rect.Height / Size.Height)
                Zoom = (double)Size.Width / (rect.Width + margin * 2);
            else
                Zoom = (double)Size.Height / (rect.Height + margin * 2);

            UpdateImage();
        }

        public override double Zoom
        {
            get
            {
                return base.Zoom;
            }
            set
            {
                // Values outside 1/64 to 64 are clamped, including those set by ZoomToAllFrames.
                base.Zoom = Math.Max(MinZoom, Math.Min(MaxZoom, value));
            }
        }

        public ToolRectangleAnts ToolAnts
        {
            get
            {
                // Each tool is created on first access and bound to this viewer, and later calls
                // return the same instance.
                if (toolAnts == null) toolAnts = new ToolRectangleAnts(this);
                return toolAnts;
            }
        }
        public ToolRectangleColorPicker ToolColorPicker
        {
            get
            {
                if (toolColorPicker == null) toolColorPicker = new ToolRectangleColorPicker(this);
                return toolColorPicker;
            }
        }
        public ToolLine ToolMeasure
        {
            get
            {
                if (toolMeasure == null) toolMeasure = new ToolLine(this);
                return toolMeasure;
            }
        }
        public ToolRectangleFrame PaperFrame
        {
            get
            {
                if (paperFrame == null) paperFrame = new ToolRectangleFrame(this);
                return paperFrame;
            }
        }

        bool isMouseOver;

        ToolRectangleAnts toolAnts;
        ToolRectangleColorPicker toolColorPicker;
        ToolLine toolMeasure;
        ToolRectangleFrame paperFrame;

        static readonly double minZoom = 1 / 64.0;
        static readonly double maxZoom = 64;
    }
}
