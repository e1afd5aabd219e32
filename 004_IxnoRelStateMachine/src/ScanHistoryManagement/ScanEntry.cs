/*
 * Describes one scan kept in the history: where its result went, how it was scanned, and the paths
 * of four companion files in the history folder. GetFiles is the one list of those paths.
 * DeleteFiles, Valid and the history manager's size and orphan passes all walk that list, so a new
 * path property only takes part in checking, sizing and cleanup once GetFiles returns it.
 */
using System;
using System.IO;
using System.Linq;

namespace IxnoRel.StateMachine.ScanHistoryManagement
{
    public class ScanEntry
    {
        public string TargetFile { get; set; }

        public string Destination { get; set; }

        public ScanModeEnum ScanMode { get; set; }

        public string CacheFile { get; set; }

        public string GeneralSettingsFile { get; set; }

        public string ScannerSpecificSettingsFile { get; set; }

        public string IndexedColorFile { get; set; }

        public double SizeOnDisk { get; set; }

        public DateTime TimeStamp { get; set; }

        public bool Preview { get; set; }

        public bool IsMultipage { get; set; }

        public int PageNumber { get; set; }

        /// <summary>
        /// Every string starts empty rather than null, and PageNumber starts at -1. A SizeOnDisk of
        /// 0 is what the history manager's size pass treats as not yet measured.
        /// </summary>
        public ScanEntry()
        {
            TargetFile = string.Empty;
            Destination = string.Empty;
            ScanMode = ScanModeEnum.None;
            CacheFile = string.Empty;
            GeneralSettingsFile = string.Empty;
            ScannerSpecificSettingsFile = string.Empty;
            IndexedColorFile = string.Empty;
            SizeOnDisk = 0;
            TimeStamp = new DateTime(1970, 1, 1);
            Preview = false;
            IsMultipage = false;
            PageNumber = -1;
        }

        /// <summary>
        /// Tries every path even after a failure. A path whose file is already gone counts as
        /// deleted; only an exception from FileInfo or Delete makes the result false.
        /// </summary>
        public bool DeleteFiles()
        {
            bool allSuccessful = true;
            string[] files = GetFiles();

            foreach (string file in files)
            {
                try
                {
                    FileInfo fileInfo = new FileInfo(file);

                    if (fileInfo.Exists)
                    {
                        fileInfo.Delete();
                    }
                }
                catch
                {
                    allSuccessful = false;
                }
            }

            return allSuccessful;
        }

        /// <summary>
        /// True only when all four files exist; a single missing file makes the entry invalid.
        /// </summary>
        public bool Valid()
        {
            return GetFiles()
                   .Select(file => new FileInfo(file))
                   .All(fileInfo => fileInfo.Exists);
        }

        /// <summary>
        /// The order is cache, general settings, indexed color, then scanner-specific settings, and
        /// a new array is built on each call.
        /// </summary>
        public string[] GetFiles()
        {
            return new string[] { CacheFile,
                                  GeneralSettingsFile,
                                  IndexedColorFile,
                                  ScannerSpecificSettingsFile,
                                 };
        }

        /// <summary>
        /// Shows the file name of TargetFile, which is "-" for entries created without a scan file.
        /// The choice, however, rests on CacheFile: an entry with no cache path reads "Empty".
        /// </summary>
        public override string ToString()
        {
            return !string.IsNullOrEmpty(CacheFile)
              ? new FileInfo(TargetFile).Name
              : "Empty";
        }

        public enum ScanModeEnum
        {
            None,

            ScanToFile,

            ScanToEmail,

            ScanToPrinter,

            ScanToTwain
        }
    }
}
