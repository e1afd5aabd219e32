/*
 * Draws a given image centred in the control, shrunk to fit when the control is smaller than the
 * image and never enlarged, with an optional thin gray border.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Galretia.SetupPanel
{
    /// <summary>
    /// Shows the product logo centred in the control, scaled down to fit and never up, so it
    /// keeps its proportions whatever the size of the viewer beside it.
    /// </summary>
    public class LogoControl : Control
    {
        private Image image;

        public LogoControl()
        {
            // Double buffering avoids flicker, and ResizeRedraw repaints on every resize so the
            // image is centred and scaled again.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        [DefaultValue(null)]
        public Image Image
        {
            get => image;
            set
            {
                image = value;
                // Repaints so that a new image shows at once.
                Invalidate();
            }
        }

        [DefaultValue(BorderStyle.None)]
        public BorderStyle BorderStyle { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (BorderStyle == BorderStyle.FixedSingle)
            {
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, Color.Gray, ButtonBorderStyle.Solid);
            }
            if (image == null || Width <= 0 || Height <= 0)
                return;
            // For example, a 400x200 image in a 200x300 control gives min(1, 0.5, 1.5) = 0.5, so
            // it is drawn at 200x100 at (0, 100). An image smaller than the control keeps its own
            // size.
            float scale = System.Math.Min(1f, System.Math.Min((float)Width / image.Width, (float)Height / image.Height));
            int w = (int)(image.Width * scale);
            int h = (int)(image.Height * scale);
            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            e.Graphics.DrawImage(image, (Width - w) / 2, (Height - h) / 2, w, h);
        }
    }
}
