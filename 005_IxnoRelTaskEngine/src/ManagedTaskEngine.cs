/*
 * Wraps a COM task engine so callers can open it for one task type, run tasks synchronously or
 * asynchronously, cancel the running one, and read its data managers and properties. Open and
 * OpenAsync create and initialize the COM engine on a pool thread. OpenAsync finishes in
 * FinishCallbackMethod, which posts a TaskType.Initialized completion through an AsyncOperation.
 * Once IsOpen is set, DoTask and DoTaskAsync register a TaskState per TaskType in stateToLifetime
 * and run TaskWorker on a pool thread. The async path ends in CompletionMethod, which posts
 * OnTaskComplete to raise TaskComplete. TaskCancelAsync shares stateToLifetime's lock,
 * completeEvent and currentTask with that path, and HandleException records failures in
 * LastErrorCode and LastErrorMessage.
 */
using System.Runtime.CompilerServices;
using GalretiaLog;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml.Serialization;
using CTXDATAMANAGERCOMPLib;
using CTXTASKENGINECOMPLib;
using Galretia.Errors;
using CTXPROPERTYINTERFACESCOMPLib;
using IxnoRel.TaskEngine.PropertyInterface;
using IxnoRel.Primitives;

namespace IxnoRel.TaskEngine
{
    /// <summary>
    /// Completion arguments that also carry the TaskType that finished, with TaskType.Initialized
    /// for opens; the constructor is internal, so only this assembly creates them.
    /// </summary>
    public class TaskCompleteEventArgs : AsyncCompletedEventArgs
    {
        public TaskType Task { get; private set; }

        internal TaskCompleteEventArgs(TaskType task, Exception error, bool canceled, object userState)
            : base(error, canceled, userState)
        {
            this.Task = task;
        }
    }

    public class ManagedTaskEngine : IDisposable
    {
        /// <summary>
        /// Set once the release has run, so later Dispose calls and the finalizer do nothing.
        /// </summary>
        private bool disposed = false;
        internal object thisLock = new object();
        /// <summary>
        /// Cached delegate for OnTaskComplete, posted through each AsyncOperation so TaskComplete
        /// is raised on the caller's context.
        /// </summary>
        private SendOrPostCallback onTaskCompleteDelegate;
        /// <summary>
        /// Cached delegate for CompletionMethod; only DoTaskAsync hands it to TaskWorker, and
        /// DoTask passes null, so a synchronous task posts no completion.
        /// </summary>
        private SendOrPostCallback completionMethodDelegate;
        /// <summary>
        /// HybridDictionary is used because it switches from a ListDictionary to a Hashtable when it has more than 8 items... The ManagedTaskEngine can have a lot of different tasks going on during the lifetime of the process so the HybridDictionary should speed up the lookup.
        /// </summary>
        private HybridDictionary stateToLifetime = new HybridDictionary();
        /// <summary>
        /// Task type the engine was successfully initialized for; FinishCallbackMethod reads it to
        /// decide whether to check scanner error numbers.
        /// </summary>
        private TaskType taskCreatedFor;
        private IAsyncResult _scannerOpenAsyncResult;
        /// <summary>
        /// Cleared at each OpenAsync call and set by its worker when initialization throws;
        /// FinishCallbackMethod posts it as the completion error.
        /// </summary>
        private Exception openException;

        
        #region IDisposable Members
        /// <summary>
        /// Finalizer path: Dispose(false) skips the managed part but still releases the COM
        /// objects.
        /// </summary>
        ~ManagedTaskEngine()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs the release at most once; DisposeUnmanagedResources runs on both the Dispose and
        /// the finalizer paths.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if(!this.disposed)
            {
                if(disposing)
                {
                    DisposeManagedResources();
                }
                DisposeUnmanagedResources();
                disposed = true;
            }
        }

        private void DisposeManagedResources()
        {
        }

        private void DisposeUnmanagedResources()
        {
            // IsOpen is true only after an engine was created and initialized, so a closed engine
            // releases nothing and the DataManager getters below never read a null UnmanagedEngine
            // here.
            if (!IsOpen) return;

            if (DataManager != null) DataManager.EmptyDataManager(1);
            if (DataManagerProgress != null) DataManagerProgress.EmptyDataManager(0);

            if (UnmanagedProperties != null)
            {
                // FinalReleaseComObject drops all runtime references to the COM object at once,
                // and nulling the property keeps later code from calling the released object.
                Marshal.FinalReleaseComObject(UnmanagedProperties);
                UnmanagedProperties = null;
            }

            if (UnmanagedEngine != null)
            {
                Marshal.FinalReleaseComObject(UnmanagedEngine);
                UnmanagedEngine = null;
            }

            // Clearing IsOpen makes DoTask and DoTaskAsync return early afterwards instead of
            // locking the nulled dictionary.
            onTaskCompleteDelegate = null;
            completionMethodDelegate = null;
            stateToLifetime = null;
            IsOpen = false;
        }

        #endregion
        #region Data
        /// <summary>
        /// Asks the COM engine for its data manager on every read; throws NullReferenceException if
        /// no engine has been created.
        /// </summary>
        public IGalretiaDataManager DataManager
        {
            get
            {
                object obj;
                UnmanagedEngine.GetDataManager(out obj);
                return (IGalretiaDataManager) obj;
            }
        }

        public IGalretiaDataManager DataManagerProgress
        {
            get
            {
                object obj;
                UnmanagedEngine.GetProgressDataManager(out obj);
                return (IGalretiaDataManager) obj;
            }
        }

        /// <summary>
        /// Maps the managed provider enum onto the COM enum and returns whatever object the engine
        /// hands back; an unknown value is logged and treated as Progress.
        /// </summary>
        public object GetImageDataProvider(ImageDataProvider type)
        {
            GalretiaImageDataProviderType idp;
            switch (type)
            {
                case ImageDataProvider.Scanner:
                    idp = GalretiaImageDataProviderType.cidp_Scanner;
                    break;
                case ImageDataProvider.FileInput:
                    idp = GalretiaImageDataProviderType.cidp_FileInput;
                    break;
                case ImageDataProvider.FileOutput:
                    idp = GalretiaImageDataProviderType.cidp_FileOutput;
                    break;
                case ImageDataProvider.Printer:
                    idp = GalretiaImageDataProviderType.cidp_Printer;
                    break;
                case ImageDataProvider.FilterData:
                    idp = GalretiaImageDataProviderType.cidp_FitlerData;
                    break;
                case ImageDataProvider.Progress:
                    idp = GalretiaImageDataProviderType.cidp_Progress;
                    break;
                default:
                    Log.WriteLine(Log.Level.Error, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid type ({0})", type));
                    idp = GalretiaImageDataProviderType.cidp_Progress;
                    break;
            }

            object retVal;
            UnmanagedEngine.GetImageDataProvider(idp, out retVal);
            return retVal;
        }
        #endregion
        #region Error Handling
        public delegate void ErrorMessageDelegate(UInt32 hresultErrcode, String message);
        public event ErrorMessageDelegate Error;

        public String LastErrorMessage { get; private set; }
        public UInt32 LastErrorCode { get; private set; }

        /// <summary>
        /// Records the message and a numeric code for any exception: a COMException contributes its
        /// HRESULT, anything else the code built for UnexpectedException. When IsCancelledErrorCode
        /// recognizes the code, the method only sets TaskCanceled and returns, so such
        /// cancellations are neither logged nor raised through Error.
        /// </summary>
        internal void HandleException(Exception exception, string info = null)
        {
            LastErrorMessage = exception.Message;

            if (exception is COMException)
            {
                LastErrorCode = (uint) (exception as COMException).ErrorCode;
            }
            else
            {
                LastErrorCode = IxnoRelErrors.CreateGalretiaResult(IxnoRelErrors.IxnoRelErrorValue.UnexpectedException).Code;
            }

            if (IsCancelledErrorCode(LastErrorCode))
            {
                TaskCanceled = true;
                return;
            }
            // Frame 1 is the method that called HandleException, so the log line names the failing
            // operation, followed by info when given.
            MethodBase method = new StackTrace().GetFrame(1).GetMethod();
            Log.WriteLine(Log.Level.Error,
                          string.Format("{0}{1} - {2}", method.Name, String.IsNullOrEmpty(info) ? "" : " - " + info, exception.ToString()));
            // Copying the event to a local before the null check keeps a handler removed on
            // another thread from causing a call through null.
            ErrorMessageDelegate handler = Error;
            if (handler != null)
            {
                handler(LastErrorCode, LastErrorMessage);
            }
        }

        /// <summary>
        /// Decodes LastErrorCode into module and value and treats module 100 with value 1003 as a
        /// cancellation.
        /// </summary>
        private bool IsCancelledErrorCode(uint errorCode)
        {
            GalretiaResult result = new GalretiaResult(LastErrorCode);
            return (result.Module == 100 && result.Value == 1003);
        }
        #endregion
        #region Open
        private delegate void TaskEngineWorkerDelegate();

        /// <summary>
        /// Created by Open or OpenAsync on a pool thread and released in DisposeUnmanagedResources.
        /// </summary>
        private GalretiaTaskEngine UnmanagedEngine { get; set; }
        /// <summary>
        /// Property object of the COM engine, assigned after initialization; BasePropertyInterface
        /// sends every property call through it.
        /// </summary>
        internal IGalretiaProperties UnmanagedProperties { get; private set; }
        public BasePropertyInterface Properties { get; private set; }

        public ManagedTaskEngine()
        {
            // The delegates are created once here and reused for every posted completion.
            onTaskCompleteDelegate = OnTaskComplete;
            completionMethodDelegate = CompletionMethod;

            // With an empty filter, AddFilter's prefixed lookup is the same as the plain one, so
            // names are used exactly as given.
            Properties = new BasePropertyInterface(this, "");
        }

        /// <summary>
        /// True only after initialization succeeded; DoTask and DoTaskAsync do nothing while it is
        /// false.
        /// </summary>
        public bool IsOpen { get; private set; }

        /// <summary>
        /// Runs on a pool thread as the BeginInvoke callback once the OpenAsync worker returns;
        /// ar.AsyncState is the AsyncOperation created in OpenAsync.
        /// </summary>
        private void FinishCallbackMethod(IAsyncResult ar)
        {
            AsyncOperation asyncOp = (AsyncOperation) ar.AsyncState;
            // On an initialization failure IsOpen stays false and the completion carries that
            // exception.
            if (this.openException != null)
            {
                asyncOp.PostOperationCompleted(this.onTaskCompleteDelegate, new TaskCompleteEventArgs(TaskType.Initialized, this.openException, false, null));
                return;
            }
            this.UnmanagedProperties = this.UnmanagedEngine.Properties as IGalretiaProperties;

            Exception exception = null;
            // Only the three scan tasks check the scanner error list. For them, a nonzero first
            // entry turns the scanner's default error text and number into a
            // GalretiaErrorException.
            switch (this.taskCreatedFor)
            {
                case TaskType.ScanToDataManager:
                case TaskType.ScanToFile:
                case TaskType.ScanToDataManagerAndFile:
                    if (this.Properties.IsSupported("galretiaScannerProp_propScannerErrorNumbers"))
                    {
                        List<int> errorStates = this.Properties.GetEnumeration<int>("galretiaScannerProp_propScannerErrorNumbers", false);
                        if (errorStates[0] != 0)
                        {
                            string description = (string) this.Properties.GetDefault("galretiaScannerProp_propScannerErrors");
                            // The default comes back boxed as int, so it is unboxed as int before
                            // converting to uint; a negative value wraps to a large uint.
                            uint value = (uint) (int) this.Properties.GetDefault("galretiaScannerProp_propScannerErrorNumbers");
                            exception = new GalretiaErrorException(description, new GalretiaResult(value));
                        }
                    }
                    break;
            }
            // The engine counts as open even when a scanner error is reported, so the caller gets
            // both a usable engine and the error in the completion.
            this.IsOpen = true;
            TaskCompleteEventArgs args = new TaskCompleteEventArgs(TaskType.Initialized, exception, false, null);
            // The operation was created in OpenAsync, so this completion is posted to the
            // context of the caller of OpenAsync.
            asyncOp.PostOperationCompleted(this.onTaskCompleteDelegate, args);
        }

        /// <summary>
        /// Blocking open with the same initialization as OpenAsync; it raises no completion event,
        /// and failures are reported only through HandleException and the Error event.
        /// </summary>
        public void Open(TaskType task)
        {
            bool initialized = false;
            TaskEngineWorkerDelegate workerDelegate = delegate
                                                          {
                                                              try
                                                              {
                                                                  UnmanagedEngine = new GalretiaTaskEngineClass();
                                                                  UnmanagedEngine.Initialize(task.ToUnmanagedType());
                                                                  taskCreatedFor = task;
                                                                  // Set only after Initialize succeeds, so the code
                                                                  // after the wait can tell success from a reported
                                                                  // failure.
                                                                  initialized = true;
                                                              }
                                                              catch (Exception e)
                                                              {
                                                                  HandleException(e);
                                                              }
                                                          };

            IAsyncResult result = workerDelegate.BeginInvoke(null, null);
            // This blocks until the worker is done. If initialization threw, the error has been
            // reported and the engine stays closed.
            result.AsyncWaitHandle.WaitOne();
            if (!initialized) return;

            UnmanagedProperties = (IGalretiaProperties) UnmanagedEngine.Properties;
            IsOpen = true;
        }

        /// <summary>
        /// Non-blocking open that returns at once. TaskComplete later reports TaskType.Initialized,
        /// with any initialization or scanner error, on the caller's context.
        /// </summary>
        public void OpenAsync(TaskType task)
        {
            openException = null;
            TaskEngineWorkerDelegate workerDelegate = delegate
                                                          {
                                                              try
                                                              {
                                                                  UnmanagedEngine = new GalretiaTaskEngineClass();
                                                                  UnmanagedEngine.Initialize(task.ToUnmanagedType());
                                                                  taskCreatedFor = task;
                                                              }
                                                              catch (Exception e)
                                                              {
                                                                  openException = e;
                                                                  HandleException(e);
                                                              }
                                                          };

            // Creating the operation on the calling thread captures that thread's synchronization
            // context, which the posted completion then uses.
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(TaskType.Initialized);
            _scannerOpenAsyncResult = workerDelegate.BeginInvoke(FinishCallbackMethod, asyncOp);
        }

        #endregion
        #region Task
        private delegate void TaskWorkerHandler(TaskState task, SendOrPostCallback completionMethodDelegate);

        public event EventHandler<TaskCompleteEventArgs> TaskComplete;

        /// <summary>
        /// Passes an XML request straight to the COM engine and logs both request and reply at
        /// Trace level.
        /// </summary>
        public string XmlTask(string xmlIn)
        {
            Log.WriteLine(Log.Level.Trace, xmlIn);
            string xmlOut = UnmanagedEngine.XmlTask(xmlIn);
            Log.WriteLine(Log.Level.Trace, xmlOut);
            return xmlOut;
        }

        /// <summary>
        /// Runs a task and blocks until the engine returns. A TaskType can be registered only once
        /// at a time, so starting one that is still registered throws ArgumentException. The lock
        /// is held for the whole run, so TaskCancelAsync and CompletionMethod wait until it
        /// finishes.
        /// </summary>
        public void DoTask(TaskType task)
        {
            using (new LogRegion("Task: "+task))
            {
                if (!IsOpen) return;

                lock (stateToLifetime.SyncRoot)
                {
                    if (stateToLifetime.Contains(task))
                    {
                        throw new ArgumentException("Task already exist", task.ToString());
                    }
                    AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(task);
                    stateToLifetime[task] = new TaskState(task, asyncOp);
                    currentTask = task;
                    TaskWorkerHandler worker = TaskWorker;
                    IAsyncResult ar = worker.BeginInvoke((TaskState)stateToLifetime[task], null, null, null);
                    ar.AsyncWaitHandle.WaitOne();
                    // UserSuppliedState is the same TaskType the entry was added under, so this
                    // removes that entry.
                    stateToLifetime.Remove(asyncOp.UserSuppliedState);
                }
            }
        }

        /// <summary>
        /// Starts a task on a pool thread and returns at once; the result arrives through
        /// TaskComplete on the context that called this method. The entry stays in stateToLifetime
        /// until CompletionMethod or TaskCancelAsync removes it.
        /// </summary>
        public void DoTaskAsync(TaskType task)
        {
            using (new LogRegion("Task: "+task))
            {
                if (!IsOpen) return;

                lock (stateToLifetime.SyncRoot)
                {
                    if (stateToLifetime.Contains(task))
                    {
                        throw new ArgumentException("Task already exist", task.ToString());
                    }
                    AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(task);
                    stateToLifetime[task] = new TaskState(task, asyncOp);
                    // Only one task is tracked for cancellation, so starting another overwrites
                    // currentTask.
                    currentTask = task;
                    TaskWorkerHandler worker = TaskWorker;
                    worker.BeginInvoke((TaskState)stateToLifetime[task], completionMethodDelegate, null, null);
                }
            }
        }

        /// <summary>
        /// The task TaskCancelAsync acts on; OnTaskComplete resets it to None after raising
        /// TaskComplete.
        /// </summary>
        TaskType currentTask = TaskType.None;

        /// <summary>
        /// Shared by all tasks. TaskWorker resets it at each start, and failures, recognized
        /// cancellation codes and TaskCancelAsync set it; CompletionMethod copies it into the
        /// event's Cancelled flag.
        /// </summary>
        public bool TaskCanceled { get; set; }

        /// <summary>
        /// Runs on a pool thread. An exception is stored in the TaskState for the completion event
        /// and marks the task canceled. The completion delegate then runs on this same thread
        /// whether or not the engine call threw.
        /// </summary>
        private void TaskWorker(TaskState state, SendOrPostCallback completionMethodDelegate)
        {
            try
            {
                TaskCanceled = false;
                UnmanagedEngine.DoTask(state.task.ToUnmanagedType());
            }
            catch (Exception e)
            {
                TaskCanceled = true;
                state.exception = e;
                HandleException(e);
            }

            if (completionMethodDelegate != null)
            {
                completionMethodDelegate(state);
            }
        }


        /// <summary>
        /// Builds the completion for a finished async task and posts it at most once, unless
        /// TaskCancelAsync has already done so.
        /// </summary>
        private void CompletionMethod(object state)
        {
            TaskState taskState = state as TaskState;

            AsyncOperation asyncOp = taskState.asyncOp;
            using (new LogRegion("Task: "+asyncOp.UserSuppliedState))
            {
                TaskCompleteEventArgs eventArgs = new TaskCompleteEventArgs((TaskType) asyncOp.UserSuppliedState,
                                                                            taskState.exception,
                                                                            TaskCanceled,
                                                                            asyncOp.UserSuppliedState);

                // The event is set before taking the lock because TaskCancelAsync may hold that
                // lock while it waits on completeEvent; without this order neither side could
                // proceed.
                taskState.completeEvent.Set();

                lock (stateToLifetime.SyncRoot)
                {
                    // A missing key reads as null. Example: cancel takes the lock, waits for the
                    // event set above, posts Cancelled = true and removes the entry; this method
                    // then finds null and posts nothing.
                    if (stateToLifetime[asyncOp.UserSuppliedState] != null)
                    {
                        stateToLifetime.Remove(asyncOp.UserSuppliedState);
                        asyncOp.PostOperationCompleted(onTaskCompleteDelegate, eventArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the context captured by the AsyncOperation, sets that thread's UI culture from
        /// Culture.UICulture before handlers run, then clears currentTask.
        /// </summary>
        private void OnTaskComplete(object eventArg)
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = Culture.UICulture;
            if (TaskComplete != null)
            {
                TaskCompleteEventArgs args = eventArg as TaskCompleteEventArgs;
                TaskComplete(this, args);
            }
            currentTask = TaskType.None;
        }
        #endregion
        #region Cancel
        /// <summary>
        /// Cancels the task currentTask names by sending the engine cnlt_Undefined through DoTask.
        /// If that task is still registered, it waits for the worker, posts a completion with
        /// Cancelled = true plus any error from the cancel call, and removes the entry. A task that
        /// has already finished gets no extra event.
        /// </summary>
        public void TaskCancelAsync()
        {
            // Read before locking, so the task targeted is the one current when the call starts.
            TaskType tobeCanceled = currentTask;
            using(new LogRegion("Task:"+tobeCanceled))
            {
                lock(stateToLifetime.SyncRoot)
                {
                    Exception exception = null;
                    try
                    {
                        UnmanagedEngine.DoTask(GalretiaTaskType.cnlt_Undefined);
                        TaskCanceled = true;
                    }
                    catch (Exception e)
                    {
                        exception = e;
                        HandleException(exception);
                    }

                    if (stateToLifetime[tobeCanceled] != null)
                    {
                        TaskState taskState = stateToLifetime[tobeCanceled] as TaskState;
                        TaskCompleteEventArgs eventArgs = new TaskCompleteEventArgs(tobeCanceled, exception, true, taskState.asyncOp.UserSuppliedState);

                        // Waits until CompletionMethod signals that the worker's engine call has
                        // returned, so the canceled completion is posted only after that.
                        WaitHandle.WaitAny(new WaitHandle[] { taskState.completeEvent });
                        taskState.asyncOp.PostOperationCompleted(onTaskCompleteDelegate, eventArgs);
                        stateToLifetime.Remove(taskState.asyncOp.UserSuppliedState);
                    }
                }       
            }
        }
        #endregion
    }

    /// <summary>
    /// Per-task record shared by TaskWorker, CompletionMethod and TaskCancelAsync.
    /// </summary>
    internal class TaskState
    {
        public TaskState(TaskType task, AsyncOperation asyncOp)
        {
            this.task = task;
            this.asyncOp = asyncOp;
            // Starts unsignaled; CompletionMethod sets it and TaskCancelAsync waits for it.
            completeEvent = new AutoResetEvent(false);
        }

        public TaskType task;
        /// <summary>
        /// Filled by TaskWorker when the engine call throws; null on success.
        /// </summary>
        public Exception exception;
        public AsyncOperation asyncOp;
        public AutoResetEvent completeEvent;
    }
}
