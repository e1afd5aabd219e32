/*
 * Writes the non-deleted pages of a multipage document in current page order. For each page it
 * queues a state machine Export and blocks until NotifyExitExportingFile reports that page done,
 * then closes the document through the task engine. Initialize subscribes the handlers and forces
 * UseFileOnDisk on; Cleanup undoes both after ExportDocument returns or throws. When the user
 * names the file being read as the output, output goes to a temporary file, which after the close
 * replaces the original while the original becomes a hidden working copy.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Galretia.Errors;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.Settings.Preset;
using FileSystem = TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.TaskWrapper.TaskEngine;

namespace IxnoRel.StateMachine.Multipage
{
    internal class MultipageWriter
    {
        private readonly MultipageFileHandler m_fileHandler;

        private readonly GalretiaPresets m_presets;

        /// <summary>
        /// Set by StateMachine_NotifyExitExportingFile and polled by ExportPage to learn that the
        /// queued export finished.
        /// </summary>
        private bool finalEditDone = false;

        /// <summary>
        /// Set through the ref argument of DetermineMultipageFileName once output has been
        /// redirected to the temporary file.
        /// </summary>
        private bool savedToTemporaryFile = false;

        private bool oldUseFileOnDisk = false;

        private bool isFailed = false;

        private bool isCancelled = false;

        /// <summary>
        /// Starts with an empty handler, so it can be raised without a null check when nothing has
        /// subscribed.
        /// </summary>
        public event EventHandler<MultipageWriterFinalFileNameEventArgs> FinalFileName = (x, e) => { };

        internal MultipageWriter(MultipageFileHandler fileHandler, GalretiaPresets presets)
        {
            m_fileHandler = fileHandler;
            m_presets = presets;
        }

        private GalretiaFileOperations fo { get { return BusinessEngine.Instance.FileOperations; } }

        /// <summary>
        /// Exceptions from ExportDocument are logged and turned into Failure, so Cleanup runs
        /// either way. Cancel takes precedence: a run that is both cancelled and failed returns
        /// Cancel.
        /// </summary>
        public MultipageWriteResult Run()
        {
            Initialize();

            try
            {
                ExportDocument();
            }
            catch (Exception e)
            {
                GalretiaLog.Log.LogException(e, "Run");
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR, "Failed while saving to multi page file");

                this.isFailed = true;
            }

            this.Cleanup();

            if (this.isCancelled)
            {
                return MultipageWriteResult.Cancel;
            }

            if (this.isFailed)
            {
                return MultipageWriteResult.Failure;
            }

            return MultipageWriteResult.Success;
        }

        /// <summary>
        /// Resets every flag so the same instance can run again.
        /// </summary>
        private void Initialize()
        {
            this.isFailed = false;
            this.isCancelled = false;
            this.finalEditDone = false;
            this.savedToTemporaryFile = false;

            this.oldUseFileOnDisk = fo.UseFileOnDisk;
            fo.UseFileOnDisk = true;

            fo.MultipageNamingCanceled = false;

            // Both handlers refer to this instance and are removed again in Cleanup.
            BusinessEngine.Instance.StateMachine.NotifyExitExportingFile += this.StateMachine_NotifyExitExportingFile;
            BusinessEngine.Instance.Events.AskUserForFinalFilename += this.Events_NotifyFinalFileName;
        }

        private void Cleanup()
        {
            fo.UseFileOnDisk = this.oldUseFileOnDisk;

            BusinessEngine.Instance.StateMachine.NotifyExitExportingFile -= this.StateMachine_NotifyExitExportingFile;
            BusinessEngine.Instance.Events.AskUserForFinalFilename -= this.Events_NotifyFinalFileName;
        }

        private void StateMachine_NotifyExitExportingFile()
        {
            this.finalEditDone = true;

            // Cancellation is taken from the last task result after each page's export;
            // ExportDocument stops before the next page once it is set.
            this.isCancelled = (BusinessEngine.Instance.GeneralOperations.LastTaskResult == TaskResultType.Cancel);
        }

        /// <summary>
        /// Answers the final-file-name request with the possibly redirected name and reports both
        /// names to FinalFileName subscribers.
        /// </summary>
        private string Events_NotifyFinalFileName(string filename)
        {
            string finalByUser = filename;
            string finalByWriter = this.DetermineMultipageFileName(filename, ref savedToTemporaryFile);
            this.FinalFileName(this, new MultipageWriterFinalFileNameEventArgs(finalByUser, finalByWriter));
            return finalByWriter;
        }

        private void ExportDocument()
        {
            var activePages = this.m_fileHandler.Pages
                .Where(x => !x.IsDeleted)
                .OrderBy(x => x.CurrentPageNumber)
                .ToArray();
            // Cleared so that the first page targeting the original file creates new temporary and
            // working-copy names.
            m_fileHandler.TempFileForSavingBackToOriginal = String.Empty;

            foreach (var page in activePages)
            {
                if (this.isFailed || this.isCancelled)
                {
                    break;
                }

                this.ExportPage(page);
            }

            // CloseDocument is told whether the run failed; a close that is not OK also counts as
            // a failure.
            var closeTask = BusinessEngine.Instance.TaskEngine.CloseDocument(this.isFailed);
            closeTask.Wait();

            this.isFailed |= (closeTask.Result.Result != GalretiaResult.OK);

            // Pages lose their unsaved-changes flag only when the whole write succeeded.
            if (!this.isFailed)
            {
                foreach (var page in activePages)
                {
                    page.HasUnsavedChanges = false;
                }
            }

            // Move the working file to the final location
            if (!this.isFailed && savedToTemporaryFile)
            {
                /*
                 * 1. Move original to a working file name
                 * 2. Update the file operations and tell it the original
                 *    is now a working file
                 * 3. Move the temporary file back over the original.
                 */

                if (FileSystem.FileUtility.MoveFile(m_fileHandler.OriginalFileName, m_fileHandler.WorkingCopyOfOriginalFile, true))
                {
                    // Reached only after the original has been moved to the working-copy name; if
                    // this step fails, the original stays under that name.
                    if (!this.MoveOriginalToWorkingCopyAndTemporaryFileToOriginal())
                    {
                        this.isFailed = true;
                        GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.WARNING, "Failed to move original multi page file to a working copy and move the temporary file back onto the original");
                    }
                }
                else
                {
                    this.isFailed = true;
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.WARNING, "Failed to move original multi page file to a working copy");
                }
            }


        }

        /// <summary>
        /// Points the reader at the page's original number, resets the settings, loads the page's
        /// preset and queues Export. It then blocks the caller, polling every 250 ms, until the
        /// exit notification sets finalEditDone.
        /// </summary>
        private void ExportPage(MultipagePageInfo pageInfo)
        {
            fo.FileReaderInterface.PageCurrent = pageInfo.OriginalPageNumber;

            fo.OriginalSettings.Reset();
            fo.AdjustmentSettings.ResetParameters();
            
            m_fileHandler.LoadPresetForNewPage(m_presets, pageInfo);

            BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Export);

            while (!this.finalEditDone)
            {
                Thread.Sleep(250);
            }

            // Cleared so the next page waits for its own notification; a cancelled naming prompt
            // marks the run cancelled.
            this.finalEditDone = false;
            if (fo.MultipageNamingCanceled)
            {
                isCancelled = true;
            }
        }

        /// <summary>
        /// The caller has already moved the original to WorkingCopyOfOriginalFile. The reader is
        /// switched to that copy and the setting is read back. If it did not take, the working-copy
        /// flags are cleared and false is returned. Otherwise the flags record the copy and the
        /// original name, and the temporary file is moved onto the original.
        /// </summary>
        private bool MoveOriginalToWorkingCopyAndTemporaryFileToOriginal()
        {
            GalretiaFileOperations fo = BusinessEngine.Instance.FileOperations;

            this.TrySetWorkingCopyAsHiddenFile(m_fileHandler.WorkingCopyOfOriginalFile);

            fo.FileReaderInterface.CurrentFile = m_fileHandler.WorkingCopyOfOriginalFile;
            if (fo.FileReaderInterface.CurrentFile != m_fileHandler.WorkingCopyOfOriginalFile)
            {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.ERROR, "Failed to alter the input file to the working copy of the original multi page file");
                fo.FileReaderInterface.IsMultipageWorkingCopyFile = false;
                fo.FileReaderInterface.MultipageOriginalFile = String.Empty;

                return false;
            }

            fo.FileReaderInterface.IsMultipageWorkingCopyFile = true;
            fo.FileReaderInterface.MultipageOriginalFile = m_fileHandler.OriginalFileName;
            return FileSystem.FileUtility.MoveFile(m_fileHandler.TempFileForSavingBackToOriginal, m_fileHandler.OriginalFileName, true);
        }

        /// <summary>
        /// Errors are only logged, so a working copy that stays visible does not stop the move.
        /// </summary>
        private void TrySetWorkingCopyAsHiddenFile(string workingCopyOfOriginalFile)
        {
            try
            {
                FileInfo fi = new FileInfo(workingCopyOfOriginalFile);
                if (fi.Exists)
                {
                    fi.Attributes = fi.Attributes | FileAttributes.Hidden;
                }
            }
            catch (Exception e)
            {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.WARNING, "Failed to mark the working copy file '" + workingCopyOfOriginalFile + "' as a hidden file:" + e.Message);
            }
        }

        /// <summary>
        /// Re-targets the file name requested from the user. If the
        /// file name is that of the original file in a multi page
        /// session then that name can not be used as we will need
        /// to move the new file into that place when done. Also,
        /// the original is locked for writing as we need to write to
        /// it later. Thus, we will return a name derived from the
        /// filenameFromEvents and unique to this file.
        /// </summary>
        private string DetermineMultipageFileName(string finalFileName, ref bool savedToTemporaryFile)
        {
            var fo = BusinessEngine.Instance.FileOperations;

            // The comparison ignores case, so C:\Docs\A.tif matches c:\docs\a.tif.
            if (finalFileName.Equals(fo.FileReaderInterface.CurrentFile, StringComparison.OrdinalIgnoreCase))
            {
                // The user has selected to overwrite the current file
                // We will need to use separate files for writing the
                // final file when the user is done with the multi page file
                // and in that instance we need to move the original,
                // move the new output file to the final name and finally
                // set the original file back to the correct name
                if (String.IsNullOrEmpty(m_fileHandler.TempFileForSavingBackToOriginal))
                {
                    // Names are made once per run. For original C:\docs\a.tif, output goes to
                    // C:\docs\temp_a.tif and the working copy will be C:\docs\$a.tif.
                    m_fileHandler.TempFileForSavingBackToOriginal = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(m_fileHandler.OriginalFileName), "temp_" + System.IO.Path.GetFileName(m_fileHandler.OriginalFileName));
                    m_fileHandler.WorkingCopyOfOriginalFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(m_fileHandler.OriginalFileName), "$" + System.IO.Path.GetFileName(m_fileHandler.OriginalFileName));
                    savedToTemporaryFile = true;
                }

                return m_fileHandler.TempFileForSavingBackToOriginal;
            }
            else
            {
                // Any other name is used unchanged and leaves savedToTemporaryFile as it was.
                return finalFileName;
            }
        }
    }
}
