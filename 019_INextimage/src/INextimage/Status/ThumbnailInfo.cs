/*
 * Describes one thumbnail; the extensionless name comes from Filename, not FilePath, so "a.png"
 * gives "a".
 */
using System;
using System.IO;

namespace INextimage.Status {
    public struct ThumbnailInfo {
        public string FilePath;
        public string Filename;
        public string Url;
        public DateTime Timestamp;
        public bool IsAvailable;

        public string GetFilenameWithoutExtension() => Path.GetFileNameWithoutExtension(this.Filename);
    }
}
