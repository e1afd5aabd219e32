/*
 * Finds thumbnail files, named with .thumb., in a scan folder and turns their disk paths into the
 * URLs Startup serves them under. The same FilePath and RequestPath feed both the static-file
 * mapping and this path rewrite, which keeps the two consistent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using INextimage.Status;
using ScannerWebRemoteControl.ExtensionMethods;

namespace ScannerWebRemoteControl.Utilities {
    public static class ThumbnailHelper {
        public const string NameMarker = ".thumb.";

        public static string File2RequestPath(string path) {
            // For example, FilePath + \scan1\p.thumb.jpg becomes /images/scans/scan1/p.thumb.jpg.
            // The prefix replacement is case-sensitive.
            return path.Replace(FilePath, RequestPath).Replace('\\', '/');
        }

        public static String FilePath = Defines.NextimageDataPath;
        public static String RequestPath = "/images/scans";

        public static IEnumerable<ThumbnailInfo> EnumerateThumbnails(String path, SearchOption option = SearchOption.TopDirectoryOnly) {
            // Directory may not be valid
            if (!Directory.Exists(path)) {
                return new List<ThumbnailInfo>();
            }

            // The result is lazy: the directory is read only when the caller enumerates it, as
            // ToList does in RemoteStatusHelper. The files are ordered by Filename, descending.
            return Directory.EnumerateFiles(path, "*" + NameMarker + "*", option)
                            .Select(x => new FileInfo(x))
                            .Select(x => x.GetThumbnailInfo())
                            .OrderByDescending(x => x.Filename);
        }
    }
}
