/*
 * Once constructed, sets FileOperations.Exporting to true each time the state machine raises
 * NotifyRememberExportFile.
 */
namespace IxnoRel.StateMachine.State
{
    internal class ActionsFile
    {
        internal ActionsFile()
        {
            BusinessEngine.Instance.StateMachine.NotifyRememberExportFile += this.OnNotifyRememberExportFile;
        }

        private void OnNotifyRememberExportFile()
        {
            BusinessEngine.Instance.FileOperations.Exporting = true;
        }
    }
}
