using System;
using System.Runtime.InteropServices;

namespace IxroRo.FileBrowser
{
    /// <summary>
    /// shell32.dll declarations used by the file browser: system image lists, file icons and the
    /// shell special-folder numbers.
    /// </summary>
    public static class Win32API
    {
        /// <summary>
        /// CSIDL numbers of the shell special folders, as Shell.NameSpace takes them.
        /// </summary>
        public enum ShellFolder
        {
            Desktop = 0x00,
            ControlPanel = 0x03,
            RecycleBin = 0x0A,
            MyComputer = 0x11,
            NetworkNeighborhood = 0x12,
            DesktopDirectory = 0x10
        }

        [Flags]
        public enum SHGetFileInfoConstants
        {
            SHGFI_SMALLICON = 0x1,
            SHGFI_PIDL = 0x8,
            SHGFI_SYSICONINDEX = 0x4000
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        /// <summary>
        /// The system image list; no method is called through it, it is only held and released.
        /// </summary>
        [ComImport]
        [Guid("46EB5926-582E-4017-9FDF-E8998DAA0950")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IImageList
        {
        }

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SHGetFileInfo(string pszPath, int dwFileAttributes, out SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SHGetFileInfo(IntPtr pidl, int dwFileAttributes, out SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("shell32.dll", EntryPoint = "#727")]
        public static extern int SHGetImageList(int iImageList, ref Guid riid, ref IImageList ppv);

        [DllImport("shell32.dll", EntryPoint = "#727")]
        public static extern int SHGetImageListHandle(int iImageList, ref Guid riid, ref IntPtr handle);

        [DllImport("shell32.dll")]
        public static extern int SHGetDesktopFolder(out IntPtr ppshf);
    }
}
