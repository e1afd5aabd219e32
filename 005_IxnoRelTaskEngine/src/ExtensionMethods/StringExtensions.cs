/*
 * Parses strings back into engine enums: color-depth tokens into ScanModeType, format tokens into
 * FormatType and color space names into PrinterColorSpaceType. The first two are the inverses of
 * ScanModeTypeExtensions.ToColorDepth and FormatTypeExtensions.ToFormatString. On input they do
 * not recognise, they log an error and return a default instead of throwing.
 */
using System;

namespace IxnoRel.TaskEngine.ExtensionMethods
{
    public static class StringExtensions
    {
        public static ScanModeType ToScanMode(this string colorDepth)
        {
            // Matching is exact and case-sensitive, unlike ToFormatType, so "gray" or a null
            // string falls through, is logged and gives COLOR24BIT.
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

            GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, $"Illegal Color Depth ({colorDepth})");
            return ScanModeType.COLOR24BIT;
        }

        /// <summary>
        /// Matching ignores case. A null or unrecognised string is logged and gives Tiff.
        /// </summary>
        public static FormatType ToFormatType(this string format)
        {
            if (format != null)
            {
                // The accepted tokens are the ToFormatString forms, not file extensions: "jpg"
                // matches Jpeg in any case, but "cal" or "tif" match nothing and reach the logged
                // Tiff default.
                if (format.Equals("BMP", StringComparison.OrdinalIgnoreCase))
                {
                    return FormatType.Bmp;
                }
                else if (format.Equals("CALS", StringComparison.OrdinalIgnoreCase))
                {
                    return FormatType.Cals;
                }
                else if (format.Equals("JPG", StringComparison.OrdinalIgnoreCase))
                {
                    return FormatType.Jpeg;
                }
                else if (format.Equals("JP2", StringComparison.OrdinalIgnoreCase))
                {
                    return FormatType.Jpeg2000;
                }
                else if (format.Equals("JPX", StringComparison.OrdinalIgnoreCase))
                {
                    return FormatType.Jpeg2000Extended;
                }
                else if (format.Equals("PDF", StringComparison.OrdinalIgnoreCase))
                {
                    return FormatType.Pdf;
                }
                else if (format.Equals("TIFF", StringComparison.OrdinalIgnoreCase))
                {
                    return FormatType.Tiff;
                }
                else if (format.Equals("DWF", StringComparison.OrdinalIgnoreCase))
                {
                    return FormatType.Dwf;
                }
                else if (format.Equals("PNG", StringComparison.OrdinalIgnoreCase))
                {
                    return FormatType.Png;
                }
            }

            GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, "Unknown file format (" + (format ?? "null") + ")");
            return FormatType.Tiff;
        }

        public static PrinterColorSpaceType ToPrinterColorSpaceType(this string colorSpaceName)
        {
            // Enum.Parse ignores case here, so "srgb" gives SRGB, and a numeric string such as "2"
            // gives DeviceRGB. An unknown name throws ArgumentException and null throws
            // ArgumentNullException; unlike the methods above, nothing is logged and no default is
            // returned.
            return (PrinterColorSpaceType)Enum.Parse(typeof(PrinterColorSpaceType), colorSpaceName, true);
        }
    }
}
