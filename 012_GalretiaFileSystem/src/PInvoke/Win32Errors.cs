/*
 * Gives names to Win32 error codes, so that results from native calls can be compared against
 * constants instead of bare numbers. The class holds only compile-time integer constants, with no
 * state or methods, and each constant is inlined wherever it is used.
 */
namespace TELSALIA.Logic.IO.FileSystem.PInvoke
{
    /// <summary>
    /// Win32 Error Codes: http://msdn.microsoft.com/en-us/library/ms681381%28VS.85%29.aspx
    /// </summary>
    internal static class Win32Errors
    {
        /// <summary>
        /// Zero means success. The first three values are written in decimal and the rest in
        /// hexadecimal, so compare numeric values, not spellings, when adding a code.
        /// </summary>
        internal const int NO_ERROR = 0;
        internal const int ERROR_ACCESS_DENIED = 5;
        internal const int ERROR_INVALID_HANDLE = 6;

        internal const int ERROR_NOT_SUPPORTED = 0x32;
        internal const int ERROR_BAD_NET_NAME = 0x43;
        internal const int ERROR_ALREADY_ASSIGNED = 0x55;
        internal const int ERROR_INVALID_PASSWORD = 0x56;
        internal const int ERROR_INVALID_PARAMETER = 0x57;
        internal const int ERROR_MORE_DATA = 0xEA;
        internal const int ERROR_NO_MORE_ITEMS = 0x103;
        internal const int ERROR_INVALID_ADDRESS = 0x1E7;
        internal const int ERROR_BAD_DEVICE = 0x4B0;
        internal const int ERROR_NO_NET_OR_BAD_PATH = 0x4B3;
        internal const int ERROR_BAD_PROVIDER = 0x4B4;
        internal const int ERROR_CANNOT_OPEN_PROFILE = 0x4B5;
        internal const int ERROR_BAD_PROFILE = 0x4B6;
        internal const int ERROR_NOT_CONTAINER = 0x4B7;
        internal const int ERROR_EXTENDED_ERROR = 0x4B8;
        internal const int ERROR_NO_NETWORK = 0x4C6;
        internal const int ERROR_CANCELLED = 0x4C7;
        internal const int ERROR_LOGON_FAILURE = 0x52E;
        internal const int ERROR_LOGON_TYPE_NOT_GRANTED = 0x569;

        /// <summary>
        /// These lie in the network-management range that starts at 2100, so 0x842 is 2114 and
        /// 0x888 is 2184.
        /// </summary>
        internal const int NERR_ServerNotStarted = 0x842;
        internal const int NERR_RemoteErr = 0x84F;
        internal const int NERR_WkstaNotStarted = 0x85A;
        internal const int NERR_ServiceNotInstalled = 0x888;

        internal const int ERROR_OPEN_FILES = 0x961;
        internal const int ERROR_DEVICE_IN_USE = 0x964;
        /// <summary>
        /// The order of entries does not matter: 0x8CA (2250) is smaller than both codes above it.
        /// </summary>
        internal const int ERROR_NOT_CONNECTED = 0x8CA;
        internal const int ERROR_NO_BROWSER_SERVERS_FOUND = 0x17E6;
    }
}
