/*
 * Runs the detail-scan step of the scan state machine. The constructor attaches OnEntering and
 * OnExiting to the state machine's detail-scanning events, and Close removes them. On entry it
 * marks the scan state group and raises the detail flag. If no detail is ready, it cancels the
 * final operation. Otherwise it configures the detail task engine and starts its scan to the data
 * manager. On exit it lowers the flag.
 */
using Galretia.BusinessEngine.TaskEngineWrapper;
using System;

namespace Galretia.BusinessEngine.StateMachine
{
    internal class DetailScanning : ScanStateHandlerBase
    {
        #region Internal methods

        /// <summary>
        /// Subscribing here ties this object to the state machine, so Close must be called before
        /// disposal or the handlers keep firing for a discarded instance.
        /// </summary>
        internal DetailScanning(GalretiaScanOperations scanOperations, CommonOperationsVariables commonOperationsVars, GalretiaBusinessLogicEvents events)
            : base(scanOperations, commonOperationsVars, events)
        {
            CommonOperationsVars.TheStateMachine.EnteringDetailScanning += this.OnEntering;
            CommonOperationsVars.TheStateMachine.ExitingDetailScanning += this.OnExiting;
        }

        internal override void Close()
        {
            CommonOperationsVars.TheStateMachine.EnteringDetailScanning -= this.OnEntering;
            CommonOperationsVars.TheStateMachine.ExitingDetailScanning -= this.OnExiting;
        }

        internal override void OnEntering(object sender, EventArgs e)
        {
            // MovingOriginal reads _TaskNotStarted on entry to choose between Cancel and TaskDone,
            // so clearing it here changes that later decision.
            CommonOperationsVars._TaskNotStarted = false;
            CommonOperationsVars._inStateGroup = StateGroup.StateGroupScan;
            ScanOperations.detailHelpers.IsDetailScanning = true;

            // The early return leaves IsDetailScanning true until OnExiting runs, even though no
            // scan is started.
            if (!ScanOperations.detailHelpers.IsReadyForDetail)
            {
                CancelFinalOperation();
                return;
            }

            // With no detail task engine, entry only sets the flags and starts nothing.
            if (ScanOperations.DetailTE != null)
            {
                ScanOperations.DetailTE.SetProperty("TE_DataManagerCachePath", ScanOperations.GeneralOperations.ThePreferenceParams.DataManagerCacheLocation.Value);
                // White point 255, black point 0 and gamma 1 give the full 0–255 range with no
                // tone curve; all properties are set before the task is launched.
                ScanOperations.DetailTE.SetProperty("galretiaScannerProp_propWhitePoint", 255);
                ScanOperations.DetailTE.SetProperty("galretiaScannerProp_propBlackPoint", 0);
                ScanOperations.DetailTE.SetProperty("galretiaScannerProp_propGammaValue", 1d);
                ScanOperations.DetailTE.SetProperty("galretiaScannerProp_propColorSpaceType", ScanOperations.TheScannerSpecs.ColorSpace);
                ScanOperations.DetailTE.DoTaskAsync(TaskEngine.Task.ScanToDataManager);
            }
        }

        internal override void OnExiting(object sender, EventArgs e)
        {
            ScanOperations.detailHelpers.IsDetailScanning = false;
        }

        #endregion Internal methods
    }
}
