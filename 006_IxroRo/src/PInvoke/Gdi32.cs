/*
 * Declares the gdi32 calls for copying the screen: a memory DC and a compatible bitmap are
 * created, the bitmap is selected into the DC, BitBlt copies the pixels, and DeleteDC and
 * DeleteObject free the two objects.
 */
using System.Runtime.InteropServices;

namespace IxroRo.PInvoke.Gdi32
{
    /// <summary>
    /// gdi32.dll functions used to copy a screen area into a bitmap.
    /// </summary>
    public static class NativeMethods
    {
        [DllImport("gdi32.dll")]
        public static extern int CreateCompatibleDC(int hdc);

        [DllImport("gdi32.dll")]
        public static extern int CreateCompatibleBitmap(int hdc, int nWidth, int nHeight);

        [DllImport("gdi32.dll")]
        public static extern int SelectObject(int hdc, int hgdiobj);

        /// <summary>
        /// dwRop chooses the raster operation that combines the source pixels with the destination,
        /// such as a plain source copy.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool BitBlt(int hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, int hdcSrc, int nXSrc, int nYSrc, int dwRop);

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeleteDC(int hdc);

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeleteObject(int hObject);
    }
}
