/*
 * Maps the file wrapper's format enum back to the engine's FormatType; an unknown value is logged
 * and gives Tiff.
 */
using GsFileFormatType = TELSALIA.Logic.TaskWrapper.File.FileFormatType;

namespace IxnoRel.TaskEngine.ExtensionMethods
{
    public static class GsFileFormatTypeExtensions
    {
        public static FormatType ToLogicType(this GsFileFormatType format, int pages)
        {
            switch (format)
            {
                case GsFileFormatType.FILETYPE_BMP:
                    return FormatType.Bmp;

                case GsFileFormatType.FILETYPE_CALS:
                    return FormatType.Cals;

                case GsFileFormatType.FILETYPE_JPEG:
                    return FormatType.Jpeg;

                // FILETYPE_JPEG2000 always gives Jpeg2000, because FormatTypeExtensions.ToTaskType
                // sends both JPEG 2000 variants to this one wrapper value.
                case GsFileFormatType.FILETYPE_JPEG2000:
                    return FormatType.Jpeg2000;

                case GsFileFormatType.FILETYPE_PDF:
                    return FormatType.Pdf;

                case GsFileFormatType.FILETYPE_TIFF:
                    return FormatType.Tiff;

                case GsFileFormatType.FILETYPE_DWF:
                    return FormatType.Dwf;

                case GsFileFormatType.FILETYPE_PNG:
                    return FormatType.Png;

                default:
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, $"Unknown format ({format})");
                    return FormatType.Tiff;
            }
        }

    }
}
