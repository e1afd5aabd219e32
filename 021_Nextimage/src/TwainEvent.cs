/*
 * Wraps a named manual-reset system event that other processes can open by the same name. Open
 * must be called before Set, Reset or HasSignal, and Close is safe to repeat.
 */
using System.Threading;

namespace Nextimage
{
    public class TwainEvent
    {
        readonly string name;
        EventWaitHandle handle;

        public TwainEvent(string name)
        {
            this.name = name;
        }

        public bool Open()
        {
            bool createdNew;
            // createdNew is false when an event with this name already existed, and the handle
            // then refers to that existing event.
            handle = new EventWaitHandle(false, EventResetMode.ManualReset, name, out createdNew);
            return createdNew;
        }

        public void Close()
        {
            if (null != handle)
            {
                handle.Close();
                handle = null;
            }
        }

        public bool Set()
        {
            return handle.Set();
        }

        public bool Reset()
        {
            return handle.Reset();
        }

        public bool HasSignal()
        {
            // A zero timeout tests the signaled state without blocking.
            return handle.WaitOne(0, false);
        }
    }
}
