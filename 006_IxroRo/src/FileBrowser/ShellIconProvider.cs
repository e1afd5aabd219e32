using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using IxroRo.FileBrowser;
using Shell32;

namespace IxroRo.FileBrowser
{
    /// <summary>
    /// Enumeratuon of shell image list currently supported by Windows
    /// </summary>
    public enum ShellImageListSize
    {
        /// <summary>
        /// Values match the shell's SHIL_LARGE, SHIL_SMALL and SHIL_EXTRALARGE image list indices.
        /// </summary>
        LargeIcons = 0,
        SmallIcons = 1,
        ExtraLargeIcons = 2
    }

    /// <summary>
    /// Enumeration of shell icon states
    /// </summary>
    [Flags()]
    public enum ShellIconStateConstants
    {
        /// <summary>
        /// Bits match the SHGFI_ flags and may be combined.
        /// </summary>
        ShellIconStateNormal = 0,
        ShellIconStateOpen = 2,
        ShellIconAddOverlays = 0x20,
        ShellIconStateLinkOverlay = 0x8000,
        ShellIconStateSelected = 0x10000
    }

    /// <summary>
    /// Represent the IShellFOlder interface that is not in the shell interop library
    /// </summary>
    [ComImport,
    Guid("000214E6-0000-0000-C000-000000000046"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IShellFolder
    {
        /// <summary>
        /// COM calls go by vtable slot. ParseDisplayName is the first IShellFolder method, so any
        /// added methods must follow interface order.
        /// </summary>
        [PreserveSig]
        int ParseDisplayName(IntPtr hwnd, IntPtr pbc, [MarshalAs(UnmanagedType.LPWStr)]string pszDisplayName, ref uint pchEaten, out IntPtr ppidl, ref uint pdwAttributes); 
    }
}
