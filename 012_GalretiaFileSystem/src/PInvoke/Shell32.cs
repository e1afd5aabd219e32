/*
 * Declares SHGetSettings along with the SSF_ mask constants that choose which settings to fill and
 * the SHELLFLAGSTATE bits in which the answers come back. ManagedShell32 requests and reads the
 * ShowAllObjects setting through these.
 */
using System;
using System.Runtime.InteropServices;

namespace TELSALIA.Logic.IO.FileSystem.PInvoke
{
    internal static class Shell32
    {
        /// <summary>
        /// These are request masks, and only the first two, for all objects and extensions, share
        /// bit positions with the matching SHELLFLAGSTATE results. For example, SSF_SHOWSYSFILES is
        /// 0x20 while ShowSysFiles is 0x08, so a mask constant cannot be used to test the returned
        /// state.
        /// </summary>
        internal const int SSF_SHOWALLOBJECTS = 0x00000001;
        internal const int SSF_SHOWEXTENSIONS = 0x00000002;
        internal const int SSF_HIDDENFILEEXTS = 0x00000004;
        internal const int SSF_SERVERADMINUI = 0x00000004;
        internal const int SSF_SHOWCOMPCOLOR = 0x00000008;
        internal const int SSF_SORTCOLUMNS = 0x00000010;
        internal const int SSF_SHOWSYSFILES = 0x00000020;
        internal const int SSF_DOUBLECLICKINWEBVIEW = 0x00000080;
        internal const int SSF_SHOWATTRIBCOL = 0x00000100;
        internal const int SSF_DESKTOPHTML = 0x00000200;
        internal const int SSF_WIN95CLASSIC = 0x00000400;
        internal const int SSF_DONTPRETTYPATH = 0x00000800;
        internal const int SSF_SHOWINFOTIP = 0x00002000;
        internal const int SSF_MAPNETDRVBUTTON = 0x00001000;
        internal const int SSF_NOCONFIRMRECYCLE = 0x00008000;
        internal const int SSF_HIDEICONS = 0x00004000;
        internal const int SSF_FILTER = 0x00010000;
        internal const int SSF_WEBVIEW = 0x00020000;
        internal const int SSF_SHOWSUPERHIDDEN = 0x00040000;
        internal const int SSF_SEPPROCESS = 0x00080000;
        internal const int SSF_NONETCRAWLING = 0x00100000;
        internal const int SSF_STARTPANELON = 0x00200000;
        internal const int SSF_SHOWSTARTPAGE = 0x00400000;
        internal const int SSF_AUTOCHECKSELECT = 0x00800000;
        internal const int SSF_ICONSONLY = 0x01000000;
        internal const int SSF_SHOWTYPEOVERLAY = 0x02000000;

        /// <summary>
        /// The answer arrives as SHELLFLAGSTATE bits tested with HasFlag. The int SSF_ constants
        /// convert to the uint mask because they are compile-time constants.
        /// </summary>
        [DllImport("shell32.dll")]
        internal static extern void SHGetSettings(out SHELLFLAGSTATE lpsfs, uint dwMask);

        [Flags]
        internal enum SHELLFLAGSTATE : long
        {
            ShowAllObjects = 0x00000001,
            ShowExtensions = 0x00000002,
            NoConfirmRecycle = 0x00000004,
            ShowSysFiles = 0x00000008,
            ShowCompColor = 0x00000010,
            DoubleClickInWebView = 0x00000020,
            DesktopHTML = 0x00000040,
            Win95Classic = 0x00000080,
            DontPrettyPath = 0x00000100,
            ShowAttribCol = 0x00000200,
            MapNetDrvBtn = 0x00000400,
            ShowInfoTip = 0x00000800,
            HideIcons = 0x00001000,
            WebView = 0x00001000,
            AutoCheckSelect = 0x00002000,
            IconsOnly = 0x00004000
        }
    }
}
