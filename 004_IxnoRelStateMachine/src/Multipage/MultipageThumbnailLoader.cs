/*
 * Makes thumbnail TIFFs for the pages of a multipage file and reports each page to a callback in
 * current page order. Start reports pages that already have a thumbnail path at once. It then
 * hands the rest to DoPerformThumbnailExtraction, which extracts one page through the task engine
 * and, in that transfer's continuation, records the result and calls itself on the remaining
 * pages. WorkStatus, guarded by thisLock, is shared between that chain and Stop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galretia.Errors;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.ExtensionMethods;
using IxnoRel.TaskEngine.Interfaces;
using GalretiaLog;
using TELSALIA.Logic.TaskWrapper.File;
using TELSALIA.Logic.TaskWrapper.Filter;
using TELSALIA.Logic.TaskWrapper.TaskEngine;

namespace IxnoRel.StateMachine.Multipage
{
    internal class MultipageThumbnailLoader
    {
        /// <summary>
        /// Passed as MaxSize of the scale-to-size filter in ExtractThumbnail.
        /// </summary>
        private const int thumbnailSize = 700;

        private string WorkingFolder { get; set; }

        private string OriginalFile { get; set; }

        private WorkStatusType WorkStatus { get; set; }

        /// <summary>
        /// Read through BusinessEngine on each access, so this reader is shared with other code;
        /// extraction depends on its CurrentFile and PageCurrent.
        /// </summary>
        private IFileReaderPropertyInterface readerInterface { get { return BusinessEngine.Instance.FileOperations.FileReaderInterface; } }

        private readonly object thisLock = new object();

        internal MultipageThumbnailLoader(string workingFolder, string multipageFile)
        {
            this.WorkingFolder = workingFolder;
            this.OriginalFile = multipageFile;

            // ExtractThumbnail takes its input path from this CurrentFile, so the reader has to
            // stay on the multipage file while pages are extracted.
            this.readerInterface.CurrentFile = multipageFile;
        }

        /// <summary>
        /// The callback runs here, on the caller's thread, for pages that already have a thumbnail,
        /// and later from transfer continuations for the others.
        /// </summary>
        internal void Start(IList<MultipagePageInfo> pageInfos, Action<MultipagePageInfo> callback)
        {
            WorkStatus = WorkStatusType.Running;

            // Ordered by CurrentPageNumber, so pages numbered 3, 1, 2 are reported as 1, 2, 3.
            List<ThumbnailLoadInfo> loadInfos = pageInfos
                .OrderBy(x => x.CurrentPageNumber)
                .Select(x => new ThumbnailLoadInfo { PageInfo = x, HasProcessed = false })
                .ToList();

            foreach (var processed in loadInfos.Where(x => !String.IsNullOrEmpty(x.PageInfo.ThumbnailFilePath)))
            {
                processed.HasProcessed = true;
                callback(processed.PageInfo);
            }

            List<ThumbnailLoadInfo> remaining = loadInfos.Where(x => !x.HasProcessed).ToList();

            DoPerformThumbnailExtraction(remaining, callback);
        }

        public void Stop()
        {
            Task cancelTask = null;
            lock (thisLock)
            {
                // When the chain has already stopped there is nothing to cancel. Otherwise Stop,
                // not Stopped, is set, and the chain sets Stopped itself at its next check.
                if (this.WorkStatus != WorkStatusType.Stopped)
                {
                    this.WorkStatus = WorkStatusType.Stop;
                    cancelTask = BusinessEngine.Instance.TaskEngine.CancelTransfer();
                }
            }

            // The wait happens outside the lock, so a continuation that takes thisLock is not held
            // up by this thread.
            if (cancelTask != null)
            {
                cancelTask.Wait();
            }
        }

        /// <summary>
        /// Handles the head of the list and then calls itself with the tail, either directly for an
        /// empty page or from the transfer's continuation, so only one extraction is in flight at a
        /// time.
        /// </summary>
        private void DoPerformThumbnailExtraction(List<ThumbnailLoadInfo> pageInfos, Action<MultipagePageInfo> callback)
        {
            lock (thisLock)
            {
                // Ends the chain: no pages left, or a stop was requested.
                if (this.WorkStatus != WorkStatusType.Running || pageInfos.Count == 0)
                {
                    this.WorkStatus = WorkStatusType.Stopped;
                    return;
                }
            }

            ThumbnailLoadInfo currentPage = pageInfos[0];

            List<ThumbnailLoadInfo> remainingPages = pageInfos.Skip(1).ToList();

            // For example, OriginalPageNumber 4 gives thumbnail_4.tif in the working folder.
            string outputFile = System.IO.Path.Combine(this.WorkingFolder, "thumbnail_" + currentPage.PageInfo.OriginalPageNumber + ".tif");
            // The shared reader is moved to this page only to read its size, and then put back on
            // the page the user works on.
            int pageShown = this.readerInterface.PageCurrent;
            this.readerInterface.PageCurrent = currentPage.PageInfo.OriginalPageNumber;
            // A page whose width and length are both below 0.000001 counts as empty.
            bool pageEmpty = this.readerInterface.Width < 0.000001 && this.readerInterface.Length < 0.000001;
            this.readerInterface.PageCurrent = pageShown;

            // An empty page is reported with neither a thumbnail path nor ThumbnailLoadError, and
            // the next page follows at once on this thread.
            if (pageEmpty)
            {
                currentPage.HasProcessed = true;
                callback(currentPage.PageInfo);
                this.DoPerformThumbnailExtraction(remainingPages, callback);
                return;
            }

            // The extraction and the output name use the original page number.
            this.ExtractThumbnail(currentPage.PageInfo.OriginalPageNumber, outputFile, false)
                .ContinueWith(x =>
                {
                    try
                    {
                        lock (thisLock)
                        {
                            // A status other than Running, or a cancelled transfer, ends the chain
                            // here without reporting this page.
                            if (this.WorkStatus != WorkStatusType.Running || x.Result.Canceled)
                            {
                                this.WorkStatus = WorkStatusType.Stopped;
                                return;
                            }
                        }

                        // A non-OK result sets ThumbnailLoadError instead of a path; in both cases
                        // the page is reported and the chain goes on.
                        if (x.Result.Result == GalretiaResult.OK)
                        {
                            currentPage.PageInfo.ThumbnailFilePath = outputFile;
                        }
                        else
                        {
                            (currentPage.PageInfo).ThumbnailLoadError = true;
                        }

                        currentPage.HasProcessed = true;
                        callback(currentPage.PageInfo);

                        this.DoPerformThumbnailExtraction(remainingPages, callback);
                    }
                    catch (Exception ex)
                    {
                        // Reading x.Result throws when the transfer task faulted, and a throwing
                        // callback also lands here; both end the chain as Stopped.
                        Log.WriteLine(Log.Level.ERROR, "Failed to correctly perform the steps at the end of the thumbnail loading:" + ex.Message);
                        lock (thisLock)
                        {
                            this.WorkStatus = WorkStatusType.Stopped;
                            return;
                        }
                    }
                });
        }

        /// <summary>
        /// Copies page `page` of the reader's current file to outputFile as an uncompressed TIFF,
        /// scaled to fit thumbnailSize. With useSettings, the file edit settings are applied first,
        /// and the fields set below override them.
        /// </summary>
        public Task<TaskError> ExtractThumbnail(int page, string outputFile, bool useSettings)
        {
            var t = BusinessEngine.Instance.FileOperations.DestinationSettings.ScanMode.Value.ToColorDepth();
            TransferOptions options = TransferOptions.Default;
            if (useSettings)
            {
                BusinessEngine.Instance.FileOperations.UpdateFileEditSettings(ref options);
            }

            options.targetOptions.target = TransferTargetType.File1File;
            options.targetOptions.file1.baseOptions.outputPath = outputFile;
            options.targetOptions.file1.fileFormat = FileFormatType.FILETYPE_TIFF;
            options.targetOptions.file1.tifOptions.compression = TELSALIA.Logic.TaskWrapper.File.TiffCompressionType.Uncompressed;

            options.sourceOptions.source = TransferSourceType.File;
            options.sourceOptions.fileOptions.pathOptions.inputPath = readerInterface.CurrentFile;
            options.sourceOptions.page = page;

            options.filterOptions.scaleOptions.factorX = options.filterOptions.scaleOptions.factorY = 1.0;
            options.filterOptions.scaleToSizeOptions.MaxSize = thumbnailSize;
            options.filterOptions.scaleToSizeOptions.sampling = ScaleSamplingType.NORMAL;

            options.transferType = TransferType.Copy;

            return BusinessEngine.Instance.TaskEngine.Transfer(options);
        }

        /// <summary>
        /// Running while the chain works, Stop once Stop has asked it to end, and Stopped when the
        /// chain has ended.
        /// </summary>
        private enum WorkStatusType
        {
            Running,
            Stop,
            Stopped
        }

        /// <summary>
        /// Pairs a page with whether it has been reported; Start uses the flag to split off pages
        /// that already have thumbnails.
        /// </summary>
        private class ThumbnailLoadInfo
        {
            internal MultipagePageInfo PageInfo { get; set; }

            internal bool HasProcessed { get; set; }
        }
    }
}
