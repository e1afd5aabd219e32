/*
 * Provides the behaviour shared by all state handlers. It gives them access to the task engine and
 * its property interface, and resets LastTaskResult on entry. Its helpers turn a task outcome or
 * an error code into a Done or Cancel event queued on the state machine.
 */
using Galretia.Errors;
using IxnoRel.StateMachine.ErrorHandling;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.Interfaces;
using GalretiaLog;
using System.IO;
using TELSALIA.Logic.TaskWrapper.TaskEngine;

namespace IxnoRel.StateMachine.State
{
    internal abstract class StateBase
    {
        /// <summary>
        /// Both properties read BusinessEngine.Instance on every access rather than caching it, so
        /// they always follow the current engine.
        /// </summary>
        protected IBasePropertyInterface Properties
        {
            get { return BusinessEngine.Instance.TaskEngine.PropertyInterface; }
        }

        protected ITaskEngine TaskEngine
        {
            get { return BusinessEngine.Instance.TaskEngine; }
        }

        protected virtual void Enter()
        {
            BusinessEngine.Instance.GeneralOperations.LastTaskResult = TaskResultType.OK;
        }

        protected abstract void Exit();

        protected void ClearDataManager()
        {
            // Returns without doing anything while the engine is not ready. The file and scan
            // operations are each cleared only if present.
            if (!BusinessEngine.IsInstanceReady)
                return;

            if (BusinessEngine.Instance.FileOperations != null)
                BusinessEngine.Instance.FileOperations.ClearCurrentFile();

            if (BusinessEngine.Instance.ScanOperations != null)
                BusinessEngine.Instance.ScanOperations.ClearCurrentScan();
        }

        protected void Cancel()
        {
            // Setting LastTaskResult to Cancel lets Exit handlers tell a cancelled run from one
            // that finished OK.
            BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Cancel);
            BusinessEngine.Instance.GeneralOperations.LastTaskResult = TaskResultType.Cancel;
        }

        protected void NotifyAndCancel(IxnoRelErrors.IxnoRelErrorValue value)
        {
            var error = new TaskError
            {
                Result = IxnoRelErrors.CreateGalretiaResult(value),
                Message = IxnoRelErrorsHandling.ErrorCode2Message(value),
            };
            GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Exception, error.Message);
            BusinessEngine.Instance.Events.FireNotifyErrorMessage(error);
            Cancel();
        }

        /// <summary>
        /// Canceled is checked first, so a cancelled error with a non-OK Result is recorded as
        /// Cancel, not Error. For example, Result OK with Canceled false leaves LastTaskResult
        /// untouched and queues Done.
        /// </summary>
        protected void TaskFinished(TaskError error)
        {
            var evId = StateMachine.EventIdType.Done;
            if (error.Canceled)
            {
                BusinessEngine.Instance.GeneralOperations.LastTaskResult = TaskResultType.Cancel;
                evId = StateMachine.EventIdType.Cancel;
            }
            else if (error.Result != GalretiaResult.OK)
            {
                BusinessEngine.Instance.GeneralOperations.LastTaskResult = TaskResultType.Error;
                evId = StateMachine.EventIdType.Cancel;
            }
            BusinessEngine.Instance.StateMachine.QueueEvent(evId);
        }

        protected void FillMemoryOptions(ref TransferOptions options)
        {
            var go = BusinessEngine.Instance.GeneralOperations;
            // The cache file name is fixed and is placed inside the configured cache location. The
            // memory limit percent is cast from its stored value to float.
            options.memoryWriterOptions.cachePath =
                Path.Combine(go.PreferenceSettings.DataManagerCacheLocation.Value, "GS.Memory.dmp");
            options.memoryWriterOptions.memoryLimitPercent =
                (float)go.PreferenceSettings.DataManagerMemoryLimitPercent.Value;
        }
    }
}
