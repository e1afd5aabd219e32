/*
 * Lists computers seen on the network through NetServerEnum, filtered by a server-type mask and a
 * domain. Each SERVER_INFO_101 record is copied from the API's buffer into a managed list. A
 * second overload runs the call on a task with a wait timeout.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.InteropServices;

namespace TELSALIA.Logic.IO.FileSystem.PInvoke
{
    internal static class ManagedNetapi32
    {
        /// <summary>
        /// On timeout the task keeps running and may still fill the list later.
        /// </summary>
        internal static FileSystemResult NetServerEnum(List<Netapi32.SERVER_INFO_101> list, Netapi32.ServerType serverType, string domainName, int timeout)
        {
            Task<FileSystemResult> result = new Task<FileSystemResult>(() => { return NetServerEnum(list, serverType, domainName); });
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

        internal static FileSystemResult NetServerEnum(List<Netapi32.SERVER_INFO_101> list, Netapi32.ServerType serverType, string domainName)
        {
            IntPtr buffer = IntPtr.Zero;
            try
            {
                int entriesRead;
                int totalEntries;
                // A null server name queries the local computer, level 101 selects SERVER_INFO_101
                // records, and -1 asks for all data in one buffer, so no resume handle is passed.
                int status = Netapi32.NetServerEnum(
                    null,
                    101,
                    out buffer,
                    -1,
                    out entriesRead,
                    out totalEntries,
                    (UInt32)serverType,
                    domainName,
                    IntPtr.Zero);
                if (status != Win32Errors.NO_ERROR)
                {
                    return new FileSystemResult(status, Win32Errors.NO_ERROR);
                }
                list.Clear();
                Type type = typeof(Netapi32.SERVER_INFO_101);
                IntPtr current = buffer;
                // Records lie back to back, so the pointer advances by the marshalled size of the
                // struct. That size must match the native record for each step to land on an
                // entry.
                for (int i = 0; i < entriesRead; i++)
                {
                    Netapi32.SERVER_INFO_101 info = (Netapi32.SERVER_INFO_101)Marshal.PtrToStructure(current, type);
                    list.Add(info);
                    current = IntPtr.Add(current, Marshal.SizeOf(type));
                }
                return FileSystemResult.OK;
            }
            finally
            {
                // Frees the API buffer on every return, after all entries have been marshalled out
                // of it.
                Netapi32.NetApiBufferFree(buffer);
                buffer = IntPtr.Zero;
            }
        }
    }
}
