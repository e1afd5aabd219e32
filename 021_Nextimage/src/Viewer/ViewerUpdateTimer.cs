/*
 * Runs periodic viewer refreshes on the WPF dispatcher. While Enabled is on, each 20 ms tick calls
 * the viewer's UpdateData and then raises Tick, and the viewer's own sleep between updates is
 * raised to 500 ms.
 */
using Galretia.Errors;
using TELSALIA.GUI.Viewer;
using System;
using System.Windows.Threading;

namespace Nextimage.Viewer
{
    public class ViewerUpdateTimer
    {
        private readonly MemoryViewer viewer;
        private DispatcherTimer timer;

        public ViewerUpdateTimer(MemoryViewer viewer)
        {
            this.viewer = viewer;
            Initialize();
        }

        public event EventHandler Tick;

        public bool Enabled
        {
            get => enabled;
            set
            {
                viewer.SleepBetweenUpdates = value ? TimeSpan.FromMilliseconds(500) : viewer.DefaultSleepBetweenUpdates;
                // The field is set in the same statement that enables the timer, so Timer_Tick's
                // finally block sees the new state.
                timer.IsEnabled = enabled = value;
            }
        }
        private bool enabled;

        private void Initialize()
        {
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(20);
            timer.Tick += Timer_Tick;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Stopping first keeps ticks from piling up behind a slow update. The finally
                // block restarts the timer only while Enabled is set, so turning AutoUpdate off
                // from a Tick handler ends the loop.
                timer.Stop();
                viewer.UpdateData(true, false);
                Tick?.Invoke(this, null);
            }
            finally
            {
                if (Enabled)
                    timer.Start();
            }
        }
    }
}
