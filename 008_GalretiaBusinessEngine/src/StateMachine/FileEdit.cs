/*
 * Handles the file edit state. It subscribes to the state machine's entering and exiting events
 * when constructed and unsubscribes in Close. On entering, it clears the not-started, final-edit
 * and unresolved-error flags, marks the file state group, and then refreshes the file edit
 * settings.
 */
using System;
using Galretia.BusinessEngine;

namespace Galretia.BusinessEngine.StateMachine
{
	internal class FileEdit : FileStateHandlerBase
	{
		internal FileEdit(
			GalretiaFileOperations fileOperations,
			CommonOperationsVariables commonOperationsVars,
			GalretiaBusinessLogicEvents events) : 
			base(fileOperations, commonOperationsVars, events)
		{
			// TheStateMachine must already be set on the shared variables before this handler is
			// constructed.
			CommonOperationsVars.TheStateMachine.EnteringFileEdit += OnEntering;
			CommonOperationsVars.TheStateMachine.ExitingFileEdit += OnExiting;
		}

		internal override void Close()
		{
			CommonOperationsVars.TheStateMachine.EnteringFileEdit -= OnEntering;
			CommonOperationsVars.TheStateMachine.ExitingFileEdit -= OnExiting;
		}

		internal override void OnEntering(object sender, EventArgs e)
		{
			CommonOperationsVars._TaskNotStarted = false;
      FileOperations._bFinalFileEdit = false;
      CommonOperationsVars._inStateGroup = StateGroup.StateGroupFile;
			CommonOperationsVars._bUnresolvedError = false;

			FileOperations.UpdateFileEditSettings();
		}

		internal override void OnExiting(object sender, EventArgs e)
		{
		}

	}
}
