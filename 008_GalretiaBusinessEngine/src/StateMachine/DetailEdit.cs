using System;
using System.Linq;

namespace Galretia.BusinessEngine.StateMachine
{
  /// <summary>
  /// Handles detector edits.
  /// </summary>
  internal class DetailEdit : ScanStateHandlerBase
  {
    internal DetailEdit(GalretiaScanOperations scanOperations, CommonOperationsVariables commonOperationsVars, GalretiaBusinessLogicEvents events)
      : base(scanOperations, commonOperationsVars, events)
    {
      CommonOperationsVars.TheStateMachine.EnteringDetailEdit += OnEntering;
      CommonOperationsVars.TheStateMachine.ExitingDetailEdit += OnExiting;
    }

    internal override void Close()
    {
      CommonOperationsVars.TheStateMachine.EnteringDetailEdit -= OnEntering;
      CommonOperationsVars.TheStateMachine.ExitingDetailEdit -= OnExiting;
    }

    internal override void OnEntering(object sender, EventArgs e)
    {
      // Entering detail edit marks a running task in the scan state group.
      this.CommonOperationsVars._TaskNotStarted = false;
      this.CommonOperationsVars._inStateGroup = StateGroup.StateGroupScan;

      // range check
      if (this.ScanOperations.CurrentDetail > this.ScanOperations._detailScans.Count)
      {
        // Problem! Overall application error! Trigger some fatal end of multiscan and return to idle here...
        CommonOperationsVars.TheStateMachine.Cancel();
        return;
      }

      // From the latest scanning, minus that amount that was set earlier.
      ScanOperations.UpdateDetailScanSettings(ScanOperations.DetailTE);
    }

    internal override void OnExiting(object sender, EventArgs e)
    {
      // Resets the flag so a later visit to detail edit starts without analysis marked as running.
      ScanOperations._bAnalysisStartedInDetailEdit = false;
    }
  }
} // namespace Galretia.BusinessEngine.StateMachine
