/*
 * Manages one multipage file at a time through a MultipageFileHandler. SetMultipageFile creates
 * the handler over its own temporary folder, and the handler is cleared and disposed by Dispose or
 * by the next SetMultipageFile. Most members forward to that handler and return zero, empty or
 * null when none is set. LoadPresetForNewPage records the active page. StartMultipageSave stores
 * the current page's preset, then runs a MultipageWriter on a worker thread. While the writer
 * runs, IsSavingMultipageFile is set and FileNameWhenSaving follows the name the writer reports
 * through its FinalFileName event.
 */
using Galretia.Errors;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.Settings;
using IxnoRel.Settings.Preset;
using GalretiaLog;
using TELSALIA.Logic.IO;
using TELSALIA.Logic.OS;
using TELSALIA.Logic.TaskWrapper;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IxnoRel.StateMachine.Multipage
{
    public class MultipageController : IDisposable
    {
        private bool disposed;
        private MultipageFileHandler handler;

        public MultipageController()
        {
        }

        /// <summary>
        /// Passes false, so a finalizer run only marks the object disposed and leaves the handler
        /// untouched.
        /// </summary>
        ~MultipageController()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here, so the handler is cleared and disposed at most
            // once.
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                if (this.handler != null)
                {
                    this.handler.Clear();
                    this.handler.Dispose();
                    this.handler = null;
                }
            }

            this.disposed = true;
        }

        private static string RootMultipagePath
        {
            get
            {
                // Each loaded file gets its own subfolder under this root.
                return Path.Combine(LogicPaths.Temp, "Multipage");
            }
        }

        public void SetMultipageFile(string filenameForMultipageFile)
        {
            // The previous handler is always released and ActivePage reset, so a null or empty
            // name simply unloads the current file.
            if (this.handler != null)
            {
                this.handler.Clear();
                this.handler.Dispose();
                this.handler = null;
            }

            this.ActivePage = null;

            if (!string.IsNullOrEmpty(filenameForMultipageFile))
            {
                // A GUID in "N" format, 32 hex digits without hyphens, gives each load a distinct
                // folder name.
                string tempPath = Path.Combine(RootMultipagePath, Guid.NewGuid().ToString("N"));
                this.handler = new MultipageFileHandler(filenameForMultipageFile, tempPath);
            }
        }

        public int PageCount
        {
            get
            {
                return this.handler == null ? 0 : this.handler.PageCount;
            }
        }

        public string MultipageOriginalFileName
        {
            get
            {
                return this.handler == null ? string.Empty : this.handler.OriginalFileName;
            }
        }

        public string FileNameWhenSaving
        {
            get; private set;
        }

        public MultipagePageInfo ActivePage
        {
            get; private set;
        }

        public bool IsSavingMultipageFile
        {
            get;
            private set;
        }

        public bool MultipageFileIsLoaded
        {
            get
            {
                // Reads the engine's file reader state, not the handler, so it does not depend on
                // SetMultipageFile having been called.
                return BusinessEngine.Instance.FileOperations.FileReaderInterface.IsMultipageFile;
            }
        }

        public object ActivePageCount
        {
            get
            {
                // Counts only pages not marked deleted. For example, 5 pages with 2 deleted gives
                // 3.
                return this.handler == null ? 0 : this.handler.Pages.Where(x => !x.IsDeleted).Count();
            }
        }

        public MultipagePageInfo[] GetPageInfos()
        {
            // Returns null rather than an empty array when no file is set.
            return this.handler?.Pages?.ToArray();
        }

        public MultipagePageInfo GetCurrentPageInfo()
        {
            return this.handler?.GetCurrentPageInfo();
        }

        public void StartLoadingThumbnails(Action<MultipagePageInfo> thumbnailFileLoadedCallback)
        {
            this.handler?.StartExtractingThumbnails(thumbnailFileLoadedCallback);
        }

        public void StopLoadingThumbnails()
        {
            this.handler?.StopExtractingThumbnails();
        }

        public void SavePresetForCurrentPage(GalretiaPresets presets)
        {
            this.handler?.SavePresetForCurrentPage(presets);
        }

        public void LoadPresetForNewPage(GalretiaPresets presets, MultipagePageInfo pageInfo)
        {
            if (this.handler == null)
            {
                return;
            }

            // ActivePage is set before loading, so thumbnail updates target the new page even when
            // the load returns false.
            this.ActivePage = pageInfo;

            if (this.handler.LoadPresetForNewPage(presets, pageInfo))
            {
                // We just made the preset equal file again:
                BusinessEngine.Instance.FileOperations.ParameterChangedSinceLastSave = false;
            }
        }

        public Task<MultipageWriteResult> StartMultipageSave(GalretiaPresets presets)
        {
            return Task.Run<MultipageWriteResult>(() =>
            {
                // A save already in progress, or no loaded file, yields Failure without writing
                // anything.
                if (this.IsSavingMultipageFile || this.handler == null)
                {
                    return MultipageWriteResult.Failure;
                }

                // Stores the current page's edits first, so the writer sees them.
                this.SavePresetForCurrentPage(presets);

                MultipageWriter writer = new MultipageWriter(this.handler, presets);
                writer.FinalFileName += writer_FinalFileName;

                // Makes culture-dependent text produced on this worker thread follow the
                // application's UI culture.
                Thread.CurrentThread.CurrentUICulture = Culture.UICulture;

                this.IsSavingMultipageFile = true;
                MultipageWriteResult result;
                try
                {
                    result = writer.Run();
                }
                finally
                {
                    // Runs even if Run throws, so the saving flag, the reported name and the event
                    // subscription never outlive the save.
                    this.IsSavingMultipageFile = false;
                    this.FileNameWhenSaving = null;
                    writer.FinalFileName -= writer_FinalFileName;
                }

                return result;
            });
        }

        private void writer_FinalFileName(object sender, MultipageWriterFinalFileNameEventArgs e)
        {
            // Only meaningful during a save, because the finally block clears it afterwards.
            this.FileNameWhenSaving = e.FinalFileNameByUser;
        }
        
        public void UpdateActivePageThumbnail(RectangleF rect)
        {
            this.handler?.UpdateThumbnail(this.ActivePage, rect);
        }

        public bool HasUnsavedChanges()
        {
            // Comparing with true turns the null from a missing handler into false. Edited pages
            // that are deleted do not count.
            return this.handler?.Pages.Any(x => x.HasUnsavedChanges && !x.IsDeleted) == true;
        }
    }
}
