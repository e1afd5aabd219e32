/*
 * Names the settings and pages, numbered from 0. Saved pins store these names as text, so renaming
 * a member breaks parsing of the saved pins.
 */
namespace ScannerWebRemoteControl
{
    public enum SettingType
    {
        CopyApp = 0,
        Original,
        Preset,
        InputSize,
        Resolution,
        SoftHandling,
        PositionAfterScan,
        Destination,
        Printer,
        Quality,
        MediaSource,
        Media,
        Copies,
        PrintPreview,
        CLC,
        Refresh,
        Help,
    }
}
