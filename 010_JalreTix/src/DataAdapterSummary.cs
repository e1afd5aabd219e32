/*
 * Keeps a running tally of scanner, print and file usage in one in-memory summary object, and
 * loads it from and saves it to a CUS.xml file in a chosen folder. SetOutputPath sets the folder
 * that ReadData and WriteData use. ReadData replaces the summary with the stored copy or a fresh
 * one, and WriteData serializes the current summary back, overwriting the file. Between those
 * calls, the SetUsageData overloads each take one kind of usage record and bump counters or keep
 * maxima, with the private Set...Operations helpers filling in the details for actions. Every
 * public method that reads or changes the summary takes a lock on it, and the helpers are called
 * only from inside such a lock.
 */
namespace JalreTix
{
    using Galretia.Errors;
    using TELSALIA.Logic.IO.FileSystem;
    using System;
    using System.IO;
    using System.Linq;
    using System.Management;

    internal class DataAdapterSummary : IDataAdapter
    {
        /// <summary>
        /// The running totals. Every counter update goes through this object, which is also the
        /// lock target, and ReadData swaps it for the loaded or a fresh instance.
        /// </summary>
        private DataAdapterSummaryData summaryData = new DataAdapterSummaryData();
        /// <summary>
        /// Folder that holds CUS.xml. It stays empty until SetOutputPath is called, so ReadData and
        /// WriteData should run after that call.
        /// </summary>
        private string outputPath = "";
        private readonly object fileLock = new object();
        /// <summary>
        /// Cached OS caption shared by all instances. Empty or null means no name has been found
        /// yet, so the WMI lookup runs again on the next read.
        /// </summary>
        private static string osName = String.Empty;

        /// <summary>
        /// Stores the folder without checking or creating it; GetOutputFileName creates it on each
        /// later read or write. Always returns true.
        /// </summary>
        public bool SetOutputPath(string outputPath)
        {
            this.outputPath = outputPath;
            return true;
        }

        /// <summary>
        /// Loads the saved summary and falls back to an empty one when the file is missing, cannot
        /// be read, or deserializes to null, so the counting methods always have an object to
        /// update. The return value is always true; failures show up only in the error log.
        /// </summary>
        public bool ReadData()
        {
            lock(this.summaryData)
            {
                try
                {
                    var outputFileName = GetOutputFileName();

                    if (File.Exists(outputFileName))
                    {
                        var sr = new StreamReader(outputFileName);
                        var str = sr.ReadToEnd();
                        sr.Close();
                        // The whole stored object replaces the current one, so counts gathered
                        // since the last write are dropped.
                        this.summaryData = (DataAdapterSummaryData)Helpers.DeserializeObject(str, typeof(DataAdapterSummaryData));
                    }
                    else
                    {
                        this.summaryData = null;
                    }
                }
                catch (Exception exception)
                {
                    Helpers.LogError(exception);
                    this.summaryData = null;
                }

                if (this.summaryData == null)
                {
                    this.summaryData = new DataAdapterSummaryData();
                }

                return true;
            }
        }

        /// <summary>
        /// Serializes the summary and writes it to CUS.xml, replacing any earlier contents. Returns
        /// false after logging if serialization or writing fails.
        /// </summary>
        public bool WriteData()
        {
            lock (this.summaryData)
            {
                try
                {
                    var fileContentsStr = Helpers.SerializeObject(this.summaryData, typeof(DataAdapterSummaryData));
                    
                    var streamWriter = new StreamWriter(GetOutputFileName());
                    streamWriter.Write(fileContentsStr);
                    streamWriter.Close();
                }
                catch (Exception exception)
                {
                    Helpers.LogError(exception);
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Refreshes the system facts. The descriptive fields are overwritten with current values
        /// on each call, while the scanner count only ever rises.
        /// </summary>
        public bool SetUsageData(UsageDataSystem data)
        {
            lock (this.summaryData)
            {
                this.summaryData.SystemData.CUSFileVersion = "1.0";
                this.summaryData.SystemData.LastUpdateDate = DateTime.UtcNow;
                this.summaryData.SystemData.CountryCodeApplication = TELSALIA.Logic.OS.Culture.UICulture.ToString();
                this.summaryData.SystemData.CountryCodePlatform = TELSALIA.Logic.OS.Culture.OSCulture.ToString();
                this.summaryData.SystemData.ApplicationInfo = string.Format("{0} {1} Build {2}",
                    VelnoTia.VelnoTiaModule.Nextimage.Product,
                    VelnoTia.VelnoTiaModule.Nextimage.Version,
                    VelnoTia.VelnoTiaModule.Nextimage.InstallBuild);

                // Keeps the peak: with 3 stored and 2 reported the value stays 3, and with 4
                // reported it becomes 4.
                if (this.summaryData.SystemData.MaxNumberOfScanners < data.NoOfScanners)
                {
                    this.summaryData.SystemData.MaxNumberOfScanners = data.NoOfScanners;
                }

                this.summaryData.SystemData.CurrentScannerModel = data.CurrentScannerModel;
                this.summaryData.SystemData.CurrentPrinterModel = data.CurrentPrinterModel;
                // Uses the cached WMI caption, or Unknown when the lookup failed.
                this.summaryData.SystemData.CurrentOS = FriendlyOsName;
                // Reports the bitness of the operating system, not of the running process.
                this.summaryData.SystemData.CurrentOSBitDepth = Environment.Is64BitOperatingSystem ? 64 : 32;
                this.summaryData.SystemData.Edition = UsageStatisticsConfiguration.ConfigurationSingleton.Edition;
                return true;
            }
        }

        /// <summary>
        /// Returns the Caption of the first Win32_OperatingSystem instance and caches a found name
        /// for later calls. After a failure it answers Unknown and tries WMI again on the next
        /// read, because the cache is reset to null.
        /// </summary>
        public static string FriendlyOsName
        {
            get
            {
                if (string.IsNullOrEmpty(osName))
                {
                    // WMI is missing on some platforms (Mono throws NotImplementedException), First
                    // throws if the query returns no instance, and Cast throws if Caption is not a
                    // string; each failure is logged and leaves the name unknown.
                    try
                    {
                        osName = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem")
                            .Get()
                            .OfType<ManagementObject>()
                            .Select(x => x.GetPropertyValue("Caption"))
                            .Cast<string>()
                            .First();
                    }
                    catch (Exception exception)
                    {
                        Helpers.LogError(exception);
                        osName = null;
                    }
                }

                // The fallback applies when the lookup failed.
                return osName ?? "Unknown";
            }
        }

        /// <summary>
        /// Counts one completed action by its kind and passes scan, print and file-load records to
        /// the matching helpers for detailed counters. Action kinds without a case change no
        /// counter, but they still count towards active days.
        /// </summary>
        public bool SetUsageData(UsageDataAction data)
        {
            lock (this.summaryData)
            {
                switch (data.Action)
                {
                    case UsageAction.HistoryLoad:
                        this.summaryData.ActionsData.TotalCount.HistoryOpened++;
                        break;

                    case UsageAction.Scan2File:
                        this.summaryData.ActionsData.TotalCount.Scans++;
                        SetScanOperations(data);
                        SetScan2FileOperations(data);
                        break;

                    case UsageAction.Scan2Twain:
                        this.summaryData.ActionsData.TotalCount.Scans++;
                        this.summaryData.Features.ScanFeatures.Twain++;
                        SetScanOperations(data);
                        break;

                    // A scan sent straight to the printer is counted as a copy, not as a scan,
                    // though its scan settings still feed the scan counters.
                    case UsageAction.Scan2Print:
                        this.summaryData.ActionsData.TotalCount.Copies++;
                        SetScanOperations(data);
                        SetPrintOperations(data);
                        break;

                    case UsageAction.Scan2Preview:
                        this.summaryData.ActionsData.TotalCount.PreviewScans++;
                        SetScanOperations(data);
                        break;

                    case UsageAction.Edit2File:
                        this.summaryData.ActionsData.TotalCount.EditSave++;
                        break;

                    case UsageAction.Edit2Print:
                        this.summaryData.ActionsData.TotalCount.EditPrint++;
                        SetPrintOperations(data);
                        break;

                    case UsageAction.Edit2Twain:
                        this.summaryData.ActionsData.TotalCount.EditTwain++;
                        break;

                    case UsageAction.File2File:
                        this.summaryData.ActionsData.TotalCount.Saves++;
                        break;

                    case UsageAction.File2Print:
                        this.summaryData.ActionsData.TotalCount.Prints++;
                        SetPrintOperations(data);
                        break;

                    case UsageAction.FileLoaded:
                        this.summaryData.ActionsData.TotalCount.FilesOpened++;
                        SetFileLoadedOperations(data);
                        break;

                    // A multipage file raises both the multipage count and the general
                    // files-opened count.
                    case UsageAction.MultipageFileLoaded:
                        this.summaryData.ActionsData.TotalCount.MultipageFilesOpened++;
                        this.summaryData.ActionsData.TotalCount.FilesOpened++;
                        SetFileLoadedOperations(data);
                        break;
                }

                // Counts each UTC calendar day with at least one action once. With LastActiveDate
                // on the 3rd and an action on the 4th, the total rises by one and the date moves
                // to the 4th; later actions that day change nothing.
                if (DateTime.UtcNow.Date > this.summaryData.SystemData.LastActiveDate)
                {
                    this.summaryData.SystemData.TotalActiveWorkingDays++;
                    this.summaryData.SystemData.LastActiveDate = DateTime.UtcNow.Date;
                }

                return true;
            }
        }

        /// <summary>
        /// Counts a cancelled action. The three scan-to-destination kinds share one counter,
        /// preview scans have their own, and other kinds are ignored.
        /// </summary>
        public bool SetUsageData(UsageDataActionCancelled data)
        {
            lock (this.summaryData)
            {
                switch (data.Action)
                {
                    case UsageAction.Scan2File:
                    case UsageAction.Scan2Twain:
                    case UsageAction.Scan2Print:
                        this.summaryData.ActionsData.TotalCount.CancelledScan++;
                        break;

                    case UsageAction.Scan2Preview:
                        this.summaryData.ActionsData.TotalCount.CancelledPreviewAndDetailScans++;
                        break;
                }

                return true;
            }
        }

        /// <summary>
        /// Sorts an error by the module number decoded from its code: up to 50 is a Windows error,
        /// 51 to 99 a software error, exactly 100 a scanner error, and anything above 100 is other.
        /// For example, module 75 counts as a software error.
        /// </summary>
        public bool SetUsageData(UsageDataError data)
        {
            lock (this.summaryData)
            {
                var error = new GalretiaResult(data.ErrCode);

                if (error.Module <= 50)
                {
                    this.summaryData.Errors.WindowsErrors++;
                }
                else if (error.Module < 100)
                {
                    this.summaryData.Errors.SoftwareErrors++;
                }
                else if (error.Module == 100)
                {
                    this.summaryData.Errors.ScannerErrors++;
                }
                else
                {
                    this.summaryData.Errors.OtherErrors++;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Counts a one-touch press only when the record's flag is set. A record with the flag
        /// cleared changes nothing but still returns true.
        /// </summary>
        public bool SetUsageData(UsageOneTouchPressed data)
        {
            lock (this.summaryData)
            {
                if (data.OneTouch)
                {
                    this.summaryData.ActionsData.TotalCount.OneTouch++;
                }                
            }

            return true;
        }

        /// <summary>
        /// Fills in per-scan counters from one scan record for file, TWAIN, print and preview
        /// scans, running while the caller holds the summary lock. Each check is independent, so
        /// one scan can raise several feature counters.
        /// </summary>
        private void SetScanOperations(UsageDataAction data)
        {
            // Scan modes not listed here leave the image-type counters unchanged.
            switch (data.ImageType)
            {
                case IxnoRel.TaskEngine.ScanModeType.BWADAPTIVE:
                    this.summaryData.PrimaryProperties.TotalCountScansAndCopies.ImageType.Adaptive++;
                    break;
                case IxnoRel.TaskEngine.ScanModeType.BWTHRESHOLD:
                    this.summaryData.PrimaryProperties.TotalCountScansAndCopies.ImageType.Threshold++;
                    break;
                case IxnoRel.TaskEngine.ScanModeType.COLOR24BIT:
                    this.summaryData.PrimaryProperties.TotalCountScansAndCopies.ImageType.Color++;
                    break;
                case IxnoRel.TaskEngine.ScanModeType.COLORINDEXED:
                    this.summaryData.PrimaryProperties.TotalCountScansAndCopies.ImageType.IndexedColor++;
                    break;
                case IxnoRel.TaskEngine.ScanModeType.GRAYTONE:
                    this.summaryData.PrimaryProperties.TotalCountScansAndCopies.ImageType.GrayScale++;
                    break;
            }

            // Width bins have inclusive upper bounds: 8.5 inches goes to the first bin, 24 to
            // UpTo36Inches, 44 to UpTo44Inches and 44.1 to Above44Inches.
            if (data.ScanSizeWidthInches <= 8.5)
            {
                this.summaryData.PrimaryProperties.TotalCountScansAndCopies.Width.UpTo8Dot5Inches++;
            }
            else if (data.ScanSizeWidthInches <= 36)
            {
                this.summaryData.PrimaryProperties.TotalCountScansAndCopies.Width.UpTo36Inches++;
            }
            else if (data.ScanSizeWidthInches <= 44)
            {
                this.summaryData.PrimaryProperties.TotalCountScansAndCopies.Width.UpTo44Inches++;
            }
            else
            {
                this.summaryData.PrimaryProperties.TotalCountScansAndCopies.Width.Above44Inches++;
            }

            // Keeps the longest scan height seen so far, in inches.
            if (data.ScanSizeHeightInches > this.summaryData.SystemData.LongestScanOrCopyMadeInches)
            {
                this.summaryData.SystemData.LongestScanOrCopyMadeInches = data.ScanSizeHeightInches;
            }

            // Resolution uses the same inclusive binning: 200 dpi lands in UpTo200Dpi, 300 in
            // UpTo300Dpi and 1200 in Above600Dpi.
            if (data.Dpi <= 200)
            {
                this.summaryData.PrimaryProperties.TotalCountScansAndCopies.Resolution.UpTo200Dpi++;
            }
            else if (data.Dpi <= 300)
            {
                this.summaryData.PrimaryProperties.TotalCountScansAndCopies.Resolution.UpTo300Dpi++;
            }
            else if (data.Dpi <= 400)
            {
                this.summaryData.PrimaryProperties.TotalCountScansAndCopies.Resolution.UpTo400Dpi++;
            }
            else if (data.Dpi <= 600)
            {
                this.summaryData.PrimaryProperties.TotalCountScansAndCopies.Resolution.UpTo600Dpi++;
            }
            else
            {
                this.summaryData.PrimaryProperties.TotalCountScansAndCopies.Resolution.Above600Dpi++;
            }

            // Any size method other than a fixed size is counted as auto size.
            if (data.SizeMethod != IxnoRel.Primitives.SizeMethodType.FIXEDSIZE)
            {
                this.summaryData.Features.ScanFeatures.AutoFeatures.AutoSize++;
            }

            if (data.OverSize > 0)
            {
                this.summaryData.Features.ScanFeatures.OverSize++;
            }

            if (data.AutoEnhanceBlack || data.AutoEnhanceWhite)
            {
                this.summaryData.Features.ScanFeatures.AutoFeatures.AutoEnhanceBlackWhite++;
            }

            if (data.AutoAlign)
            {
                this.summaryData.Features.ScanFeatures.AutoFeatures.AutoAlign++;
            }

            if (data.AutoPalette)
            {
                this.summaryData.Features.ScanFeatures.AutoFeatures.AutoPalette++;
            }

            // A scale of 100 means no resizing. The 0.0001 tolerance stops tiny floating-point
            // differences, such as 99.99999, from counting as a resize.
            if (Math.Abs(data.Scale - 100) > 0.0001)
            {
                this.summaryData.Features.ScanFeatures.Resizing++;
            }

            // Any non-zero rotation counts, using the same tolerance.
            if (Math.Abs(data.Rotation - 0) > 0.0001)
            {
                this.summaryData.Features.ScanFeatures.Rotation++;
            }

            if (data.Mirror)
            {
                this.summaryData.Features.ScanFeatures.Mirror++;
            }

            if (data.Batch)
            {
                this.summaryData.Features.ScanFeatures.Batch++;
            }

            // A single frame is not counted as multi-frame; two or more frames are.
            if (data.NoOfFrames > 1)
            {
                this.summaryData.Features.ScanFeatures.MultiFrame++;
            }

            if (data.AutoLoad)
            {
                this.summaryData.Features.ScanFeatures.AutoLoad++;
            }

            if (data.FileDestination == IxnoRel.Settings.Group.FileDestinationType.EMAIL)
            {
                this.summaryData.Features.ScanFeatures.Email++;
            }

            if (data.Accounting)
            {
                this.summaryData.Features.ScanFeatures.Accounting++;
            }

            if (data.ImageStitching)
            {
                this.summaryData.Features.ScanFeatures.ImageStitching++;
            }

            if (data.OffsetLoad)
            {
                this.summaryData.Features.ScanFeatures.OffsetLoad++;
            }

            if (data.RemoteControlled)
            {
                this.summaryData.Features.ScanFeatures.RemoteControlled++;
            }

            if (data.Receive16Bit)
            {
                this.summaryData.Features.ScanFeatures.Receive16Bit++;
            }

            if (data.ExposuresPerLine > 1)
            {
                this.summaryData.Features.ScanFeatures.MultipleExposuresPerLine++;
            }

            // A null light source falls back to Dual, which matches no case, so only bottom-only
            // or top-only use is counted.
            switch (data?.LightSource ?? IxnoRel.TaskEngine.LightSourceType.Dual)
            {
                case IxnoRel.TaskEngine.LightSourceType.Bottom:
                    this.summaryData.Features.ScanFeatures.LightSourceBottomOnly++;
                    break;

                case IxnoRel.TaskEngine.LightSourceType.Top:
                    this.summaryData.Features.ScanFeatures.LightSourceTopOnly++;
                    break;
            }
        }

        /// <summary>
        /// Adds counters that apply only to scans saved to a file.
        /// </summary>
        private void SetScan2FileOperations(UsageDataAction data)
        {
            // A '<' anywhere in the file name or path counts as use of fields in the destination.
            if (data.FileName.Contains("<") || data.FilePath.Contains("<"))
            {
                this.summaryData.Features.FieldsInDestination++;
            }

            if (data.MultiPage)
            {
                this.summaryData.Features.ScanFeatures.MultiPage++;
            }

            // Raw output is counted only for single-page saves, so a multipage raw save adds to
            // MultiPage alone.
            if (data.RawFile && !data.MultiPage)
            {
                this.summaryData.Features.ScanFeatures.RawFile++;
            }

            if (data.SaveAs16Bit)
            {
                this.summaryData.Features.ScanFeatures.SaveAs16Bit++;
            }
        }

        /// <summary>
        /// Adds print-side counters for copies, edited prints and file prints. The two
        /// colour-management checks compare against different values, so at most one of CLC and ICC
        /// rises per call.
        /// </summary>
        private void SetPrintOperations(UsageDataAction data)
        {
            if (data.WindowsPrinterDrivers)
            {
                this.summaryData.Features.PrintFeatures.WindowsPrinterDrivers++;
            }

            if (data.ColorManagementMode == IxnoRel.Settings.Group.ColorManagementType.CLC)
            {
                this.summaryData.Features.PrintFeatures.CLC++;
            }

            if (data.ColorManagementMode == IxnoRel.Settings.Group.ColorManagementType.ICC)
            {
                this.summaryData.Features.PrintFeatures.ICC++;
            }

            if (data.NoOfPrints > 1)
            {
                this.summaryData.Features.PrintFeatures.MultiPrint++;
            }

            if (data.Accounting)
            {
                this.summaryData.Features.PrintFeatures.Accounting++;
            }

            // A multipage print is counted as a set.
            if (data.MultiPage)
            {
                this.summaryData.Features.PrintFeatures.Set++;
            }

            if (data.Nesting)
            {
                this.summaryData.Features.PrintFeatures.Nesting++;
            }
        }

        /// <summary>
        /// Tracks the largest unpacked file opened by dividing the size by 1,048,576 (1024 × 1024);
        /// for example, 5,242,880 becomes 5.
        /// </summary>
        private void SetFileLoadedOperations(UsageDataAction data)
        {
            var fileSizeMB = data.FileSizeUnpacked / (1024 * 1024);

            if (fileSizeMB > this.summaryData.SystemData.LargestFileOpenedUnpackedMB)
            {
                this.summaryData.SystemData.LargestFileOpenedUnpackedMB = fileSizeMB;
            }
        }

        /// <summary>
        /// Creates the output folder if needed before every read or write, and returns the fixed
        /// file name inside it.
        /// </summary>
        private string GetOutputFileName()
        {
            FileUtility.CreateFolder(this.outputPath, true);
            return Path.Combine(this.outputPath, "CUS.xml");
        }


        /// <summary>
        /// Returns the whole days between today's UTC date and the date part of the summary's
        /// creation date, ignoring time of day. A summary created on the 1st and read on the 11th
        /// gives 10.
        /// </summary>
        public int GetDataAge()
        {
            lock (this.summaryData)
            {
                return new TimeSpan(DateTime.UtcNow.Date.Ticks - this.summaryData.SystemData.FileCreationDate.Date.Ticks).Days;
            }
        }
    }
}
