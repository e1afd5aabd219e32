/*
 * Panel that paints a solid frame over its own edges and sets its padding to the frame width, so
 * its children stay inside the frame. Changing the color, thickness or left edge repaints the
 * panel. Changing the thickness or left edge also recomputes the padding.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
    /// <summary>
    /// Panel framed by a border of BorderThickness pixels; the left edge can be left open. The
    /// padding keeps the content inside the frame.
    /// </summary>
    public class BorderPanel : Panel
    {
        private Color borderColor = Color.Black;
        private int borderThickness = 1;
        private bool leftBorder = true;

        public BorderPanel()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // ResizeRedraw repaints the whole panel on resize, so the right and bottom strips move
            // with the edges.
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            UpdatePadding();
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                borderColor = value;
                Invalidate();
            }
        }

        [DefaultValue(1)]
        public int BorderThickness
        {
            get { return borderThickness; }
            set
            {
                borderThickness = value;
                UpdatePadding();
                Invalidate();
            }
        }

        [DefaultValue(true)]
        public bool LeftBorder
        {
            get { return leftBorder; }
            set
            {
                leftBorder = value;
                UpdatePadding();
                Invalidate();
            }
        }

        private void UpdatePadding()
        {
            // With thickness 2 and no left border the padding is (0, 2, 2, 2).
            Padding = new Padding(leftBorder ? borderThickness : 0, borderThickness, borderThickness, borderThickness);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (borderThickness <= 0)
                return;

            using (var brush = new SolidBrush(borderColor))
            {
                // The strips are drawn after the base paint. For a 100 by 50 panel with thickness
                // 2, the bottom strip starts at y 48 and the right strip at x 98.
                e.Graphics.FillRectangle(brush, 0, 0, Width, borderThickness);
                e.Graphics.FillRectangle(brush, 0, Height - borderThickness, Width, borderThickness);
                e.Graphics.FillRectangle(brush, Width - borderThickness, 0, borderThickness, Height);
                if (leftBorder)
                    e.Graphics.FillRectangle(brush, 0, 0, borderThickness, Height);
            }
        }
    }
}
