using TELSALIA.Logic.TaskWrapper.File;
using TELSALIA.Logic.TaskWrapper.Filter;
using TELSALIA.Logic.TaskWrapper.Memory;
using TELSALIA.Logic.TaskWrapper.Scanner;

namespace TELSALIA.Logic.TaskWrapper.TaskEngine
{
    /// <summary>
    /// How a transfer treats its pages: plain copies, exports, memory loads and saves.
    /// </summary>
    public enum TransferType
    {
        Default,
        Once,
        Copy,
        CopyMultiPage,
        Export,
        FileToPrinter,
        MemoryNative,
        MemorySetNative,
        MemoryTransformed,
        MemoryToFile,
        MemoryToMultipage
    }

    public enum TransferSourceType
    {
        Default,
        Scanner,
        File,
        Memory,
        StitchingFile
    }

    public enum TransferTargetType
    {
        Default,
        None,
        Memory,
        Preview,
        Buffer,
        Twain,
        File1File,
        File2Files,
        Printer,
        WorkingCopyAndPreview
    }

    /// <summary>
    /// The whole description of one transfer: where the image comes from, which filters run and
    /// where it goes.
    /// </summary>
    public struct TransferOptions
    {
        public TransferType transferType;
        public SourceOptions sourceOptions;
        public TargetOptions targetOptions;
        public FilterCollectionOptions filterOptions;
        public MemoryWriterOptions memoryWriterOptions;
        /// <summary>Copies the transfer itself prints, for printers that cannot collate.</summary>
        public int copies;

        public static TransferOptions Default => new TransferOptions
        {
            transferType = TransferType.Default,
            sourceOptions = SourceOptions.Default,
            targetOptions = TargetOptions.Default,
            filterOptions = FilterCollectionOptions.Default,
            memoryWriterOptions = MemoryWriterOptions.Default
        };
    }

    public struct SourceOptions
    {
        public TransferSourceType source;
        /// <summary>
        /// Zero-based page of a file source.
        /// </summary>
        public int page;
        public ScannerOptions scannerOptions;
        public SuperScannerOptions superScannerOptions;
        public MemoryReaderOptions memoryOptions;
        public FileReaderOptions fileOptions;

        public static SourceOptions Default => new SourceOptions
        {
            source = TransferSourceType.Default,
            scannerOptions = ScannerOptions.Default,
            memoryOptions = MemoryReaderOptions.Default,
            fileOptions = FileReaderOptions.Default
        };
    }

    public struct TargetOptions
    {
        public TransferTargetType target;
        public AutoWriterOptions file1;
        public AutoWriterOptions file2;
        public bool twoFiles;
        public ThumbnailOptions thumbnail;
        /// <summary>
        /// Book spine radius in pixels; 0 turns spine handling off.
        /// </summary>
        public int spineRadius;

        public static TargetOptions Default => new TargetOptions
        {
            target = TransferTargetType.Default,
            file1 = AutoWriterOptions.Default,
            file2 = AutoWriterOptions.Default,
            thumbnail = ThumbnailOptions.Default
        };
    }

    /// <summary>
    /// A reduced copy of each page written beside the transfer when enabled.
    /// </summary>
    public struct ThumbnailOptions
    {
        public bool enabled;
        public int maxWidth;
        public int maxLength;
        public AutoWriterOptions file;

        public static ThumbnailOptions Default => new ThumbnailOptions { file = AutoWriterOptions.Default };
    }

    /// <summary>
    /// Which camera-driver families the engine loads.
    /// </summary>
    public struct DriverSetup
    {
        public enum Type
        {
            None,
            WideCameras,
            Metazine
        }

        public Type Belmetor;
        public Type Colortrac;
    }
}
