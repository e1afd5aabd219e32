/*
 * BusinessEngine is a lazily created singleton that owns the task engine and the scan, file and
 * general operations built on top of it. Initialize creates a new task engine and starts its
 * asynchronous setup. Its continuation builds the operations objects and wires the engine's error
 * event to Events, so those properties stay null until a setup succeeds. Disposal deletes
 * temporary files from the cache location and the system temp folder, then disposes the engine and
 * the owned controllers. CloseInstance disposes the singleton and clears it, so the next Instance
 * access creates a fresh, uninitialized engine.
 */
using GalretiaLog;
using Galretia.Errors;
using TELSALIA.Logic.IO.FileSystem;
using System;
using System.IO;
using System.Threading.Tasks;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.Property;
using IxnoRel.Settings.Group;
using IxnoRel.Primitives;
using System.Security.Cryptography;
using IxnoRel.StateMachine.Interface;
using static IxnoRel.StateMachine.StateMachine;
using IxnoRel.Settings.Item;
using IxnoRel.StateMachine.Multipage;

namespace IxnoRel.StateMachine
{
    public class BusinessEngine : HistoryBase, IDisposable, IBusinessEngine
    {
        private static BusinessEngine instance;
        private bool disposed;

        /// <summary>
        /// Each call replaces TaskEngine. The continuation reads the result, so the returned task
        /// completes only after the operations objects are wired up, or after setup is skipped on
        /// failure.
        /// </summary>
        public Task<TaskError> Initialize(BusinessEngineSettings settings)
        {
            TaskEngine = new TaskEngine.TaskEngine();

            string demoPath = Path.Combine(LogicPaths.Executable, "demo.jpg");
            return TaskEngine.Initialize(LogicPaths.UserPath, settings.DriverSetup, demoPath).ContinueWith(x =>
            {
                TaskError taskerror = x.Result;
                // This one specific error code is logged and rewritten to OK. Both the caller and
                // the check below then treat it as success, and the full setup still runs.
                if (taskerror.Result.Code == 2154087948u)
                {
                    Log.WriteLine(Log.Level.Debug, "CheckIfInitialized : The scanner needs to be activated.");
                    taskerror.Result = GalretiaResult.OK;
                }
                if (taskerror.Result == GalretiaResult.OK)
                {
                    // Setup must run before the OnEngineInitialized calls below, which would
                    // otherwise hit null ScanOperations and FileOperations.
                    NonEngineInitialization(settings);
               
                    TaskEngine.ErrorOccurredNormal += (_, e) =>
                    {
                        Events.FireNotifyErrorMessage(e);
                    };
                    this.TaskEngine.ErrorHandlerMode = TaskErrorHandlerModeType.Normal;

                    ScanOperations.OnEngineInitialized();
                    FileOperations.OnEngineInitialized();
                }
                return taskerror;
            });
        }

        /// <summary>
        /// Creation order matters: scan operations need general operations, and file operations
        /// need both. The printer setup reads property interfaces and settings from scan and
        /// general operations, so it must come last.
        /// </summary>
        private void NonEngineInitialization(BusinessEngineSettings settings)
        {
            PrinterPropertyInterface.HidePrintersWithoutProfile = settings.HidePrintersWithoutProfile;

            StateHandlers = new State.StateHandlerCollection();
            
            GeneralOperations = new GalretiaGeneralOperations(TaskEngine);
            ScanOperations = new GalretiaScanOperations(GeneralOperations, TaskEngine);
            FileOperations = new GalretiaFileOperations(GeneralOperations, ScanOperations, TaskEngine);

            PrinterSettings.Setup printerSetup = new PrinterSettings.Setup
            {
                Scanner = ScanOperations.ScannerPropertyInterface,
                Printer = GeneralOperations.PrinterPropertyInterface,
                ScannerSettings = ScanOperations.ScannerSettings
            };

            GeneralOperations.PrinterSettings.Initialize(printerSetup);
        }

        /// <summary>
        /// Cancellation only applies while the state machine is in a scan or file transfer state.
        /// In any other state the call does nothing.
        /// </summary>
        public void AbortCurrentTransfer()
        {
            switch (StateMachine.CurrentState)
            {
                case StateType.PreviewingScan:
                case StateType.ImportingScan:
                case StateType.AnalysingScan:
                case StateType.ExportingScan:
                case StateType.ImportingFile:
                case StateType.AnalysingFile:
                case StateType.ExportingFile:
                    TaskEngine.CancelTransfer();
                    break;
                default:
                    break;
            }
        }

        public Events Events { get; } = new Events();

        public StateMachine StateMachine { get; } = new StateMachine();

        public ViewerSettingsHandler ViewerUpdater { get; } = new ViewerSettingsHandler();

        public SettingsHelper Settings { get; } = new SettingsHelper();

        public MultipageController MultipageController { get; } = new MultipageController();

        public SetHandler SetHandler { get; } = new SetHandler();

        protected BusinessEngine() { }

        /// <summary>
        /// The first access constructs the engine without initializing it, so Initialize must still
        /// be called before operations are used.
        /// </summary>
        public static BusinessEngine Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BusinessEngine();
                }
                return instance;
            }
        }

        public static bool IsInstanceReady { get; set; } = false;

        /// <summary>
        /// Setting the field to null even when it is already null keeps the call repeatable. The
        /// next Instance access builds a new engine.
        /// </summary>
        public static void CloseInstance()
        {
            if (instance != null)
            {
                instance.Dispose();
            }
            instance = null;
        }

        /// <summary>
        /// The finalizer passes false, so it only marks the object disposed. Temp file cleanup and
        /// engine disposal happen only through an explicit Dispose.
        /// </summary>
        ~BusinessEngine()
        {
            Dispose(false);
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls no-ops.
            if (!disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    DisposeManagedResources();
                }
                disposed = true;
            }
        }

        private void DisposeManagedResources()
        {
            string tempPath = Path.GetTempPath();

            // If Initialize never succeeded, no cache path is available, so only the system temp
            // folder is cleaned.
            if (GeneralOperations != null)
            {
                string cachePath = GeneralOperations.PreferenceSettings.DataManagerCacheLocation.Value;
                FileUtility.DeleteFiles(cachePath, "galretia*.tmp", SearchOption.TopDirectoryOnly);
                FileUtility.DeleteFiles(cachePath, "gs*.tmp", SearchOption.TopDirectoryOnly);
            }
            FileUtility.DeleteFiles(tempPath, "galretia*.tmp", SearchOption.TopDirectoryOnly);
            FileUtility.DeleteFiles(tempPath, "gs*.tmp", SearchOption.TopDirectoryOnly);

            if (TaskEngine != null)
            {
                TaskEngine.Dispose();
                // Clearing the field keeps later code from reaching a disposed engine.
                TaskEngine = null;
            }
            // These two objects are created at construction, so they are disposed even when
            // Initialize never ran.
            MultipageController.Dispose();
            SetHandler.Dispose();
        }


        public GalretiaScanOperations ScanOperations { get; internal set; }
        public GalretiaFileOperations FileOperations { get; internal set; }
        public GalretiaGeneralOperations GeneralOperations { get; internal set; }

        public ITaskEngine TaskEngine { get; private set; }

        /// <summary>
        /// A new collection is created on every successful initialization.
        /// </summary>
        private State.StateHandlerCollection StateHandlers { get; set; }
    }
}
