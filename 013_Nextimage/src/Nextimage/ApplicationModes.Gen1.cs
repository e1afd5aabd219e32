/*
 * Declares enumerations of application modes, with the TWAIN-related ones numbered from 10, of
 * mouse triggers for an action, and of TWAIN argument types.
 */
namespace NEXTImage
{
    internal enum ApplicationModes
    {
        Null = 0,
        OneTouchPrint = 1,
        OneTouchScan = 2,
        OneTouchEmail = 3,
        OneTouchStart = 4,
        NormalMode = 5,
        Terminate = 6,
        TwainMode = 10,
        TwainUionly = 11,
        TwainAuto = 12,
        TwainClose = 13,
        TwainError = 14,
    }

    public enum TriggerAction
    {
        Click,
        MouseDown,
        MouseUp,
    }

    internal enum TwainArgumentType
    {
        Off,
        Twain,
        Autoscan,
        UIOnly,
    }
}
