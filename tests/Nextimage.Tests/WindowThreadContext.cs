using System;
using System.Threading;
using System.Windows.Forms;

namespace Nextimage.Tests
{
    // The window context of the test's own thread, as the program's one window thread has it: what a
    // window's worker or await posts runs in this thread's message loop. Mono's
    // WindowsFormsSynchronizationContext posts through one control made on whichever thread touched
    // it first, and xunit runs the tests on threads of its own; the windows made meanwhile leave this
    // context in place.
    internal sealed class WindowThreadContext : SynchronizationContext, IDisposable
    {
        private readonly SynchronizationContext previous = Current;
        private readonly Control control = new Control();

        public WindowThreadContext()
        {
            control.CreateControl();
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SetSynchronizationContext(this);
        }

        public override void Post(SendOrPostCallback d, object state) => control.BeginInvoke(d, new[] { state });

        public void Dispose()
        {
            SetSynchronizationContext(previous);
            WindowsFormsSynchronizationContext.AutoInstall = true;
            control.Dispose();
        }
    }
}
