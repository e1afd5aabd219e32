/*
 * Records the settings used for one scan (load number, scanner, bit mode, file path, name and
 * format), settable only inside the assembly.
 */
namespace IxnoRel.StateMachine
{
    using IxnoRel.Features;
    using IxnoRel.Settings.Group;
    using IxnoRel.TaskEngine;
    using IxnoRel.Primitives;
    using TELSALIA.Logic.IO.FileSystem;

    public class UsedScanOptions
    {
        public UsedScanOptions()
        {

        }

        public int LoadNumber { get; internal set; }

        /// <summary>
        /// Strings start empty rather than null, the bit mode at 24-bit and the format at TIFF.
        /// </summary>
        public string ScannerName { get; internal set; } = "";

        public ScanBitModeType BitMode { get; internal set; } = ScanBitModeType.SCANMODE_24BIT;

        public string FilePath { get; internal set; } = "";

        public string FileName { get; internal set; } = "";

        public FormatType FileFormat { get; internal set; } = FormatType.Tiff;
    }
}
