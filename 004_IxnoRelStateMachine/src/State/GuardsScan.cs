/*
 * Registers the scan-side guard handlers with the state machine in its constructor, and each
 * handler answers from the current business engine state. Export is possible once SetHandler holds
 * any entry, and closing after export follows StateExportingScan.ShouldExportSet.
 */
using System.Linq;

using IxnoRel.Features;

namespace IxnoRel.StateMachine.State
{
    internal class GuardsScan
    {
        internal GuardsScan()
        {
            StateMachine stateMachine = BusinessEngine.Instance.StateMachine;

            stateMachine.AskCanExportScan += OnAskCanExportScan;
            stateMachine.AskNeedAnalysisScan += OnAskNeedAnalysisScan;
            stateMachine.AskNeedExportScan += OnAskNeedExportScan;
            stateMachine.AskNeedPreviewScan += OnAskNeedPreviewScan;
            stateMachine.AskNeedCloseAfterExportScan += OnAskNeedCloseAfterExportScan;
        }

        private GalretiaScanOperations scan { get { return BusinessEngine.Instance.ScanOperations; } }
        private GalretiaGeneralOperations general { get { return BusinessEngine.Instance.GeneralOperations; } }

        private bool OnAskCanExportScan()
        {
            return BusinessEngine.Instance.SetHandler.Count > 0;
        }

        /// <summary>
        /// Histogram entries are ignored here, so a stack holding only Histogram detections does
        /// not count as needing scan analysis.
        /// </summary>
        private bool OnAskNeedAnalysisScan()
        {
            return (from x in general.Analysis.DetectionResults.DetectorStack where x != DetectionType.Histogram select x).Count() > 0;
        }

        private bool OnAskNeedExportScan()
        {
            return scan.ExportNeeded;
        }

        private bool OnAskNeedCloseAfterExportScan()
        {
            return StateExportingScan.ShouldExportSet;
        }

        /// <summary>
        /// No preview is requested while history is active, whatever PreviewNeeded says.
        /// </summary>
        private bool OnAskNeedPreviewScan()
        {
            if (general.History.Active)
            {
                return false;
            }

            return scan.PreviewNeeded;
        }
    }
}
