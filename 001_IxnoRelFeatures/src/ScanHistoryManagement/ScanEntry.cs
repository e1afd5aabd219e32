/*
 * Describes one stored scan: the target file, its destination and mode, the paths of the cache,
 * settings, indexed-color and thumbnail files kept for it, and its size, time and page data.
 * GetFiles returns the four non-thumbnail paths, and DeleteFiles and Valid work only over that
 * set. An entry therefore counts as valid when those four files exist, and deleting it leaves the
 * thumbnail in place.
 */
using System.IO;
using System.Linq;

namespace IxnoRel.Features.ScanHistoryManagement
{
    public class ScanEntry
    {
        public string TargetFile { get; set; }
        public string Destination { get; set; }
        public ScanModeEnum ScanMode { get; set; }
        public string CacheFile { get; set; }
        public string ThumbFile { get; set; }
        public string GeneralSettingsFile { get; set; }
        public string ScannerSpecificSettingsFile { get; set; }
        public string IndexedColorFile { get; set; }
        /// <summary>
        /// ScanHistoryManager.CalculateSize treats a value below 0.1 as not yet measured and fills
        /// it in from the lengths of the GetFiles paths.
        /// </summary>
        public double SizeOnDisk { get; set; } // size in bytes
        public System.DateTime TimeStamp { get; set; }
        public bool Preview { get; set; }
        public bool IsMultipage { get; set; }
        public int PageNumber { get; set; }

        public ScanEntry()
        {
            TargetFile = string.Empty;
            Destination = string.Empty;
            ScanMode = ScanModeEnum.None;
            CacheFile = string.Empty;
            ThumbFile = string.Empty;
            GeneralSettingsFile = string.Empty;
            ScannerSpecificSettingsFile = string.Empty;
            IndexedColorFile = string.Empty;
            SizeOnDisk = 0.0;
            TimeStamp = new System.DateTime(1970, 1, 1);
            Preview = false;
            IsMultipage = false;
            PageNumber = -1;
        }

        public enum ScanModeEnum
        {
            None,
            ScanToFile,
            ScanToEmail,
            ScanToPrinter,
            ScanToShare,
        }

        /// <summary>
        /// Tries every path even after one fails. A file that does not exist is skipped and does
        /// not count as a failure, while any exception while deleting makes the result false.
        /// </summary>
        public bool DeleteFiles()
        {
            bool success = true;

            string[] files = GetFiles();

            foreach (string file in files)
            {
                try
                {
                    FileInfo fi = new FileInfo(file);
                    if (fi.Exists)
                    {
                        fi.Delete();
                    }
                }
                catch
                {
                    success = false;
                }
            }

            return success;
        }

        public bool Valid()
        {
            string[] files = GetFiles();

            // True only when every GetFiles path names an existing file. All stops at the first
            // missing one.
            return files.Select(file =>
            {
                return new FileInfo(file);
            }).All(fileInfo =>
            {
                return fileInfo.Exists;
            }
            );
        }

        /// <summary>
        /// ThumbFile is left out, so it is neither checked nor deleted with the entry;
        /// ScanHistoryManager.ClearOrphanFiles adds it to the files it keeps.
        /// </summary>
        public string[] GetFiles()
        {
            string[] files = new string[]
                {
                    CacheFile,
                    GeneralSettingsFile,
                    IndexedColorFile,
                    ScannerSpecificSettingsFile
                };
            return files;
        }

        public override string ToString()
        {
            // Tests CacheFile for content but returns the name of TargetFile. An entry with a
            // cache path shows its target's file name, and any other entry shows Empty.
            if (!string.IsNullOrEmpty(CacheFile))
            {
                FileInfo fi = new FileInfo(TargetFile);
                return fi.Name;
            }
            else
            {
                return "Empty";
            }
        }
    }
}
