using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
    /// <summary>
    /// Thin position bar shown instead of the scroll bar in touch mode; it only shows where the
    /// view is and takes no input.
    /// </summary>
    public class ScrollIndicator : Control
    {
        private int maximum = 100;
        private int value;

        public ScrollIndicator()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Selectable, false);
            BackColor = Color.Transparent;
        }

        public int Maximum
        {
            get { return maximum; }
            set
            {
                maximum = Math.Max(0, value);
                Invalidate();
            }
        }

        public int Value
        {
            get { return value; }
            set
            {
                this.value = Math.Max(0, Math.Min(value, maximum));
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (maximum <= 0 || Height <= 0)
                return;

            // The thumb is a tenth of the height, at least as high as the bar is wide, and moves
            // over the rest of the height in proportion to Value.
            int thumb = Math.Max(Width, Height / 10);
            int top = (int)((long)(Height - thumb) * value / maximum);
            using (var brush = new SolidBrush(GalretiaColors.OtherPanelColor))
                e.Graphics.FillRectangle(brush, new Rectangle(0, top, Width, thumb));
        }
    }
}
