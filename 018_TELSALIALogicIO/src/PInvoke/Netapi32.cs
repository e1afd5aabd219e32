/*
 * Binds the Windows NetServerEnum and NetApiBufferFree calls used to list machines on the network.
 * ServerType flags choose which kinds of machine are listed, and SERVER_INFO_101 gives the layout
 * of each entry in the buffer the call returns. A caller passes level 101, reads entriesread
 * structures from bufptr, and then hands the same pointer to NetApiBufferFree.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TELSALIA.Logic.IO.PInvoke {
    internal static class Netapi32 {

        /// <summary>
        /// Values are single bits meant to be ORed, for example SV_TYPE_WORKSTATION |
        /// SV_TYPE_SERVER gives 0x3, then cast to uint for the servertype argument.
        /// </summary>
        [Flags]
        internal enum ServerType : uint {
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
            SV_TYPE_WINDOWS = 0x00400000,       /* Windows95 and above */
            SV_TYPE_DFS = 0x00800000,           /* Root of a DFS tree */
            SV_TYPE_TERMINALSERVER = 0x02000000,/* Terminal Server */
            SV_TYPE_CLUSTER_NT = 0x01000000,
            SV_TYPE_CLUSTER_VS_NT = 0x04000000, /* Cluster virtual server */
            SV_TYPE_DCE = 0x10000000,           /* IBM DSS (Directory and Security Services) or equivalent */
            SV_TYPE_ALTERNATE_XPORT = 0x20000000, /* return list for alternate transport */
            SV_TYPE_LOCAL_LIST_ONLY = 0x40000000, /* Return local list only */
            SV_TYPE_DOMAIN_ENUM = 0x80000000
        }

        /// <summary>
        /// Structure which can retrieve the parms of a NetServerEnum result
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct SERVER_INFO_101 {
            /// <summary>
            /// Field order and sequential Unicode layout mirror the native entry, so each string
            /// field is marshalled from a UTF-16 pointer in the buffer.
            /// </summary>
            public int sv101_platform_id;
            public string sv101_name;
            public int sv101_version_major;
            public int sv101_version_minor;
            public int sv101_type;
            public string sv101_comment;
        }

        /// <summary>
        /// Returns 0 or a Win32Errors code rather than throwing, and resume_handle is an IntPtr so
        /// callers can pass IntPtr.Zero.
        /// </summary>
        [DllImport("Netapi32", CharSet = CharSet.Unicode)]
        internal static extern int NetServerEnum(
            string servername,
            int level,
            out IntPtr bufptr,
            int prefmaxlen,
            out int entriesread,
            out int totalentries,
            uint servertype,
            [MarshalAs(UnmanagedType.LPWStr)] string domain,
            IntPtr resume_handle
        );

        /// <summary>
        /// Releases a buffer allocated by NetServerEnum; call it once per returned bufptr after the
        /// entries have been copied out.
        /// </summary>
        [DllImport("netapi32.dll")]
        internal static extern int NetApiBufferFree(IntPtr buf);

    }

}
