/*
 * Resets scan-side state whenever the state machine enters ScanEmpty. The constructor hooks the
 * machine's entering and exiting events for this state and Close unhooks them, so Close must run
 * before the handler is dropped or the machine keeps calling it. Entering clears the prescan
 * flags, the detection results and any unresolved error, and marks the scan group as the active
 * one.
 */
using System;
using Galretia.BusinessEngine;
using Log = GalretiaLog.Log;

namespace Galretia.BusinessEngine.StateMachine
{
	/// <summary>
	/// This is the handler for the ScanEmpty state in the state machine state group Scan, which is the initial state of the state machine.
	/// </summary>
	class ScanEmpty : ScanStateHandlerBase
	{
		internal ScanEmpty(GalretiaScanOperations scanOperations, CommonOperationsVariables commonOperationsVars, GalretiaBusinessLogicEvents events)
			: base(scanOperations, commonOperationsVars, events)
		{
			CommonOperationsVars.TheStateMachine.EnteringScanEmpty += OnEntering;
			CommonOperationsVars.TheStateMachine.ExitingScanEmpty += OnExiting;
		}

		internal override void Close()
		{
			CommonOperationsVars.TheStateMachine.EnteringScanEmpty -= OnEntering;
			CommonOperationsVars.TheStateMachine.ExitingScanEmpty -= OnExiting;
		}

		internal override void OnEntering(object sender, EventArgs e)
		{
			CommonOperationsVars._TaskNotStarted = false;
			ScanOperations._bPrescanNeeded = false;
			ScanOperations._bSwitchToPrescanAfterFinalScan = false;
			ScanOperations.m_detection.DetectorStack.Clear();
			ScanOperations.m_detection.ClearAll();
			CommonOperationsVars._inStateGroup = StateGroup.StateGroupScan;
			CommonOperationsVars._bUnresolvedError = false;

			// Scanners without fast batch mode skip this step. For the others, the turbo batch
			// property is written as 0 on every entry, and the change flag is set along with it.
			if (ScanOperations.TheScannerSpecs.FastBatchModeSupported)
			{
				ScanOperations.TurboBatchScanParameterChanged = true;
				ScanOperations.FinalTE.SetProperty("galretiaScannerProp_propUseTurboBatchMode", 0);
			}
		}

		internal override void OnExiting(object sender, EventArgs e)
		{
		}
	}
}
