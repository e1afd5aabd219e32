/*
 * Binds SHGetSettings from shell32 to read the user's Explorer settings. The SSF_ constants are
 * mask bits passed as dwMask to choose which settings to fetch, and SHELLFLAGSTATE is the bit
 * field the call writes back. The two use different bit positions, for example SSF_SHOWSYSFILES is
 * 0x20 as a mask but ShowSysFiles is 0x8 in the result, so a mask constant cannot be tested
 * against the result directly.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace TELSALIA.Logic.IO.PInvoke {
    internal static class Shell32 {
        internal const int SSF_SHOWALLOBJECTS = 0x00000001;
        internal const int SSF_SHOWEXTENSIONS = 0x00000002;
        /// <summary>
        /// SSF_HIDDENFILEEXTS and SSF_SERVERADMINUI share the value 0x4, so one mask bit requests
        /// both.
        /// </summary>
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

        [Flags]
        internal enum SHELLFLAGSTATE : long {
            /// <summary>
            /// Bits follow the positions of the result fields, so ShowAllObjects is bit 0 and
            /// ShowExtensions bit 1.
            /// </summary>
            ShowAllObjects = 0x0001,
            ShowExtensions = 0x0002,
            NoConfirmRecycle = 0x0004,
            ShowSysFiles = 0x0008,
            ShowCompColor = 0x0010,
            DoubleClickInWebView = 0x0020,
            DesktopHTML = 0x0040,
            Win95Classic = 0x0080,
            DontPrettyPath = 0x0100,
            ShowAttribCol = 0x0200,
            MapNetDrvBtn = 0x0400,
            ShowInfoTip = 0x0800,
            HideIcons = 0x1000,
            WebView = 0x1000,
            AutoCheckSelect = 0x2000,
            IconsOnly = 0x4000
        }

        /// <summary>
        /// Only settings whose bits were set in dwMask are meaningful in the output, for example
        /// request SSF_SHOWEXTENSIONS and then test the result against ShowExtensions.
        /// </summary>
        [DllImport("shell32.dll")]
        internal static extern void SHGetSettings(out SHELLFLAGSTATE lpsfs, uint dwMask);
    }


}
