/*
 * Enum naming nine image file formats, with Bmp as the zero value.
 */
namespace IxnoRel.TaskEngine
{
    public enum FormatType
    {
        Bmp,
        Cals,
        Jpeg,
        Jpeg2000,
        Jpeg2000Extended,
        Pdf,
        Tiff,
        Dwf,
        Png
    }
}
