/*
 * Once constructed, sets ScanOperations.ExportNeeded to true each time the state machine raises
 * NotifyRememberExportScan.
 */
namespace IxnoRel.StateMachine.State
{
    internal class ActionsScan
    {
        internal ActionsScan()
        {
            BusinessEngine.Instance.StateMachine.NotifyRememberExportScan += OnNotifyRememberExportScan;
        }

        private void OnNotifyRememberExportScan()
        {
            BusinessEngine.Instance.ScanOperations.ExportNeeded = true;
        }
    }
}
