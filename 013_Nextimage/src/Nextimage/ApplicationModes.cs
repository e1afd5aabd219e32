/*
 * Enumerates the modes the application can run in, including one-touch and TWAIN modes.
 */
namespace Nextimage
{
    /// <summary>
    /// Different Application modes.
    /// </summary>
    internal enum ApplicationModes
    {
        Null = 0,

        OneTouchPrint,

        OneTouchScan,

        OneTouchEmail,

        OneTouchStart,

        NormalMode,

        Terminate,

        /// <summary>
        /// The explicit 10 leaves a gap, so the TWAIN members that follow take the values 11
        /// through 14.
        /// </summary>
        TwainMode = 10,

        TwainUionly,

        TwainAuto,

        TwainClose,

        TwainError
    }
}
