/*
 * On entry to the file-editing state, clears the exporting flag and marks the last task result OK.
 * It then applies the current file edit settings to a fresh set of default transfer options. Exit
 * does nothing.
 */
using TELSALIA.Logic.TaskWrapper.TaskEngine;

namespace IxnoRel.StateMachine.State
{
    internal class StateEditFile : StateFileBase
    {
        internal StateEditFile()
        {
            BusinessEngine.Instance.StateMachine.NotifyEntryEditFile += Enter;
            BusinessEngine.Instance.StateMachine.NotifyExitEditFile += Exit;
        }

        protected override void Enter()
        {
            base.Enter();
            BusinessEngine.Instance.FileOperations.Exporting = false;
            BusinessEngine.Instance.GeneralOperations.LastTaskResult = TaskResultType.OK;

            var options = TransferOptions.Default;
            BusinessEngine.Instance.FileOperations.UpdateFileEditSettings(ref options);
        }

        protected override void Exit()
        { }
    }
}
