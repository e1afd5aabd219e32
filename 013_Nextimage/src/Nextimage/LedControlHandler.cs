/*
 * Keeps the scanner's ready LED in step with the main form's media buttons. Initialize stores the
 * scan operations and subscribes to the form's MediaButtonsChanged event, and each change sets the
 * LED to the enable flag when the scanner has one. Dispose unsubscribes from the form.
 */
using System;
using IxnoRel.StateMachine;

namespace Nextimage
{
    public class LedControlHandler :IDisposable
    {
        private NEXTImageForm mainForm;
        
        private CtxScanOperations scanOperations;

        /// <summary>
        /// Reading this or IsLedAvailable needs the scan operations set by Initialize first, since
        /// only the setter checks for null.
        /// </summary>
        public bool LedOn
        {
            get
            {
                return scanOperations.ScannerPropertyInterface.ReadyLedOn;
            }
            set
            {
                if (scanOperations != null)
                {
                    scanOperations.ScannerPropertyInterface.ReadyLedOn =
                        value;
                }
            }
        }

        public bool IsLedAvailable
        {
            get
            {
                return scanOperations.ScannerPropertyInterface.IsReadyLedAvailable;
            }
        }

        public void Dispose()
        {
            if (mainForm != null)
            {
                mainForm.MediaButtonsChanged -= MainFormOnMediaButtonsChanged;
            }
        }

        public void Initialize(NEXTImageForm newMainForm, CtxScanOperations newScanOperations)
        {
            scanOperations = newScanOperations;
            // Unsubscribing from the previous form first keeps a repeated Initialize from leaving
            // handlers on several forms or subscribing the same handler twice.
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
            if (IsLedAvailable)
            {
                LedOn = enable;
            }
        }
    }
}
