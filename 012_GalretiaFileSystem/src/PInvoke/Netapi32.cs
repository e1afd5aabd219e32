/*
 * Declares the two netapi32 calls used to enumerate servers and to release the buffer that
 * enumeration allocates. It also declares the server-type bit mask that filters the results and
 * the level-101 record they come back as.
 */
using System;
using System.Runtime.InteropServices;

namespace TELSALIA.Logic.IO.FileSystem.PInvoke
{
    internal static class Netapi32
    {
        // for use with NetServerEnum
        [Flags]
        internal enum ServerType : uint 
        {
            /// <summary>
            /// Bits combine with OR into the servertype mask. The enum is uint because its top bit,
            /// SV_TYPE_DOMAIN_ENUM, does not fit in int, and ManagedNetapi32 casts it to UInt32 for
            /// the call.
            /// </summary>
            SV_TYPE_WORKSTATION = 0x00000001,
            SV_TYPE_SERVER = 0x00000002,
            SV_TYPE_SQLSERVER = 0x00000004,
            SV_TYPE_DOMAIN_CTRL = 0x00000008,
            SV_TYPE_DOMAIN_BAKCTRL = 0x00000010,
            SV_TYPE_TIME_SOURCE = 0x00000020,
            SV_TYPE_AFP = 0x00000040,
            SV_TYPE_NOVELL = 0x00000080,
            SV_TYPE_DOMAIN_MEMBER = 0x00000100,
            SV_TYPE_PRINTQ_SERVER = 0x00000200,
            SV_TYPE_DIALIN_SERVER = 0x00000400,
            SV_TYPE_XENIX_SERVER = 0x00000800,
            SV_TYPE_NT = 0x00001000,
            SV_TYPE_WFW = 0x00002000,
            SV_TYPE_SERVER_MFPN = 0x00004000,
            SV_TYPE_SERVER_NT = 0x00008000,
            SV_TYPE_POTENTIAL_BROWSER = 0x00010000,
            SV_TYPE_BACKUP_BROWSER = 0x00020000,
            SV_TYPE_MASTER_BROWSER = 0x00040000,
            SV_TYPE_DOMAIN_MASTER = 0x00080000,
            SV_TYPE_WINDOWS = 0x00400000,
            SV_TYPE_DFS = 0x00800000,
            SV_TYPE_TERMINALSERVER = 0x02000000,
            SV_TYPE_CLUSTER_NT = 0x01000000,
            SV_TYPE_CLUSTER_VS_NT = 0x04000000,
            SV_TYPE_DCE = 0x10000000,
            SV_TYPE_ALTERNATE_XPORT = 0x20000000,
            SV_TYPE_LOCAL_LIST_ONLY = 0x40000000,
            SV_TYPE_DOMAIN_ENUM = 0x80000000
        }

        /// <summary>
        /// CharSet.Unicode makes the server and domain strings wide-char pointers. bufptr receives
        /// memory that the API allocates, which must be released with NetApiBufferFree.
        /// </summary>
        [DllImport("Netapi32", CharSet = CharSet.Unicode)]
        internal extern static int NetServerEnum(
            [MarshalAs(UnmanagedType.LPWStr)] string servername, //  must be null
            int level,
            out IntPtr bufptr, // output data structure SERVER_INFO_101
            int prefmaxlen, // must be -1
            out int entriesread, // number of entriesread
            out int totalentries, // total nuber
            uint servertype, // bitmask of ServerType options
            [MarshalAs(UnmanagedType.LPWStr)]string domain, // domain to browse
            IntPtr resume_handle); // must be null

        [DllImport("netapi32.dll")]
        internal extern static int NetApiBufferFree(IntPtr buf);

        /// <summary>
        /// Layout of one level-101 record. With CharSet.Unicode the two strings marshal from
        /// wide-char pointers. ManagedNetapi32 steps through the buffer by Marshal.SizeOf of this
        /// struct, so the fields must stay in this order. sv101_type carries ServerType bits as an
        /// int.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        internal struct SERVER_INFO_101 {
            public int sv101_platform_id;
            public string sv101_name;
            public int sv101_version_major;
            public int sv101_version_minor;
            public int sv101_type;
            public string sv101_comment;
        };
    }
}
