/*
 * Lets separate runs of the program pass scan, print and email requests through three named
 * events. The constructor takes this process as the first instance only when all three events
 * report so, and only then starts a background loop. That loop waits on the events and hands each
 * request to the form on its UI thread. Other runs just call the Signal methods. The Form setter
 * must run before any event arrives.
 */
using System;

using NEXTImage.InterProcessCommunication;
using System.ComponentModel;

namespace NEXTImage.InterProcessCommunication
{
    class SingleInstanceInterProcessEventHandler
    {
        private bool isFirstInstance;
        InterProcessEvent eventDoScan = new InterProcessEvent("Local\\NextImageEventDoScan");
        InterProcessEvent eventDoPrint = new InterProcessEvent("Local\\NextImageEventDoPrint");
        InterProcessEvent eventDoEmail = new InterProcessEvent("Local\\NextImageEventDoEmail");
        NEXTImageForm form;
        BackgroundWorker worker;

        internal SingleInstanceInterProcessEventHandler()
        {
            // If any one of the three reports false, the process is not the first instance and no
            // listener starts.
            isFirstInstance = eventDoScan.IsFirstInstance && eventDoPrint.IsFirstInstance && eventDoEmail.IsFirstInstance;

            if (IsFirstInstance)
            {
                Worker.RunWorkerAsync();
            }
        }

        internal bool IsFirstInstance
        {
            get
            {
                return isFirstInstance;
            }
        }

        internal NEXTImageForm Form
        {
            set
            {
                form = value;
            }
        }

        internal void SignalEventScan()
        {
            eventDoScan.Signal();
        }

        internal void SignalEventPrint()
        {
            eventDoPrint.Signal();
        }

        internal void SignalEventEmail()
        {
            eventDoEmail.Signal();
        }

        BackgroundWorker Worker
        {
            get
            {
                if (worker == null)
                {
                    worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                }

                return worker;
            }
        }

        /// <summary>
        /// Blocks with no timeout until any event fires. It then polls each event with a zero
        /// timeout in the fixed order scan, print, email and dispatches only the first one found.
        /// Invoke runs the form method on the UI thread and waits for it to finish.
        /// </summary>
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            IntPtr[] Handle = { eventDoScan.Handle, eventDoPrint.Handle, eventDoEmail.Handle };

            while (true)
            {
                Kernel32.WaitForMultipleObjects((uint)Handle.Length, Handle, false, uint.MaxValue);

                if (Kernel32.WaitForSingleObject(eventDoScan.Handle, 0) == 0)
                {
                    form.Invoke(form.OneTouchEventScan);
                }
                else if (Kernel32.WaitForSingleObject(eventDoPrint.Handle, 0) == 0)
                {
                    form.Invoke(form.OneTouchEventPrint);
                }
                else if (Kernel32.WaitForSingleObject(eventDoEmail.Handle, 0) == 0)
                {
                    form.Invoke(form.OneTouchEventEmail);
                }

                // All three events are reset after each pass. A second request signalled in the
                // same pass is cleared without being dispatched.
                eventDoScan.Reset();
                eventDoPrint.Reset();
                eventDoEmail.Reset();
            }
        }
    }
}
