/*
 * Keeps one process-wide history of scans in a work folder and stores the list as XML beside the
 * scan files. Each new scan gets an entry at the front of the list, with file paths built from a
 * timestamp. Initialize must run first: it sets the limits, loads the history and creates the
 * cancelled-scan list used by CancelLatest and CleanupCancelledScans. Save writes the XML, then
 * trims the history by free disk space and entry count, and then deletes any work-folder file that
 * no remaining entry names.
 */
using IxnoRel.Primitives;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace IxnoRel.Features.ScanHistoryManagement
{
    public static class ScanHistoryManager
    {
        private const string SettingsFile = "ScanHistory.xml";

        private const string WorkFolderName = "history";
        static string workFolder = string.Empty;
        private static double minimumFreeSpaceOnDriveGb;
        private static int maximumEntries;
        private static List<ScanEntry> cancelledScans;

        public static int MaximumEntries
        {
            get
            {
                return maximumEntries;
            }
            // Setting the limit trims at once. A limit of zero or less makes Enabled false, which
            // turns off both kinds of trimming.
            set
            {
                maximumEntries = value;
                ReduceHistory();
            }
        }

        static ScanHistory scanHistory;

        public static ScanHistory ScanHistory
        {
            get { return scanHistory; }
        }

        public static ScanEntry CurrentScanEntry { get; set; }
        public static ScanEntry SelectedScanEntry { get; set; }

        public static bool Enabled
        {
            get
            {
                return maximumEntries > 0;
            }
        }

        public static void CreateEntry(string scanFile, string destination, ScanEntry.ScanModeEnum scanmode, bool isMultipage)
        {
            System.DateTime CurrentTime = System.DateTime.Now;
            TimeSpan UnixTimeSpan = System.DateTime.UtcNow - new System.DateTime(1970, 1, 1);
            int UnixTime = (int)UnixTimeSpan.TotalSeconds;

            // The stamp is the local day followed by UTC Unix seconds padded to ten digits;
            // 123456789 seconds, for example, becomes 0123456789. All five paths share this stamp.
            string dateTimeAndTimestamp = CurrentTime.ToString("yyyy-MM-dd ") + UnixTime.ToString("0000000000");
            // A null scan file is recorded as "-". The destination gets the history folder name
            // appended, while all the file paths go in the current work folder.
            CurrentScanEntry = new ScanEntry
                                   {
                                       TargetFile = scanFile ?? "-",
                                       Destination = destination + @"\" + WorkFolderName + @"\",
                                       ScanMode = scanmode,
                                       CacheFile = Path.Combine(workFolder, string.Format("{0}.cache", dateTimeAndTimestamp)),
                                       GeneralSettingsFile = Path.Combine(workFolder, string.Format("{0}.general settings.xml", dateTimeAndTimestamp)),
                                       ScannerSpecificSettingsFile = Path.Combine(workFolder, string.Format("{0}.scanner settings.xml", dateTimeAndTimestamp)),
                                       IndexedColorFile = Path.Combine(workFolder, string.Format("{0}.indexed color.xml", dateTimeAndTimestamp)),
                                       ThumbFile = Path.Combine(workFolder, string.Format("{0}.thumb.jpg", dateTimeAndTimestamp)),
                                       TimeStamp = System.DateTime.Now,
                                       IsMultipage = isMultipage,
                                   };


            // Putting the entry at index 0 keeps the newest first. CancelLatest removes index 0,
            // and the trimming methods drop entries from the end, which holds the oldest.
            scanHistory.Items.Insert(0,CurrentScanEntry);
        }

        public static void Initialize(string workFolderIn, double minimumFreeSpaceOnDriveGbIn, int maximumEntriesIn)
        {
            minimumFreeSpaceOnDriveGb = minimumFreeSpaceOnDriveGbIn;
            maximumEntries = maximumEntriesIn;

            // The folder and history must be loaded before ReduceHistory and ClearOrphanFiles read
            // them.
            SetNewWorkFolder(workFolderIn + @"\" + WorkFolderName + @"\");
            ReduceHistory();
            ClearOrphanFiles();
            cancelledScans = new List<ScanEntry>();
        }

        /// <summary>
        /// Switches to the given work folder, creating it if needed, and loads the history stored there.
        /// Entries whose files are missing are dropped; if no history can be loaded an empty one is used.
        /// </summary>
        /// <param name="workFolderIn"></param>
        public static void SetNewWorkFolder(string workFolderIn)
        {
            workFolder = workFolderIn;

            DirectoryInfo di = new DirectoryInfo(workFolderIn);
            if (!di.Exists)
            {
                di.Create();
            }

            try
            {
                var settingsFile = Path.Combine(workFolderIn, SettingsFile);
                scanHistory = GenericXmlSerializer.DeserializeFile<ScanHistory>(settingsFile);
                // Valid ignores the thumbnail, so an entry whose only missing file is its
                // thumbnail is kept.
                scanHistory.Items.RemoveAll(scanEntry => !scanEntry.Valid());
            }
            catch (Exception)
            {
                scanHistory = new ScanHistory();
            }
        }

        public static void Save()
        {
            // Before any work folder is set, Save does nothing at all.
            if (string.IsNullOrEmpty(workFolder))
            {
                return;
            }

            try
            {
                var settingsFile = Path.Combine(workFolder, SettingsFile);
                // A failed write is swallowed, and trimming and cleanup still run. Because
                // trimming comes after the write, entries removed here stay in the saved XML until
                // the next Save.
                GenericXmlSerializer.SerializeToFile(scanHistory, settingsFile);
            }
            catch (Exception)
            {
            }

            ReduceHistory();
            ClearOrphanFiles();
        }

        public static void ReduceHistory()
        {
            // On the free edition, sizes are neither measured nor trimmed.
            if (ProductInformation.Edition == ProductInformation.EditionEnum.Free)
            {
                return;
            }

            // Sizes are filled in first so that FreeDiskSpace can add up the bytes of each removed
            // entry.
            CalculateSize();
            if (Enabled)
            {
                // Space is freed before the count limit applies, so the space rule can remove more
                // entries than the count limit alone would.
                ReduceUntilMinimumFreeSpaceOnDrive();
                ReduceTotalEntries();
            }
        }

        public static void CancelLatest()
        {
            // This assumes CurrentScanEntry is the first item, as CreateEntry leaves it. Its files
            // are kept until CleanupCancelledScans runs.
            if (scanHistory.Items.Count > 0)
            {
                cancelledScans.Add(CurrentScanEntry);
                scanHistory.Items.RemoveAt(0);
            }
        }

        // The cancelled scans are needed in the beginning of the image processing, since a cache image has been created
        // when the cancel is received. This function is called after the scanning process is completed
        public static void CleanupCancelledScans()
        {
            // Walking backwards lets RemoveAt run without shifting the indexes still to be
            // visited. An entry whose deletion fails stays in the list for a later call.
            for(int k=cancelledScans.Count - 1;k >= 0;k--)
            {
                bool success = cancelledScans[k].DeleteFiles();
                if (success)
                {
                    cancelledScans.RemoveAt(k);
                }
            }
        }

        public static void CleanupPreviewScans()
        {
            // Only preview entries are touched, walking backwards for safe removal. A preview
            // whose files could not all be deleted stays in the history.
            for (int k = scanHistory.Items.Count - 1; k >= 0; k--)
            {
                if (scanHistory.Items[k].Preview)
                {
                    bool success = scanHistory.Items[k].DeleteFiles();
                    if (success)
                    {
                        scanHistory.Items.RemoveAt(k);
                    }
                }
            }
        }

        private static void ReduceTotalEntries()
        {
            // Removes the oldest entries and deletes their files, whether or not deletion
            // succeeds, until the count fits the limit.
            while (scanHistory.Items.Count > maximumEntries)
            {
                ScanEntry last = scanHistory.Items.Last();
                last.DeleteFiles();
                scanHistory.Items.Remove(last);
            }
        }

        private static void ReduceUntilMinimumFreeSpaceOnDrive()
        {
            DirectoryInfo di = new DirectoryInfo(workFolder);
            DriveInfo driveInfo = new DriveInfo(di.Root.Name);

            // Example: with a 2 GB minimum and 1.5 GB free, 2147483648 - 1610612736 = 536870912
            // bytes must be freed. When enough space is already free, the result is zero or
            // negative and nothing is removed.
            double bytesToFree = (minimumFreeSpaceOnDriveGb * Math.Pow(1024,3)) - driveInfo.TotalFreeSpace;

            FreeDiskSpace(bytesToFree);
        }

        private static void FreeDiskSpace(double bytesToFree)
        {
            // We are always making sure that at least one scan entry remains
            // even if it does not fulfill the requirement of free space on disk
            double bytesFreed = 0;
            // Removes the oldest entries and adds up their recorded sizes until the target is met.
            // Thumbnails are not counted. For example, needing 500 bytes with two last entries of
            // 300 bytes each removes both, if a third entry remains.
            while (bytesFreed < bytesToFree && scanHistory.Items.Count>1)
            {
                var last = scanHistory.Items.Last();
                bytesFreed += last.SizeOnDisk;

                // Delete files
                last.DeleteFiles();
                // Remove from list
                scanHistory.Items.Remove(last);
            }
        }

        /// <summary>
        /// Keeps the four files and the thumbnail of each entry, plus the XML file, and deletes
        /// every other file directly in the work folder; subfolders are not visited. Except
        /// compares paths as exact strings, so a kept path must be spelled just as
        /// Directory.GetFiles returns it.
        /// </summary>
        public static void ClearOrphanFiles()
        {
            List<string> usedFiles = new List<string>();
            foreach (var item in scanHistory.Items)
            {
                usedFiles.AddRange(item.GetFiles());
                usedFiles.Add(item.ThumbFile);
            }

            var settingsFile = Path.Combine(workFolder, SettingsFile);
            usedFiles.Add(settingsFile);

            var allFiles = new List<string>();
            allFiles.AddRange(Directory.GetFiles(workFolder));

            var files = allFiles.Except(usedFiles);
            foreach (string file in files)
            {
                // A failed delete is ignored so that the remaining files are still tried.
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
                }
            }
        }

        private static void CalculateSize()
        {
            // Only entries whose size is below 0.1 are measured, so each entry is normally sized
            // once. An entry whose files are all missing measures zero and is measured again on
            // the next call.
            var items = scanHistory.Items.FindAll(scanEntry =>
                                            {
                                                return Math.Abs(scanEntry.SizeOnDisk) < 0.1;
                                            });

            foreach (var item in items)
            {
                var files = item.GetFiles();
                double size = 0.0;
                foreach (var file in files)
                {
                    FileInfo fi = new FileInfo(file);
                    if (fi.Exists)
                    {
                        size += fi.Length;
                    }
                }

                item.SizeOnDisk = size;
            }
        }
    }
}
