/*
 * Handles the empty-file state: the constructor attaches its entering and exiting handlers to the
 * state machine's events, Close detaches them, and entering the state resets the shared
 * file-related state.
 */
using System;

namespace Galretia.BusinessEngine.StateMachine
{
    class FileEmpty : FileStateHandlerBase
    {
        #region state parameters
   
        #endregion

        #region constructor

        internal FileEmpty(GalretiaFileOperations fileOperations, CommonOperationsVariables commonOperationsVars, GalretiaBusinessLogicEvents events)
            : base(fileOperations, commonOperationsVars, events)
        {
            // The subscriptions last until Close is called; until then the handlers run on every
            // transition into or out of this state.
            CommonOperationsVars.TheStateMachine.EnteringFileEmpty += OnEntering;
            CommonOperationsVars.TheStateMachine.ExitingFileEmpty += OnExiting;
        }

        internal override void Close()
        {
            CommonOperationsVars.TheStateMachine.EnteringFileEmpty -= OnEntering;
            CommonOperationsVars.TheStateMachine.ExitingFileEmpty -= OnExiting;
        }

        #endregion
        #region event handlers

        // use this to perform action (call methods) upon entering the state
        internal override void OnEntering(object sender, EventArgs e)
        {
            CommonOperationsVars._TaskNotStarted = false;
            // The detector stack is emptied and every detection result reset, so nothing from the
            // previous file carries over.
            FileOperations.m_detection.DetectorStack.Clear();
            FileOperations.m_detection.ClearAll();
            FileOperations.CurrentlyLoadedFile = null;
            CommonOperationsVars._inStateGroup = StateGroup.StateGroupFile;
            CommonOperationsVars._bUnresolvedError = false;
            // No file is loaded after this, so nothing remains to mark as unsaved.
            FileOperations.FileParameterChangedSinceLastSave = false;
        }

        //---------------------------------
        // use this to perform action (call methods) upon exiting the state
        internal override void OnExiting(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
