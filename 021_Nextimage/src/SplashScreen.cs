/*
 * Shows a borderless logo window on a background thread with its own message loop while the main
 * form loads. Stop can be called from any thread: it marshals DoClose to the splash thread when
 * the window handle exists and also sets a static flag. A 100 ms timer started in OnShown checks
 * that flag, so a Stop that arrives before the window is shown still closes it once it appears.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxroRo;
using Galretia.SetupPanel;
using Nextimage.Properties;
namespace Nextimage
{

    public class SplashScreen : Form
    {
        public static SplashScreen Instance { get; set; }
        /// <summary>
        /// Static and never reset, so after Stop has run, any later splash closes on its first
        /// timer tick.
        /// </summary>
        private static bool stop;
        private IContainer components;
        private System.Windows.Forms.Timer updateTimer;
        private LogoControl logoControl;

        /// <summary>
        /// Instance is assigned on the worker thread, and Application.Run keeps that thread in the
        /// splash form's message loop until the form closes.
        /// </summary>
        public static void RunAsync()
        {
            BackgroundWorker start = new BackgroundWorker();

            start.DoWork += (_, __) =>
                            {
                                Instance = new SplashScreen();
                                Application.Run(Instance);
                            };
            start.RunWorkerAsync();
        }

        private SplashScreen()
        {
            InitializeComponent();
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            // Sets a fixed 640 by 480 size with no auto-scaling, overriding the designer's 516 by
            // 396 client size, then centres the window.
            AutoScaleMode = AutoScaleMode.None;

            Icon = Resources.SmallLogo;
            Size = new Size(640, 480);
            CenterToScreen();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // The handler is attached only once the form is shown, so the stop flag is never
            // checked before the splash is visible.
            updateTimer.Tick += (_, __) => { OnTimerTick(); };
            updateTimer.Interval = 100;
            updateTimer.Start();
        }

        public static void Stop()
        {
            SplashScreen instance = Instance;
            if (instance != null && instance.IsHandleCreated)
            {
                // Marshalled to the splash thread, which owns the form and its timer.
                instance.BeginInvoke(new MethodInvoker(instance.DoClose));
            }

            stop = true;
        }

        private void OnTimerTick()
        {
            if (stop)
            {
                DoClose();
            }
        }

        private void DoClose()
        {
            updateTimer.Stop();
            // Clears Owner before closing, detaching the splash from the main form that
            // RunMainForm set as its owner.
            Owner = null;
            Close();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            this.logoControl = new LogoControl();
            this.SuspendLayout();
            // 
            // logoControl
            // 
            this.logoControl.BackColor = System.Drawing.Color.White;
            this.logoControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.logoControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logoControl.Image = global::Nextimage.Properties.Resources.Logo;
            this.logoControl.Location = new System.Drawing.Point(0, 0);
            this.logoControl.Margin = new System.Windows.Forms.Padding(0);
            this.logoControl.Name = "logoControl";
            this.logoControl.Size = new System.Drawing.Size(516, 396);
            this.logoControl.TabIndex = 0;
            // 
            // SplashScreen
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ClientSize = new System.Drawing.Size(516, 396);
            this.Controls.Add(this.logoControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SplashScreen";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Nextimage";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
