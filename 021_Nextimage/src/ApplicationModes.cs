/*
 * Names the modes the application runs in; the Twain group is pinned to start at 10, so it runs 10
 * to 14.
 */
namespace Nextimage
{
    internal enum ApplicationModes
    {
        Null,
        OneTouchPrint,
        OneTouchScan,
        OneTouchEmail,
        OneTouchStart,
        NormalMode,
        Terminate,
        TwainMode = 10,
        TwainUionly,
        TwainAuto,
        TwainClose,
        TwainError
    }
}
