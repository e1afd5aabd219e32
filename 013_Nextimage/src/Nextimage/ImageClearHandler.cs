/*
 * Clears the current scan after a configured period with no mouse movement. StartListeningToScan
 * waits for the Start mode to become enabled while the logo is hidden, then starts a one-second
 * timer and unsubscribes. Each tick compares the cursor with the position stored at the last
 * restart. Movement restarts the count, and reaching the threshold shows a warning dialog or
 * clears at once. The warning's RestartTimer event re-arms the timer; its ClearImage event clears
 * the scan, sets the state to ScanEmpty and stops scanning.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxnoRel.Primitives;
using IxnoRel.Settings.Item;
using IxnoRel.StateMachine;
using Galretia.SetupPanel;
using Galretia.SetupPanel.ActionPanel;
using Nextimage.Dialogs;
using Nextimage.Helpers;

namespace Nextimage
{
    public class ImageClearHandler
    {
        private readonly WarningForm warning = new WarningForm();
        private readonly LogoControl logoPictureBox;
        private readonly NEXTImageForm mainForm;
        private readonly ActionPanelViewModel actionPanelViewModel;

        private Point cursorPoint;
        private Timer showWarningTimer;
        private int timerCountInSec;
        
        public ImageClearHandler(NEXTImageForm form)
        {
            this.actionPanelViewModel = form.ActionPanelHandler.ActionPanelViewModel;
            logoPictureBox = form.LogoPictureBox;
            mainForm = form;
            warning.RestartTimer += WarningFormRestartTimer;
        }

        private bool IsImageClearEnabled => BusinessEngine.Instance.GeneralOperations.PreferenceSettings.ImageClearTimeOptions.Value != ImageClearTimeOuts.OFF;
        
        /// <summary>
        /// Threshold in seconds is the table value minus 5, so ONE_MINUTE gives 5 and OFF gives
        /// int.MaxValue - 5. A value not listed gives -5, which warns on the first tick.
        /// </summary>
        private int SecondsBeforeWarningIsShown
        {
            get
            {
                var timeOut = 0;
                switch (BusinessEngine.Instance.GeneralOperations.PreferenceSettings.ImageClearTimeOptions.Value)
                {
                    case ImageClearTimeOuts.ONE_MINUTE:
                        timeOut = 10;
                        break;
                    case ImageClearTimeOuts.THREE_MINUTES:
                        timeOut = 30;
                        break;
                    case ImageClearTimeOuts.FIVE_MINUTES:
                        timeOut = 60;
                        break;
                    case ImageClearTimeOuts.TEN_MINUTES:
                        timeOut = 300;
                        break;
                    case ImageClearTimeOuts.TWENTY_MINUTES:
                        timeOut = 600;
                        break;
                    case ImageClearTimeOuts.OFF:
                        timeOut = int.MaxValue;
                        break;
                }
                return timeOut - 5;
            }
        }
        

        public void StartListeningToScan()
        {
            // Stops any running timer even when the option is off, so turning it off halts pending
            // warnings.
            showWarningTimer?.Stop();
            if (!IsImageClearEnabled)
                return;
            actionPanelViewModel.StartMode.PropertyChanged += StartModeOnPropertyChanged;
        }

        void StartModeOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to the exact "Start.Enabled" property name, compared case-sensitively.
            if (string.Compare(e.PropertyName, "Start.Enabled", StringComparison.Ordinal) != 0)
            {
                return;
            }
            if (!actionPanelViewModel.StartMode.IsEnabled)
            {
                return;
            }
            if (logoPictureBox.Visible)
            {
                return;
            }

            ReStartClearImageTimer();
            // Unsubscribing means only the first qualifying change starts the timer;
            // StartListeningToScan must run again to re-arm.
            actionPanelViewModel.StartMode.PropertyChanged -= StartModeOnPropertyChanged;
        }

        public void CancelClearImage()
        {
            KillTimer(showWarningTimer);
        }

        void WarningFormRestartTimer(object sender, EventArgs e)
        {
            ReStartClearImageTimer();
        }
        
        public void ReStartClearImageTimer()
        {
            // The cursor is stored before the timer restarts, so movement is measured from this
            // moment.
            cursorPoint = Cursor.Position;
            KillTimer(showWarningTimer);    
            if (!IsImageClearEnabled)
                return;
           
            showWarningTimer = StartTimer();
            timerCountInSec = 0;
        }

        private void ShowWarning()
        {
            // The timer is killed before the modal dialog so no ticks run while the warning is
            // open.
            KillTimer(showWarningTimer);    
            if (mainForm.Visible && mainForm.WindowState != FormWindowState.Minimized && !mainForm.LogoPictureBox.Visible)
            {
                warning.ClearImage += ClearImage; 
                warning.ShowDialog(mainForm);
            }
            else
            {
                // When the form is hidden, minimized or showing the logo, the scan is cleared
                // without a warning.
                ClearImage(null, null);
            }
        }
        
        private void ClearImage(object sender, EventArgs e)
        {
            // The scan data is cleared first, then the GUI state is set to ScanEmpty, then
            // scanning is stopped.
            BusinessEngine.Instance.ScanOperations.ClearCurrentScan();
            MainProvider.StateMachineProperties.State = GuiStateType.ScanEmpty;
            mainForm.StopScan();
        }

        private static void KillTimer(Timer timer)
        {
            if (timer == null)
            {
                return;
            }

            timer.Stop();
            timer.Dispose();
        }

        private Timer StartTimer()
        {
            // A Windows Forms timer ticks on the UI thread, which lets the tick handler open the
            // modal warning.
            var timer = new Timer {Interval = 1000};
            timer.Tick += CheckForMovement;
            timer.Start();
            return timer;
        }

        private void CheckForMovement(object sender, EventArgs e)
        {
            // Any cursor movement replaces the timer with a new one and resets the count to 0.
            if (Cursor.Position != cursorPoint)
            {
                ReStartClearImageTimer();
                return;
            }
            // The count starts at 0 and rises after this check, so with a threshold of 5 the
            // warning fires on the fifth tick, when the count is 4.
            if (SecondsBeforeWarningIsShown - 1 <= timerCountInSec)
            {
                ShowWarning();
            }
            timerCountInSec++;
        }
    }
}
