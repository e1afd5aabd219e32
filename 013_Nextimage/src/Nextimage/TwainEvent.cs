/*
 * Wraps a named, manual-reset system event so that separate processes can share one flag. Open
 * creates the event or attaches to an existing one, and it must run before Set, Reset or
 * HasSignal. HasSignal polls without waiting and without clearing the flag.
 */
using System.Threading;

namespace Nextimage
{
    public class TwainEvent
    {
        private readonly string name;
        private EventWaitHandle handle;

        public TwainEvent(string name)
        {
            this.name = name;
        }

        public bool Open()
        {
            bool createdNew;
            this.handle = new EventWaitHandle(false, EventResetMode.ManualReset, name, out createdNew);
            // True only when this call created the event. False means another opener created it
            // first.
            return createdNew;
        }

        public void Close()
        {
            if (this.handle != null)
            {
                this.handle.Close();
                this.handle = null;
            }
        }

        public bool Set()
        {
            return this.handle.Set();
        }

        public bool Reset()
        {
            return this.handle.Reset();
        }

        public bool HasSignal()
        {
            return this.handle.WaitOne(0, false);
        }
    }
}
