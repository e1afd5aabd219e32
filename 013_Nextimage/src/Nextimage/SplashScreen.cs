/*
 * Shows a borderless splash image with a progress indicator on its own thread, and fades it in and
 * out through opacity. RunAsync creates the form on a BackgroundWorker thread and runs a separate
 * message loop there, so the splash keeps painting while the main thread starts up. Once the form
 * is shown, a 100 ms timer advances both the progress and the opacity. Stop reverses the opacity
 * step so later ticks fade the form out, and the form closes itself when fully transparent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using IxroRo.Progress;
using Galretia.EmbeddedSetup;

namespace NEXTImage
{
    /// <summary>
    /// Splash Screen
    /// </summary>
    public class SplashScreen : Form
    {
        public static SplashScreen Instance { get; set; }

        public static void RunAsync()
        {
            var bw = new BackgroundWorker();
            bw.DoWork += (_, __) =>
            {
                // Instance is assigned on the worker thread, so it stays null until that thread
                // has built the form.
                Instance = new SplashScreen();
                Application.Run(Instance);
            };
            bw.RunWorkerAsync();
        }

        private SplashScreen()
        {
            InitializeComponent();

            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            AutoScaleMode = AutoScaleMode.None;

            Icon = Properties.Resources.SmallLogo;
            // The form takes the bitmap's size, so the splash matches the image exactly.
            var bmp = EmbeddedOptions.IsEmbeddedEdition ? Properties.Resources.SplashImageTNS : Properties.Resources.SplashImage;
            BackgroundImage = bmp;
            Size = bmp.Size;

            // Progress signal
            splashProgress.SetBounds(8, Bottom - 46, 37, 37);
            splashProgress.BackColor = Color.White;
            Controls.Add(splashProgress);
            
            CenterToScreen();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            updateTimer.Tick += (_, __) => OnTimerTick();
            updateTimer.Interval = updateInterval;
            updateTimer.Start();
        }

        public void Stop()
        {
            // Only flips the sign of the step; at 0.25 per tick the fade-out takes four ticks,
            // about 400 ms.
            opacityIncrement = -opacityIncrement;
        }

        private void OnTimerTick()
        {
            splashProgress.Progress += progressIncrement;
            // Progress grows by 0.05 per tick and wraps to 0 once it passes 1, with a small
            // tolerance for floating-point error.
            if (splashProgress.Progress > 1.000001)
                splashProgress.Progress = 0;

            // Opacity is clamped to the range 0 to 1, so fading in from 0 reaches 1 after four
            // ticks and further ticks leave it there.
            Opacity = Math.Max(0, Math.Min(1, Opacity + opacityIncrement));
            if (opacityIncrement < 0 && Opacity < 0.000001)
            {
                // Closing the form ends the Application.Run loop on the splash thread.
                updateTimer.Stop();
                Owner = null;
                Close();
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // SplashScreen
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ClientSize = new System.Drawing.Size(516, 396);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SplashScreen";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Nextimage";
            this.ResumeLayout(false);

        }

        #region fields

        readonly SplashProgressPanel splashProgress = new SplashProgressPanel();
        double opacityIncrement = 0.25;
        readonly double progressIncrement = 0.05;
        readonly int updateInterval = 100;

        IContainer components;
        System.Windows.Forms.Timer updateTimer;

        #endregion
    }
}
