/*
 * On entry to the scan-editing state, clears the export and scanning flags and switches the state
 * group to Scan. It then applies the edit-mode scan settings to a fresh set of default transfer
 * options.
 */
using IxnoRel.Settings.Group;
using TELSALIA.Logic.TaskWrapper.TaskEngine;

namespace IxnoRel.StateMachine.State
{
    internal class StateEditScan : StateScanBase
    {
        internal StateEditScan()
        {
            BusinessEngine.Instance.StateMachine.NotifyEntryEditScan += Enter;
            BusinessEngine.Instance.StateMachine.NotifyExitEditScan += Exit;
        }

        protected override void Enter()
        {
            base.Enter();
            // While history is being saved, the state queues Close and returns at once, leaving
            // the flags, state group and settings as they were.
            if (BusinessEngine.Instance.GeneralOperations.History.Saving)
            {
                BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Close);
                return;
            }

            var so = BusinessEngine.Instance.ScanOperations;
            so.ExportNeeded = false;
            so.Scanning = false;
            BusinessEngine.Instance.GeneralOperations.CurrentStateGroup = StateGroup.Scan;

            var options = TransferOptions.Default;
            so.UpdateScanSettings(GalretiaScanOperations.UpdateScanSettingsType.Edit, ref options);

            BusinessEngine.Instance.GeneralOperations.LastTaskResult = TaskResultType.OK;
        }

        protected override void Exit()
        { }
    }
}
