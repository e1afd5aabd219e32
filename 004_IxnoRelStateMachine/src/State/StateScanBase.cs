/*
 * Common base for the scanning states. Entering any of them marks the Scan state group, and
 * derived states can ask where the original should end up after scanning.
 */
using IxnoRel.Settings.Group;
using IxnoRel.TaskEngine;
using TELSALIA.Logic.TaskWrapper.Scanner;

namespace IxnoRel.StateMachine.State
{
    internal abstract class StateScanBase : StateBase
    {
        protected override void Enter()
        {
            base.Enter();
            BusinessEngine.Instance.GeneralOperations.CurrentStateGroup = StateGroup.Scan;
        }

        /// <summary>
        /// Table scanners always get Tray3. For other scanners, the eject method and the batch mode
        /// preference decide. Eject back gives BatchInput, or BatchOutput in batch mode. Eject
        /// front gives Tray3, or Tray2 in batch mode. Any other method gives BatchInput.
        /// </summary>
        protected OriginalPositionType GetWantedOriginalPosition()
        {
            GalretiaScanOperations scanOperations = BusinessEngine.Instance.ScanOperations;

            // original movement for sheet feeder300/1300 always end up in top of stack
            ScannerType scannerType = scanOperations.ScannerPropertyInterface.ScannerType;
            if (scannerType == ScannerType.Table ||
                scannerType == ScannerType.Table)
                return OriginalPositionType.Tray3;

            // for the other scanners the value is based on input from the user
            else
            {
                switch (scanOperations.ScannerSettings.EjectMethod.Value)
                {
                    case EjectMethodType.EJECTBACK:
                        if (!ShouldEjectPaper)
                            return OriginalPositionType.BatchInput;
                        else
                            return OriginalPositionType.BatchOutput;

                    case EjectMethodType.EJECTFRONT:
                        if (!ShouldEjectPaper)
                            return OriginalPositionType.Tray3;
                        else
                            return OriginalPositionType.Tray2;

                    default:
                        return OriginalPositionType.BatchInput;
                }
            }
        }

        /// <summary>
        /// Reads the batch mode preference on every call, so a change takes effect the next time a
        /// position is chosen.
        /// </summary>
        private bool ShouldEjectPaper
        {
            get
            {
                return BusinessEngine.Instance.GeneralOperations.PreferenceSettings.BatchMode.Value;
            }
        }
    }
}
