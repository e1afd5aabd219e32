/*
 * Adds a polling timer to the viewer wrapper that raises ViewerTimer_Elapsed on every tick but
 * refreshes the image only every few ticks. The timer does not auto-reset: each tick handler
 * restarts it while viewerTimerRestart is set, and it runs on the control's thread through
 * SynchronizingObject. viewerTimerSyncPoint is shared by the handler and ViewerTimerStop: 0 means
 * idle, 1 means a tick is running, and -1 means stopped. This lets a stop wait for a running tick
 * to finish.
 */
using System;
using System.Timers;

using GalretiaNextImageViewerWrapper;

namespace NEXTImage.Viewers
{
    public class ViewerBase : ViewerWrapper
    {
        public bool AutoZoomOnTimerElapsed { get; set; }

        System.Timers.Timer viewerTimer;
        bool viewerTimerRestart;
        int viewerTimerCallsBeforeFirstUpdate;
        int viewerTimerCallsBetweenUpdates;
        int viewerTimerCallsSinceLastUpdate;
        int viewerTimerSyncPoint;
        public EventHandler<ElapsedEventArgs> ViewerTimer_Elapsed;

        /// <summary>
        /// timeBetweenCalls is in milliseconds. With callsBeforeFirstUpdate 3 and
        /// callsBetweenViewerUpdates 5, the image is refreshed on ticks 3, 8, 13 and so on. The
        /// timer object is created once and reused, and each start resets the counters and the sync
        /// point.
        /// </summary>
        public void ViewerTimerStart(int timeBetweenCalls, int callsBeforeFirstUpdate, int callsBetweenViewerUpdates)
        {
            if (viewerTimer == null)
            {
                viewerTimer = new System.Timers.Timer();
                viewerTimer.Elapsed += new System.Timers.ElapsedEventHandler(viewerTimer_Elapsed);
                viewerTimer.AutoReset = false;
                viewerTimer.SynchronizingObject = this;
            }

            AutoZoomOnTimerElapsed = true;
            viewerTimerRestart = true;
            viewerTimerSyncPoint = 0;
            viewerTimerCallsSinceLastUpdate = 0;
            viewerTimerCallsBeforeFirstUpdate = callsBeforeFirstUpdate;
            viewerTimerCallsBetweenUpdates = callsBetweenViewerUpdates;
            viewerTimer.Interval = timeBetweenCalls;
            viewerTimer.Enabled = true;
            viewerTimer.Start();
        }

        public void ViewerTimerStop()
        {
            viewerTimerRestart = false;

            if (viewerTimer == null)
                return;

            viewerTimer.Enabled = false;
            viewerTimer.Stop();

            // Tries every 50 ms to move the sync point from idle to stopped. It ends once this
            // succeeds or the point is already -1, or gives up after 75 tries (about 3.75 s) if a
            // tick never finishes.
            for (int stopSynchronization = 75; System.Threading.Interlocked.CompareExchange(ref viewerTimerSyncPoint, -1, 0) != 0 && viewerTimerSyncPoint != -1 && stopSynchronization-- > 0; System.Threading.Thread.Sleep(50))
            {
            }
        }

        void viewerTimer_Elapsed(object source, ElapsedEventArgs e)
        {
            // A tick is skipped while another tick holds the sync point or after the timer was
            // stopped.
            if (System.Threading.Interlocked.CompareExchange(ref viewerTimerSyncPoint, 1, 0) == 0)
            {
                viewerTimer.Stop();

                var timerEvent = ViewerTimer_Elapsed;
                if (timerEvent != null)
                    timerEvent(this, e);

                viewerTimerCallsSinceLastUpdate++;
                // Whichever threshold is reached first triggers the update. Afterwards
                // callsBeforeFirstUpdate is MaxValue, so only callsBetweenUpdates counts.
                if (viewerTimerCallsSinceLastUpdate >= viewerTimerCallsBeforeFirstUpdate || viewerTimerCallsSinceLastUpdate >= viewerTimerCallsBetweenUpdates)
                {
                    viewerTimerCallsBeforeFirstUpdate = int.MaxValue;  // Same as, viewerTimerCallsSinceLastUpdate = viewerTimerCallsBetweenViewerUpdates
                    viewerTimerCallsSinceLastUpdate = 0;

                    ViewerTimerUpdateViewer();
                }

                if (viewerTimerRestart)
                    viewerTimer.Start();

                viewerTimerSyncPoint = 0;
            }
        }

        /// <summary>
        /// Subclasses override this to adjust view settings before the refresh runs.
        /// </summary>
        protected virtual void ViewerTimerUpdateViewer()
        {
            UpdateImage();
        }


        public bool IsTimerRunning { get { return viewerTimer != null && viewerTimer.Enabled; } }
    }
}
