/*
 * Extension methods that turn the engine's FormatType into an upper-case format token, a localized
 * display name, a file extension, multipage and ICC support answers, and the file wrapper's format
 * enum. Each method is one switch over the nine FormatType values. An unknown value falls back to
 * a fixed answer; all methods except ToLocalizedString and SupportsMultipage log an error first.
 * The tokens from ToFormatString are the same ones StringExtensions.ToFormatType accepts, so the
 * two tables must change together.
 */
using FormatTypeFile = TELSALIA.Logic.TaskWrapper.File.FileFormatType;

namespace IxnoRel.TaskEngine.ExtensionMethods
{
    public static class FormatTypeExtensions
    {
        /// <summary>
        /// Produces the upper-case format string that StringExtensions.ToFormatType reads back.
        /// </summary>
        public static string ToFormatString(this FormatType format)
        {
            switch (format)
            {
                case FormatType.Bmp:
                    return "BMP";

                case FormatType.Cals:
                    return "CALS";

                case FormatType.Jpeg:
                    // Jpeg gives the three-letter token "JPG" while Tiff gives the four-letter
                    // "TIFF"; neither matches the extension GetExtension returns for Tiff.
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

                // An out-of-range value is logged and then jumps to the Tiff case, so the caller
                // receives "TIFF" instead of an exception.
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, "Unknown file format (" + format + ")");
                    goto case FormatType.Tiff;
            }
        }

        public static string ToLocalizedString(this FormatType format)
        {
            // Labels come from the resource file; an unknown value gets the fixed English text
            // "Unknown Format" and nothing is logged.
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

        public static bool SupportsMultipage(this FormatType format)
        {
            // Only Pdf and Tiff can hold several pages; every other value, including an unknown
            // one, gives false without logging.
            switch (format)
            {
                case FormatType.Pdf:
                case FormatType.Tiff:
                    return true;

                default:
                    return false;
            }
        }

        public static string GetExtension(this FormatType format)
        {
            // Extensions are lower case with no leading dot, and two differ from the
            // ToFormatString tokens: Cals gives "cal" and Tiff gives "tif".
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

                // An unknown value is logged and gives "xxx", so a file name is still built
                // instead of throwing.
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, $"Unknown format ({format})");
                    return "xxx";
            }
        }

        public static bool SupportsIcc(this FormatType format)
        {
            // Jpeg2000 and Jpeg2000Extended fall on opposite sides here even though ToTaskType
            // treats them as one format.
            switch (format)
            {
                case FormatType.Bmp:
                case FormatType.Cals:
                case FormatType.Jpeg2000:
                case FormatType.Dwf:
                    return false;

                case FormatType.Jpeg:
                case FormatType.Jpeg2000Extended:
                case FormatType.Pdf:
                case FormatType.Tiff:
                case FormatType.Png:
                    return true;

                // An unknown value is logged and treated as having no ICC support.
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, $"Unknown format ({format})");
                    return false;
            }
        }

        public static FormatTypeFile ToTaskType(this FormatType format)
        {
            switch (format)
            {
                case FormatType.Bmp:
                    return FormatTypeFile.FILETYPE_BMP;

                case FormatType.Cals:
                    return FormatTypeFile.FILETYPE_CALS;

                case FormatType.Jpeg:
                    return FormatTypeFile.FILETYPE_JPEG;

                // Both JPEG 2000 variants become the single wrapper value FILETYPE_JPEG2000, so
                // mapping back through GsFileFormatTypeExtensions.ToLogicType gives Jpeg2000,
                // never Jpeg2000Extended.
                case FormatType.Jpeg2000:
                case FormatType.Jpeg2000Extended:
                    return FormatTypeFile.FILETYPE_JPEG2000;

                case FormatType.Pdf:
                    return FormatTypeFile.FILETYPE_PDF;

                case FormatType.Tiff:
                    return FormatTypeFile.FILETYPE_TIFF;

                case FormatType.Dwf:
                    return FormatTypeFile.FILETYPE_DWF;

                case FormatType.Png:
                    return FormatTypeFile.FILETYPE_PNG;

                // An unknown value is logged and handed to the wrapper as TIFF.
                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, $"Unknown format ({format})");
                    return FormatTypeFile.FILETYPE_TIFF;
            }
        }
    }
}
