/*
 * Runs the task engine for set operations. InitializeOperations creates the engine, starts opening
 * it asynchronously for file-to-file work and builds the three state-machine helpers. The getters
 * for output specs, printer specs and destination params create each object on first use, over
 * SetTE, which makes callers wait until the engine is open. Completion events from the engine
 * arrive in setTE_TaskCompleted, which writes error and initialization flags into the shared
 * CommonOperationsVars and then moves the state machine on or cancels it. _thisLock guards the
 * lazily created fields and the wait for the engine to open.
 */
using System;

namespace Galretia.BusinessEngine
{
    public class GalretiaSetOperations : GalretiaOperationsBase 
    {

        internal TaskEngineWrapper.TaskEngine _setTE;
        private GalretiaGeneralOperations generalOperations;
        private System.Windows.Forms.ImageList _imageList;
        internal StateMachine.SetActions setActions;
        internal StateMachine.SetEdit setEdit;
        internal StateMachine.FinalSetEdit finalSetEdit;
        /// <summary>
        /// Set by setTE_TaskCompleted when the Initialized task reports an error; SetTE reads it on
        /// each poll.
        /// </summary>
        private bool _setTEOpenFailed;

        internal GalretiaGeneralOperations GeneralOperations
        {
            set
            {
                // setActions is created in InitializeOperations, so this setter expects that call
                // to have run first.
                generalOperations = value;
                setActions.generalOperations = value;
            }
            get { return generalOperations; }
        }

        public System.Windows.Forms.ImageList TheImageList
        {
            get
            {
                lock (_thisLock)
                {
                    if (_imageList == null)
                    {
                        _imageList = new System.Windows.Forms.ImageList();
                    }
                }
                return _imageList;
            }
        }

        internal override ParamsDestination TheDestinationParams
        {
            get
            {
                lock (_thisLock)
                {
                    if (m_destinationParams == null)
                    {
                        using (new GalretiaLog.LogRegion())
                        {
                            // The first access can block, because SetTE waits for the engine to
                            // open. The nested getters take _thisLock again on the same thread,
                            // which Monitor allows.
                            m_destinationParams = new ParamsDestination(TheOutputFileSpecs, PrinterSpecs, SetTE, "SET-DESTINATION", false);
                        }
                    }
                }
                return m_destinationParams;
            }
        }

        internal override GalretiaOutputFileSpecs TheOutputFileSpecs
        {
            get
            {
                lock (_thisLock)
                {
                    if (m_outputFileSpecs == null)
                    {
                        using (new GalretiaLog.LogRegion())
                        {
                            m_outputFileSpecs = new GalretiaOutputFileSpecs(SetTE);
                        }
                    }
                    return m_outputFileSpecs;
                }
            }
        }

        internal override GalretiaPrinterSpecs PrinterSpecs
        {
            get
            {
                lock (_thisLock)
                {
                    if (m_printerSpecs == null)
                    {
                        using (new GalretiaLog.LogRegion())
                        {
                            m_printerSpecs = new GalretiaPrinterSpecs(SetTE);
                        }
                    }
                    return m_printerSpecs;
                }
            }
        }

        internal GalretiaSetOperations(GalretiaBusinessLogicEvents Events, CommonOperationsVariables CommonVars)
            : base(Events, CommonVars)
        {
            
        }

        internal override void Close()
        {
            // _setTE is closed first, then the state-machine helpers, then the base class. The
            // helpers are not null-checked, so InitializeOperations must have run before this.
            if (_setTE != null)
            {
                _setTE.Close();
            }
            setEdit.Close();
            finalSetEdit.Close();
            setActions.Close();

            base.Close();
        }

        internal void InitializeOperations()
        {
            using(new GalretiaLog.LogRegion())
            {
                // A second call throws, so each instance owns one engine.
                if (_setTE != null)
                {
                    throw new System.InvalidOperationException("The operation is not supported at this point.");
                }

                _setTE = new TaskEngineWrapper.TaskEngine();
                // Both handlers are attached before OpenAsync, so the Initialized completion
                // cannot arrive before anything is listening.
                _setTE.NotifyTEErrorMessageHandler += TEErrorMessageHandler;

                m_detection = new GalretiaDetectionResults(_setTE);

                _setTE.TaskComplete += new EventHandler<Galretia.BusinessEngine.TaskEngineWrapper.TaskEngine.TaskCompleteEventArgs>(setTE_TaskCompleted);   
                _setTE.OpenAsync(TaskEngineWrapper.TaskEngine.Task.FileToFile);  

                // These helpers are built after OpenAsync returns, and setEdit and finalSetEdit
                // are assigned only here.
                setActions = new StateMachine.SetActions(this, CommonOperationsVars, events);
                setEdit = new StateMachine.SetEdit(this, CommonOperationsVars, events);
                finalSetEdit = new StateMachine.FinalSetEdit(this, CommonOperationsVars, events);               
            }
        }

        internal TaskEngineWrapper.TaskEngine SetTE
        {
            get
            {
                if (_setTE == null)
                {
                    using (new GalretiaLog.LogRegion())
                    {
                    }                    
                }

                // Blocks the calling thread, polling every 100 ms, until the engine started by
                // OpenAsync reports IsOpen, or throws if the open failed. _thisLock is released
                // while waiting.
                lock (_thisLock)
                {
                    while (!_setTE.IsOpen)
                    {
                        if (_setTEOpenFailed)
                        {
                            throw new System.InvalidOperationException("The operation is not supported at this point.");
                        }
                        // Monitor.Wait releases _thisLock, so setTE_TaskCompleted can take the
                        // lock and set the flags this loop reads.
                        System.Threading.Monitor.Wait(_thisLock, 100);
                    }
                }
                
                return _setTE;
            }
        }

        private void setTE_TaskCompleted(object sender, Galretia.BusinessEngine.TaskEngineWrapper.TaskEngine.TaskCompleteEventArgs e)
        {
            // The handler runs under the same lock the waiters in SetTE use, so its flag updates
            // and their checks do not interleave.
            lock (_thisLock)
            {
                using (new GalretiaLog.LogRegion())
                {
                    // Overwritten on every completion, so it reflects only the most recent task.
                    CommonOperationsVars._bUnresolvedError = (e.Error != null);

                    if (e.Task == Galretia.BusinessEngine.TaskEngineWrapper.TaskEngine.Task.Initialized)
                    {
                        // SetTE initialized
                        CommonOperationsVars._bSetTEInitialized = true;
                        // When this is true, a caller waiting in SetTE throws on its next check
                        // instead of polling forever.
                        _setTEOpenFailed = (e.Error != null);

                        CheckIfInitialized(e);
                    }
                    else
                    {
                        // Every task other than Initialized moves the state machine. Cancellation
                        // cancels it; any other outcome calls TaskDone, including an error, which
                        // is left in _bUnresolvedError.
                        if (e.Cancelled)
                        {
                            CommonOperationsVars.TheStateMachine.Cancel();
                        }
                        else
                        {
                            CommonOperationsVars.TheStateMachine.TaskDone();
                        }
                    }
                }
            }
        }
    }
}
