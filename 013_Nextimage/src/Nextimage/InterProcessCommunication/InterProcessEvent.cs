/*
 * Wraps a named event that separate processes can share. The constructor opens the event if it
 * exists and otherwise creates it, recording whether this process was the creator. Signal and
 * Reset then set and clear the event until Dispose closes the handle.
 */
using System;
using CtxLog;

namespace NEXTImage.InterProcessCommunication
{
    class InterProcessEvent : IDisposable
    {
        /// <summary>
        /// Access rights asked for when opening an existing event: this one allows setting and
        /// resetting it, and the next allows waiting on it.
        /// </summary>
        private const uint EventModifyState = 0x00000002;
        private const uint Synchronize = 0x00100000;

        private IntPtr handle;
        private bool isFirstInstance;

        internal InterProcessEvent(string eventName)
        {
            // Opening is tried first so that a later process attaches to the event an earlier one
            // made. A zero handle sends control on to creation.
            handle = Kernel32.OpenEvent(Synchronize | EventModifyState, false, eventName);
            if (handle == IntPtr.Zero)
            {
                // Created as manual-reset and initially unsignalled, so once signalled it stays
                // set until Reset is called.
                handle = Kernel32.CreateEvent(IntPtr.Zero, true, false, eventName);  // notification type - manual reset
                if (handle == IntPtr.Zero)
                {
                    Log.WriteLine(Log.Level.Warning,
                        string.Format("Unable to create event ({0})", eventName));
                }
                else
                {
                    // Set only when creation succeeds here. If both calls fail, the handle stays
                    // zero and IsFirstInstance stays false.
                    isFirstInstance = true;
                }
            }
        }

        ~InterProcessEvent()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool dispose)
        {
            if (!dispose) return;
            if (handle != IntPtr.Zero)
            {
                Kernel32.CloseHandle(handle);
                handle = IntPtr.Zero;
            }
        }

        internal IntPtr Handle
        {
            get { return handle; }
        }

        internal bool IsFirstInstance
        {
            get { return isFirstInstance; }
        }

        internal void Signal()
        {
            Kernel32.SetEvent(handle);
        }

        internal void Reset()
        {
            Kernel32.ResetEvent(handle);
        }
    }
}
