/*
 * Moves the scanner's original through ScannerInterface.MoveOriginal while an input is held: F9 or
 * the down part of the up/down button moves it back, F10 or the up part moves it forward, and
 * releasing sends STOP. InitializeMediaButtons hooks the button event, and key events must be
 * forwarded through OnKeyDown and OnKeyUp.
 */
using System;
using System.Windows.Forms;
using IxnoRel.StateMachine;
using IxnoRel.TaskEngine;
using NEXTImage.Helpers;

namespace NEXTImage
{
    public class MediaButtonHandler
    {
        private readonly UpDownEnhancedToolStripsButtons mediaButton;

        public MediaButtonHandler(UpDownEnhancedToolStripsButtons button)
        {
            mediaButton = button;
        }

        /// <summary>
        /// Until this runs, presses on the button do not reach the scanner through this handler.
        /// </summary>
        public void InitializeMediaButtons()
        {
            mediaButton.UpDownEvent += MediaButtonOnUpDownEvent;
        }

        public void OnKeyDown(Keys keys)
        {
            switch (keys)
            {
                case Keys.F9:
                    MoveMediaBack();
                    return;

                case Keys.F10:
                    MoveMediaForward();
                    return;
            }
        }

        /// <summary>
        /// Releasing either key stops the transport, whichever direction was running.
        /// </summary>
        public void OnKeyUp(Keys keyCode)
        {
            switch (keyCode)
            {
                case Keys.F9:
                case Keys.F10:
                    StopMediaMoving();
                    return;
            }
        }

        private void MoveMediaBack()
        {
            BusinessEngine.Instance.ScanOperations.ScannerInterface.MoveOriginal(PaperMoveType.REVERSE);
        }

        private void MoveMediaForward()
        {
            BusinessEngine.Instance.ScanOperations.ScannerInterface.MoveOriginal(PaperMoveType.FORWARD);
        }

        private void StopMediaMoving()
        {
            BusinessEngine.Instance.ScanOperations.ScannerInterface.MoveOriginal(PaperMoveType.STOP);
        }

        private void MediaButtonOnUpDownEvent(object sender, UpDownEventArgs upDownEventArgs)
        {
            switch (upDownEventArgs.Action)
            {
                // A press starts a continuous move; Click and MouseUp both send STOP, so a short
                // click still ends with the transport stopped.
                case TriggerAction.MouseDown:
                    if ((upDownEventArgs.IsUp))
                        MoveMediaForward();
                    else
                        MoveMediaBack();
                    break;

                case TriggerAction.Click:
                case TriggerAction.MouseUp:
                    StopMediaMoving();
                    break;
            }
        }

        /// <summary>
        /// False for every scanner family except the two Cloud Linux ones. For those it is true
        /// only when the scanner asks for software move keys and has no physical move buttons.
        /// </summary>
        public static bool AreSoftwareMediaButtonsRequired
        {
            get
            {
                switch (BusinessEngine.Instance.ScanOperations.ScannerInterface.ScannerFamily)
                {
                    case ScannerFamilyType.CloudLinuxNE:
                    case ScannerFamilyType.CloudLinuxNF:
                        break;

                    default:
                        return false;
                }

                return BusinessEngine.Instance.ScanOperations.ScannerInterface.AreSoftwareKeysMediaButtonRequired
                    && !BusinessEngine.Instance.ScanOperations.ScannerInterface.HasPhysicalMoveButtons;
            }
        }
    }
}
