/*
 * Contract for the engine that runs scanner, printer, file and memory operations over a wrapped
 * ManagedTask. Most operations are asynchronous and report a TaskError, either alone or as the
 * first item of a tuple followed by measured values. Errors can also surface through two events,
 * next to the ErrorHandlerMode property. HandleError turns a GalretiaResult into a TaskError.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Galretia.Errors;
using IxnoRel.TaskEngine.Interfaces;
using TELSALIA.Logic.TaskWrapper;
using TELSALIA.Logic.TaskWrapper.File;
using TELSALIA.Logic.TaskWrapper.Filter;
using TELSALIA.Logic.TaskWrapper.ImageTransfer;
using TELSALIA.Logic.TaskWrapper.Memory;
using TELSALIA.Logic.TaskWrapper.Printer;
using TELSALIA.Logic.TaskWrapper.Scanner;
using TELSALIA.Logic.TaskWrapper.TaskEngine;



namespace IxnoRel.TaskEngine
{
    public interface ITaskEngine
    {
        TaskErrorHandlerModeType ErrorHandlerMode { get; set; }
        event System.EventHandler<TaskError> ErrorOccurredNormal;
        event System.EventHandler<TaskError> ErrorOccurredRedirect;
        ManagedTask GSEngine { get; }
        bool IsDocumentOpen { get; }
        bool IsOpen { get; }
        bool IsPageOpen { get; }
        int PageCount { get; }
        IxnoRel.TaskEngine.Interfaces.IBasePropertyInterface PropertyInterface { get; }

        Task<TaskError> ClosePage(bool cancel);
        Task CancelTransfer();
        Task<TaskError> CloseDocument(bool cancel);
        Task<TaskError> CloseStitchWizard(bool cancel);
        /// <summary>
        /// Each Detect method here and each Pick method below takes the page's TransferOptions and
        /// returns its TaskError as Item1, with the detected values after it, e.g. two bytes for
        /// DetectBWLevel.
        /// </summary>
        Task<System.Tuple<TaskError, double>> DetectAlignment(TransferOptions pageOptions);
        Task<System.Tuple<TaskError, byte, byte>> DetectBWLevel(TransferOptions pageOptions);
        Task<System.Tuple<TaskError, byte, byte>> DetectBWPoint(TransferOptions pageOptions);
        Task<System.Tuple<TaskError, int[]>> DetectHistogram(TransferOptions pageOptions);
        Task<System.Tuple<TaskError, RGBQUAD[]>> DetectPalette(TransferOptions pageOptions, int size);
        Task<TaskError> SaveMemory();
        Task<TaskError> ClearMemory();
        Task LoadMemory(MemoryWriterOptions options);
        /// <summary>
        /// DetectSize and GetMemoryDataSize are synchronous; the memory size comes back through out
        /// parameters for width and length rather than through a task.
        /// </summary>
        FilterSizeDetectResult DetectSize();
        void Dispose();
        ManagedTask GetGSEngine();
        void GetMemoryDataSize(out int width, out int length);
        Task<TaskError> Initialize(string logDirectory, DriverSetup driverSetup, string demoImage);
        Task<System.Tuple<TaskError, byte>> PickBlackPoint(TransferOptions pageOptions);
        Task<System.Tuple<TaskError, double, double, double>> PickGrayBalance(TransferOptions pageOptions);
        Task<System.Tuple<TaskError, byte>> PickWhitePoint(TransferOptions pageOptions);
        Task<TaskError> Transfer(TransferOptions documentOptions);
        Task<TaskError> StitchWizardTransfer(TransferOptions documentOptions);
        Task SendScannerCommand(ScannerCommandType command);
        Task SendPrinterCommand(PrinterCommandType command);
        Task CancelPrintJob(string jobId);
        Task<PrinterQueueList> GetPrinterQueue();
        Task<bool> CleanupUsbPrinters();
        Task<FileDocumentInfo> GetFileDocumentInfo(string file);
        Task<string> GetIccDescription(string file);
        /// <summary>
        /// When callerName is omitted, the compiler fills it with the calling member's name, and
        /// info defaults to an empty string.
        /// </summary>
        TaskError HandleError(GalretiaResult result, string info = "", [CallerMemberName] string callerName = "");
    }
}
