/*
 * Creates one instance of each scan and file state handler, together with GuardsScan, ActionsScan,
 * GuardsFile and ActionsFile objects. Each state constructor subscribes its Enter and Exit to
 * BusinessEngine.Instance.StateMachine, so the state machine must exist before this collection is
 * built. The readonly fields hold these handlers for as long as the collection lives.
 */
using TELSALIA.Logic.TaskWrapper.TaskEngine;

namespace IxnoRel.StateMachine.State
{
    internal class StateHandlerCollection
    {
        readonly GuardsScan guardsScan = new GuardsScan();
        readonly ActionsScan actionsScan = new ActionsScan();
        readonly StateEmptyScan stateEmptyScan = new StateEmptyScan();
        readonly StatePreviewingScan statePreviewingScan = new StatePreviewingScan();
        readonly StateImportingScan stateImportingScan = new StateImportingScan();
        readonly StateEditScan stateEditScan = new StateEditScan();
        readonly StateAnalysingScan stateAnalysingScan = new StateAnalysingScan();
        readonly StateExportingScan stateExportingScan = new StateExportingScan();
        readonly GuardsFile guardsFile = new GuardsFile();
        readonly ActionsFile actionsFile = new ActionsFile();
        readonly StateEmptyFile stateEmptyFile = new StateEmptyFile();
        readonly StateImportingFile stateImportingFile = new StateImportingFile();
        readonly StateEditFile stateEditFile = new StateEditFile();
        readonly StateAnalysingFile stateAnalysingFile = new StateAnalysingFile();
        readonly StateExportingFile stateExportingFile = new StateExportingFile();
    }
}
