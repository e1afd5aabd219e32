/*
 * On entry to the empty-file state, resets everything tied to a loaded file. This covers the
 * detection results, the data manager, the reader's current file, the unsaved-change flag and the
 * exporting flag, and the last task is marked OK.
 */
namespace IxnoRel.StateMachine.State
{
    internal class StateEmptyFile : StateFileBase
    {
        internal StateEmptyFile()
        {
            BusinessEngine.Instance.StateMachine.NotifyEntryEmptyFile += Enter;
            BusinessEngine.Instance.StateMachine.NotifyExitEmptyFile += Exit;
        }

        protected override void Enter()
        {
            base.Enter();
            var fo = BusinessEngine.Instance.FileOperations;
            var go = BusinessEngine.Instance.GeneralOperations;
            go.Analysis.DetectionResults.ClearAll();
            ClearDataManager();
            fo.FileReaderInterface.CurrentFile = null;
            fo.ParameterChangedSinceLastSave = false;
            fo.Exporting = false;
            go.LastTaskResult = TaskResultType.OK;
        }

        protected override void Exit()
        { }
    }
}
