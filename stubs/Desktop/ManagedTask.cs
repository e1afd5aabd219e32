// Stand-in for TELSALIA.Logic.TaskWrapper.ManagedTask, the maker's scanner, printer and imaging
// engine (a device driver stack, not rebuilt). Plain replacement that runs the transfers the
// program asks for:
//  - scanner: one wide-format feed scanner, or with NEXTIMAGE_SCANNER_TYPE=book a flatbed book
//    scanner with image stitching (the wizard's passes joined side by side); each page it
//    "scans" is the next image file of the folder named by the environment variable
//    NEXTIMAGE_SCANNER_PAGES (default: the folder NextimageScanner in the temp folder), each
//    page taken is a load. It holds no licence: licence bit clear, copy not allowed,
//    out-of-box time 0.
//  - printer: the printers named by NEXTIMAGE_PRINTERS (';'-separated, default one printer);
//    each printed page is written as a PNG into the folder NEXTIMAGE_PRINTER_FOLDER (default:
//    NextimagePrinter in the temp folder).
//  - files: TIFF, JPEG, PNG and BMP through System.Drawing; PDF as one page around a JPEG.
// Files: ManagedTask.cs (engine, transfers), ManagedTaskImaging.cs (pixels, files, detections),
// ManagedTaskDevices.cs (scanner and printer properties, queue, commands).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Galretia.Errors;
using TELSALIA.Logic.TaskWrapper.File;
using TELSALIA.Logic.TaskWrapper.Filter;
using TELSALIA.Logic.TaskWrapper.ImageTransfer;
using TELSALIA.Logic.TaskWrapper.Memory;
using TELSALIA.Logic.TaskWrapper.Scanner;
using TELSALIA.Logic.TaskWrapper.TaskEngine;

namespace TELSALIA.Logic.TaskWrapper
{
    public partial class ManagedTask : IDisposable
    {
        /// <summary>
        /// All engine results belong to this module.
        /// </summary>
        private const ushort EngineModule = 100;

        private enum EngineError : ushort
        {
            NotInitialized = 1001,
            PropertyNotSupported = 1002,
            Canceled = 1003,
            NoOriginal = 1004,
            FileError = 1005,
            FormatNotSupported = 1006,
            PropertyReadOnly = 1007,
            InvalidValue = 1008,
            NoImageInMemory = 1009,
            UnknownPrintJob = 1010
        }

        private static readonly Dictionary<EngineError, string> errorTexts = new Dictionary<EngineError, string>
        {
            { EngineError.NotInitialized, "The engine is not initialized." },
            { EngineError.PropertyNotSupported, "The property is not supported." },
            { EngineError.Canceled, "The task was canceled." },
            { EngineError.NoOriginal, "No original is loaded in the scanner." },
            { EngineError.FileError, "The file could not be read or written." },
            { EngineError.FormatNotSupported, "The file format is not supported." },
            { EngineError.PropertyReadOnly, "The property cannot be changed." },
            { EngineError.InvalidValue, "The value is not allowed for this property." },
            { EngineError.NoImageInMemory, "No image is held in memory." },
            { EngineError.UnknownPrintJob, "The print job does not exist." }
        };

        private readonly object stateLock = new object();
        private CancellationTokenSource cancelSource = new CancellationTokenSource();
        private int runningTransfers;

        private Bitmap memory;
        private TargetOptions documentTarget;
        private MemoryWriterOptions memoryWriterOptions = MemoryWriterOptions.Default;

        public ManagedTask()
        {
            CreateScannerProperties();
            CreatePrinterProperties();
        }

        public bool Initialized { get; private set; }
        /// <summary>
        /// A multipage document is open while multipage transfers add pages to it, until
        /// CloseDocument.
        /// </summary>
        public bool IsDocumentOpen { get; private set; }
        public bool IsPageOpen { get; private set; }
        public int PageCount { get; private set; }

        private static GalretiaResult Error(EngineError error)
        {
            return new GalretiaResult(GalretiaErrorCategory.Framework, EngineModule, (ushort)error);
        }

        public bool IsTaskCanceledResult(GalretiaResult result)
        {
            return result.Module == EngineModule && result.Value == (ushort)EngineError.Canceled;
        }

        public ErrorTexts.ErrorTextsResult GetErrorText(uint code, int bufLen)
        {
            var result = new GalretiaResult(code);
            string text = result.Module == EngineModule && errorTexts.TryGetValue((EngineError)result.Value, out string known)
                ? known
                : $"Error {result.Module}-{result.Value}.";
            if (text.Length > bufLen)
            {
                text = text.Substring(0, bufLen);
            }
            return new ErrorTexts.ErrorTextsResult { Localized = text, English = text };
        }

        public Task<GalretiaResult> Initialize(string logDirectory, DriverSetup driverSetup, string demoImage)
        {
            return Task.Run(() =>
            {
                Initialized = true;
                return GalretiaResult.OK;
            });
        }

        public void Dispose()
        {
            ClearMemoryImage();
            Initialized = false;
        }

        #region Transfers

        public Task<GalretiaResult> Transfer(TransferOptions options)
        {
            CancellationToken token = cancelSource.Token;
            Interlocked.Increment(ref runningTransfers);
            return Task.Run(() =>
            {
                try
                {
                    return RunTransfer(options, token);
                }
                finally
                {
                    Interlocked.Decrement(ref runningTransfers);
                }
            });
        }

        /// <summary>
        /// One pass of the stitching wizard: its area comes in mil (1/1000 inch), and the pass is
        /// written as a file of its own, named in pass order, into the folder the wizard names.
        /// </summary>
        public Task<GalretiaResult> StitchWizardTransfer(TransferOptions options)
        {
            ScannerOptions area = options.sourceOptions.scannerOptions;
            int Pixels(int mil) => (int)((long)mil * area.Dpi / 1000);
            area.xOffset = Pixels(area.xOffset);
            area.yOffset = Pixels(area.yOffset);
            area.width = Pixels(area.width);
            area.length = Pixels(area.length);
            options.sourceOptions.scannerOptions = area;
            string folder = options.targetOptions.file1.baseOptions.outputPath;
            int pass = Directory.Exists(folder) ? Directory.GetFiles(folder).Length + 1 : 1;
            options.targetOptions.file1.baseOptions.outputPath = Path.Combine(folder, $"pass{pass}.tif");
            return Transfer(options);
        }

        public Task<GalretiaResult> CloseStitchWizard(bool cancel)
        {
            return Task.FromResult(GalretiaResult.OK);
        }

        /// <summary>
        /// Cancels the transfers running now; the task ends when they have stopped.
        /// </summary>
        public Task<GalretiaResult> Cancel()
        {
            CancellationTokenSource old;
            lock (stateLock)
            {
                old = cancelSource;
                cancelSource = new CancellationTokenSource();
            }
            old.Cancel();
            return Task.Run(() =>
            {
                while (Volatile.Read(ref runningTransfers) > 0)
                {
                    Thread.Sleep(10);
                }
                return GalretiaResult.OK;
            });
        }

        public Task<GalretiaResult> ClosePage(bool cancel)
        {
            return Task.Run(() =>
            {
                lock (stateLock)
                {
                    if (IsPageOpen)
                    {
                        IsPageOpen = false;
                        if (cancel && PageCount > 0)
                        {
                            PageCount--;
                        }
                    }
                }
                return GalretiaResult.OK;
            });
        }

        public Task<GalretiaResult> CloseDocument(bool cancel)
        {
            return Task.Run(() =>
            {
                lock (stateLock)
                {
                    IsDocumentOpen = false;
                    IsPageOpen = false;
                    PageCount = 0;
                }
                return GalretiaResult.OK;
            });
        }

        private GalretiaResult RunTransfer(TransferOptions options, CancellationToken token)
        {
            if (!Initialized)
            {
                return Error(EngineError.NotInitialized);
            }

            GalretiaResult result;
            List<Bitmap> pages = ReadSource(options, token, out result);
            if (result != GalretiaResult.OK)
            {
                return result;
            }
            try
            {
                if (token.IsCancellationRequested)
                {
                    return Error(EngineError.Canceled);
                }
                for (int i = 0; i < pages.Count; i++)
                {
                    Bitmap filtered = ApplyFilters(pages[i], options.filterOptions);
                    pages[i].Dispose();
                    pages[i] = filtered;
                }

                // Set data (MemorySetNative) gathers its pages into one document like the multipage
                // transfers; while the document is open, a transfer without a target of its own
                // adds to the document's target.
                bool multipage = options.transferType == TransferType.CopyMultiPage || options.transferType == TransferType.MemoryToMultipage
                    || options.transferType == TransferType.MemorySetNative;
                bool append = multipage && IsDocumentOpen && PageCount > 0;
                if (append && options.targetOptions.target == TransferTargetType.Default)
                {
                    options.targetOptions = documentTarget;
                }
                result = WriteTarget(options, pages, append);
                if (result == GalretiaResult.OK && KeepsScanInMemory(options.transferType))
                {
                    // The scan stays in memory beside its target; SaveMemory writes it to the cache.
                    KeepInMemory(pages[0]);
                    memoryWriterOptions = options.memoryWriterOptions;
                }
                if (result == GalretiaResult.OK && options.targetOptions.thumbnail.enabled)
                {
                    result = WriteThumbnail(options.targetOptions.thumbnail, pages[0]);
                }
                if (result == GalretiaResult.OK)
                {
                    lock (stateLock)
                    {
                        if (multipage)
                        {
                            documentTarget = options.targetOptions;
                            IsDocumentOpen = true;
                            IsPageOpen = true;
                            PageCount++;
                        }
                        if (IsScannerSource(options) && IsFinalTarget(options.targetOptions.target))
                        {
                            // The sheet has gone to its destination; the next scan reads the next one.
                            NextOriginal();
                        }
                    }
                }
                return result;
            }
            finally
            {
                pages.ForEach(x => x.Dispose());
            }
        }

        private static bool KeepsScanInMemory(TransferType type)
        {
            return type == TransferType.MemoryNative || type == TransferType.MemorySetNative || type == TransferType.MemoryTransformed;
        }

        private static bool IsScannerSource(TransferOptions options)
        {
            return options.sourceOptions.source == TransferSourceType.Scanner || options.sourceOptions.source == TransferSourceType.Default;
        }

        private static bool IsFinalTarget(TransferTargetType target)
        {
            return target == TransferTargetType.File1File || target == TransferTargetType.File2Files || target == TransferTargetType.Printer
                || target == TransferTargetType.Twain || target == TransferTargetType.WorkingCopyAndPreview;
        }

        /// <summary>
        /// Exports of a scan (copy, export) work on the scanned image held in memory.
        /// </summary>
        private bool ExportsScan(TransferOptions options)
        {
            return memory != null && (options.transferType == TransferType.Copy || options.transferType == TransferType.CopyMultiPage || options.transferType == TransferType.Export);
        }

        private List<Bitmap> ReadSource(TransferOptions options, CancellationToken token, out GalretiaResult result)
        {
            var pages = new List<Bitmap>();
            result = GalretiaResult.OK;
            SourceOptions source = options.sourceOptions;
            try
            {
                switch (source.source)
                {
                    case TransferSourceType.Default:
                    case TransferSourceType.Scanner when !ExportsScan(options):
                        Bitmap scan = Scan(source.scannerOptions, token, out result);
                        if (scan != null)
                        {
                            pages.Add(scan);
                        }
                        break;

                    case TransferSourceType.Scanner:
                    case TransferSourceType.Memory:
                        if (memory == null)
                        {
                            result = Error(EngineError.NoImageInMemory);
                            break;
                        }
                        lock (stateLock)
                        {
                            pages.Add(ReadMemory(memory, source.memoryOptions));
                        }
                        break;

                    case TransferSourceType.StitchingFile:
                        // The wizard's passes side by side in pass order; the engine's alignment and
                        // overlap matching are not rebuilt.
                        pages.Add(Join(Directory.GetFiles(source.fileOptions.pathOptions.inputPath).OrderBy(x => x, StringComparer.OrdinalIgnoreCase)));
                        break;

                    default:
                        string input = source.fileOptions.pathOptions.inputPath;
                        if (source.fileOptions.format == FileFormatType.NestingXml || source.fileOptions.format == FileFormatType.NestingSequence)
                        {
                            // The input is a list of files, one a line, each printed as a page.
                            foreach (string file in System.IO.File.ReadAllLines(input).Where(x => x.Trim().Length > 0))
                            {
                                pages.Add(LoadPage(file.Trim(), 0));
                            }
                        }
                        else
                        {
                            pages.Add(LoadPage(input, source.page));
                        }
                        break;
                }
            }
            catch (Exception e) when (e is IOException || e is ArgumentException || e is UnauthorizedAccessException || e is ExternalException || e is NotSupportedException)
            {
                pages.ForEach(x => x.Dispose());
                pages.Clear();
                result = Error(EngineError.FileError);
            }
            return pages;
        }

        /// <summary>
        /// Append adds the page to the files of the open document instead of replacing them.
        /// </summary>
        private GalretiaResult WriteTarget(TransferOptions options, List<Bitmap> pages, bool append)
        {
            TargetOptions target = options.targetOptions;
            switch (target.target)
            {
                case TransferTargetType.File1File:
                case TransferTargetType.File2Files:
                    if (target.target == TransferTargetType.File2Files && target.twoFiles)
                    {
                        // A book page: the left half goes to the first file, the right half to the second.
                        int half = pages[0].Width / 2;
                        using (Bitmap left = Crop(pages[0], new Rectangle(0, 0, half, pages[0].Height)))
                        using (Bitmap right = Crop(pages[0], new Rectangle(half, 0, pages[0].Width - half, pages[0].Height)))
                        {
                            GalretiaResult first = WriteFile(target.file1, left, append);
                            return first != GalretiaResult.OK ? first : WriteFile(target.file2, right, append);
                        }
                    }
                    return WriteFile(target.file1, pages[0], append);

                case TransferTargetType.Printer:
                    return PrintPages(pages);

                case TransferTargetType.WorkingCopyAndPreview:
                    KeepInMemory(pages[0]);
                    return string.IsNullOrEmpty(target.file1.baseOptions.outputPath)
                        ? GalretiaResult.OK
                        : WriteFile(target.file1, pages[0], append);

                default:
                    // Memory, preview, buffer and analysis targets keep the page for the viewer
                    // and the detections; SaveMemory later writes it to the cache file named here.
                    KeepInMemory(pages[0]);
                    if (!string.IsNullOrEmpty(options.memoryWriterOptions.cachePath))
                    {
                        memoryWriterOptions = options.memoryWriterOptions;
                    }
                    return GalretiaResult.OK;
            }
        }

        #endregion

        #region Memory

        private void KeepInMemory(Bitmap page)
        {
            lock (stateLock)
            {
                memory?.Dispose();
                memory = new Bitmap(page);
                memory.SetResolution(Resolution(page.HorizontalResolution), Resolution(page.VerticalResolution));
            }
        }

        private void ClearMemoryImage()
        {
            lock (stateLock)
            {
                memory?.Dispose();
                memory = null;
            }
        }

        public Task<GalretiaResult> LoadMemory(MemoryWriterOptions options)
        {
            return Task.Run(() =>
            {
                memoryWriterOptions = options;
                try
                {
                    using (Bitmap cached = LoadPage(options.cachePath, 0))
                    {
                        KeepInMemory(cached);
                    }
                    return GalretiaResult.OK;
                }
                catch (Exception e) when (e is IOException || e is ArgumentException || e is ExternalException)
                {
                    return Error(EngineError.FileError);
                }
            });
        }

        public Task<GalretiaResult> SaveMemory()
        {
            return Task.Run(() =>
            {
                lock (stateLock)
                {
                    if (memory == null)
                    {
                        return Error(EngineError.NoImageInMemory);
                    }
                    if (string.IsNullOrEmpty(memoryWriterOptions.cachePath))
                    {
                        return GalretiaResult.OK;
                    }
                    var file = new AutoWriterOptions { fileFormat = FileFormatType.FILETYPE_PNG };
                    file.baseOptions.outputPath = memoryWriterOptions.cachePath;
                    return WriteFile(file, memory, false);
                }
            });
        }

        public Task<GalretiaResult> ClearMemory()
        {
            return Task.Run(() =>
            {
                ClearMemoryImage();
                return GalretiaResult.OK;
            });
        }

        public void GetMemoryDataSize(out int width, out int length)
        {
            lock (stateLock)
            {
                width = memory?.Width ?? 0;
                length = memory?.Height ?? 0;
            }
        }

        #endregion

        #region Files

        public Task<Tuple<GalretiaResult, FileDocumentInfo>> GetFileDocumentInfo(string file)
        {
            return Task.Run(() =>
            {
                try
                {
                    return Tuple.Create(GalretiaResult.OK, ReadDocumentInfo(file));
                }
                catch (Exception e) when (e is IOException || e is ArgumentException || e is UnauthorizedAccessException || e is ExternalException)
                {
                    return Tuple.Create(Error(EngineError.FileError), FileDocumentInfo.Default);
                }
            });
        }

        #endregion
    }
}
