/*
 * Converts the engine's scan mode, format, resolution method, light source and speed control
 * values to and from strings, file extensions, localized resource texts and the task-wrapper
 * enums, and counts the set bits of a load-position value. Each method stands alone and the class
 * keeps no state. Most conversions are a switch that logs unknown input at Critical level and
 * returns a fixed fallback value rather than throwing. ToPrinterColorSpaceType has no fallback.
 * Some pairs do not round-trip: several source values collapse onto one target value, so
 * converting back yields only one of them.
 */
using System;
using System.Globalization;

using IxnoRel.Primitives;
using IxnoRel.Primitives.Device;
using GalretiaLog;

namespace IxnoRel.TaskEngine
{
    public static class ExtensionMethods
    {

        /// <summary>
        /// Counts the bits set in the flag value by clearing the lowest set bit on each pass, so
        /// the loop runs once per set bit rather than once per bit position. A value of 0 returns 0
        /// without entering the loop.
        /// </summary>
        public static Int32 SetBitCount(this LoadPositionType positions)
        {
            Int32 value = (Int32)positions;

            Int32 count = 0;

            while (value != 0)
            {
                // Subtracting 1 flips the lowest set bit and every zero below it, so the AND drops
                // exactly that bit. For 11 (1011) the passes give 11 & 10 = 10, then 10 & 9 = 8,
                // then 8 & 7 = 0, so count ends at 3.
                value = value & (value - 1);
                count++;
            }
            return count;
        }

        /// <summary>
        /// Defines what scan modes are color modes
        /// </summary>
        public static Boolean IsColor(this ScanModeType scanMode)
        {
            // Only the two color modes return true. An unrecognised value is logged and then
            // treated as non-color, so callers see it the same as a black-and-white or gray mode.
            switch (scanMode)
            {
                case ScanModeType.BWTHRESHOLD:
                case ScanModeType.BWADAPTIVE:
                case ScanModeType.GRAYTONE:
                    return false;

                case ScanModeType.COLOR24BIT:
                case ScanModeType.COLORINDEXED:
                    return true;

                default:
                    Log.WriteLine(Log.Level.Critical, String.Format("Unknown scan mode ({0})", scanMode));
                    return false;
            }
        }

        /// <summary>
        /// Gives the property name string for a resolution method. An unknown method is logged and
        /// falls back to the same name as NORMAL, so apart from the log the caller cannot tell the
        /// two apart.
        /// </summary>
        public static String ToPropertyName(this ResolutionMethodType method)
        {
            switch (method)
            {
                case ResolutionMethodType.ANTIALIASING:
                    return "DPIModeAntialiasing";

                case ResolutionMethodType.NORMAL:
                    return "DPIModeNormal";

                case ResolutionMethodType.TURBO:
                    return "DPIModeTurbo";

                default:
                    Log.WriteLine(Log.Level.Critical, String.Format(CultureInfo.InvariantCulture, "Invalid resolution method {0}.", method));
                    return "DPIModeNormal";

            }
        }

        /// <summary>
        /// Gives the mode string for a scan mode, one string per member. An unknown mode is logged
        /// and returns the graytone string, matching the fallback used by ToLocalizedString and by
        /// ToTaskType for scan modes.
        /// </summary>
        public static String ToModeString(this ScanModeType mode)
        {
            switch (mode)
            {
                case ScanModeType.BWTHRESHOLD:
                    return "ModeBWThreshold";

                case ScanModeType.BWADAPTIVE:
                    return "ModeBWAdaptive";

                case ScanModeType.COLOR24BIT:
                    return "ModeRGB24bit";

                case ScanModeType.COLORINDEXED:
                    return "ModeRGB8bitIndexed";

                case ScanModeType.GRAYTONE:
                    return "ModeGraytone";

                default:
                    Log.WriteLine(Log.Level.Critical, String.Format(CultureInfo.InvariantCulture, "Invalid scan mode {0}.", mode));
                    return "ModeGraytone";

            }
        }

        /// <summary>
        /// Returns display text from the resource table. Note that COLOR24BIT uses the plain color
        /// entry while COLORINDEXED has its own. Unknown modes are logged and shown with the
        /// grayscale text.
        /// </summary>
        public static String ToLocalizedString(this ScanModeType mode)
        {
            switch (mode)
            {
                case ScanModeType.BWTHRESHOLD:
                    return Properties.Resource.ScanModeType_BwThreshold;

                case ScanModeType.BWADAPTIVE:
                    return Properties.Resource.ScanModeType_BwAdaptive;

                case ScanModeType.COLOR24BIT:
                    return Properties.Resource.ScanModeType_Color;

                case ScanModeType.COLORINDEXED:
                    return Properties.Resource.ScanModeType_IndexedColor;

                case ScanModeType.GRAYTONE:
                    return Properties.Resource.ScanModeType_Grayscale;

                default:
                    Log.WriteLine(Log.Level.Critical, String.Format("Invalid scan mode ({0}).", mode));
                    return Properties.Resource.ScanModeType_Grayscale;

            }
        }

        /// <summary>
        /// Parses the strings produced by ToColorDepth using string equality, which is ordinal and
        /// case-sensitive. So "gray" does not match "Gray" and falls through to the fallback.
        /// BWADAPTIVE goes out as "B/W" and comes back as BWTHRESHOLD, because "B/W" only ever
        /// parses to the threshold mode. Null or unmatched input is logged and yields COLOR24BIT.
        /// </summary>
        public static ScanModeType ToScanMode(this String colorDepth)
        {
            if (colorDepth == "Color")
            {
               return ScanModeType.COLOR24BIT;
            }
            else if (colorDepth == "8bitIdx")
            {
                return ScanModeType.COLORINDEXED;
            }
            else if (colorDepth == "Gray")
            {
                return ScanModeType.GRAYTONE;
            }
            else if (colorDepth == "B/W")
            {
                return ScanModeType.BWTHRESHOLD;
            }
            else
            {
                Log.WriteLine(Log.Level.Critical, String.Format("Illegal Color Depth ({0})", colorDepth));
                return ScanModeType.COLOR24BIT;
            }
        }

        /// <summary>
        /// Both black-and-white modes collapse to "B/W", and that string parses back only as
        /// BWTHRESHOLD. An unknown mode is logged and reported as "Color", which parses back as
        /// COLOR24BIT.
        /// </summary>
        public static String ToColorDepth(this ScanModeType mode)
        {
            switch (mode)
            {
                case ScanModeType.BWTHRESHOLD:
                case ScanModeType.BWADAPTIVE:
                    return "B/W";

                case ScanModeType.GRAYTONE:
                    return "Gray";

                case ScanModeType.COLOR24BIT:
                    return "Color";

                case ScanModeType.COLORINDEXED:
                    return "8bitIdx";

                default:
                    Log.WriteLine(Log.Level.Critical, String.Format("Illegal SCANMODE ({0})", mode));
                    return "Color";
            }
        }

        /// <summary>
        /// Matches the format text case-insensitively against the upper-case names that
        /// ToFormatString produces, so "jpg" and "JPG" both give Jpeg. Text that is null or not
        /// listed, such as "JPEG" or "TIF", is logged and yields Tiff.
        /// </summary>
        public static FormatType ToFormatType(this String format)
        {
            if (format != null)
            {
                if (format.Equals("BMP", StringComparison.OrdinalIgnoreCase)) { return FormatType.Bmp; }
                if (format.Equals("CALS", StringComparison.OrdinalIgnoreCase)) { return FormatType.Cals; }
                if (format.Equals("JPG", StringComparison.OrdinalIgnoreCase)) { return FormatType.Jpeg; }
                if (format.Equals("JP2", StringComparison.OrdinalIgnoreCase)) { return FormatType.Jpeg2000; }
                // "JPX" parses to Jpeg2000Extended, so ToFormatString of
                // Jpeg2000Extended ("JPX") reads back as Jpeg2000Extended.
                if (format.Equals("JPX", StringComparison.OrdinalIgnoreCase)) { return FormatType.Jpeg2000Extended; }
                if (format.Equals("PDF", StringComparison.OrdinalIgnoreCase)) { return FormatType.Pdf; }
                if (format.Equals("TIFF", StringComparison.OrdinalIgnoreCase)) { return FormatType.Tiff; }
                if (format.Equals("DWF", StringComparison.OrdinalIgnoreCase)) { return FormatType.Dwf; }
                if (format.Equals("PNG", StringComparison.OrdinalIgnoreCase)) { return FormatType.Png; }
            }
            // The null-coalescing step makes a null argument appear as the word null in the log
            // instead of as an empty pair of brackets.
            Log.WriteLine(Log.Level.Critical, "Unknown file format (" + (format ?? "null") + ")");
            return FormatType.Tiff;
        }

        /// <summary>
        /// Gives the upper-case format text that ToFormatType parses back to the same format.
        /// </summary>
        public static String ToFormatString(this FormatType format)
        {
            switch (format)
            {
                case FormatType.Bmp:
                    return "BMP";

                case FormatType.Cals:
                    return "CALS";

                case FormatType.Jpeg:
                    return "JPG";

                case FormatType.Jpeg2000:
                    return "JP2";

                case FormatType.Jpeg2000Extended:
                    return "JPX";

                case FormatType.Pdf:
                    return "PDF";

                case FormatType.Tiff:
                    return "TIFF";

                case FormatType.Dwf:
                    return "DWF";

                case FormatType.Png:
                    return "PNG";

                // An unknown format yields "TIFF", which ToFormatType reads back as Tiff rather
                // than as the original value.
                default:
                    Log.WriteLine(Log.Level.Critical, "Unknown file format (" + format.ToString() + ")");
                    return "TIFF";
            }
        }

        /// <summary>
        /// Returns the resource display name for each format. Unlike the other conversions, the
        /// default branch neither logs nor uses a resource, and instead returns a fixed English
        /// literal.
        /// </summary>
        public static String ToLocalizedString(this FormatType format)
        {
            switch (format)
            {
                case FormatType.Bmp:
                    return Properties.Resource.Format_Bmp;

                case FormatType.Cals:
                    return Properties.Resource.Format_Cals;

                case FormatType.Jpeg:
                    return Properties.Resource.Format_Jpeg;

                case FormatType.Jpeg2000:
                    return Properties.Resource.Format_Jpeg2000;

                case FormatType.Jpeg2000Extended:
                    return Properties.Resource.Format_Jpeg2000Extended;

                case FormatType.Pdf:
                    return Properties.Resource.Format_Pdf;

                case FormatType.Tiff:
                    return Properties.Resource.Format_Tiff;

                case FormatType.Dwf:
                    return Properties.Resource.Format_Dwf;

                case FormatType.Png:
                    return Properties.Resource.Format_Png;

                default:
                    return "Unknown Format";
            }
        }

        /// <summary>
        /// Only Pdf and Tiff report multipage support. Every other value, including unknown ones,
        /// returns false without logging.
        /// </summary>
        public static Boolean SupportsMultipage(this FormatType format)
        {
            switch (format)
            {
                case FormatType.Pdf:
                case FormatType.Tiff:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns a lower-case extension without a leading dot. For Cals and Tiff it differs from
        /// ToFormatString ("cal" versus "CALS", "tif" versus "TIFF"). Passing "cal" to ToFormatType
        /// hits its fallback and gives Tiff, and "tif" gives Tiff only through that same logged
        /// fallback. Unknown formats are logged and return "xxx".
        /// </summary>
        public static String GetExtension(this FormatType format)
        {
            switch (format)
            {
                case FormatType.Bmp:
                    return "bmp";

                case FormatType.Cals:
                    return "cal";

                case FormatType.Jpeg:
                    return "jpg";

                case FormatType.Jpeg2000:
                    return "jp2";

                case FormatType.Jpeg2000Extended:
                    return "jpx";

                case FormatType.Pdf:
                    return "pdf";

                case FormatType.Dwf:
                    return "dwf";

                case FormatType.Png:
                    return "png";

                case FormatType.Tiff:
                    return "tif";

                default:
                    Log.WriteLine(Log.Level.Critical, String.Format("Unknown format ({0})", format));
                    return "xxx";
            }
        }

        /// <summary>
        /// Lists every format on one side or the other, so only values outside the enum reach the
        /// logging default. The two JPEG 2000 variants differ: Jpeg2000Extended reports ICC support
        /// and Jpeg2000 does not.
        /// </summary>
        public static Boolean SupportsIcc(this FormatType format)
        {
            switch (format)
            {
                case FormatType.Jpeg:
                case FormatType.Jpeg2000Extended:
                case FormatType.Pdf:
                case FormatType.Tiff:
                case FormatType.Png:
                    return true;

                case FormatType.Bmp:
                case FormatType.Cals:
                case FormatType.Jpeg2000:
                case FormatType.Dwf:
                    return false;

                default:
                    Log.WriteLine(Log.Level.Critical, String.Format("Unknown format ({0})", format));
                    return false;
            }
        }

        /// <summary>
        /// Both JPEG 2000 variants map to the single task-side JPEG2000 value. Combined with
        /// ToLogicType, Jpeg2000Extended therefore comes back as Jpeg2000, and the distinction is
        /// lost, along with its ICC support as reported by SupportsIcc.
        /// </summary>
        public static TELSALIA.Logic.TaskWrapper.File.FileFormatType ToTaskType(this FormatType format)
        {
            switch (format)
            {
                case FormatType.Bmp:
                    return TELSALIA.Logic.TaskWrapper.File.FileFormatType.BMP;

                case FormatType.Cals:
                    return TELSALIA.Logic.TaskWrapper.File.FileFormatType.CALS;

                case FormatType.Jpeg:
                    return TELSALIA.Logic.TaskWrapper.File.FileFormatType.JPEG;

                case FormatType.Jpeg2000:
                case FormatType.Jpeg2000Extended:
                    return TELSALIA.Logic.TaskWrapper.File.FileFormatType.JPEG2000;

                case FormatType.Pdf:
                    return TELSALIA.Logic.TaskWrapper.File.FileFormatType.PDF;

                case FormatType.Tiff:
                    return TELSALIA.Logic.TaskWrapper.File.FileFormatType.TIFF;

                case FormatType.Dwf:
                    return TELSALIA.Logic.TaskWrapper.File.FileFormatType.DWF;

                case FormatType.Png:
                    return TELSALIA.Logic.TaskWrapper.File.FileFormatType.PNG;

                default:
                    Log.WriteLine(Log.Level.Critical, String.Format("Unknown format ({0})", format));
                    return TELSALIA.Logic.TaskWrapper.File.FileFormatType.TIFF;
            }
        }

        /// <summary>
        /// Maps task-side formats back to engine formats one to one, and JPEG2000 always becomes
        /// the plain Jpeg2000 value. Unknown values are logged and become Tiff, matching the
        /// fallback of the other format conversions.
        /// </summary>
        public static FormatType ToLogicType(this TELSALIA.Logic.TaskWrapper.File.FileFormatType format, Int32 pages)
        {
            switch (format)
            {
                case TELSALIA.Logic.TaskWrapper.File.FileFormatType.BMP:
                    return FormatType.Bmp;

                case TELSALIA.Logic.TaskWrapper.File.FileFormatType.CALS:
                    return FormatType.Cals;

                case TELSALIA.Logic.TaskWrapper.File.FileFormatType.JPEG:
                    return FormatType.Jpeg;

                case TELSALIA.Logic.TaskWrapper.File.FileFormatType.JPEG2000:
                    return FormatType.Jpeg2000;

                case TELSALIA.Logic.TaskWrapper.File.FileFormatType.PDF:
                    return FormatType.Pdf;

                case TELSALIA.Logic.TaskWrapper.File.FileFormatType.TIFF:
                    return FormatType.Tiff;

                case TELSALIA.Logic.TaskWrapper.File.FileFormatType.DWF:
                    return FormatType.Dwf;

                case TELSALIA.Logic.TaskWrapper.File.FileFormatType.PNG:
                    return FormatType.Png;

                default:
                    Log.WriteLine(Log.Level.Critical, String.Format("Unknown format ({0})", format));
                    return FormatType.Tiff;
            }
        }

        /// <summary>
        /// Maps each resolution method to the task-side member of the same name. An unknown method
        /// is logged and sent as NORMAL, which matches the fallback in ToPropertyName.
        /// </summary>
        public static TELSALIA.Logic.TaskWrapper.Scanner.ResolutionMethodType ToTaskType(this ResolutionMethodType resolutionMethod)
        {
            switch (resolutionMethod)
            {
                case ResolutionMethodType.NORMAL: return TELSALIA.Logic.TaskWrapper.Scanner.ResolutionMethodType.NORMAL;
                case ResolutionMethodType.TURBO: return TELSALIA.Logic.TaskWrapper.Scanner.ResolutionMethodType.TURBO;
                case ResolutionMethodType.ANTIALIASING: return TELSALIA.Logic.TaskWrapper.Scanner.ResolutionMethodType.ANTIALIASING;

                default:
                    Log.WriteLine(Log.Level.Critical, String.Format("Unknown resolution method ({0})", resolutionMethod));
                    return TELSALIA.Logic.TaskWrapper.Scanner.ResolutionMethodType.NORMAL;
            }
        }

        /// <summary>
        /// Both black-and-white scan modes become the one BW color depth. ToLogicType turns BW back
        /// into BWTHRESHOLD, so BWADAPTIVE does not survive the round trip. Unknown modes are
        /// logged and sent as Graytone.
        /// </summary>
        public static TELSALIA.Logic.TaskWrapper.ImageTransfer.ColorDepthType ToTaskType(this ScanModeType scanMode)
        {
            switch (scanMode)
            {
                case ScanModeType.BWTHRESHOLD:
                case ScanModeType.BWADAPTIVE:
                    return TELSALIA.Logic.TaskWrapper.ImageTransfer.ColorDepthType.BW;

                case ScanModeType.GRAYTONE:
                    return TELSALIA.Logic.TaskWrapper.ImageTransfer.ColorDepthType.Graytone;

                case ScanModeType.COLOR24BIT:
                    return TELSALIA.Logic.TaskWrapper.ImageTransfer.ColorDepthType.Color24bit;
                case ScanModeType.COLORINDEXED:
                    return TELSALIA.Logic.TaskWrapper.ImageTransfer.ColorDepthType.Color8bitIndexed;

                default:
                    Log.WriteLine(Log.Level.Critical, String.Format("Unknown scan mode ({0})", scanMode));
                    return TELSALIA.Logic.TaskWrapper.ImageTransfer.ColorDepthType.Graytone;
            }
        }

        /// <summary>
        /// Inverse of the scan-mode ToTaskType for every mode except BWADAPTIVE, because BW always
        /// yields BWTHRESHOLD. An unknown depth is logged and becomes GRAYTONE.
        /// </summary>
        public static ScanModeType ToLogicType(this TELSALIA.Logic.TaskWrapper.ImageTransfer.ColorDepthType colorDepth)
        {
            switch (colorDepth)
            {
                case TELSALIA.Logic.TaskWrapper.ImageTransfer.ColorDepthType.BW:
                    return ScanModeType.BWTHRESHOLD;

                case TELSALIA.Logic.TaskWrapper.ImageTransfer.ColorDepthType.Graytone:
                    return ScanModeType.GRAYTONE;

                case TELSALIA.Logic.TaskWrapper.ImageTransfer.ColorDepthType.Color24bit:
                    return ScanModeType.COLOR24BIT;
                case TELSALIA.Logic.TaskWrapper.ImageTransfer.ColorDepthType.Color8bitIndexed:
                    return ScanModeType.COLORINDEXED;

                default:
                    Log.WriteLine(Log.Level.Critical, String.Format("Unknown color depth ({0})", colorDepth));
                    return ScanModeType.GRAYTONE;
            }
        }

        /// <summary>
        /// Maps each light source to the task-side member of the same name, including None. Only a
        /// value outside these four is logged, and it is sent as Dual.
        /// </summary>
        public static TELSALIA.Logic.TaskWrapper.Scanner.LightSourceType ToTaskType(this LightSourceType lightSource)
        {
            switch (lightSource)
            {
                case LightSourceType.Dual: return TELSALIA.Logic.TaskWrapper.Scanner.LightSourceType.Dual;
                case LightSourceType.Bottom: return TELSALIA.Logic.TaskWrapper.Scanner.LightSourceType.Bottom;
                case LightSourceType.Top: return TELSALIA.Logic.TaskWrapper.Scanner.LightSourceType.Top;
                case LightSourceType.None: return TELSALIA.Logic.TaskWrapper.Scanner.LightSourceType.None;

                default:
                    Log.WriteLine(Log.Level.Critical, String.Format("Unknown light source ({0})", lightSource));
                    return TELSALIA.Logic.TaskWrapper.Scanner.LightSourceType.Dual;
            }
        }

        /// <summary>
        /// Parses the name ignoring case through Enum.Parse, with no logging or fallback. An
        /// unmatched name throws ArgumentException and null throws ArgumentNullException. A numeric
        /// string parses to that number even if it is not a defined member.
        /// </summary>
        public static PrinterColorSpaceType ToPrinterColorSpaceType(this String colorSpaceName)
        {
            return (PrinterColorSpaceType)Enum.Parse(typeof(PrinterColorSpaceType), colorSpaceName, true); 
        }

        /// <summary>
        /// Returns the resource display text for each speed setting. An unknown value is logged and
        /// shown with the text for Full.
        /// </summary>
        public static String ToLocalizedString(this SpeedControlType speedControl)
        {
            switch (speedControl)
            {
                case SpeedControlType.Full:
                    return Properties.Resource.SpeedControlType_Full;

                case SpeedControlType.Medium:
                    return Properties.Resource.SpeedControlType_Medium;

                case SpeedControlType.Slow:
                    return Properties.Resource.SpeedControlType_Slow;

                default:
                    Log.WriteLine(Log.Level.Critical, String.Format("Invalid speed control ({0}).", speedControl));
                    return Properties.Resource.SpeedControlType_Full;

            }
        }
    }
}
