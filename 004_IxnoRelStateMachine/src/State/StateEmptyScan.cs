/*
 * On entry to the empty-scan state, clears the data manager, the detection results, and the
 * export, scanning and unsaved-change flags. It then marks the last task as OK.
 */
namespace IxnoRel.StateMachine.State
{
    internal class StateEmptyScan : StateScanBase
    {
        internal StateEmptyScan()
        {
            BusinessEngine.Instance.StateMachine.NotifyEntryEmptyScan += Enter;
            BusinessEngine.Instance.StateMachine.NotifyExitEmptyScan += Exit;
        }

        protected override void Enter()
        {
            base.Enter();

            var so = BusinessEngine.Instance.ScanOperations;
            var go = BusinessEngine.Instance.GeneralOperations;

            ClearDataManager();
            // Saved file names are kept while the task engine still has a document open, and
            // cleared otherwise.
            if (!BusinessEngine.Instance.TaskEngine.IsDocumentOpen)
            {
                so.DestinationSettings.SaveFileNames.Clear();
            }
            so.ExportNeeded = false;
            so.Scanning = false;
            so.ParameterChangedSinceLastSave = false;
            go.Analysis.DetectionResults.ClearAll();
            go.LastTaskResult = TaskResultType.OK;
        }

        protected override void Exit()
        { }
    }
}
