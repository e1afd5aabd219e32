/*
 * Runs a modal countdown and reports its outcome through events. A one-second UI timer counts down
 * from WarningTime while the form is shown. Reaching zero closes the form with OK and raises
 * ClearImage, while closing it any other way raises RestartTimer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Nextimage.Properties;

namespace Nextimage.Dialogs
{
    /// <summary>
    /// Counts down before the idle image is cleared. Pressing the button keeps the image and
    /// restarts the idle timer; when the count reaches zero the image is cleared.
    /// </summary>
    public class WarningForm : Form
    {
        public static readonly TimeSpan WarningTime = TimeSpan.FromSeconds(10);

        private readonly Label textLabel = new Label();
        private readonly Button keepButton = new Button();
        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread and may close the form directly.
        /// </summary>
        private readonly Timer countdownTimer = new Timer { Interval = 1000 };
        private int secondsLeft;

        public event EventHandler RestartTimer;

        public event EventHandler ClearImage;

        public WarningForm()
        {
            Text = Resources.ImageClearWarningTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(360, 110);

            textLabel.SetBounds(12, 12, 336, 50);
            keepButton.SetBounds(248, 72, 100, 28);
            keepButton.Text = Resources.DialogCancel;
            keepButton.DialogResult = DialogResult.Cancel;
            CancelButton = keepButton;
            Controls.Add(textLabel);
            Controls.Add(keepButton);

            countdownTimer.Tick += CountdownTimer_Tick;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Reset each time the form is shown, so a reused form starts again at 10 seconds.
            secondsLeft = (int)WarningTime.TotalSeconds;
            UpdateText();
            countdownTimer.Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Stopped first so no tick arrives after closing; the event raised depends on the
            // result, and the keep button or the close box give Cancel.
            countdownTimer.Stop();
            base.OnFormClosed(e);
            if (DialogResult == DialogResult.OK)
                ClearImage?.Invoke(this, EventArgs.Empty);
            else
                RestartTimer?.Invoke(this, EventArgs.Empty);
        }

        private void CountdownTimer_Tick(object sender, EventArgs e)
        {
            secondsLeft--;
            UpdateText();
            if (secondsLeft <= 0)
            {
                // OK marks this close as the timeout, which OnFormClosed turns into ClearImage.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void UpdateText()
        {
            // Clamped so the text never shows a negative count.
            textLabel.Text = string.Format(Resources.ImageClearWarningText, Math.Max(secondsLeft, 0));
        }
    }
}
