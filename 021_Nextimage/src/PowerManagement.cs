/*
 * Polls for user inactivity every five seconds while monitoring is on. When the app sits idle in
 * one of the four empty or edit states long enough, it drops stored network connections and raises
 * SleepTimeout. Idle checks run only on the embedded edition. Starting and stopping monitoring
 * also toggles SystemOptions.AllowSleep, blocking system sleep while monitoring runs. Both are
 * guarded by the timer's Enabled flag, so the Tick handler is attached once per start and removed
 * on stop.
 */
namespace Nextimage
{
    using System;
    using System.Windows.Forms;
    using CtxLog;
    using IxnoRel.StateMachine;
    using TELSALIA.Logic.IO.FileSystem;
    using TELSALIA.Logic.OS;

    public static class PowerManagement
    {
        /// <summary>
        /// The idle timer - when no activity detected in the system.
        /// </summary>
        private static readonly Timer IdleTimer = new Timer();

        /// <summary>
        /// When true, every tick refreshes the idle clock, so neither timeout can fire.
        /// </summary>
        public static bool ActivelySuspendTimer { get; set; }

        public static void PowerDownScanner()
        {
            BusinessEngine.Instance.ScanOperations.ScannerPropertyInterface.PowerDownScanner();
        }

        /// <summary>
        /// Start sleeptimer listening.
        /// </summary>
        public static void StartMonitoringIdle()
        {
            SystemOptions.AllowSleep = false;

            if (!IdleTimer.Enabled)
            {
                Idle.Alive();
                // The timeouts are in minutes, so with a five-second poll a timeout is noticed at
                // most about five seconds after it is reached.
                IdleTimer.Interval = 5000;
                IdleTimer.Tick += IdleTimer_Tick;
                IdleTimer.Start();
            }
        }

        /// <summary>
        /// Stops the sleep timer from listening.
        /// </summary>
        public static void StopMonitoringIdle()
        {
            SystemOptions.AllowSleep = true;

            if (IdleTimer.Enabled)
            {
                IdleTimer.Tick -= IdleTimer_Tick;
                IdleTimer.Stop();
            }
        }

        /// <summary>Handles the Tick event of the IdleTimer control.</summary>
        private static void IdleTimer_Tick(object sender, EventArgs e)
        {
            if (!SystemOptions.IsEmbeddedEdition)
            {
                return;
            }

            // Any state other than the four listed forces the idle clock to be refreshed, so time
            // spent scanning or in other states never counts as idle.
            var suspendTimer = ActivelySuspendTimer;
            switch (BusinessEngine.Instance.StateMachine.CurrentState)
            {
                case StateMachine.StateType.EmptyScan:
                case StateMachine.StateType.EditScan:
                case StateMachine.StateType.EditFile:
                case StateMachine.StateType.EmptyFile:
                    break;
                default:
                    suspendTimer = true;
                    break;
            }

            if (suspendTimer)
            {
                Idle.Alive();
            }
            else
            {
                var idleTime = Idle.Time();
                CheckForNetworkTimeout(idleTime);
                CheckForSleepTimeout(idleTime);
            }
        }

        /// <summary>
        /// The timeout is the preference value in minutes, and zero or less disables it. For
        /// example, a value of 15 disconnects once the measured idle time reaches 15 minutes.
        /// </summary>
        private static void CheckForNetworkTimeout(TimeSpan ElapsedTime)
        {
            var timeout = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.NetworkTimeout.Value;
            if (timeout <= 0)
            {
                return;
            }

            var timeoutSpan = TimeSpan.FromMinutes(timeout);
            if (ElapsedTime < timeoutSpan)
            {
                return;
            }

            Log.WriteLine(Log.Level.Info, "Temporary network connection timeout.");
            var task = StoredConnections.Instance.Disconnect();
            // RunSynchronously runs the disconnect on the timer's thread, so Result is ready on
            // the next line; a result other than OK is only logged.
            task.RunSynchronously();
            if (task.Result != FileSystemResult.OK)
            {
               Log.WriteLine(Log.Level.Error, task.Result.ToString());
            }
        }

        /// <summary>
        /// Same rule as the network timeout: minutes from preferences, disabled at zero or below.
        /// </summary>
        private static void CheckForSleepTimeout(TimeSpan ElapsedTime)
        {
            var timeout = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.SleepTimeout.Value;
            if (timeout <= 0)
            {
                return;
            }

            var timeoutSpan = TimeSpan.FromMinutes(timeout);
            if (ElapsedTime < timeoutSpan)
            {
                return;
            }

            Log.WriteLine(Log.Level.Info, "Sleep timeout.");
            // Raised with a null sender; nothing happens if no handler is subscribed.
            SleepTimeout?.Invoke(null, EventArgs.Empty);
        }

        public static event EventHandler SleepTimeout;
    }
}
