/*
 * Draws an eight-frame spinning wheel on a white, double-buffered panel. Every paint draws the
 * current frame and moves the index to the next one. Setting Progress forces an immediate Refresh,
 * so each assignment advances the animation by one frame. Paint errors are swallowed so drawing
 * failures never escape the handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo.Progress
{
    public class SplashProgressPanel : Panel
    {
        /// <summary>
        /// Owned by the panel and released in Dispose.
        /// </summary>
        private readonly Font statusFont = new("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        private double progress;
        /// <summary>
        /// Index of the frame to draw next, kept in the range 1 to 8.
        /// </summary>
        private int imageNumber = 1;

        public SplashProgressPanel()
        {
            BorderStyle = BorderStyle.None;
            BackColor = Color.White;

            // Reduce parpadeos de las imágenes
            SetStyle(ControlStyles.DoubleBuffer, true);        // buffering doble
            // Together these flags have both background and foreground painted by the handlers
            // below during WM_PAINT, into the double buffer.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) statusFont?.Dispose();
            base.Dispose(disposing);
        }

        public double Progress
        {
            get => progress;
            set
            {
                progress = value;
                // Refresh invalidates and repaints synchronously, so the frame advances even if
                // Progress is set to the same value.
                Refresh();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                var img = imageNumber switch
                {
                    1 => Properties.Resources.SplashWheel1,
                    2 => Properties.Resources.SplashWheel2,
                    3 => Properties.Resources.SplashWheel3,
                    4 => Properties.Resources.SplashWheel4,
                    5 => Properties.Resources.SplashWheel5,
                    6 => Properties.Resources.SplashWheel6,
                    7 => Properties.Resources.SplashWheel7,
                    8 => Properties.Resources.SplashWheel8,
                    _ => null
                };

                // Wraps around after the last frame, for example 8 becomes 1 instead of 9.
                imageNumber = imageNumber + 1 == 9 ? 1 : imageNumber + 1;

                // img is null only when imageNumber falls outside 1 to 8.
                if (img != null)
                    e.Graphics.DrawImage(img, DisplayRectangle);
            }
            catch
            {
                // ignorado
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            try
            {
                // A zero-width clip has nothing to fill, so it is skipped.
                if (e.ClipRectangle.Width == 0)
                    return;

                // The brush is disposed when the try block exits, even if FillRectangle throws.
                using var brush = new SolidBrush(BackColor);
                e.Graphics.FillRectangle(brush, e.ClipRectangle);
            }
            catch
            {
                // ignorado
            }
        }
    }
}
