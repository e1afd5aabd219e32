/*
 * Decides on entering the moving-original state whether the scanned original still has to be
 * moved, and ends the state accordingly. After a completed final scan on a scanner that supports
 * auto-move-after-scan, it ends at once, with Cancel or TaskDone. With no media it cancels.
 * Otherwise it reads the original status from the prescan engine. It finishes if the original is
 * out of scan and polls while the original is moving. In any other case it either finishes or
 * starts the move task, depending on the scanner status. Exit clears the after-final-scan flag.
 */
using Galretia.BusinessEngine.TaskEngineWrapper;
using Galretia.BusinessEngine.Utils;
using GalretiaLog;
using System;
using System.Globalization;
using System.Threading;

namespace Galretia.BusinessEngine.StateMachine
{
    internal class MovingOriginal : ScanStateHandlerBase
    {
        #region Private constants

        /// <summary>
        /// These values are compared with the integer read from
        /// galretiaScannerProp_propOriginalStatus; the four moving values are always handled
        /// together.
        /// </summary>
        private const int OriginalOutOfScan = 19;
        private const int OriginalMoving = 32;
        private const int OriginalMovingTop = 33;
        private const int OriginalMovingMiddle = 34;
        private const int OriginalMovingBottom = 35;

        #endregion Private constants

        #region Internal methods

        internal MovingOriginal(GalretiaScanOperations scanOperations, CommonOperationsVariables commonOperationsVars, GalretiaBusinessLogicEvents events)
            : base(scanOperations, commonOperationsVars, events)
        {
            CommonOperationsVars.TheStateMachine.EnteringMovingOriginal += this.OnEntering;
            CommonOperationsVars.TheStateMachine.ExitingMovingOriginal += this.OnExiting;
        }

        internal override void  Close()
        {
            CommonOperationsVars.TheStateMachine.EnteringMovingOriginal -= this.OnEntering;
            CommonOperationsVars.TheStateMachine.ExitingMovingOriginal -= this.OnExiting;
        }

        internal override void OnEntering(object sender, EventArgs e)
        {
            // The flag is captured before being reset, so the auto-move branch below can call
            // Cancel when it was true and TaskDone when it was false.
            bool launchProcessWasCalledByUs = CommonOperationsVars._TaskNotStarted;
            CommonOperationsVars._TaskNotStarted = false;
            CommonOperationsVars._inStateGroup = StateGroup.StateGroupScan;

            // If the scanner does not support the auto-move property, control falls through to the
            // media and status checks as on any other entry.
            if (ScanOperations._bIsAfterFinalScan && !ScanOperations.FinalTE.TaskCanceled)
            {
                // If our scanner has Auto Move After Scan, we skip this test
                if (ScanOperations.PrescanTE.IsPropertySupported("galretiaScannerProp_propAutoMoveAfterScan"))
                {
                    if (launchProcessWasCalledByUs)
                    {
                        CommonOperationsVars.TheStateMachine.Cancel();
                    }
                    else
                    {
                        CommonOperationsVars.TheStateMachine.TaskDone();
                    }
                    return;
                }
            }

            // Verify if there's a media present, if not cancel
            if (!ScanOperations.TheScannerSpecs.IsMediaPresent(false))
            {
                CommonOperationsVars.TheStateMachine.Cancel();
                return;
            }

            // Now we must check the original status in hw then continue the move original.
            int status = (int)ScanOperations.PrescanTE.GetProperty("galretiaScannerProp_propOriginalStatus");

            switch (status)
            {
                case OriginalOutOfScan:
                    CommonOperationsVars.TheStateMachine.TaskDone();
                    break;

                case OriginalMoving:
                case OriginalMovingTop:
                case OriginalMovingMiddle:
                case OriginalMovingBottom:
                    {
                        bool moveSuccess = false;
                        // Each pass sleeps 100 ms before reading the status, so 200 passes wait
                        // about 20 seconds, blocking the thread that raised the entering event.
                        int count = 200; // wait for it ( 20 seconds )
                        while (!moveSuccess && count > 0)
                        {
                            count--;
                            // sleep 100 milliseconds
                            Thread.Sleep(100);
                            status = (int)ScanOperations.PrescanTE.GetProperty("galretiaScannerProp_propOriginalStatus");

                            // Any status other than the four moving values ends the wait as a
                            // success, not only OriginalOutOfScan.
                            switch (status)
                            {
                                case OriginalMoving:
                                case OriginalMovingTop:
                                case OriginalMovingMiddle:
                                case OriginalMovingBottom:
                                    break;

                                default:
                                    moveSuccess = true;
                                    CommonOperationsVars.TheStateMachine.TaskDone();
                                    break;
                            }
                        }

                        // After a timeout the last status read is logged and TaskDone is still
                        // called, so the state advances whether or not the move finished.
                        if (!moveSuccess)
                        {
                            Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Wait for media move timed out (media status is {0}).", status));
                            CommonOperationsVars.TheStateMachine.TaskDone();
                        }
                    }
                    break;

                default:
                    // The listed scanner statuses end the state without moving; for any other
                    // status the move task is started and this handler calls neither TaskDone nor
                    // Cancel.
                    switch (ScanOperations.PrescanTE.ScannerStatus)
                    {
                        case ScanStatus.Unknown:
                        case ScanStatus.ProgrammingMode:
                        case ScanStatus.Initializing:
                        case ScanStatus.WarmingUp:
                        case ScanStatus.Error:
                        case ScanStatus.TestMode:
                        case ScanStatus.SelfTest:
                        case ScanStatus.Calibrating:
                        case ScanStatus.Standby:
                            // Those states are given only for indication purpose.
                            CommonOperationsVars.TheStateMachine.TaskDone();
                            break;

                        default:
                            // means that the original need to be moved
                            ScanOperations.PrescanTE.DoTaskAsync(ScanOperations.moveTask);
                            break;
                    }
                    break;
            }
        }

        internal override void OnExiting(object sender, EventArgs e)
        {
            // Clearing the flag keeps a later entry from taking the auto-move branch unless
            // _bIsAfterFinalScan is set again.
            ScanOperations._bIsAfterFinalScan = false;
        }

        #endregion Internal methods
    }
}
