/*
 * Mirrors the main form's media-button enable state onto the scanner's ready LED. Initialize
 * stores the scan operations and moves the MediaButtonsChanged subscription from any previous form
 * to the new one. Each event then sets LedOn when the LED is available, and Dispose removes the
 * subscription.
 */
using System;
using IxnoRel.StateMachine;

namespace Nextimage
{
    public class LedControlHandler : IDisposable
    {
        private bool disposed;
        private NextimageForm mainForm;
        private GalretiaScanOperations scanOperations;

        /// <summary>
        /// The finalizer passes false, so only the disposed flag is set and the form's event is
        /// left untouched.
        /// </summary>
        ~LedControlHandler()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (mainForm != null)
                    {
                        mainForm.MediaButtonsChanged -= MainFormOnMediaButtonsChanged;
                    }
                }

                disposed = true;
            }
        }

        public bool LedOn
        {
            get => scanOperations.ScannerPropertyInterface.ReadyLedOn;
            set
            {
                // Writes are dropped while the scanner sleeps or before Initialize supplies scan
                // operations, so the LED keeps its prior state.
                if (scanOperations != null && !scanOperations.IsScannerInSleepMode())
                {
                    scanOperations.ScannerPropertyInterface.ReadyLedOn = value;
                }
            }
        }

        public bool IsLedAvailable => scanOperations.ScannerPropertyInterface.IsReadyLedAvailable;

        public void Initialize(NextimageForm newMainForm, GalretiaScanOperations newScanOperations) // NOSONAR
        {
            scanOperations = newScanOperations;

            // Unsubscribing first means repeated Initialize calls, even with the same form, leave
            // exactly one handler attached.
            if (mainForm != null)
            {
                mainForm.MediaButtonsChanged -= MainFormOnMediaButtonsChanged;
            }

            mainForm = newMainForm;

            if (mainForm != null)
            {
                mainForm.MediaButtonsChanged += MainFormOnMediaButtonsChanged;
            }
        }

        private void MainFormOnMediaButtonsChanged(object sender, bool enable)
        {
            // scanOperations is checked first because IsLedAvailable dereferences it.
            if (scanOperations != null && IsLedAvailable)
            {
                LedOn = enable;
            }
        }
    }
}
