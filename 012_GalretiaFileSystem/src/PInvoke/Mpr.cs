/*
 * Declares the mpr.dll functions for enumerating network resources and for adding or cancelling
 * connections. It also declares the flag and value enums they take and the NETRESOURCE layout.
 * Each function returns an int Win32 status.
 */
using System;
using System.Runtime.InteropServices;

namespace TELSALIA.Logic.IO.FileSystem.PInvoke
{
    internal static class Mpr
    {
        /// <summary>
        /// No CharSet is given, so strings in these calls marshal with the default ANSI setting.
        /// </summary>
        [DllImport("mpr.dll")]
        internal static extern int WNetOpenEnum(Scope scope, Type type, Usage usage, NetResource resource, out IntPtr handle);

        [DllImport("mpr.dll")]
        public static extern int WNetCloseEnum(IntPtr handle);

        [DllImport("mpr.dll")]
        public static extern int WNetEnumResource(IntPtr handle, ref int count, IntPtr buffer, ref uint bufferSize);

        /// <summary>
        /// The native parameter order puts the password before the user name.
        /// </summary>
        [DllImport("mpr.dll")]
        internal static extern int WNetAddConnection2(NetResource resource, string password, string user, UseConnectionFlags flags);

        /// <summary>
        /// force marshals as a four-byte Win32 BOOL.
        /// </summary>
        [DllImport("mpr.dll")]
        internal static extern int WNetCancelConnection2(string name, CancelConnectionFlags flags, bool force);

        /// <summary>
        /// Bits for the flags argument of WNetAddConnection2. ManagedMpr passes only Temporary.
        /// </summary>
        [Flags]
        internal enum UseConnectionFlags : uint
        {
            Zero = 0,
            UpdateProfile = 0x00000001,
            UpdateRecent = 0x00000002,
            Temporary = 0x00000004,
            Interactive = 0x00000008,
            Prompt = 0x00000010,
            Redirect = 0x00000080,
            CurrentMedia = 0x00000200,
            CommandLine = 0x00000800,
            CommandLineSaveCredentials = 0x00001000,
            CommandLineResetCredentials = 0x00002000
        }

        [Flags]
        internal enum CancelConnectionFlags : uint
        {
            Zero = 0,
            UpdateProfile = 0x00000001
        }

        [Flags]
        internal enum Type : uint
        {
            Any = 0x00000000,
            Disk = 0x00000001,
            Print = 0x00000002,
            Reserved = 0x00000008,
            Unknown = 0xFFFFFFFF
        }

        [Flags]
        internal enum UseConnectionResult : uint
        {
            Zero = 0,
            LocalDrive = 0x00000100
        }

        /// <summary>
        /// Plain values, not bits, unlike the flag enums around it.
        /// </summary>
        internal enum Scope : uint
        {
            Connected = 0x00000001,
            GlobalNet = 0x00000002,
            Remembered = 0x00000003,
            Recent = 0x00000004,
            Context = 0x00000005

        }
        [Flags]
        internal enum Usage : uint
        {
            Zero = 0x00000000,
            Connectable = 0x00000001,
            Container = 0x00000002,
            NoLocalDevice = 0x00000004,
            Sibling = 0x00000008,
            Attached = 0x00000010,
            /// <summary>
            /// All is Connectable | Container | Attached: 0x01 + 0x02 + 0x10 = 0x13.
            /// </summary>
            All = 0x00000013,
            Reserved = 0x80000000
        }
        internal enum DisplayType : uint
        {
            Generic = 0x00,
            Domain = 0x01,
            Server = 0x02,
            Share = 0x03,
            File = 0x04,
            Group = 0x05,
            Network = 0x06,
            Root = 0x07,
            ShareAdmin = 0x08,
            Directory = 0x09,
            Tree = 0x0a,
            NDSContainer = 0x0b,
        }

        /// <summary>
        /// A class with sequential layout, so passing it as an argument marshals a pointer to these
        /// fields in this order. It also lets Marshal.PtrToStructure fill an existing instance from
        /// a buffer. The field order must match the native record.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal class NetResource
        {
            public Scope scope;
            public Type type;
            public DisplayType displayType;
            public Usage usage;
            public string localName;
            public string remoteName;
            public string comment;
            public string provider;
        }
    }
}
