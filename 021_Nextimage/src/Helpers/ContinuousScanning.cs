using System;
using System.Diagnostics;
using System.Timers;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;

namespace Nextimage.Helpers
{
    /// <summary>
    /// Starts the next scan by itself while it is enabled: in batch mode as soon as a new original
    /// is loaded, in R&amp;D mode after the chosen sleep. StartScan is raised on a timer thread.
    /// </summary>
    public class ContinuousScanning : IDisposable
    {
        public enum MethodType
        {
            Disabled,
            Batch,
            RD
        }

        private readonly ActionPanelHandler actionPanelHandler;
        private readonly Timer timer = new Timer { Interval = 100, AutoReset = true };
        private readonly Stopwatch sleepWatch = new Stopwatch();
        private MethodType method = MethodType.Disabled;
        private bool enabled;

        public event ElapsedEventHandler StartScan;

        public ContinuousScanning(ActionPanelHandler actionPanelHandler)
        {
            this.actionPanelHandler = actionPanelHandler;
            timer.Elapsed += Timer_Elapsed;
        }

        public TimeSpan SleepBetweenScans { get; set; } = TimeSpan.Zero;

        /// <summary>Set while a prompt is open: no scan is started meanwhile.</summary>
        public bool PauseScannerProgress { get; set; }

        public MethodType Method
        {
            get { return method; }
            set
            {
                method = value;
                if (value == MethodType.Disabled)
                    Enabled = false;
                else if (value == MethodType.RD)
                    Enabled = true;
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (value && method == MethodType.Disabled)
                    value = false;
                if (value && !timer.Enabled)
                    sleepWatch.Restart();
                enabled = value;
                timer.Enabled = value;
            }
        }

        private bool ReadyForScan()
        {
            if (PauseScannerProgress || !BusinessEngine.IsInstanceReady)
                return false;
            if (MainProvider.StateMachineProperties.State != GuiStateType.ScanEmpty &&
                MainProvider.StateMachineProperties.State != GuiStateType.ScanEdit)
                return false;
            if (actionPanelHandler.ActionPanelViewModel.StartMode.IsEnabled == false)
                return false;

            var scanOperations = BusinessEngine.Instance.ScanOperations;
            if (scanOperations.ScannerPropertyInterface.GetOriginalReadyStatus() != OriginalReadyStatusType.Ready)
                return false;

            switch (method)
            {
                case MethodType.Batch:
                    // The next batch page is scanned only once a new original is loaded.
                    return actionPanelHandler.BatchMode.Value && scanOperations.NewPaperInserted;
                case MethodType.RD:
                    return sleepWatch.Elapsed >= SleepBetweenScans;
            }
            return false;
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!ReadyForScan())
                return;

            // One scan at a time: only the timer stops, so the scan's Import still sees continuous
            // scanning enabled; Import clears it and the form arms it again when the scan has ended.
            timer.Stop();
            StartScan?.Invoke(this, e);
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
