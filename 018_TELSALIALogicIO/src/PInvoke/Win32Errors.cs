/*
 * Holds Win32 and network-management error codes under their Windows header names, so return
 * values of the P/Invoke calls, such as NetServerEnum, can be compared by name.
 */
namespace TELSALIA.Logic.IO.PInvoke {
    internal static class Win32Errors {
        internal const int ERROR_ACCESS_DENIED = 5;
        internal const int ERROR_INVALID_HANDLE = 6;
        internal const int ERROR_NOT_SUPPORTED = 50;
        internal const int ERROR_BAD_NET_NAME = 67;
        internal const int ERROR_ALREADY_ASSIGNED = 85;
        internal const int ERROR_INVALID_PASSWORD = 86;
        internal const int ERROR_INVALID_PARAMETER = 87;
        /// <summary>
        /// NetServerEnum returns this when more entries exist than it returned, and the buffer
        /// still holds entriesread entries that must be freed.
        /// </summary>
        internal const int ERROR_MORE_DATA = 234;
        internal const int ERROR_NO_MORE_ITEMS = 259;
        internal const int ERROR_INVALID_ADDRESS = 487;
        internal const int ERROR_BAD_DEVICE = 1200;
        internal const int ERROR_NO_NET_OR_BAD_PATH = 1203;
        internal const int ERROR_BAD_PROVIDER = 1204;
        internal const int ERROR_CANNOT_OPEN_PROFILE = 1205;
        internal const int ERROR_BAD_PROFILE = 1206;
        internal const int ERROR_NOT_CONTAINER = 1207;
        internal const int ERROR_EXTENDED_ERROR = 1208;
        internal const int ERROR_NO_NETWORK = 1222;
        internal const int ERROR_CANCELLED = 1223;
        internal const int ERROR_LOGON_FAILURE = 1326;
        internal const int ERROR_LOGON_TYPE_NOT_GRANTED = 1385;

        /// <summary>
        /// The NERR_ codes come from the network-management range and are returned directly by the
        /// Net functions.
        /// </summary>
        internal const int NERR_ServerNotStarted = 2114;
        internal const int NERR_RemoteErr = 2127;
        internal const int NERR_WkstaNotStarted = 2138;
        internal const int NERR_ServiceNotInstalled = 2184;

        internal const int ERROR_OPEN_FILES = 2401;
        internal const int ERROR_DEVICE_IN_USE = 2404;
        internal const int ERROR_NOT_CONNECTED = 2250;
        /// <summary>
        /// NetServerEnum returns this when no browser service answers the enumeration.
        /// </summary>
        internal const int ERROR_NO_BROWSER_SERVERS_FOUND = 6118;
    }
}
