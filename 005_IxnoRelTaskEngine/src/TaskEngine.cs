/*
 * Wraps a ManagedTask engine so that each scanning, image-detection, memory, printer and file
 * operation it exposes passes the engine's raw GalretiaResult through HandleError before the
 * caller sees it. Each wrapper attaches a ContinueWith continuation that turns the result into a
 * TaskError, or checks it and returns only the data. HandleError logs real errors and raises one
 * of two events chosen by ErrorHandlerMode. Initialize must succeed before IsOpen becomes true.
 * Dispose releases the single shared GSEngine and clears IsOpen.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galretia.Errors;
using IxnoRel.TaskEngine.Interfaces;
using IxnoRel.TaskEngine.Property;
using TELSALIA.Logic.TaskWrapper;
using TELSALIA.Logic.TaskWrapper.File;
using TELSALIA.Logic.TaskWrapper.Filter;
using TELSALIA.Logic.TaskWrapper.ImageTransfer;
using TELSALIA.Logic.TaskWrapper.Memory;
using TELSALIA.Logic.TaskWrapper.Printer;
using TELSALIA.Logic.TaskWrapper.Scanner;
using GalretiaLog;
using DriverSetup = TELSALIA.Logic.TaskWrapper.TaskEngine.DriverSetup;
using TransferOptions = TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions;

namespace IxnoRel.TaskEngine
{
    public class TaskEngine : IDisposable, ITaskEngine
    {
        #region Constructor / Destructor

        /// <summary>
        /// The engine object is created at once but the wrapper stays closed. Error events start
        /// switched off, so no handler fires until ErrorHandlerMode is changed.
        /// </summary>
        public TaskEngine()
        {
            IsOpen = false;
            GSEngine = new ManagedTask();
            PropertyInterface = new BasePropertyInterface(this, "");
            ErrorHandlerMode = TaskErrorHandlerModeType.Off;
        }

        #endregion Constructor / Destructor

        #region IDisposable Support

        internal object thisLock = new object();

        private bool disposed;

        #region Public Methods

        /// <summary>
        /// The finalizer passes false so only the unmanaged cleanup step runs, since managed
        /// objects such as GSEngine may already have been finalized by then.
        /// </summary>
        ~TaskEngine()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion Public Methods

        #region Protected Methods

        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag turns repeated Dispose calls, including a later finalizer run,
            // into no-ops.
            if (!disposed)
            {
                if (disposing)
                {
                    // dispose managed state (managed objects).
                    DisposeManagedResources();
                }

                DisposeUnmanagedResources();

                disposed = true;
            }
        }

        #endregion Protected Methods

        #region Private Methods

        private void DisposeManagedResources()
        {
            if (GSEngine != null)
            {
                GSEngine.Dispose();
                GSEngine = null;
            }
            IsOpen = false;
        }

        private void DisposeUnmanagedResources()
        {
        }

        #endregion Private Methods

        #endregion IDisposable Support

        #region Public Properties

        /// <summary>
        /// Set in the constructor and cleared to null only by disposal. Every wrapper below
        /// dereferences it directly.
        /// </summary>
        public ManagedTask GSEngine { get; private set; }

        public IBasePropertyInterface PropertyInterface { get; }

        public bool IsOpen { get; private set; }

        #endregion Public Properties

        #region Public Events

        /// <summary>
        /// Raised from HandleError only when ErrorHandlerMode is Normal. ErrorOccurredRedirect is
        /// raised in the same way when the mode is Redirect.
        /// </summary>
        public event EventHandler<TaskError> ErrorOccurredNormal;

        public event EventHandler<TaskError> ErrorOccurredRedirect;

        #endregion Public Events

        #region private Events

        /// <summary>
        /// Picks the delegate HandleError invokes. Returning null for Off or for an unknown mode
        /// makes the null-conditional invoke do nothing.
        /// </summary>
        private EventHandler<TaskError> ErrorOccurred
        {
            get
            {
                switch (ErrorHandlerMode)
                {
                    case TaskErrorHandlerModeType.Normal:
                        return ErrorOccurredNormal;
                    case TaskErrorHandlerModeType.Redirect:
                        return ErrorOccurredRedirect;
                    case TaskErrorHandlerModeType.Off:
                        return null;
                    default:
                        // An out-of-range enum value, such as an integer cast to the mode type, is
                        // logged here rather than thrown.
                        GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, string.Format("Unknown error handler mode ({0}).", ErrorHandlerMode));
                        return null;
                }
            }
        }

        #endregion private Events

        public TaskErrorHandlerModeType ErrorHandlerMode { get; set; }

        #region Public Methods

        /// <summary>
        /// The result flows from the engine's Initialize, through HandleError tagged "Initialize",
        /// and then to an optional override read from scanner properties. Reading x.Result rethrows
        /// a fault of the engine's task wrapped in AggregateException. Such faults therefore
        /// surface in the returned task instead of going through HandleError, and the same holds
        /// for every wrapper below.
        /// </summary>
        public Task<TaskError> Initialize(string logDirectory, DriverSetup driverSetup, string demoImage)
        {
            return GSEngine.Initialize(logDirectory, driverSetup, demoImage).ContinueWith(

                x =>
                {
                    TaskError e = HandleError(x.Result, "Initialize");
                    if (e.Result == GalretiaResult.OK)
                    {
                        // IsOpen is set as soon as the engine's own result is OK, even if the
                        // custom scanner error below then replaces e.
                        IsOpen = true;

                        //Read global variables "galretiaScannerProp_propScannerErrorNumbers" and 
                        //"galretiaScannerProp_propScannerErrors" to return custom error code and message.

                        if (PropertyInterface.IsSupported("galretiaScannerProp_propScannerErrorNumbers"))
                        {
                            // The first entry of the hard-coded error-number list decides whether
                            // a custom error applies. A list whose first entry equals OK's code,
                            // or an empty list, leaves e as the OK result.
                            List<int> MultipleErrorNumbers = PropertyInterface.GetEnumeration<int>("galretiaScannerProp_propScannerErrorNumbers").Hardcoded;
                            if (MultipleErrorNumbers.Count > 0 && MultipleErrorNumbers[0] != GalretiaResult.OK.Code)
                            {
                                string custMessage = PropertyInterface.GetDefault<string>("galretiaScannerProp_propScannerErrors");
                                // The conversion is checked, so a negative default such as -1
                                // throws OverflowException inside the continuation and faults the
                                // returned task.
                                UInt32 custErrorNumber = checked((UInt32)PropertyInterface.GetDefault<Int32>("galretiaScannerProp_propScannerErrorNumbers"));
                                // The custom error is built directly rather than through
                                // HandleError, so it is neither logged nor raised through the
                                // error events.
                                e = new TaskError { Result = new GalretiaResult(custErrorNumber), Message = custMessage };

                            }
                        }


                    }

                    return e;
                }
            );
        }

        public Task<TaskError> Transfer(TransferOptions options)
        {
            return GSEngine.Transfer(options).ContinueWith(x =>
            {
                return HandleError(x.Result);
            }
            );
        }

        /// <summary>
        /// The two steps run in order on a thread-pool task: the page is closed with cancel set to
        /// true only after the engine's Cancel completes. The ClosePage result still goes through
        /// HandleError, but the returned Task carries no TaskError.
        /// </summary>
        public Task CancelTransfer()
        {
            return Task.Run(async () =>
            {
                await this.GSEngine.Cancel();
                await this.ClosePage(true);
            }
            );
        }

        public Task<TaskError> ClosePage(bool cancel)
        {
            return GSEngine.ClosePage(cancel).ContinueWith(x =>
            {
                return HandleError(x.Result);
            }
            );
        }

        public Task<TaskError> CloseDocument(bool cancel)
        {
            return GSEngine.CloseDocument(cancel).ContinueWith(x =>
            {
                return HandleError(x.Result);
            }
            );
        }

        public Task<TaskError> StitchWizardTransfer(TransferOptions options)
        {
            return GSEngine.StitchWizardTransfer(options).ContinueWith(x =>
            {
                return HandleError(x.Result);
            }
            );
        }

        public Task<TaskError> CloseStitchWizard(bool cancel)
        {
            return GSEngine.CloseStitchWizard(cancel).ContinueWith(x =>
            {
                return HandleError(x.Result);
            }
            );
        }

        /// <summary>
        /// The error part goes through HandleError while the picked value is passed on unchanged
        /// whatever the error. Callers must check Item1 before trusting Item2, and the same pattern
        /// holds for the other Pick and Detect methods.
        /// </summary>
        public Task<Tuple<TaskError, byte>> PickBlackPoint(TransferOptions options)
        {
            return GSEngine.PickBlackPoint(options).ContinueWith(x =>
            {
                return Tuple.Create(HandleError(x.Result.Item1), x.Result.Item2);
            }
            );
        }

        public Task<Tuple<TaskError, byte>> PickWhitePoint(TransferOptions options)
        {
            return GSEngine.PickWhitePoint(options).ContinueWith(x =>
            {
                return Tuple.Create(HandleError(x.Result.Item1), x.Result.Item2);
            }
            );
        }

        public Task<Tuple<TaskError, double, double, double>> PickGrayBalance(TransferOptions options)
        {
            return GSEngine.PickGrayBalance(options).ContinueWith(x =>
            {
                return Tuple.Create(HandleError(x.Result.Item1), x.Result.Item2, x.Result.Item3, x.Result.Item4);
            }
            );
        }

        public Task<Tuple<TaskError, byte, byte>> DetectBWPoint(TransferOptions options)
        {
            return GSEngine.DetectBWPoint(options).ContinueWith(x =>
            {
                return Tuple.Create(HandleError(x.Result.Item1), x.Result.Item2, x.Result.Item3);
            }
            );
        }

        public Task<Tuple<TaskError, byte, byte>> DetectBWLevel(TransferOptions options)
        {
            return GSEngine.DetectBWLevel(options).ContinueWith(x =>
            {
                return Tuple.Create(HandleError(x.Result.Item1), x.Result.Item2, x.Result.Item3);
            }
            );
        }

        public Task<Tuple<TaskError, double>> DetectAlignment(TransferOptions options)
        {
            return GSEngine.DetectAlignment(options).ContinueWith(x =>
            {
                return Tuple.Create(HandleError(x.Result.Item1), x.Result.Item2);
            }
            );
        }

        public Task<Tuple<TaskError, RGBQUAD[]>> DetectPalette(TransferOptions options, int size)
        {
            return GSEngine.DetectPalette(options, size).ContinueWith(x =>
            {
                return Tuple.Create(HandleError(x.Result.Item1), x.Result.Item2);
            }
            );
        }

        public Task<Tuple<TaskError, int[]>> DetectHistogram(TransferOptions options)
        {
            return GSEngine.DetectHistogram(options).ContinueWith(x =>
            {
                return Tuple.Create(HandleError(x.Result.Item1), x.Result.Item2);
            }
            );
        }

        /// <summary>
        /// The continuation still produces a TaskError, logging it and raising events, but the
        /// declared return type is plain Task, which hides it from callers. SendScannerCommand,
        /// SendPrinterCommand, CancelPrintJob, AddPrinter and RemovePrinter behave the same way.
        /// </summary>
        public Task LoadMemory(MemoryWriterOptions options)
        {
            return GSEngine.LoadMemory(options).ContinueWith(x =>
            {
                return HandleError(x.Result);
            }
            );
        }

        public Task<TaskError> SaveMemory()
        {
            return GSEngine.SaveMemory().ContinueWith(x =>
            {
                return HandleError(x.Result);
            }
            );
        }

        public Task<TaskError> ClearMemory()
        {
            return GSEngine.ClearMemory().ContinueWith(x =>
            {
                return HandleError(x.Result);
            }
            );
        }

        public ManagedTask GetGSEngine()
        {
            return GSEngine;
        }

        /// <summary>
        /// These properties read GSEngine directly, with no HandleError step.
        /// </summary>
        public bool IsDocumentOpen => GSEngine.IsDocumentOpen;

        public bool IsPageOpen => GSEngine.IsPageOpen;

        public int PageCount => GSEngine.PageCount;

        public void GetMemoryDataSize(out int width, out int length)
        {
            width = 0;
            length = 0;
            GSEngine.GetMemoryDataSize(out width, out length);
        }

        /// <summary>
        /// Unlike the other wrappers, this one blocks the calling thread until the engine finishes.
        /// It then reports the error through HandleError and returns the size result regardless of
        /// that error.
        /// </summary>
        public FilterSizeDetectResult DetectSize()
        {
            Task<Tuple<GalretiaResult, FilterSizeDetectResult>> r = GSEngine.DetectSize();
            r.Wait();
            this.HandleError(r.Result.Item1);
            return r.Result.Item2;
        }

        /// <summary>
        /// Converts a raw result into a TaskError, logs it and raises the selected event. A
        /// canceled result yields Canceled true, Result OK and an empty Message, and returns at
        /// once with no log and no event; an OK result returns the same way. CallerMemberName fills
        /// callerName with the calling method's name, such as Transfer, which prefixes the log
        /// line.
        /// </summary>
        public TaskError HandleError(GalretiaResult result, string info = "", [System.Runtime.CompilerServices.CallerMemberName] string callerName = "")
        {
            TaskError err = default(TaskError);
            err.Canceled = GSEngine.IsTaskCanceledResult(result);
            // Mapping a cancellation to OK stops callers that only compare Result with OK from
            // treating a cancel as a failure.
            err.Result = err.Canceled ? GalretiaResult.OK : result;
            err.Message = "";
            if ((err.Result == GalretiaResult.OK) || err.Canceled)
            {
                return err;
            }
            string extended = "";
            // Error texts are requested only when GSEngine reports Initialized. Message receives
            // the localized text, while the log line carries the English text after the module and
            // value.
            if (GSEngine.Initialized)
            {
                //We are asking about specific error code
                ErrorTexts.ErrorTextsResult res = GSEngine.GetErrorText(result.Code, 1024);
                err.Message = res.Localized;
                extended = $"{result.Module}-{result.Value}: {res.English}";
            }
            // When no texts were fetched, the log text and Message both fall back to the bare
            // module and value joined by a dash.
            if (string.IsNullOrWhiteSpace(extended))
            {
                extended = err.Message = $"{result.Module}-{result.Value}";
            }
            // The info segment, such as "Initialize" from Initialize, appears after a dash. It
            // vanishes entirely when info is empty.
            Log.WriteLine(Log.Level.Error, $"{callerName} {(string.IsNullOrEmpty(info) ? "" : $" - {info}")} : {extended}");
            // The event is raised only for real errors, after logging. Subscribers run
            // synchronously on whichever thread executes the continuation.
            ErrorOccurred?.Invoke(this, err);
            return err;
        }

        public Task SendScannerCommand(ScannerCommandType command)
        {
            return GSEngine.SendScannerCommand(command).ContinueWith(x =>
            {
                return HandleError(x.Result);
            }
            );
        }

        public Task SendPrinterCommand(PrinterCommandType command)
        {
            return GSEngine.SendPrinterCommand(command).ContinueWith(x =>
            {
                return HandleError(x.Result);
            }
            );
        }

        /// <summary>
        /// The engine's list is returned even when an error was reported, because here HandleError
        /// only logs and raises events. GetNetworkPrinterName, GetPrinterQueue and
        /// CleanupUsbPrinters follow the same pattern.
        /// </summary>
        public Task<List<NetworkPrinterItem>> DiscoverNetworkPrinters()
        {
            return GSEngine.DiscoverNetworkPrinters().ContinueWith(x =>
            {
                this.HandleError(x.Result.Item1);
                return x.Result.Item2;
            }
            );
        }

        public Task<string> GetNetworkPrinterName(string ipAddress)
        {
            return GSEngine.GetNetworkPrinterName(ipAddress).ContinueWith(x =>
            {
                this.HandleError(x.Result.Item1);
                return x.Result.Item2;
            });
        }

        public Task CancelPrintJob(string jobId)
        {
            return GSEngine.CancelPrintJob(jobId).ContinueWith(x =>
            {
                return HandleError(x.Result);
            }
            );
        }

        public Task<PrinterQueueList> GetPrinterQueue()
        {
            return GSEngine.GetPrinterQueue().ContinueWith(x =>
            {
                this.HandleError(x.Result.Item1);
                return x.Result.Item2;
            });
        }

        public Task AddPrinter(bool usb, string ipAddress)
        {
            return GSEngine.AddPrinter(usb, ipAddress).ContinueWith(x =>
            {
                return HandleError(x.Result);
            }
            );
        }

        public Task<bool> CleanupUsbPrinters()
        {
            return GSEngine.CleanupUsbPrinters().ContinueWith(x =>
            {
                this.HandleError(x.Result.Item1);
                return x.Result.Item2;
            });
        }

        public Task RemovePrinter(string printer)
        {
            return GSEngine.RemovePrinter(printer).ContinueWith(x =>
            {
                return HandleError(x.Result);
            }
            );
        }

        /// <summary>
        /// On error, FileDocumentInfo.Default is returned instead of the engine's value, so callers
        /// get a fixed default rather than whatever accompanied the failure.
        /// </summary>
        public Task<FileDocumentInfo> GetFileDocumentInfo(string file)
        {
            return GSEngine.GetFileDocumentInfo(file).ContinueWith(x =>
            {
                if (!this.HandleError(x.Result.Item1).HasError)
                {
                    return x.Result.Item2;
                }
                else
                {
                    return FileDocumentInfo.Default;
                }

            });
        }

        /// <summary>
        /// The engine is called with a fixed 256 as its second argument. The description is
        /// returned even when HandleError reported an error.
        /// </summary>
        public Task<string> GetIccDescription(string file)
        {
            return GSEngine.GetIccDescription(file, 256).ContinueWith(x =>
            {
                this.HandleError(x.Result.Item1);
                return x.Result.Item2;
            });
        }

        #endregion Public Methods
    }
}
