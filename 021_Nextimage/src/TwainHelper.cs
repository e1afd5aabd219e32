/*
 * Holds the state for a TWAIN-driven session: two named cross-process events, a half-second
 * WinForms timer, a stopwatch and several flags. SignalImport uses Argument to decide the state of
 * the resident event: it is set for Autoscan and reset for any other non-Off argument. Dispose
 * closes both events and stops the timer, while the finalizer path only marks the object disposed.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Nextimage
{
    public class TwainHelper : IDisposable
    {
        bool disposed = false;

        public const string ReadyEvent = "CtxTwainDrvEventReady";
        public TwainEvent ApplicationEvent { get; } = new TwainEvent(ReadyEvent);
        TwainEvent BatchEvent { get; } = new TwainEvent("CtxTwainDrvEventResident");
        public Timer Timer { get; } = new Timer();
        public Stopwatch Watch { get; } = new Stopwatch();

        public TwainHelper()
        {
            // The interval is in milliseconds, so once started the timer ticks about twice a
            // second.
            Timer.Interval = 500;
        }

        ~TwainHelper()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only an explicit Dispose releases the events and timer. A finalizer run leaves them
        /// alone because those objects may already have been finalized.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                DisposeManaged();
            }

            disposed = true;
        }

        void DisposeManaged()
        {
            ApplicationEvent.Close();
            BatchEvent.Close();
            Timer.Stop();
        }

        public bool AutoScanDone { get; set; } = false;

        public int ScannerHandle { get; set; } = 0;

        public bool Enabled
        {
            // True for every argument other than Off.
            get { return Argument != TwainArgumentType.Off; }
        }

        public bool SignaledOnce { get; set; } = false;

        internal TwainArgumentType Argument { get; set; } = TwainArgumentType.Off;

        /// <summary>
        /// When Argument is Off this does nothing. Otherwise the event is opened first so that Set
        /// or Reset has a handle to act on.
        /// </summary>
        public void SignalImport()
        {
            if (Enabled)
            {
                BatchEvent.Open();
                if (Argument == TwainArgumentType.Autoscan)
                {
                    BatchEvent.Set();
                }
                else
                {
                    BatchEvent.Reset();
                }
            }
        }
    }
}
