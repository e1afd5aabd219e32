/*
 * Keeps one process-wide store of network connections: at most one current connection held in
 * memory, plus a list of permanent credentials persisted through StoredConnectionInfo. Add, Remove
 * and Disconnect return unstarted tasks that wrap private workers calling ManagedMpr. Those
 * workers share the current-connection field and the permanent list. Permanent entries are matched
 * by normalized path prefix, so credentials stored for a server or a share can serve paths above
 * or below it, with the closest depth preferred.
 */
using GalretiaLog;
using TELSALIA.Logic.IO.FileSystem.PInvoke;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;

namespace TELSALIA.Logic.IO.FileSystem
{
    /// <summary>
    /// Handles storing network connections
    /// </summary>
    public class StoredConnections
    {
        /// <summary>
        /// Starts empty with no filename, so Filename must be set before anything is saved.
        /// </summary>
        private StoredConnectionInfo info = new StoredConnectionInfo();
        private static StoredConnections instance;
        private ConnectionInfo currentConnection;

        private StoredConnections()
        {
        }

        public static StoredConnections Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new StoredConnections();
                }
                return instance;
            }
        }

        public List<string> Permanent
        {
            get
            {
                return info.Permanent.Select(x => x.Path).ToList();
            }
        }

        /// <summary>
        /// Gets or sets the filename used to store persistent connections to disk.
        /// </summary>
        public string Filename
        {
            get
            {
                return info.Filename;
            }
            set
            {
                // If the file is missing or fails to load, the current list stays in place and
                // only the name changes. The next save then writes the in-memory list to that
                // file.
                if (File.Exists(value))
                {
                    try
                    {
                        info = StoredConnectionInfo.Create(value);
                    }
                    catch (Exception)
                    {
                    }
                }
                info.Filename = value;
            }
        }

        private bool HasConnection
        {
            get { return currentConnection != null && !string.IsNullOrEmpty(currentConnection.Path); }
        }
        
        /// <summary>
        /// Determines if it is possible to access the path, either because there is an active connection
        /// already, or because the path is available using permanent credentials.
        /// </summary>
        /// <param name="path">UNC path to check</param>
        /// <returns>True if we already have an active connection or there are credentials available.</returns>
        public bool HasCredentials(string path)
        {
            // Any current connection counts, whatever path it was made to.
            return HasConnection || FindPermanentCredentials(path) != null;
        }

        /// <summary>
        /// Keeps stored entries whose normalized path is a prefix of the wanted path or has it as a
        /// prefix, then sorts them by priority and takes the first, or null when none match. For a
        /// wanted \\srv\share, entries for \\srv\share, \\srv\share\dir and \\srv all match, in
        /// that order.
        /// </summary>
        private ConnectionInfo FindPermanentCredentials(string path)
        {
            string normalizedPath = NormalizePath(path);
            return info.Permanent
                .Select(x => new { Info = x, NormalizedPath = NormalizePath(x.Path) })
                .Where(x => x.NormalizedPath.StartsWith(normalizedPath) || normalizedPath.StartsWith(x.NormalizedPath))
                .Select(x => new { Info = x.Info, Priority = GetCredentialPriority(normalizedPath, x.NormalizedPath) })
                .OrderBy(x => x.Priority)
                .ToList()
                .Select(x => x.Info)
                .FirstOrDefault();
        }

        /// <summary>
        /// Lower values sort first. A stored path at the same depth or deeper gets int.MinValue
        /// plus its extra depth, which puts it ahead of shallower ones, and those get their
        /// positive level gap. For example, with wanted \\srv\share\ (4 separators), \\srv\share\
        /// gives MinValue, \\srv\share\a\ gives MinValue+1 and \\srv\ gives 1.
        /// </summary>
        private static int GetCredentialPriority(string wantedPath, string storedPath)
        {
            int diff = wantedPath.Count(x => x == '\\' || x == '/') - storedPath.Count(x => x == '\\' || x == '/');
            if (diff <= 0)
            {
                return int.MinValue - diff;
            }
            return diff;
        }

        /// <summary>
        /// The task is created but not started, so the caller must start it.
        /// </summary>
        public Task<FileSystemResult> Add(string path, string user, string password, int timeout, bool permanent)
        {
            return new Task<FileSystemResult>(() => { return DoAdd(path, user, password, timeout, permanent); });
        }
        
        private FileSystemResult DoAdd(string path, string user, string password, int timeout, bool permanent)
        {
            FileSystemResult result = FileSystemResult.OK;
            bool foundPermanent = false;
            // Missing credentials are filled from the best permanent match first, then from the
            // current connection. If neither exists, the nulls are passed to the connect call.
            if (user == null || password == null)
            {
                ConnectionInfo permanentInfo = FindPermanentCredentials(path);
                if (permanentInfo != null)
                {
                    foundPermanent = true;
                    user = permanentInfo.DecryptedUser;
                    password = permanentInfo.DecryptedPassword;
                }
                else if (HasConnection)
                {
                    user = currentConnection.DecryptedUser;
                    password = currentConnection.DecryptedPassword;
                }
            }
            // Only one connection is kept, so an existing one is cancelled before connecting with
            // known credentials. A failed cancel stops the add.
            if (user != null && password != null && HasConnection)
            {
                result = DoDisconnect();
                if (result != FileSystemResult.OK)
                {
                    return result;
                }
            }
            result = ManagedMpr.WNetAddConnection2(path, user, password, timeout);
            if (result == FileSystemResult.OK)
            {
                currentConnection = new ConnectionInfo() { Path = path, DecryptedUser = user, DecryptedPassword = password };
            }
            // Credentials taken from the store are not written again. Any entry with the same
            // normalized path is dropped before the new one is added, so each path keeps a single
            // entry.
            if (permanent && !foundPermanent)
            {
                string normalizedPath = NormalizePath(path);
                info.Permanent = info.Permanent
                    .Where(x => NormalizePath(x.Path) != normalizedPath)
                    .ToList();
                info.Permanent.Add(new ConnectionInfo() { Path = path, DecryptedUser = user, DecryptedPassword = password });
                info.Save();
            }
            return result;
        }

        public Task<FileSystemResult> Remove(string path)
        {
            return new Task<FileSystemResult>(() => { return DoRemove(path); });
        }

        private FileSystemResult DoRemove(string path)
        {
            // ManagedMpr reports a path that was not connected as success, so its permanent entry
            // is removed anyway. The current-connection field is left unchanged.
            FileSystemResult result = ManagedMpr.WNetCancelConnection2(path);
            if (result == FileSystemResult.OK)
            {
                string normalizedPath = NormalizePath(path);
                info.Permanent = info.Permanent
                    .Where(x=>NormalizePath(x.Path) != normalizedPath)
                    .ToList();
                info.Save();
            }
            return result;
        }

        public Task<FileSystemResult> Disconnect()
        {
            return new Task<FileSystemResult>(()=>{return DoDisconnect();});
        }

        private FileSystemResult DoDisconnect()
        {
            if (!HasConnection) { return FileSystemResult.OK; }
            FileSystemResult result = ManagedMpr.WNetCancelConnection2(currentConnection.Path);
            if (result != FileSystemResult.OK)
            {
                Log.WriteLine(Log.Level.Error, @"Unable to cancel connection: " + currentConnection.Path);
            }
            // Cleared even when the cancel failed, so the failure is only logged and not retried.
            currentConnection = null;
            return result;
        }

        /// <summary>
        /// Lower-cases, trims trailing slashes of either kind and appends one backslash, so
        /// \\SRV\Share/ and \\srv\share both become \\srv\share\. The trailing separator also keeps
        /// \\srv\share\ from prefix-matching \\srv\shared\.
        /// </summary>
        private static string NormalizePath(string input)
        {
            if (input == null) { return null; }
            return input.ToLower().TrimEnd(@"/\".ToCharArray()) + @"\";
        }
    }
}
