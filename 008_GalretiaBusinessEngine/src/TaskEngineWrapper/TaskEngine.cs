using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Galretia.BusinessEngine;
using CTXTASKENGINECOMPLib;
using CTXPROPERTYINTERFACESCOMPLib;
using CTXIMAGEIOCOMPLib;
using CTXDATAMANAGERCOMPLib;
using GalretiaLog;
using QuaveBex;
using System.Globalization;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.Security.Permissions;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Lifetime;

namespace Galretia.BusinessEngine.TaskEngineWrapper
{
    /// <summary>
    /// This class provides a wrapper around the underlying native task engine.  
    /// For more information, see the usage topics under TaskEngine.
    /// </summary>
    public class TaskEngine
    {
        /// <summary>
        /// Handler for reporting error messages
        /// </summary>
        public delegate void ErrorMessageHandler(int hresultErrcode, string message);        
        /// <summary>
        /// Event to notify error message from the underlying task engine
        /// </summary>
        public event ErrorMessageHandler NotifyTEErrorMessageHandler
        {
            // Synchronized instance accessors lock on this object, so adding and removing handlers
            // are serialized with each other.
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                io += value;
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                io -= value;
            }
        }

        private SendOrPostCallback onTaskCompleteDelegate;
        private SendOrPostCallback completionMethodDelegate;
        private GalretiaTaskEngine taskEngine;
        private IGalretiaProperties properties;        
        /// <summary>
        /// Invoked without a null check at every error site, so a handler is expected to be
        /// attached through NotifyTEErrorMessageHandler before the engine is used.
        /// </summary>
        private ErrorMessageHandler io;
        /// <summary>
        /// Static, so property access from every TaskEngine instance, and the lazy build of
        /// task2ctxtask, are serialized on this one object.
        /// </summary>
        static private object thisLock = new Object();        

        private IAsyncResult _scannerOpenAsyncResult = null;
        private bool _open = false;
        /// <summary>
        /// The last task started by DoTask or DoTaskAsync. TaskCancelAsync reads it to find the
        /// state to complete.
        /// </summary>
        private Task currentTask;
        /// <summary>
        /// Read by FinishCallbackMethod to decide whether the scanner error list is checked.
        /// </summary>
        private Task _taskCreatedFor;

        /// <summary>
        /// Read-only. Return the IsOpen status of the task engine. 
        /// </summary>
        public bool IsOpen
        {
            get
            {
                // _open is set by Open, FinishOpen and the OpenAsync callback, and cleared only by
                // Close.
                if (_open == true)
                {
                    return true;
                }
                return false;
            }

        }
        /// <summary>
        /// Static, so it is shared by every instance. The most recent OpenAsync call decides the
        /// culture that FinishCallbackMethod restores.
        /// </summary>
        static CultureInfo uiCulture = null;

        /// <summary>
        /// Task types that can be initiated by TaskEngine.DoTask or
        /// TaskEngine.DoTaskAsync
        /// </summary>
        public enum Task
        {
            //
            // Tasks
            //

            /// <summary>
            /// Don't do anything
            /// </summary>
            None,

            /// <summary>
            /// Reported through TaskComplete when OpenAsync has finished.
            /// </summary>
            Initialized,

            /// <summary>
            /// Open input device, i.e. load the paper
            /// </summary>
            Load,

            /// <summary>
            /// Release the paper from the input device
            /// </summary>
            Eject,

            /// <summary>
            /// Move scanned image to the reject bin
            /// </summary>
            Reject,

            /// <summary>
            /// Close input device (i.e. unload the paper)
            /// </summary>
            Unload,

            /// <summary>
            /// Scan from active input device to the global image 
            /// manager (i.e. the datamanager) 
            /// </summary>
            ScanToDataManager,

            /// <summary>
            /// Scan from active input device to a file
            /// </summary>
            ScanToFile,

            /// <summary>
            /// Scan from active input device to a printer
            /// </summary>
            ScanToPrinter,

            /// <summary>
            /// Scan from active input device to a file and a printer
            /// </summary>
            ScanToFileAndPrinter,

            /// <summary>
            /// Scan to twain
            /// </summary>
            ScanToTwain,


            //
            // Image To file and printer tasks
            //

            /// <summary>
            /// Load an image from a file to the global image 
            /// manager (i.e. the datamanager) 
            /// </summary>
            FileToDataManager,

            /// <summary>
            /// Copy an image from a file to another file
            /// </summary>
            FileToFile,

            /// <summary>
            /// Copy an image from a file to a printer
            /// </summary>
            FileToPrinter,

            /// <summary>
            /// Copy an image from the global image manager (i.e. the
            /// data manager) to a file
            /// </summary>
            DataManagerToFile,

            /// <summary>
            /// Copy an image from the global image manager (i.e. the
            /// data manager) to a printer
            /// </summary>
            DataManagerToPrinter,

            /// <summary>
            /// Copy an image from the global image manager (i.e. the
            /// data manager) to a file and a printer 
            /// </summary>
            DataManagerToFileAndPrinter,

            /// <summary>
            /// Apply the current pipeline to each image in a given list of images 
            /// and output to a list of files.
            /// </summary>
            FileListToFile,

            /// <summary>
            /// Apply the current pipeline to each file in a given list of files 
            /// and output to a list of printer.
            /// </summary>
            FileListToPrinter,

            //
            // Image calibration tasks
            //

            /// <summary>
            /// Re/Detect the rotational (de)alignment of the currently active input 
            /// device
            /// </summary>
            DetectAlignment,

            /// <summary>
            /// Measure the high (full-white) and lower(full-black) intensity level of 
            /// the currently active input device
            /// </summary>
            DetectBWLevel,

            /// <summary>
            /// Measure the intensity histogram of the currently active input device
            /// </summary>
            DetectHistogram,

            /// <summary>
            /// Re/Calcualte the look-up-table (gamma curve Lut) of the currently 
            /// active input devce
            /// </summary>
            DetectLUT,

            /// <summary>
            /// Measure the high intensity end point of the histogram
            /// </summary>
            DetectWhitePoint,

            /// <summary>
            /// Measure the low intensity end point of the histogram
            /// </summary>
            DetectBlackPoint,

            /// <summary>
            /// Calculate the gray balance of the current input device
            /// </summary>
            DetectGrayBalance,

            //
            // CLC tasks
            //

            /// <summary>
            /// Scan the last displayed image from datamanager progress to a CLC file.
            /// </summary>
            ScanToClc,

            /// <summary>
            /// Print a CLC file to the current pipeline output device.
            /// </summary>
            ClcToPrinter,

            /// <summary>
            /// Cleanup memory that usb printer printer direct uses to talk with the usb device.
            /// </summary>
            CleanupUsbPrinters,

            /// <summary>
            /// Rebuilds the printer list by reinitializing/reloading the printers.
            /// Use this if a user plugs a printer in or out.
            /// </summary>
            ReinitializePrinterList,

            /// <summary>
            /// Converted to the native DataManagerToFile task in ConvertTaskType.
            /// </summary>
            DataManagerToEmail,

            /// <summary>
            /// Converted to the native ScanToFile task in ConvertTaskType.
            /// </summary>
            ScanToEmail,
        }

        /// <summary>
        /// Task convertion dictionary, given a Task, we can find
        /// the corresponding native GalretiaTaskType
        /// </summary>
        static private Dictionary<Task, GalretiaTaskType> task2ctxtask = null;

        private EventHandler<TaskCompleteEventArgs> ip;
        /// <summary>
        /// Event to signal the completion of a task
        /// </summary>
        public event EventHandler<TaskCompleteEventArgs> TaskComplete
        {
            // Synchronized on this object, like the error event accessors, so subscribing and
            // unsubscribing do not interleave.
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                ip += value;
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                ip -= value;
            }
        }
        
        /// <summary>
        /// Event args for TaskComplete event
        /// </summary>
        public class TaskCompleteEventArgs : AsyncCompletedEventArgs
        {
            private Task task;
            /// <summary>
            /// Get the task that was completed
            /// </summary>
            public Task Task
            {
                get { return task; }
            }

            ///<summary>
            ///Provide the culture info to be used during async operation
            ///</summary>
            private CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;

            /// <summary>
            /// Get the culture to be used during async operation.
            /// </summary>
            public CultureInfo UICulture
            {
                get { return uiCulture; }
            }

            internal TaskCompleteEventArgs(
                Task task,
                Exception error,
                bool canceled,
                object userState) :
                base(error, canceled, userState)
            {
                this.task = task;
            }
        }

        /// <summary>
        /// Local data storage for task state and lifetime
        /// </summary>
        private class TaskState
        {
            public Task task;
            public Exception exception;
            public AsyncOperation asyncOp;
            /// <summary>
            /// Set only by CompletionMethod, that is, only for tasks started with DoTaskAsync.
            /// TaskCancelAsync waits on it before posting the canceled completion.
            /// </summary>
            public AutoResetEvent completeEvent;

            public TaskState(Task task, AsyncOperation asyncOp)
            {
                this.task = task;
                this.asyncOp = asyncOp;
                this.completeEvent = new AutoResetEvent(false);
            }
        }

        /// <summary>
        /// Keyed by the Task value itself, so at most one task of each type can be in flight.
        /// Starting a type that is already present throws ArgumentException. Entries are removed
        /// with asyncOp.UserSuppliedState, which is the same boxed Task and so equals the key.
        /// </summary>
        private HybridDictionary stateToLifetime = new HybridDictionary();

        private delegate void TaskEngineWorkerDelegate();
        private delegate void TaskWorkerHandler(
            TaskState task, 
            SendOrPostCallback completionMethodDelegate);

        /// <summary>
        /// Create a wrapper for the underlying native task engine.
        /// </summary>
        /// <remarks>
        /// </remarks>
        public TaskEngine()
        {
            onTaskCompleteDelegate = new SendOrPostCallback(OnTaskComplete);
            completionMethodDelegate = new SendOrPostCallback(CompletionMethod);
        }

        /// <summary>
        /// This method ensures that task engine wrapper is closed before we finalize the object.
        /// </summary>
        ~TaskEngine()
        {
            // Runs on the finalizer thread, and through Close it calls into the native data
            // managers there.
            this.Close();
        }

        /// <summary>
        /// Create the underlying native task engine and initialize its properties
        /// based on the supplied 'task'. The initialization is done synchronously.
        /// </summary>
        /// <param name="task"></param>
        /// <remarks>
        /// The properties that are associated with the underlying task engine 
        /// include:
        /// - Setup: Pipeline setup, global operation mode and enhancement parameters
        /// - Scanner: All the input device properties for supporting the scan task. 
        ///           Including device selection, navigation, capability, status, notification
        ///           and etc.
        /// - TwainScanner: All the twain input device properties for supporting 
        ///                 the scan-to-twain task. Including twain-device selection,
        ///                 navigation, capability, status, notification and etc.
        /// - Diagnostics: Diagnostics properties for navigation, capability, status,
        ///                 notification and etc.
        /// - ScannerCommon: Common behavoir of the input device. It is serialized
        ///                  in the registry and will exist across all hosting sessions.
        ///                  But this is optional for an application and is non-required
        ///                  if an application does not need to use this.
        /// - DataManager: The global datamanager, supporting the scanned images
        /// - DataManagerProgress: The progress datamanager, supporting with non-blocking
        ///                  display of scanned images.
        /// </remarks>
        public void Open(Task task)
        {
            bool initialized = false;
            TaskEngineWorkerDelegate openTaskEngineWorkerDelegate =
               delegate()
               {
                   try
                   {
                       taskEngine = new GalretiaTaskEngine();
                       if (taskEngine != null)
                       {
                           taskEngine.Initialize(ConvertTaskType(task));
                       }
                       // Reached only when Initialize did not throw, so _taskCreatedFor keeps its
                       // earlier value when creation fails.
                       _taskCreatedFor = task;
                       initialized = true;
                   }
                   catch (COMException ex)
                   {
                       _lastErrorMessageFromTE = ex.Message;
                       _lastErrorCodeFromTE = ex.ErrorCode;
                       Log.WriteLine(Log.Level.ERROR, String.Format(
                       CultureInfo.InvariantCulture, "Exception in ctor: error {0} ", ex.ToString()));
                       io(ex.ErrorCode, ex.Message);
                   }
                   catch (Exception ex)
                   {
                       _lastErrorMessageFromTE = ex.Message;
                       // The second argument differs per call site: 2 in the open paths, 3 in
                       // TaskCancelAsync and 4 in TaskWorker. Codes raised by different wrapper
                       // paths can therefore be told apart.
                       _lastErrorCodeFromTE = (int)GalretiaError.MakeCTXRESULT(
                                   (ushort)64,
                                   2u,
                                   GalretiaError.GalretiaErrorCategory.WIN32);
                       Log.WriteLine(Log.Level.ERROR, String.Format(
                       CultureInfo.InvariantCulture, "Exception in ctor: error {0} ", ex.ToString()));
                       io(_lastErrorCodeFromTE, ex.Message);
                   }
               };

            //begin invoke and wait to finish synchronously
            IAsyncResult asyncResult = openTaskEngineWorkerDelegate.BeginInvoke(null, null); 
            // The engine is created and initialized on a thread-pool thread while the calling
            // thread blocks until that work has returned.
            asyncResult.AsyncWaitHandle.WaitOne(); 
            
            // Properties are read only after the wait, once the worker has assigned taskEngine.
            if (initialized)
            {
                properties = (CTXPROPERTYINTERFACESCOMPLib.IGalretiaProperties)taskEngine.Properties;
                _open = true;
            }
            
        }

        /// <summary>
        /// Create the underlying native task engine and initialize its properties
        /// based on the supplied 'task'. 
        /// The initialization is done asynchronously.
        /// </summary>
        /// <remarks>
        /// FinishOpen() must be called before using the task Engine
        /// </remarks>
        /// <param name="task"></param>
        public void OpenAsync(Task task)
        {
            TaskEngineWorkerDelegate openTaskEngineWorkerDelegate =
               delegate()
               {
                   try
                   {
                       taskEngine = new GalretiaTaskEngine();
                       if (taskEngine != null)
                       {
                           taskEngine.Initialize(ConvertTaskType(task));
                       }
                       _taskCreatedFor = task;
                   }
                   catch (COMException ex)
                   {
                       _lastErrorMessageFromTE = ex.Message;
                       _lastErrorCodeFromTE = ex.ErrorCode;
                       Log.WriteLine(Log.Level.ERROR, String.Format(
                       CultureInfo.InvariantCulture, "Exception in OpenAsync: error {0} ", ex.ToString()));
                       io(ex.ErrorCode, ex.Message);
                       taskEngine = null;
                   }
                   catch (Exception ex)
                   {
                       _lastErrorMessageFromTE = ex.Message;
                       _lastErrorCodeFromTE = (int)GalretiaError.MakeCTXRESULT(
                                   (ushort)64,
                                   2u,
                                   GalretiaError.GalretiaErrorCategory.WIN32);
                       Log.WriteLine(Log.Level.ERROR, String.Format(
                       CultureInfo.InvariantCulture, "Exception in OpenAsync: error {0} ", ex.ToString()));
                       io(_lastErrorCodeFromTE, ex.Message);
                       taskEngine = null;
                   }
               };

            //Save the culture info to restore later
            uiCulture = Thread.CurrentThread.CurrentUICulture;

            // FinishCallbackMethod runs on the pool thread once the worker delegate has returned.
            // It sets properties and _open and raises TaskComplete with Task.Initialized.
            _scannerOpenAsyncResult = openTaskEngineWorkerDelegate.BeginInvoke(
                new AsyncCallback(FinishCallbackMethod), AsyncOperationManager.CreateOperation(Task.Initialized));
        }

        private void FinishCallbackMethod(IAsyncResult ar)
        {
            // The callback runs on a thread-pool thread whose UI culture is not the caller's. The
            // culture captured in OpenAsync is copied here so that the TaskCompleteEventArgs built
            // below pick it up in their field initializer.
            if (uiCulture != null)
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = uiCulture;
            }

            if (taskEngine != null)
            {
                properties = (CTXPROPERTYINTERFACESCOMPLib.IGalretiaProperties)taskEngine.Properties;
            }
            
            Exception exception = null;
            if (taskEngine == null)
            {
                exception = new GalretiaErrorException(_lastErrorMessageFromTE, _lastErrorCodeFromTE);
            }

            // The scanner error list is checked only when the engine was created for
            // ScanToDataManager or ScanToFile. Other open tasks report Initialized without an
            // error.
            if (taskEngine != null && (_taskCreatedFor == Task.ScanToDataManager ||
                _taskCreatedFor == Task.ScanToFile))
            {
                if (this.IsPropertySupported("galretiaScannerProp_propScannerErrorNumbers") == true)
                {
                    object errorNumbers, errorNumbersLocalized;
                    GetPropertySettings("galretiaScannerProp_propScannerErrorNumbers", out errorNumbers, out errorNumbersLocalized);
                    Array errorNumbersArray = errorNumbers as Array;
                    // Only the first entry of the error number list is compared with S_OK. Any
                    // other value turns the default scanner error message and number into the
                    // exception carried by the Initialized event.
                    if (errorNumbersArray != null && (int)errorNumbersArray.GetValue(0) != (int)HRESULT.S_OK)
                    {
                        string message = (string)GetDefaultValue("galretiaScannerProp_propScannerErrors");
                        int errorNumber = Convert.ToInt32(GetDefaultValue("galretiaScannerProp_propScannerErrorNumbers"));
                        exception = new GalretiaErrorException(message, errorNumber);
                    }
                }
            }

            _open = taskEngine != null;

            // Task.Initialized signals that OpenAsync has finished. The exception is non-null only
            // when the engine could not be created or initialized, or the scanner error check
            // above found a reported error.
            TaskCompleteEventArgs e = new TaskCompleteEventArgs(Task.Initialized, exception, false, null);
            // The operation is created in OpenAsync. PostOperationCompleted therefore uses the
            // SynchronizationContext that was current when OpenAsync was called.
            AsyncOperation asyncOp = (AsyncOperation)ar.AsyncState;
            asyncOp.PostOperationCompleted(onTaskCompleteDelegate, e);
        }

        /// <summary>
        /// If the OpenAsync was called earlier, we need to call this before
        /// doing operation on the task engine e.g. DoTask or getting/setting
        /// properties.
        /// </summary>
        public void FinishOpen()
        {
            // Requires an earlier OpenAsync, since _scannerOpenAsyncResult is assigned only there.
            // Blocks until the open worker has returned.
            _scannerOpenAsyncResult.AsyncWaitHandle.WaitOne(); 
            properties = (CTXPROPERTYINTERFACESCOMPLib.IGalretiaProperties)taskEngine.Properties;
            _open = true;
        }

        /// <summary>
        /// Close the task engine wrapper and release underlying task engine
        /// </summary>
        public void Close()
        {
            // Does nothing unless the engine is open, so a second call, or the call from the
            // finalizer after an explicit Close, is a no-op.
            if (_open == true)
            {
                // Both data managers are emptied through the engine before the references to it
                // are dropped below.
                if (DataManager != null)
                {
                    DataManager.EmptyDataManager();
                }
                if (DataManagerProgress != null)
                {
                    DataManagerProgress.EmptyDataManager();
                }
                properties = null;
                taskEngine = null;
                onTaskCompleteDelegate = null;
                completionMethodDelegate = null;
                // After this, stateToLifetime and the delegates are null. DoTask and DoTaskAsync
                // check IsOpen first and return before touching them.
                stateToLifetime = null;
                _open = false;

                // Force a garbage collection to release the memory
                GC.Collect();
            }
        }

        string _lastErrorMessageFromTE;
        int _lastErrorCodeFromTE;

        /// <summary>
        ///  Gets the error message, if any, returned by the underlying task engine.
        /// </summary>
        public string LastErrorMessage
        {
            get
            {
                return _lastErrorMessageFromTE;
            }
        }
        
        /// <summary>
        /// Gets the error code, if any, returned by the underlying task engine.
        /// </summary>
        public int LastErrorCode
        {
            get
            {
                return _lastErrorCodeFromTE;
            }
        }
        /// <summary>
        /// Set the 'value' property for the indicated 'name'.
        /// </summary>
        /// <param name="name">Name of the property</param>
        /// <param name="value">Value of the property</param>
        /// <returns>true when the set operation is successful</returns>
        /// You may need to use TaskEngine.Task.Initialized to setup the pipeline 
        /// before any task related operation. This will involve creating the pipeline 
        /// object in the underlying task engine according to the value of the following
        /// 'setup' properties
        /// - galretiaSetupProp_propOperationMode - Simplex or Duplex
        /// - galretiaSetupProp_propEnhancementMode - How the image should be enhanced
        /// It is very important for an application to remember to use the the TaskEngine
        /// wrapper because using the underlying task engine directly might cause
        /// the address space in the task engine object going out of sync with the wrapper's
        /// address space, i.e. this might cause corruption in the task engine.
        /// For a complete list of properties that is supported by the task engine, see Appendix/Prperties.
        public bool SetProperty(string name, object value)
        {
            lock (thisLock)
            {
                try
                {
                    // Only COMException is turned into a false result. Any other exception
                    // propagates to the caller.
                    properties.set_Property(name, value);
                    Log.WriteLine(Log.Level.VERBOSE, name + " : " + value);
                }
                catch (COMException ex)
                {
                    _lastErrorMessageFromTE = ex.Message;
                    _lastErrorCodeFromTE = ex.ErrorCode;
                    Log.WriteLine(Log.Level.ERROR, String.Format(
                    CultureInfo.InvariantCulture, "Exception in SetProperty for property: {0}, error {1} ", name, ex.ToString()));
                    io(ex.ErrorCode, ex.Message);
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Get the factory default value of the indicated 'name'.
        /// </summary>
        /// <param name="name">Name of the property</param>
        /// <returns>The default value, or null if the get operation fails.</returns>
        public object GetDefaultValue(string name)
        {
            lock (thisLock)
            {
                try
                {
                    return (properties.get_DefaultValue(name));
                }
                catch (COMException ex)
                {
                    _lastErrorMessageFromTE = ex.Message;
                    _lastErrorCodeFromTE = ex.ErrorCode;
                    Log.WriteLine(Log.Level.ERROR, String.Format(
                    CultureInfo.InvariantCulture, "Exception in GetDefaultValue for property: {0}, error {1} ", name, ex.ToString()));
                    io(ex.ErrorCode, ex.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// Get the current value of the indicated 'name'.
        /// </summary>
        /// <param name="name">Name of the property</param>
        /// <returns>
        /// The current value of the property, or null if the get operation fails. 
        /// The reason for the failure could be that the property was not yet supported
        /// by the device going into a mode in where current value is not exist for the property
        /// e.g. galretiaScannerProp_propLineLength.
        /// </returns>
        public object GetProperty(string name)
        {
            lock (thisLock)
            {
                try
                {
                    object value = properties.get_Property(name);
                    Log.WriteLine(Log.Level.VERBOSE, name + " : " + value);
                    return value;
                }
                catch (COMException ex)
                {
                    _lastErrorMessageFromTE = ex.Message;
                    _lastErrorCodeFromTE = ex.ErrorCode;
                    // The stack walk runs only when ERROR logging is enabled, but each frame is
                    // written at VERBOSE level.
                    if(Log.IsLogLevelEnabled(Log.Level.ERROR))
                    {
                        Log.WriteLine(Log.Level.ERROR, String.Format(
                        CultureInfo.InvariantCulture, "Exception in GetProperty for property: {0}, error {1} ", name, ex.ToString()));
                        StackTrace stackTrace = new StackTrace(true);

                        var indent = "";
                        for (int i = 0; i < stackTrace.FrameCount; i++)
                        {
                            // for each frame
                            StackFrame sf = stackTrace.GetFrame(i);
                            string methodName = indent + " Method: " + sf.GetMethod().Name;
                            Log.WriteLine(Log.Level.VERBOSE, methodName);
                            string lineNum = " Line Number: " + sf.GetFileLineNumber().ToString();
                            Log.WriteLine(Log.Level.VERBOSE, methodName + lineNum);
                            indent += "  ";
                        }
                    }
                    
                    io(ex.ErrorCode, ex.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// Check whether the 'name' is supported by the underlying task engine.
        /// </summary>
        /// <param name="name">Name of the property</param>
        /// <returns>true when the property is supported by the task engine, 
        /// false if otherwise.</returns>
        /// This is useful for adjusting user interface elements while navigating 
        /// between the different task engine modes e.g. Simplex and Duplex. In the
        /// duplex mode, there is the concept of the front and the back port of the image.
        /// So certain get and set operations will be required and do not make sense. 
        /// An example is that, the application will need to adjust a property on the 
        /// back port from a user selection on the front port, which is not supported 
        /// in the simplex mode.
        public bool IsPropertySupported(string name)
        {
            lock (thisLock)
            {
                // No catch here, so a COMException from the engine reaches the caller.
                bool value = properties.get_IsPropertySupported(name);
                return value;
            }
        }

        /// <summary>
        /// Checks if the given value is within acceptable range of the property.
        /// Sets the value to the property.
        /// </summary>
        /// <typeparam name="T">Type of the value being set</typeparam>
        /// <param name="property">Name of the property whose value is being set</param>
        /// <param name="value">Value being set to the given property</param>
        /// This is useful only for the properties where range of values is valid e.g. brightness,
        /// contrast and etc.
        /// There is another way of presenting values for user interface objects e.g. to control the
        /// brightness, instead of asking the Task Engine Wrapper to read the acceptable range, a simple
        /// use an ArrayList with values from 0-255 can be used and can then be assigned to 
        /// galretiaScannerProp_propBrightnessSettings.
        /// 
        /// Either way, the Task Engine Wrapper will ensure that the value that is being set to the underlying
        /// task engine significantly improving the software development experience, because correct values are 
        /// always guaranteed and that means a single point of setting and one less branch statement to worry about
        /// for the users.
        public bool CheckAndSetProperty<T>(string property, T value) where T : IComparable<T>
        {
            // Monitor locks are re-entrant, so the nested calls to GetPropertyType,
            // GetPropertyRange and SetProperty, which take the same lock, do not block this
            // thread.
            lock (thisLock)
            {
                GalretiaPropertyType type = GetPropertyType(property);
                // Only RANGE properties are clamped, and only to min or max; the increment is not
                // applied. For a contrast range of 50 to 150, a value of 200 is set as 150, 30 as
                // 50, and 120 unchanged.
                if (type == GalretiaPropertyType.RANGE)
                {
                    T min, max, inc;
                    this.GetPropertyRange(property, out min, out max, out inc);
                    if (value.CompareTo(min) < 0)
                    {
                        value = min;
                    }
                    else if (value.CompareTo(max) > 0)
                    {
                        value = max;
                    }
                }
                return SetProperty(property, value);
            }
        }

        /// <summary>
        /// Returns the localized name of a property.
        /// </summary>
        /// <param name="name">Name of the property</param>
        /// <returns>Localize name of the property</returns>
        /// To help with the development of the user interface, it is sometimes important to show the localized
        /// names of the properties e.g. brightness, contrast, etc.
        public string GetLocalizedPropertyName(string name)
        {
            lock (thisLock)
            {
                try
                {
                    return properties.get_LocalizedName(name);
                }
                catch (COMException ex)
                {
                    _lastErrorMessageFromTE = ex.Message;
                    _lastErrorCodeFromTE = ex.ErrorCode;
                    Log.WriteLine(Log.Level.ERROR, String.Format(
                    CultureInfo.InvariantCulture, "Exception in GetLocalizedPropertyName for property: {0}, error {1} ", name, ex.ToString()));
                    io(ex.ErrorCode, ex.Message);
                    // The exception is rethrown after being recorded and reported, unlike the
                    // other property getters, which return a fallback value.
                    throw;
                }
            }
        }

        /// <summary>
        /// Get the property type for a given property name
        /// </summary>
        /// <param name="name">Name of the property</param>
        /// <returns>The type of the property e.g. GalretiaPropertyType.RANGE</returns>
        [CLSCompliant(false)]
        public GalretiaPropertyType GetPropertyType(string name)
        {
            lock (thisLock)
            {
                return properties.get_PropertyType(name);
            }
        }



        /// <summary>
        /// This is typically needed to place the ranged properties into user interface objects.
        /// This is an easier and programatically proven way than hardcoding values e.g. the 
        /// contrast property currently has a range between 50-150, which means a control should
        /// be shown from 50-150 for proper contrast to show up on the output.
        /// </summary>
        /// <typeparam name="T">Type of the range e.g. double, int, etc</typeparam>
        /// <param name="name">Name of the property whose range is being acquired</param>
        /// <param name="min">minimum value of the range of the property</param>
        /// <param name="max">maximum value of the range of the property</param>
        /// <param name="inc">increment value in the range for the property 
        /// (to navigate between the min and max)</param>
        /// <returns>true if the call is successful</returns>
        public bool GetPropertyRange<T>(
            string name,
            out T min,
            out T max,
            out T inc)
        {
            Log.WriteLine(Log.Level.VERBOSE, String.Format(
            CultureInfo.InvariantCulture, "Getting range for {0}", name));
            Object minObj, maxObj, incObj;

            lock (thisLock)
            {
                try
                {
                    properties.GetPropertyRange(name, out minObj, out maxObj, out incObj);
                    // Unboxing needs T to be exactly the boxed type the engine returns. For
                    // example, T of double against an int range throws InvalidCastException, which
                    // is not caught here.
                    min = (T)minObj;
                    max = (T)maxObj;
                    inc = (T)incObj;
                    return true;
                }
                catch (COMException ex)
                {
                    _lastErrorMessageFromTE = ex.Message;
                    _lastErrorCodeFromTE = ex.ErrorCode;
                    Log.WriteLine(Log.Level.ERROR, String.Format(
                    CultureInfo.InvariantCulture, "Exception in GetPropertyRange for property: {0}, error {1} ", name, ex.ToString()));
                    io(ex.ErrorCode, ex.Message);
                    min = default(T);
                    max = default(T);
                    inc = default(T);
                    return false;
                }
            }
        }

        /// <summary>
        /// This method is typically needed to place discreet properties into user interface object
        /// e.g. the datamanagertype-> output or DataManagerProgress will 
        /// allow the user to displaying the output to the current task. That means by calling the
        /// wrapper's SetProperty, the task engine will have a view of the correct data 
        /// being scanned. 
        /// It is then up to the users to decide whether to just use the values for 
        /// this purpose or something more and have that applied to the image.
        /// </summary>
        /// <param name="name">Name of the property whose settings are being acquired</param>
        /// <param name="values">The list of allowable values that may be used to set the 
        /// property identified by name</param>
        /// <param name="localizedValues">The localized list of values for the property value 
        /// identified by nam</param>
        public void GetPropertySettings(string name, out object values, out object localizedValues)
        {
            lock(thisLock)
            {
                try
                {
                    properties.GetPropertySettings(name, out values, out localizedValues);
                }
                catch (COMException ex)
                {
                    _lastErrorMessageFromTE = ex.Message;
                    _lastErrorCodeFromTE = ex.ErrorCode;
                    io(ex.ErrorCode, ex.Message);
                    Log.WriteLine(Log.Level.ERROR, String.Format(
                    CultureInfo.InvariantCulture, "Exception in GetPropertySettings for property: {0}, error {1} ", name, ex.ToString()));
                    values = null;
                    localizedValues = null;
                }
            }
        }


        /// <summary>
        /// This is required to develop applications that allows navigation and controlling
        /// of all properties that are available from the task engine.
        /// </summary>
        /// <returns>List of property names supported by the task engine</returns>
        public List<string> GetPropertyNames()
        {
            lock(thisLock)
            {
                try
                {
                    IGalretiaNames names = (IGalretiaNames)properties.PropertyNames;
                    List<string> list = new List<string>();
                    if (names != null)
                    {
                        // The names collection is indexed from 1 up to and including Count. A null
                        // collection yields an empty list.
                        for (int element = 1; element <= names.Count; ++element)
                        {
                            list.Add((string)names[element]);
                        }
                    }
                    return list;
                }
                catch (COMException ex)
                {
                    _lastErrorMessageFromTE = ex.Message;
                    _lastErrorCodeFromTE = ex.ErrorCode;
                    io(ex.ErrorCode, ex.Message);
                    Log.WriteLine(Log.Level.ERROR, String.Format(
                    CultureInfo.InvariantCulture, "Exception in GetPropertyNames for property: {0} ", ex.ToString()));
                    return null;
                }
            }
        }

        /// <summary>
        /// Get the support rights including getSupported and setSupported of the indicated 'name'.
        /// </summary>
        /// <param name="name">Name of the property whose access rights is being acquired</param>
        /// <param name="getSupported">Read-only access is supported/allowed</param>
        /// <param name="setSupported">Write access is supported/allowed</param>
        /// <returns>true if the call is successful</returns>
        /// <remarks>
        /// None
        /// </remarks>
        public bool GetPropertyAccessRights(
            string name,
            out bool getSupported,
            out bool setSupported)
        {
            lock (thisLock)
            {
                try
                {
                    object get;
                    object set;

                    properties.GetPropertyAccessRights(name, out get, out set);
                    // These casts expect both out values to be boxed bools.
                    getSupported = (bool)get;
                    setSupported = (bool)set;
                    return true;
                }
                catch (COMException ex)
                {
                    _lastErrorMessageFromTE = ex.Message;
                    _lastErrorCodeFromTE = ex.ErrorCode;
                    io(ex.ErrorCode, ex.Message);
                    Log.WriteLine(Log.Level.ERROR, String.Format(
                        CultureInfo.InvariantCulture, "Exception in GetPropertyAccessRights for property: {0} ", ex.ToString()));
                    getSupported = false;
                    setSupported = false;
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets the current scanner status.
        /// </summary>
        internal ScanStatus ScannerStatus 
        {
            get
            {              
                // The scanner mode property value is cast straight to ScanStatus; Unknown when it can't be read.
                return (ScanStatus)(GetProperty("galretiaScannerProp_propScannerMode") ?? ScanStatus.Unknown);
            }
        }

        /// <summary>
        /// Acquire the data provider object - where the scan-image is stoared under the native data object.
        /// </summary>
        /// <param name="dataProvider">Identify which image to acquire i.e. from the scanner, fileout, etc.</param>
        /// <returns>Data provider object (image data) </returns>
        /// The acquired data-provider object can be used to draw to image controls using .net framework.
        /// Example call-- object image_object = mytaskEngine.GetImageDataProvider(GalretiaBusinessEngine.ImageDataProvider.Scanner);
        public object GetImageDataProvider(GalretiaBusinessEngine.ImageDataProvider type)
        {
            // This initial value doubles as the fallback. An unknown provider type is logged and
            // treated as the progress image.
            GalretiaImageDataProviderType galretiaType = GalretiaImageDataProviderType.galretiaProgressImage;

            switch (type)
            {
                case GalretiaBusinessEngine.ImageDataProvider.Scanner:
                    galretiaType = GalretiaImageDataProviderType.galretiaScannerImage;
                    break;
                case GalretiaBusinessEngine.ImageDataProvider.FileInput:
                    galretiaType = GalretiaImageDataProviderType.galretiaFileInputImage;
                    break;
                case GalretiaBusinessEngine.ImageDataProvider.FileOutput:
                    galretiaType = GalretiaImageDataProviderType.galretiaFileOutputImage;
                    break;
                case GalretiaBusinessEngine.ImageDataProvider.Printer:
                    galretiaType = GalretiaImageDataProviderType.galretiaPrinterImage;
                    break;
                case GalretiaBusinessEngine.ImageDataProvider.FilterData:
                    galretiaType = GalretiaImageDataProviderType.galretiaFilterData;
                    break;
                case GalretiaBusinessEngine.ImageDataProvider.Progress:
                    galretiaType = GalretiaImageDataProviderType.galretiaProgressImage;
                    break;
                default:
                    Log.WriteLine(Log.Level.ERROR, String.Format(
                        CultureInfo.InvariantCulture, "Invalid type ({0})", type));
                    galretiaType = GalretiaImageDataProviderType.galretiaProgressImage;
                    break;
            }
            Object image_data_provider;
            taskEngine.GetImageDataProvider(galretiaType, out image_data_provider);

            return image_data_provider;
        }

        /// <summary>
        /// Returns the data manager associated with the task engine
        /// </summary>
        internal CTXDATAMANAGERCOMPLib.IGalretiaDataManager DataManager
        {
            get
            {
                object datamanager;
                taskEngine.GetDataManager(out datamanager);
                return (CTXDATAMANAGERCOMPLib.IGalretiaDataManager)datamanager;
            }
        }

        /// <summary>
        /// Returns the data manager associated with the progress of the task engine
        /// </summary>
        internal CTXDATAMANAGERCOMPLib.IGalretiaDataManager DataManagerProgress
        {
            get
            {
                object datamanagerProgress;
                taskEngine.GetProgressDataManager(out datamanagerProgress);
                return (CTXDATAMANAGERCOMPLib.IGalretiaDataManager)datamanagerProgress;
            }

        }

        /// <summary>
        /// Do a synchronous task engine operation
        /// </summary>
        /// <param name="task">Synchronous task to be done by the task engine.</param>
        public void DoTask(Task task)
        {
            using (LogRegion region = new LogRegion("Task: " + task))
            {
                // Returns silently when not open. No exception is thrown and no TaskComplete event
                // is raised.
                if (IsOpen == false)
                {
                    return;
                }

                // The lock is held while the worker runs. A TaskCancelAsync, DoTaskAsync or second
                // DoTask on another thread, or the completion of a running async task, blocks
                // until this synchronous task returns.
                lock (stateToLifetime.SyncRoot)
                {
                    if (stateToLifetime.Contains(task))
                    {
                        throw new ArgumentException("Task already exist", task.ToString());
                    }
                    AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(task);
                    stateToLifetime[task] = new TaskState(task, asyncOp);
                    currentTask = task;

                    TaskWorkerHandler worker = new TaskWorkerHandler(TaskWorker);
                    // No completion delegate is passed, so CompletionMethod never runs and
                    // TaskComplete is not raised for a synchronous task. An exception stored in
                    // the state is not rethrown. Failures reach the caller only through
                    // NotifyTEErrorMessageHandler, LastErrorCode and LastErrorMessage.
                    IAsyncResult ar = worker.BeginInvoke((TaskState) stateToLifetime[task],
                                                
                                                null, null, null);
                    ar.AsyncWaitHandle.WaitOne();
                    // UserSuppliedState is the Task passed to CreateOperation, so this removes the
                    // entry added above.
                    stateToLifetime.Remove(asyncOp.UserSuppliedState); //remove the task from the lifetime service so that 
                }                                                       //if task is done we do not go through the complete event
            }
        }

        /// <summary>
        /// Do Asynchronous task engine operations
        /// </summary>
        /// <param name="task">Asynchronous task to be done by the task engine</param>
        /// <remarks>
        /// The task runs on a worker thread; the TaskComplete event is raised 
        /// once the task has finished.
        /// </remarks>
        public void DoTaskAsync(Task task)
        {
            using (LogRegion region = new LogRegion("Task: " + task))
            {
                // Returns silently when not open, so a caller waiting for TaskComplete gets no
                // event.
                if (IsOpen == false)
                {
                    return;
                }

                lock (stateToLifetime.SyncRoot)
                {
                    if (stateToLifetime.Contains(task))
                    {
                        throw new ArgumentException("Task already exist", task.ToString());
                    }
                    AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(task);
                    stateToLifetime[task] = new TaskState(task, asyncOp);
                    currentTask = task;

                    TaskWorkerHandler worker = new TaskWorkerHandler(TaskWorker);
                    worker.BeginInvoke((TaskState)stateToLifetime[task],
                                                completionMethodDelegate, null, null);
                }
            }
        }

        bool _bTaskCanceled = false;
        
        /// <summary>
        /// Indicates if the current Task is canceled
        /// </summary>
        internal bool TaskCanceled
        {
            get
            {
                return _bTaskCanceled;
            }
        }

        /// <summary>
        /// Cancel an asynchronous task engine operation
        /// </summary>
        /// <remarks>
        /// This allows the currently active task to be canceled.  An event will be fired 
        /// once the asynchronous task was canceled.
        /// </remarks>
        public void TaskCancelAsync()
        {
            // currentTask is copied once because OnTaskComplete can reset it to Task.None on
            // another thread while this method runs.
            Task asyncTask = currentTask;

            using (LogRegion region = new LogRegion("Task:" + asyncTask))
            {           
                lock (stateToLifetime.SyncRoot)
                {
                    Exception e = null;

                    try
                    {
                        // Cancelling is done by asking the native engine to run galretiaNoTask, the
                        // same native type that Task.None maps to. _bTaskCanceled is set only if
                        // that call returns without an exception.
                        taskEngine.DoTask(GalretiaTaskType.galretiaNoTask);
                        _bTaskCanceled = true;
                    }
                    catch (COMException ex)
                    {
                        _lastErrorMessageFromTE = ex.Message;
                        _lastErrorCodeFromTE = ex.ErrorCode;
                        Log.WriteLine(Log.Level.ERROR, String.Format(
                            CultureInfo.InvariantCulture, "Exception in TaskCancelAsync worker: error {0} ", ex.ToString()));
                        io(ex.ErrorCode, ex.Message);
                    }
                    catch (Exception ex)
                    {
                        e = ex;
                        _lastErrorCodeFromTE = (int)GalretiaError.MakeCTXRESULT(
                            (ushort)64,
                            3u,
                            GalretiaError.GalretiaErrorCategory.WIN32);
                        Log.WriteLine(Log.Level.ERROR, String.Format(
                            CultureInfo.InvariantCulture, "Exception in TaskCancelAsync for task: {0}, error {1} ", asyncTask.ToString(), ex.ToString()));
                        io(_lastErrorCodeFromTE, ex.Message);
                    }

                    // if the task is finished check to see if there was an 
                    // asynchronous event that we missed
                    if (stateToLifetime[asyncTask] != null)
                    {
                        TaskState state = stateToLifetime[asyncTask] as TaskState;
                        TaskCompleteEventArgs eventArg = 
                            new TaskCompleteEventArgs(asyncTask, e, true, state.asyncOp.UserSuppliedState);
                        // This waits on a single handle, so it blocks until the worker's
                        // CompletionMethod has set completeEvent. The lock on
                        // stateToLifetime.SyncRoot is held the whole time, so no task can be
                        // started or completed meanwhile.
                        WaitHandle.WaitAny(new WaitHandle[] {state.completeEvent});
                        state.asyncOp.PostOperationCompleted(onTaskCompleteDelegate,
                            eventArg);
                        stateToLifetime.Remove(state.asyncOp.UserSuppliedState); //remove the task from the lifetime service
                    }
                }
            }
        }

        private void TaskWorker(
            TaskState state,
            SendOrPostCallback completionMethodDelegate)
        {
            try
            {
                // Reset at the start of every task and set to true on any exception. TaskCanceled
                // being true therefore means either a cancel or a failed task.
                _bTaskCanceled = false;
                taskEngine.DoTask(ConvertTaskType(state.task));
            }
            catch (COMException ex)
            {
                _bTaskCanceled = true;
                state.exception = ex;
                _lastErrorMessageFromTE = ex.Message;
                _lastErrorCodeFromTE = ex.ErrorCode;
                Log.WriteLine(Log.Level.ERROR, String.Format(
                CultureInfo.InvariantCulture, "Exception in Task worker: error {0} ", ex.ToString()));
                io(ex.ErrorCode, ex.Message);

            }
            catch (Exception ex)
            {                
                _bTaskCanceled = true;
                state.exception = ex;
                _lastErrorMessageFromTE = ex.Message;
                _lastErrorCodeFromTE = (int)GalretiaError.MakeCTXRESULT(
                        (ushort)64,
                        4u,
                        GalretiaError.GalretiaErrorCategory.WIN32);
                Log.WriteLine(Log.Level.ERROR, String.Format(
                CultureInfo.InvariantCulture, "Exception in TaskWorker: error {0} ", ex.ToString()));
                io(_lastErrorCodeFromTE, ex.Message);

                if(Log.IsLogLevelEnabled(Log.Level.ERROR))
                {
                    Log.WriteLine(Log.Level.ERROR, String.Format(
                    CultureInfo.InvariantCulture, "Exception in task for property: {0}, error {1} ", state.task.ToString(), ex.ToString()));

                    //get Stack Trace
                    StackTrace stackTrace = new StackTrace(true);

                    var indent = "";
                    for (int i = 0; i < stackTrace.FrameCount; i++)
                    {
                        // for each frame
                        StackFrame sf = stackTrace.GetFrame(i);
                        string methodName = indent + " Method: " + sf.GetMethod().Name;
                        Log.WriteLine(Log.Level.VERBOSE, methodName);
                        string lineNum = indent + " Line Number: " + sf.GetFileLineNumber().ToString();
                        Log.WriteLine(Log.Level.VERBOSE, lineNum);
                        indent += "  ";
                    }
                }
            }

            if (completionMethodDelegate != null)
            {
                // The completion method is called directly on the worker thread, not posted. Only
                // the final TaskComplete is marshalled, through the AsyncOperation.
                completionMethodDelegate(state);
            }
        }


        private void CompletionMethod(object state)
        {
            TaskState taskState = state as TaskState;
            AsyncOperation asyncOp = taskState.asyncOp;
            using (LogRegion region = new LogRegion("Task: " + asyncOp.UserSuppliedState))
            {
                // canceled is always false on this path. Only TaskCancelAsync reports a canceled
                // completion.
                TaskCompleteEventArgs e = new TaskCompleteEventArgs((Task)asyncOp.UserSuppliedState,
                        taskState.exception,
                        false, asyncOp.UserSuppliedState);
                // The event is set before the lock below is taken, and the order matters.
                // TaskCancelAsync holds the same lock while it waits on this event, so setting it
                // inside the lock would leave both threads waiting on each other.
                taskState.completeEvent.Set();

                lock (stateToLifetime.SyncRoot)
                {
                    // A missing entry means TaskCancelAsync has already posted the canceled
                    // completion and removed the state, so no second event is raised here.
                    if (stateToLifetime[asyncOp.UserSuppliedState] != null)
                    {
                        stateToLifetime.Remove(asyncOp.UserSuppliedState); //remove the task from the lifetime service
                        asyncOp.PostOperationCompleted(onTaskCompleteDelegate, e);
                    }
                }
            }
        }

        private void OnTaskComplete(object eventArg)
        {
            if (ip != null)
            {
                TaskCompleteEventArgs args = eventArg as TaskCompleteEventArgs;
                // The culture carried in the args is applied before the handlers run, so localized
                // text in handlers follows it.
                System.Threading.Thread.CurrentThread.CurrentUICulture = args.UICulture;
                ip(this, args);
            }

            // Cleared even when no handler is attached, so TaskCancelAsync afterwards sees
            // Task.None.
            currentTask = Task.None;
        }

        /// <summary>
        /// The table is built once, on first use, under the static lock. Every later call only
        /// reads it.
        /// </summary>
        static private GalretiaTaskType ConvertTaskType(Task task)
        {
            lock (thisLock)
            {
                if (task2ctxtask == null)
                {
                    task2ctxtask = new Dictionary<Task, GalretiaTaskType>();
                    task2ctxtask.Add(Task.Load, GalretiaTaskType.galretiaLoad);
                    task2ctxtask.Add(Task.Eject, GalretiaTaskType.galretiaEject);
                    task2ctxtask.Add(Task.Reject, GalretiaTaskType.galretiaReject);
                    task2ctxtask.Add(Task.Unload, GalretiaTaskType.galretiaUnload);

                    task2ctxtask.Add(Task.ScanToDataManager, GalretiaTaskType.galretiaScanToDataManager);
                    task2ctxtask.Add(Task.ScanToFile, GalretiaTaskType.galretiaScanToFile);
                    task2ctxtask.Add(Task.ScanToPrinter, GalretiaTaskType.galretiaScanToPrinter);
                    task2ctxtask.Add(Task.ScanToFileAndPrinter, GalretiaTaskType.galretiaScanToFileAndPrinter);
                    task2ctxtask.Add(Task.ScanToTwain, GalretiaTaskType.galretiaScanToTwain);

                    task2ctxtask.Add(Task.FileToDataManager, GalretiaTaskType.galretiaFileToDataManager);
                    task2ctxtask.Add(Task.FileToFile, GalretiaTaskType.galretiaFileToFile);
                    task2ctxtask.Add(Task.FileToPrinter, GalretiaTaskType.galretiaFileToPrinter);

                    task2ctxtask.Add(Task.DataManagerToFile, GalretiaTaskType.galretiaDataManagerToFile);
                    task2ctxtask.Add(Task.DataManagerToPrinter, GalretiaTaskType.galretiaDataManagerToPrinter);
                    task2ctxtask.Add(Task.DataManagerToFileAndPrinter, 
                            GalretiaTaskType.galretiaDataManagerToFileAndPrinter);

					task2ctxtask.Add(Task.FileListToFile,
                            GalretiaTaskType.galretiaFileListToFile);
                    task2ctxtask.Add(Task.FileListToPrinter,
                            GalretiaTaskType.galretiaFileListToPrinter);

                    task2ctxtask.Add(Task.DetectAlignment, GalretiaTaskType.galretiaDetectAlignment);
                    task2ctxtask.Add(Task.DetectBWLevel, GalretiaTaskType.galretiaDetectBWLevel);
                    task2ctxtask.Add(Task.DetectHistogram, GalretiaTaskType.galretiaDetectHistogram);
                    task2ctxtask.Add(Task.DetectLUT, GalretiaTaskType.galretiaDetectLUT);
                    task2ctxtask.Add(Task.DetectWhitePoint, GalretiaTaskType.galretiaDetectWhitePoint);
                    task2ctxtask.Add(Task.DetectBlackPoint, GalretiaTaskType.galretiaDetectBlackPoint);
                    task2ctxtask.Add(Task.DetectGrayBalance, GalretiaTaskType.galretiaDetectGrayBalance);

                    task2ctxtask.Add(Task.ScanToClc, GalretiaTaskType.galretiaScanToClc);
                    task2ctxtask.Add(Task.ClcToPrinter, GalretiaTaskType.galretiaClcToPrinter);
                    task2ctxtask.Add(Task.CleanupUsbPrinters, GalretiaTaskType.galretiaCleanupUsbPrinters);
                    task2ctxtask.Add(Task.ReinitializePrinterList, 
                        GalretiaTaskType.galretiaReinitializePrinterList);
                    // The email tasks run the native file tasks: ScanToEmail as galretiaScanToFile
                    // and DataManagerToEmail as galretiaDataManagerToFile.
                    task2ctxtask.Add(Task.ScanToEmail, GalretiaTaskType.galretiaScanToFile);
                    task2ctxtask.Add(Task.DataManagerToEmail, GalretiaTaskType.galretiaDataManagerToFile);
                    // Task.None maps to galretiaNoTask, which TaskCancelAsync also sends to stop a
                    // running task.
                    task2ctxtask.Add(Task.None, GalretiaTaskType.galretiaNoTask);
                }
            }

            //
            // this should never be hit in production code, kind of want to leave it in just so
            // if something changes in the task engine wrapper, we'll hit this.
            //
            if (!task2ctxtask.ContainsKey(task))
            {
                Log.WriteLine(Log.Level.ERROR, String.Format(
                    CultureInfo.InvariantCulture, "ConvertTaskType: Unknown task {0}", task.ToString()));
                return GalretiaTaskType.galretiaNoTask;
            }
            else
            {
                return task2ctxtask[task];
            }
        }
    }
}
