using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Nextimage
{
    /// <summary>
    /// Holds the two named events used with the scanner driver and a 500 ms timer. Dispose only
    /// closes the events and stops the timer.
    /// </summary>
    public class TwainHelper : IDisposable
    {
        public const string ReadyEvent = "CtxTwainDrvEventReady";
        public TwainEvent ApplicationEvent { get; } = new TwainEvent(ReadyEvent);
        private TwainEvent BatchEvent { get; } = new TwainEvent("CtxTwainDrvEventResident");
        public Timer Timer { get; } = new Timer();
        private bool disposed = false;
        public Stopwatch Watch { get; } = new Stopwatch();

        public TwainHelper()
        {
            this.Timer.Interval = 500;
        }

        ~TwainHelper()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed resources can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects.
        private void Dispose(bool disposing)
        {
            if (this.disposed)
                return;
            if (disposing)
            {
                // Dispose managed resources.
                this.DisposeManaged();
            }

            // Set disposed flag for multiple Dispose calls.
            this.disposed = true;
        }

        private void DisposeManaged()
        {
            this.ApplicationEvent.Close();
            this.BatchEvent.Close();
            this.Timer.Stop();
        }


        public bool AutoScanDone { get; set; }
        public int ScannerHandle { get; set; }

        internal TwainArgumentType Argument { get; set; }

        /// <summary>
        /// Every argument except Off enables driver signalling.
        /// </summary>
        public bool Enabled => this.Argument != TwainArgumentType.Off;

        public bool SignaledOnce { get; set; }

        /// <summary>
        /// Opens the shared "resident" event and sets it for auto-scan, or clears it for any other
        /// enabled argument, so the driver sees the current mode. Does nothing when disabled.
        /// </summary>
        public void SignalImport()
        {
            if (this.Enabled == false)
            {
                return;
            }

            this.BatchEvent.Open();
            if (this.Argument == TwainArgumentType.Autoscan)
            {
                this.BatchEvent.Set();
            }
            else
            {
                this.BatchEvent.Reset();
            }
        }
    }
}
