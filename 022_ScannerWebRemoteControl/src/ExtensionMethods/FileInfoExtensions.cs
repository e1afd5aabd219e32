using System;
using System.IO;
using INextimage.Status;
using ScannerWebRemoteControl.Utilities;

namespace ScannerWebRemoteControl.ExtensionMethods
{
    public static class FileInfoExtensions
    {
        /// <summary>
        /// The thumbnail file name must contain ".thumb."; otherwise IndexOf returns -1 and
        /// Substring throws.
        /// </summary>
        public static ThumbnailInfo GetThumbnailInfo(this FileInfo info)
        {
            int index = info.Name.IndexOf(ThumbnailHelper.NameMarker);
            //
            // Check whether the file is locked and its size is greater than zero.
            //
            bool isAvailable = !IsLocked(info) && (info.Length > 0);
            //
            // The timestamp is added to the path to prevent reading from cache.
            //
            string query = isAvailable ? "?" + info.LastWriteTimeUtc.Ticks : "";
            // The thumbnail's Filename is the part before ".thumb.", for example "a.thumb.jpg"
            // gives "a".
            return new ThumbnailInfo { FilePath = info.FullName, Filename = info.Name.Substring(0, index), Url = ThumbnailHelper.File2RequestPath(info.FullName) + query, Timestamp = info.CreationTimeUtc, IsAvailable = isAvailable };
        }
        /// <summary>
        /// Counts a file as locked when opening it fails for any reason, including when it is
        /// missing or access is denied.
        /// </summary>
        public static bool IsLocked(this FileInfo info)
        {
            try
            {
                using (var stream = info.Open(FileMode.Open))
                {
                    return !stream.CanRead;
                }
            }
            catch
            {
                return true;
            }
        }
    }
}
