using System;
using System.Drawing;
using TELSALIA.Logic.TaskWrapper.Filter;

namespace TELSALIA.Logic.TaskWrapper.Memory
{
    /// <summary>
    /// Which part of the image held in memory a transfer reads, and how it is turned on the way.
    /// </summary>
    public struct MemoryReaderOptions
    {
        /// <summary>
        /// Pixels of the stored image; an empty area reads all of it.
        /// </summary>
        public RectangleF Area;
        public double RotateInDegrees;
        public bool horizontalFlip;
        public double scale;
        public int spineCropRadius;

        public static MemoryReaderOptions Default => new MemoryReaderOptions { scale = 1.0 };
    }

    /// <summary>
    /// Where the image held in memory is cached on disk.
    /// </summary>
    public struct MemoryWriterOptions
    {
        public string cachePath;
        public float memoryLimitPercent;
        public bool removeOnClose;

        public static MemoryWriterOptions Default => new MemoryWriterOptions { memoryLimitPercent = 50, removeOnClose = true };
    }

    public delegate void SetFilterOptionsFunction(IntPtr handle, ref FilterCollectionOptions options);

    /// <summary>
    /// The calls a viewer attached to the engine's image chain offers.
    /// </summary>
    public struct ViewerChainFunctions
    {
        public IntPtr handle;
        public SetFilterOptionsFunction functionSetFilterOptions;
    }
}
