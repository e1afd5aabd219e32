/*
 * Shows an animated wheel: a WinForms timer advances a frame number every 100 ms and invalidates
 * the control, and OnPaint loads the matching numbered frame image from the resources and
 * stretches it over the client area. Start shows the control and starts the timer, and Stop does
 * the reverse. Dispose releases the timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo.Progress
{
    /// <summary>
    /// Busy wheel that turns on its own timer between Start and Stop and is hidden while stopped.
    /// Transparent draws the wheel frames made for a transparent background.
    /// </summary>
    public class ProgressWheel : Control
    {
        /// <summary>
        /// Eight frames at 100 ms make one full cycle in about 0.8 seconds.
        /// </summary>
        private readonly Timer timer = new Timer { Interval = 100 };
        private int imageNumber = 1;

        public ProgressWheel()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Size = new Size(48, 48);
            timer.Tick += (sender, e) =>
            {
                // Frames cycle 1 to 8.
                imageNumber = imageNumber % 8 + 1;
                Invalidate();
            };
        }

        public bool Transparent { get; set; }

        public void Start()
        {
            Visible = true;
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
            Visible = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // With Transparent off and frame 3 the resource name is "SplashWheel3"; a name that
            // finds no image leaves the wheel undrawn.
            Image image = (Image)Properties.Resources.ResourceManager.GetObject(
                (Transparent ? "TransparentWheel" : "SplashWheel") + imageNumber, Properties.Resources.Culture);
            if (image != null)
                e.Graphics.DrawImage(image, ClientRectangle);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
