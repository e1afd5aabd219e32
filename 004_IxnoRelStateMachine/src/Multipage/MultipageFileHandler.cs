using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using IxnoRel.Settings.Preset;
using Galretia.Errors;
using IxnoRel.TaskEngine;
using GalretiaLog;
using TELSALIA.Logic.IO.FileSystem;

namespace IxnoRel.StateMachine.Multipage
{
    internal class MultipageFileHandler : IDisposable
    {
        private readonly List<MultipagePageInfo>  pageInfos = new List<MultipagePageInfo>();
        private readonly MultipageThumbnailLoader thumbnailLoader;

        /// <summary>
        /// Fixed at construction, while PageCount has its own setter.
        /// </summary>
        internal readonly int OriginalPageCount;

        internal string WorkingFolder { get; private set; }
        internal string OriginalFileName { get; private set; }

        internal int PageCount { get; private set; }

        internal IEnumerable<MultipagePageInfo> Pages => pageInfos;

        public string WorkingCopyOfOriginalFile { get; internal set; }
        public string TempFileForSavingBackToOriginal { get; internal set; }

        internal MultipageFileHandler(string multipageFile, string workingFolder)
        {
            WorkingFolder    = workingFolder;
            OriginalFileName = multipageFile;

            FileUtility.CreateFolder(workingFolder, true);

            // The page count comes from the reader's currently open file, not from multipageFile,
            // so the reader must already have this file open.
            PageCount = BusinessEngine.Instance.FileOperations.FileReaderInterface.PageCount;

            OriginalPageCount = PageCount;
            // Both numbers start equal and zero-based; a zero page count leaves the list empty.
            for (int pageNumber = 0; pageNumber < OriginalPageCount; pageNumber++)
            {
                pageInfos.Add(new MultipagePageInfo
                {
                    CurrentPageNumber   = pageNumber,
                    OriginalPageNumber  = pageNumber,
                    ThumbnailFilePath   = null, // extracted asynchronously later
                    ThumbnailLoadError  = false
                });
            }

            thumbnailLoader = new MultipageThumbnailLoader(WorkingFolder, OriginalFileName);

            // Runs last, after the page list and loader exist, so the working folder starts empty
            // of leftover files. The two file properties are not yet assigned at this point.
            this.Clear();
        }

        #region IDispose implementation
        //C# class destructor code / cleanup managed and unmanaged code
        ~MultipageFileHandler()
        {
            this.Dispose(false);
        }

        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            this.Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }
        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposing)
        {
            this.Clear();
        }
        #endregion IDispose implementation

        internal void Clear()
        {
            //Remove any temp files created during processing
            FileUtility.DeleteFile(TempFileForSavingBackToOriginal);

            //Remove the working copy of the original file
            FileUtility.DeleteFile(WorkingCopyOfOriginalFile);

            //Remove any remaining files in the working folder
            FileUtility.CleanFolder(WorkingFolder);
        }

        private static void Void<T>(T input)
        {
        }

        internal void StartExtractingThumbnails(Action<MultipagePageInfo> thumbnailLoadedCallback)
        {
            // A null callback is replaced by a no-op, so the loader can always invoke it.
            var callback = thumbnailLoadedCallback ?? Void;

            // The array is a snapshot in display order; the page objects themselves stay shared
            // with pageInfos.
            var pages = pageInfos.OrderBy(x => x.CurrentPageNumber).ToArray();
            thumbnailLoader.Start(pages, callback);
        }

        internal void StopExtractingThumbnails()
        {
            thumbnailLoader.Stop();
        }

        internal MultipagePageInfo GetCurrentPageInfo()
        {
            // The reader's current page is matched against OriginalPageNumber, not
            // CurrentPageNumber. Returns null when no page matches.
            return pageInfos.FirstOrDefault(x => x.OriginalPageNumber == BusinessEngine.Instance.FileOperations.FileReaderInterface.PageCurrent);
        }

        public void SavePresetForCurrentPage(GalretiaPresets presets)
        {
            var pageInfo = this.GetCurrentPageInfo();
            if (pageInfo == null)
            {
                return;
            }

            var presetGroups = new PresetGroups
            {
                InputSize            = true,
                ImageType            = true,
                LevelsAndThresholding = true,
                ColorAndPalette      = true,
                SharpenAndBlur       = true,
                RotationAndMirror    = true,
                Resize               = true
            };

            // Every group is included, so loading the preset restores all adjustments for the
            // page. The preset lives in the working folder, which Clear empties.
            presets.CreatePreset(pageInfo.PresetName, WorkingFolder, presetGroups, false);
        }

        public bool LoadPresetForNewPage(GalretiaPresets presets, MultipagePageInfo pageInfo)
        {
            // Pages outside this handler's list return false without loading anything.
            if (!pageInfos.Contains(pageInfo))
            {
                return false;
            }

            return presets.LoadPresetFromFile(pageInfo.PresetName, WorkingFolder, false);
        }
        
        public void UpdateThumbnail(MultipagePageInfo activePage, RectangleF rect)
        {
            if (activePage == null)
            {
                return;
            }

            // The thumbnail is extracted to a fresh unique name, so the existing thumbnail stays
            // in place until the new one has succeeded.
            String fileName = Path.Combine(WorkingFolder, Guid.NewGuid().ToString() + ".tmp");

            Task<TaskError> task = thumbnailLoader.ExtractThumbnail(activePage.OriginalPageNumber, fileName, true);
            // Blocks the calling thread until extraction ends.
            task.Wait();

            // A canceled extraction counts as a failure even when its result is OK; the partial
            // file is removed and the old thumbnail is kept.
            if (task.Result.Result != GalretiaResult.OK || task.Result.Canceled)
            {
                if (File.Exists(fileName))
                {
                    try
                    {
                        File.Delete(fileName);
                    }
                    catch (Exception ex)
                    {
                        Log.LogException(ex);
                    }
                }
            }
            else
            {
                try
                {
                    // Delete old thumbnail (if exists)
                    if (File.Exists(activePage.ThumbnailFilePath))
                    {
                        File.Delete(activePage.ThumbnailFilePath);
                    }

                    // Rename new thumbnail into place
                    File.Move(fileName, activePage.ThumbnailFilePath);
                }
                catch (Exception ex)
                {
                    Log.LogException(ex);
                }
            }
        }

        private bool SaveBitmapThumbnail(Bitmap bitmap, string fileName)
        {
            // Returns false without writing when no TIFF encoder is installed.
            ImageCodecInfo tiffEncoder = ImageCodecInfo.GetImageEncoders().FirstOrDefault(x => x.FormatID == ImageFormat.Tiff.Guid);

            if (tiffEncoder != null)
            {
                System.Drawing.Imaging.Encoder saveQuality = System.Drawing.Imaging.Encoder.Quality;
                EncoderParameters encoderParams = new EncoderParameters(1);
                encoderParams.Param[0] = new EncoderParameter(saveQuality, 100L);

                bitmap.Save(fileName, tiffEncoder, encoderParams);
                return true;
            }
            return false;
        }
    }
}
