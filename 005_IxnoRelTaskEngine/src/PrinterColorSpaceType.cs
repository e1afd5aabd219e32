/*
 * Enum of printer color spaces, read case-insensitively from names by ToPrinterColorSpaceType.
 */
namespace IxnoRel.TaskEngine
{
    public enum PrinterColorSpaceType
    {
        SRGB,
        AdobeRGB,
        DeviceRGB,
        SGray
    }
}
