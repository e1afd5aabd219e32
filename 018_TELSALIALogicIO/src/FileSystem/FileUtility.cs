/*
 * Wraps System.IO calls so that callers get a bool. The private Try helper runs an action and
 * returns true when it completes; on any exception it returns false, logging the message when
 * asked. Deleting and removing treat a missing target as success, so cleanup can be repeated
 * safely. CleanFolder and the DeleteFiles overloads carry on after a failure and report false if
 * any single item failed. The drive and access checks catch their errors and answer false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GalretiaLog;

namespace TELSALIA.Logic.IO.FileSystem
{
    /// <summary>
    /// File and folder operations that log a failure instead of throwing it.
    /// </summary>
    public static class FileUtility
    {
        public static bool FileExists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Whether the folder exists, giving up (false) after <paramref name="timeout"/> ms, so an
        /// unreachable network path does not block the caller.
        /// </summary>
        public static bool DirectoryExists(string path, int timeout)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            // The check runs on a pool thread. When Wait times out, the task keeps running in the
            // background and its result is dropped; for example, a timeout of 2000 on an
            // unreachable share returns false after about two seconds.
            var exists = Task.Run(() => Directory.Exists(path));
            return exists.Wait(timeout) && exists.Result;
        }

        /// <summary>
        /// Creates the folder and any missing parent folder.
        /// </summary>
        public static bool CreateFolder(string path, bool logError = true)
        {
            // CreateDirectory also succeeds when the folder already exists. Passing logError false
            // lets a caller try the creation without an error entry in the log.
            return Try(() => Directory.CreateDirectory(path), logError, "Cannot create folder " + path);
        }

        /// <summary>
        /// Deletes everything inside the folder and keeps the folder itself.
        /// </summary>
        public static bool CleanFolder(string path)
        {
            if (!Directory.Exists(path))
                return true;
            bool result = true;
            // &= keeps going after a failed item, so every file and subfolder is tried, and a
            // single failure makes the result false.
            foreach (string file in Directory.GetFiles(path))
                result &= DeleteFile(file);
            foreach (string folder in Directory.GetDirectories(path))
                result &= RemoveFolder(folder, true);
            return result;
        }

        public static bool RemoveFolder(string path, bool recursive)
        {
            if (!Directory.Exists(path))
                return true;
            return Try(() => Directory.Delete(path, recursive), true, "Cannot remove folder " + path);
        }

        public static bool DeleteFile(string path)
        {
            if (!File.Exists(path))
                return true;
            return Try(() =>
            {
                // Clearing the attributes first lets read-only files be deleted, which File.Delete
                // alone refuses to do.
                File.SetAttributes(path, FileAttributes.Normal);
                File.Delete(path);
            }, true, "Cannot delete file " + path);
        }

        public static bool DeleteFiles(IEnumerable<string> files)
        {
            if (files == null)
                return true;
            // ToList enumerates the sequence once. DeleteFile comes before &&, so an earlier false
            // never skips the remaining files.
            return files.ToList().Aggregate(true, (result, file) => DeleteFile(file) && result);
        }

        public static bool DeleteFiles(string path, string searchPattern, SearchOption searchOption)
        {
            if (!Directory.Exists(path))
                return true;
            // With AllDirectories the files of all subfolders are deleted too, while the folders
            // themselves remain.
            return DeleteFiles(Directory.GetFiles(path, searchPattern, searchOption));
        }

        public static bool CopyFile(string source, string destination, bool overwrite)
        {
            return Try(() => File.Copy(source, destination, overwrite), true, "Cannot copy " + source + " to " + destination);
        }

        public static bool MoveFile(string source, string destination, bool overwrite)
        {
            return Try(() =>
            {
                // File.Move throws when the destination exists, so when overwrite is set the old
                // file is deleted first.
                if (overwrite && File.Exists(destination))
                    File.Delete(destination);
                File.Move(source, destination);
            }, true, "Cannot move " + source + " to " + destination);
        }

        /// <summary>
        /// A full path whose folder and file name hold no character the file system forbids.
        /// </summary>
        public static bool IsLegalFileName(string path)
        {
            // A path with any invalid path character fails first. The last segment must then be
            // non-empty, free of forbidden name characters and not only whitespace; for example, a
            // path ending in a backslash, or a file name of blanks, is rejected.
            if (string.IsNullOrEmpty(path) || path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                return false;
            string name = Path.GetFileName(path);
            return name.Length > 0 && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name.Trim().Length > 0;
        }

        public static bool IsCdDvdDrive(string path)
        {
            try
            {
                // GetPathRoot gives "D:\" for "D:\scans\a.tif". A relative path has no root and
                // answers false, and errors from DriveInfo also give false.
                string root = Path.GetPathRoot(path);
                return !string.IsNullOrEmpty(root) && new DriveInfo(root).DriveType == DriveType.CDRom;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Whether a file can be written to and deleted from the folder.
        /// </summary>
        public static bool DirectoryHasReadWriteAccess(string path)
        {
            // A random name avoids clashing with an existing file. Writing and then deleting the
            // file proves both rights, and any exception, including a missing folder, gives false.
            string probe = Path.Combine(path, Guid.NewGuid().ToString("N") + ".tmp");
            try
            {
                File.WriteAllText(probe, "");
                File.Delete(probe);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool Try(Action action, bool logError, string message)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception ex)
            {
                // Failures are always reported through the return value; logError only decides
                // whether they are also logged.
                if (logError)
                    Log.WriteLine(Log.Level.Error, message + ": " + ex.Message);
                return false;
            }
        }
    }
}
