/*
 * Answers two file-state guard questions for the state machine, subscribed in the constructor.
 * Analysis is needed while the detector stack still holds entries, and export is needed while file
 * operations report Exporting.
 */
using IxnoRel.Features;
using IxnoRel.Primitives;

namespace IxnoRel.StateMachine.State
{
    internal class GuardsFile
    {
        internal GuardsFile()
        {
            BusinessEngine.Instance.StateMachine.AskNeedAnalysisFile += OnAskNeedAnalysisFile;
            BusinessEngine.Instance.StateMachine.AskNeedExportFile += OnAskNeedExportFile;
        }

        private bool OnAskNeedAnalysisFile()
        {
            return BusinessEngine.Instance.GeneralOperations.Analysis.DetectionResults.DetectorStack.Count > 0;
        }

        private bool OnAskNeedExportFile()
        {
            return BusinessEngine.Instance.FileOperations.Exporting;
        }
    }
}
