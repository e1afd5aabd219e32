/*
 * Declares the colour depths a transfer can ask for, and RGBQUAD, a four-byte colour entry for
 * native calls.
 */
using System.Runtime.InteropServices;

namespace TELSALIA.Logic.TaskWrapper.ImageTransfer
{
    public enum ColorDepthType
    {
        /// <summary>
        /// Keep the depth of the source.
        /// </summary>
        Default,
        COLORDEPTH_BLACKANDWHITE,
        COLORDEPTH_GRAY8,
        COLORDEPTH_GRAY16,
        COLORDEPTH_COLORINDEXED8,
        COLORDEPTH_COLOR24,
        COLORDEPTH_COLOR48
    }

    /// <summary>
    /// Sequential layout keeps the fields in blue, green, red, reserved order, so the struct
    /// matches the native four-byte entry.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RGBQUAD
    {
        public byte rgbBlue;
        public byte rgbGreen;
        public byte rgbRed;
        public byte rgbReserved;
    }
}
