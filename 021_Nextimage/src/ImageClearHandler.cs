/*
 * Clears the current scan after the mouse has stayed still for the time chosen in preferences,
 * first showing a warning dialog when the main window is visible. StartListeningToScan waits for
 * the Start mode to become enabled; then a one-second timer checks the cursor position and a
 * stopwatch against the timeout, and mouse movement or the warning's RestartTimer event starts the
 * countdown again. Nothing starts while Enabled is false.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using IxnoRel.Primitives;
using IxnoRel.Settings.Item;
using IxnoRel.StateMachine;
using Galretia.SetupPanel.ActionPanel;
using Nextimage.Dialogs;
using Nextimage.Helpers;
using MessageBox = IxroRo.MessageBox.MessageBox;

namespace Nextimage
{
    public class ImageClearHandler
    {
        public bool Enabled { get; set; }

        private readonly Galretia.SetupPanel.LogoControl logoPictureBox;
        internal readonly NextimageForm MainForm;

        private readonly WarningForm warning = new WarningForm();
        internal readonly ActionPanelViewModel ActionPanelViewModel;
        private System.Drawing.Point cursorPoint;
        private Stopwatch stopWatch = new Stopwatch();
        internal Timer timer;

        public ImageClearHandler(NextimageForm form)
        {
            ActionPanelViewModel = form.ActionPanelHandler.ActionPanelViewModel;
            this.logoPictureBox = form.LogoPictureBox;
            this.MainForm = form;
            warning.RestartTimer += (_, __) => RestartTimer();
        }

        /// <summary>
        /// Any setting other than the five listed maps to TimeSpan.MaxValue, so the warning point
        /// is not reached in practice.
        /// </summary>
        private TimeSpan TimeoutBeforeClear
        {
            get
            {
                switch (BusinessEngine.Instance.GeneralOperations.PreferenceSettings.ImageClearTimeOptions.Value)
                {
                    default:
                        return TimeSpan.MaxValue;
                    case ImageClearTimeOuts.Sec10:
                        return TimeSpan.FromSeconds(10);
                    case ImageClearTimeOuts.Sec30:
                        return TimeSpan.FromSeconds(30);
                    case ImageClearTimeOuts.Min1:
                        return TimeSpan.FromMinutes(1);
                    case ImageClearTimeOuts.Min5:
                        return TimeSpan.FromMinutes(5);
                    case ImageClearTimeOuts.Min10:
                        return TimeSpan.FromMinutes(10);
                }
            }
        }

        /// <summary>
        /// The warning comes WarningForm.WarningTime before the clear time, e.g. 30 seconds minus
        /// that span for Sec30.
        /// </summary>
        private TimeSpan TimeoutBeforeWarning => TimeoutBeforeClear - WarningForm.WarningTime;

        public void StartListeningToScan()
        {
            // Stopping first ends a countdown left from an earlier scan before waiting for the
            // next one.
            StopTimer();

            if (!Enabled)
            {
                return;
            }

            ActionPanelViewModel.StartMode.PropertyChanged += StartModeOnPropertyChanged;
        }

        internal void StartModeOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a Start.Enabled change counts, and only while Start is enabled and the logo is
            // hidden; otherwise the handler stays subscribed and waits for a later change.
            if (string.Compare(e.PropertyName, "Start.Enabled", StringComparison.Ordinal) != 0)
            {
                return;
            }

            if (ActionPanelViewModel.StartMode.IsEnabled == false)
            {
                return;
            }

            if (logoPictureBox.Visible)
            {
                return;
            }

            RestartTimer();
            // Unsubscribing after the first qualifying change keeps later toggles of Start from
            // restarting the countdown; StartListeningToScan must be called again to rearm it.
            ActionPanelViewModel.StartMode.PropertyChanged -= StartModeOnPropertyChanged;
        }

        private void ShowWarning()
        {
            StopTimer();

            // The dialog is shown only when the user can see the form; otherwise the image is
            // cleared at once.
            if (MainForm.Visible && 
                (MainForm.WindowState != FormWindowState.Minimized) && 
                (MainForm.LogoPictureBox.Visible == false))
            {
                warning.ClearImage += ClearImage;
                warning.ShowDialog(MainForm);
            }
            else
            {
                ClearImage(null, null);
            }
        }

        private void ClearImage(object sender, EventArgs e)
        {
            // Clearing resets the scan data and the GUI state to ScanEmpty, then stops scanning on
            // the form.
            BusinessEngine.Instance.ScanOperations.ClearCurrentScan();
            MainProvider.StateMachineProperties.State = GuiStateType.ScanEmpty;
            MainForm.StopScan();
        }

        public void StopTimer()
        {
            stopWatch.Stop();
            timer?.Stop();
            timer?.Dispose();
        }

        private void StartTimer()
        {
            cursorPoint = Cursor.Position;
            stopWatch.Restart();

            // A Windows Forms timer ticks on the UI thread, which lets CheckForMovement open the
            // modal warning directly.
            timer = new Timer()
            {
                Interval = 1000
            };

            timer.Tick += CheckForMovement;
            timer.Start();
        }

        public void RestartTimer()
        {
            StopTimer();
            if (Enabled)
            {
                StartTimer();
            }
        }

        private void CheckForMovement(object sender, EventArgs e)
        {
            // Any cursor movement since the last tick resets both the reference position and the
            // stopwatch.
            if (Cursor.Position != cursorPoint)
            {
                RestartTimer();
            }
            else if (stopWatch.Elapsed > TimeoutBeforeWarning)
            {
                ShowWarning();
            }
        }
    }
}
