/*
 * Handler for the set-edit state: the constructor subscribes to the state machine's enter and exit
 * events, and Close removes them. Entering marks the task as started, switches the shared state
 * group to Set and clears any pending error; exiting does nothing.
 */
using System;
using Galretia.BusinessEngine.StateMachine;

namespace Galretia.BusinessEngine.StateMachine
{
	internal class SetEdit : SetStateHandlerBase
	{
		internal SetEdit(GalretiaSetOperations setOperations, CommonOperationsVariables commonOperationsVars,
		                 GalretiaBusinessLogicEvents events)
			: base(setOperations, commonOperationsVars, events)
		{
			CommonOperationsVars.TheStateMachine.EnteringSetEdit += OnEntering;
			CommonOperationsVars.TheStateMachine.ExitingSetEdit += OnExiting;
		}

		internal override void Close()
		{
			CommonOperationsVars.TheStateMachine.EnteringSetEdit -= OnEntering;
			CommonOperationsVars.TheStateMachine.ExitingSetEdit -= OnExiting;
		}

		internal override void OnEntering(object sender, EventArgs e)
		{
			CommonOperationsVars._TaskNotStarted = false;
			CommonOperationsVars._inStateGroup = StateGroup.StateGroupSet;

			// Clearing the shared error flag here means the scan error guards return false until a
			// new error sets it again.
			CommonOperationsVars._bUnresolvedError = false;
		}

		internal override void OnExiting(object sender, EventArgs e)
		{
		}
	}
}
