/*
 * Wraps the mpr.dll calls used to list a server's shares and to add or cancel connections, turning
 * their status codes into FileSystemResult. The timeout overloads run the plain overload on a new
 * task and stop waiting after the given time. Enumeration opens a handle, reads one entry per call
 * into an unmanaged buffer, and releases both in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using GalretiaLog;
using TELSALIA.Logic.IO.FileSystem.PInvoke;

namespace TELSALIA.Logic.IO.FileSystem.PInvoke
{
    internal static class ManagedMpr
    {
        /// <summary>
        /// A timeout only ends the wait: the task keeps running, so the native call is not
        /// cancelled and may still clear and fill the list after TimeoutSelected is returned. A
        /// timeout of -1 waits without limit. A faulted task surfaces as its first inner exception
        /// instead of an AggregateException.
        /// </summary>
        internal static FileSystemResult WNetEnumResource(List<Mpr.NetResource> list, string servername, int timeout)
        {
            Task<FileSystemResult> result = new Task<FileSystemResult>(() => { return WNetEnumResource(list, servername); });
            try
            {
                result.Start();
                result.Wait(timeout);
            }
            catch (AggregateException ex)
            {
                throw ex.Flatten().InnerExceptions[0];
            }
            if (!result.IsCompleted)
            {
                return new FileSystemResult(FileSystemErrorType.TimeoutSelected);
            }
            return result.Result;
        }

        internal static FileSystemResult WNetEnumResource(List<Mpr.NetResource> list, string servername)
        {
            int result = 0;
            Mpr.NetResource containerResource = new Mpr.NetResource()
            {
                scope = Mpr.Scope.GlobalNet,
                type = Mpr.Type.Disk,
                displayType = Mpr.DisplayType.Share,
                usage = Mpr.Usage.Container,
                localName = null,
                remoteName = servername,
                comment = null,
                provider = null
            };
            IntPtr enumHandle = IntPtr.Zero;
            IntPtr ptrNetResource = IntPtr.Zero;
            // servername is the remote name of a container resource, so the enumeration lists what
            // sits under it, such as the shares of \\server. If opening fails, the list is left
            // untouched.
            result = Mpr.WNetOpenEnum(Mpr.Scope.GlobalNet, Mpr.Type.Any, Mpr.Usage.Zero, containerResource, out enumHandle);
            if (result != Win32Errors.NO_ERROR)
            {
                return new FileSystemResult(result, Win32Errors.NO_ERROR);
            }

            try
            {
                // Call the WNetEnumResource function in a loop, 
                // until there are no more items. 
                list.Clear();
                // Allocated once and reused for every entry. A count of 1 asks for a single entry
                // per call, and each NO_ERROR pass adds one resource.
                uint bufferSize = 0x4000;  // (16K)
                ptrNetResource = Marshal.AllocHGlobal((int)bufferSize);
                int count = 1;
                while (true)
                {
                    result = Mpr.WNetEnumResource(enumHandle, ref count, ptrNetResource, ref bufferSize);
                    switch (result)
                    {
                    case Win32Errors.NO_ERROR:
                        // Cast the base pointer to a NETRESOURCE struct
                        Mpr.NetResource resource = new Mpr.NetResource();
                        // Fills a new NetResource from the start of the buffer before the next
                        // call overwrites it.
                        Marshal.PtrToStructure(ptrNetResource, resource);
                        list.Add(resource);
                        break;
                    // Reaching the end of the items is the only successful exit. Any other status
                    // ends the enumeration as a failure.
                    case Win32Errors.ERROR_NO_MORE_ITEMS:
                        return FileSystemResult.OK;
                    default:
                        return new FileSystemResult(result, Win32Errors.NO_ERROR);
                    }
                }
            }
            finally
            {
                // Runs on each return from inside the loop; a failed open returns before this
                // block, so there is nothing to close then.
                Mpr.WNetCloseEnum(enumHandle);
                if (ptrNetResource != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(ptrNetResource);
                }
            }
        }

        /// <summary>
        /// Same timeout pattern as the enumeration wrapper. The log line includes the user name but
        /// not the password.
        /// </summary>
        internal static FileSystemResult WNetAddConnection2(string UNC, string user, string password, int timeout)
        {
            Log.WriteLine(Log.Level.Debug, @"WNetAddConnection2: " + UNC + @", user: " + user + ", timeout: " + timeout);
            Task<FileSystemResult> result = new Task<FileSystemResult>(() => { return WNetAddConnection2(UNC, user, password); });
            try
            {
                result.Start();
                result.Wait(timeout);
            }
            catch (AggregateException ex)
            {
                throw ex.Flatten().InnerExceptions[0];
            }
            if (!result.IsCompleted)
            {
                return new FileSystemResult(FileSystemErrorType.TimeoutSelected);
            }
            return result.Result;
        }

        internal static FileSystemResult WNetAddConnection2(string UNC, string user, string password)
        {
            Log.WriteLine(Log.Level.Verbose, @"WNetAddConnection2: " + UNC + @", user: " + user);
            Mpr.NetResource resource = new Mpr.NetResource()
            {
                type = Mpr.Type.Disk,
                localName = null,
                remoteName = UNC,
                comment = null,
                provider = null
            };
            // Temporary asks that the connection not be remembered for later logons. With a null
            // local name, no drive letter is mapped.
            Mpr.UseConnectionFlags flags = Mpr.UseConnectionFlags.Temporary;
            int status = Mpr.WNetAddConnection2(resource, password, user, flags);
            switch (status)
            {
            case Win32Errors.NO_ERROR:
                return FileSystemResult.OK;
            default:
                return new FileSystemResult(status, Win32Errors.NO_ERROR);
            }
        }

        internal static FileSystemResult WNetCancelConnection2(string UNC)
        {
            Log.WriteLine(Log.Level.Verbose, @"WNetCancelConnection2: " + UNC);
            Mpr.CancelConnectionFlags flags = Mpr.CancelConnectionFlags.UpdateProfile;
            // force is true, so the connection is cancelled even with open files, and
            // UpdateProfile drops it from remembered connections. ERROR_NOT_CONNECTED counts as
            // success, so cancelling an absent connection is not an error.
            int status = Mpr.WNetCancelConnection2(UNC, flags, true);
            switch (status)
            {
            case Win32Errors.NO_ERROR:
            case Win32Errors.ERROR_NOT_CONNECTED:
                return FileSystemResult.OK;
            default:
                return new FileSystemResult(status, Win32Errors.NO_ERROR);
            }
        }
    }
}
