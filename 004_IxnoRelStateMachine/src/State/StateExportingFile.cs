/*
 * Exports the current file to a file or a printer when the state machine enters the exporting-file
 * state. Enter chooses memory or disk as the source, sets up the target, applies the file edit
 * settings and starts a TaskEngine transfer. The transfer's outcome is then turned into a Done or
 * Cancel event. Exit writes a print accounting record for printer destinations, then either checks
 * the saved file or deletes the outputs, depending on LastTaskResult. Enter clears and fills
 * SaveFileNames, and Exit reads it.
 */
using IxnoRel.Settings.Group;
using TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.TaskWrapper.TaskEngine;

namespace IxnoRel.StateMachine.State
{
    using IxnoRel.TaskEngine;
    using GalretiaLog;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    internal class StateExportingFile : StateFileBase
    {
        internal StateExportingFile()
        {
            BusinessEngine.Instance.StateMachine.NotifyEntryExportingFile += Enter;
            BusinessEngine.Instance.StateMachine.NotifyExitExportingFile += Exit;
        }

        protected override void Enter()
        {
            base.Enter();
            var fo = BusinessEngine.Instance.FileOperations;
            // Clearing the names first means Exit only checks or deletes files named during this
            // export.
            fo.DestinationSettings.SaveFileNames.Clear();
            if (BusinessEngine.Instance.TaskEngine == null)
            {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Exception, "TaskEngine == null");
                Cancel();
                return;
            }

            var options = TransferOptions.Default;
            SetupSource(ref options);
            // A false return means no valid destination, or the user cancelled the naming or
            // printer choice. Exporting is not yet set at this point, so nothing needs resetting.
            if (!SetupTarget(ref options))
            {
                Cancel();
                return;
            }

            // Exporting is set only once source and target are ready. It is reset if the edit
            // settings below return an error.
            fo.Exporting = true;

            var error = fo.UpdateFileEditSettings(ref options);
            if (error != Galretia.Errors.IxnoRelErrors.IxnoRelErrorValue.NoError)
            {
                NotifyAndCancel(error);
                fo.Exporting = false;
                return;
            }

            // Multipage export selects MemoryToMultipage; otherwise MemoryToFile is used.
            options.transferType = fo.MultipageExport ? TransferType.MemoryToMultipage : TransferType.MemoryToFile;
            TaskEngine.Transfer(options).ContinueWith(x =>
            {
                // A faulted or cancelled transfer has no Result to read, so Cancel is queued
                // directly. Otherwise TaskFinished chooses Done or Cancel from the TaskError.
                if (x.IsFaulted || x.IsCanceled)
                {
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Exception, "Transfer did not complete: " + x.Exception);
                    Cancel();
                    return;
                }
                TaskFinished(x.Result);
            });
        }

        protected override void Exit()
        {
            var fo = BusinessEngine.Instance.FileOperations;
            var go = BusinessEngine.Instance.GeneralOperations;

            // The accounting record is written for printer destinations whatever the outcome of
            // the transfer.
            if (fo.DestinationSettings.Destination.IsPrinter())
            {
                AccountingHelper.SetAccountingPrintRecord(fo.AdjustmentSettings, go.PrinterSettings, go.PrinterPropertyInterface);
            }

            // Only an OK result keeps the outputs. After Cancel or Error, every file listed in
            // SaveFileNames is deleted and the list is emptied.
            if (go.LastTaskResult == TaskResultType.OK)
            {
                fo.ParameterChangedSinceLastSave = false;
                CheckThatSavedFileExists();
            }
            else
            {
                FileUtility.DeleteFiles(fo.DestinationSettings.SaveFileNames);
                fo.DestinationSettings.SaveFileNames.Clear();
            }
        }

        private void SetupSource(ref TransferOptions options)
        {
            var fo = BusinessEngine.Instance.FileOperations;
            // Memory is the source only when a file is loaded and the disk copy is not to be used.
            // Otherwise the transfer reads the reader's current file path and current page from
            // disk.
            if (fo.HaveLoadedFile && !fo.UseFileOnDisk)
            {
                options.sourceOptions.source = TransferSourceType.Memory;
            }
            else
            {
                options.sourceOptions.source = TransferSourceType.File;
                options.sourceOptions.fileOptions.pathOptions.inputPath = fo.FileReaderInterface.CurrentFile;
                options.sourceOptions.page = fo.FileReaderInterface.PageCurrent;
            }
        }

        private bool SetupTarget(ref TransferOptions options)
        {
            var fo = BusinessEngine.Instance.FileOperations;
            switch (fo.DestinationSettings.Destination)
            {
                case DestinationType.Printer:
                    return SetupPrinter(ref options);
                case DestinationType.File:
                    return SetupFile(ref options);
            }
            // Any destination other than Printer or File is logged and fails the setup.
            GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Exception, string.Format(CultureInfo.InvariantCulture,
                "Invalid destination ({0})", fo.DestinationSettings.Destination));
            return false;
        }

        private bool SetupFile(ref TransferOptions options)
        {
            var fo = BusinessEngine.Instance.FileOperations;
            // With a document already open in the task engine, no target or file name is set here,
            // and the export goes ahead.
            if (BusinessEngine.Instance.TaskEngine.IsDocumentOpen)
            {
                return true;
            }

            options.targetOptions.target = TransferTargetType.File1File;

            // The null-conditional index yields null when no name list comes back. A null or empty
            // name marks multipage naming as cancelled and stops the export.
            var filename = FilenameHandler.CreateFinalFilenames(fo.DestinationSettings, false, 1)?[0];
            if (string.IsNullOrEmpty(filename))
            {
                fo.MultipageNamingCanceled = true;
                return false;
            }

            // The user may replace the proposed name. The returned name becomes the only entry in
            // SaveFileNames and is passed to the writer options.
            filename = BusinessEngine.Instance.Events.FireAskUserForFinalFilename(filename);

            GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Low, "File2File: " + filename);

            fo.DestinationSettings.SaveFileNames = new List<string> { filename };
            UpdateOutputFileSettings.ApplyWriterOptions(ref options,
                fo.DestinationSettings, null,
                fo.AdjustmentSettings.ScanMode.Value,
                fo.DestinationSettings.SaveFileNames);
            return true;
        }

        private bool SetupPrinter(ref TransferOptions options)
        {
            var fo = BusinessEngine.Instance.FileOperations;
            var go = BusinessEngine.Instance.GeneralOperations;
            // Margin compensation runs before the open-document check, so it applies in both
            // cases.
            PrinterHelper.CompensateForPrinterMargins(ref options, true, fo.FileReaderInterface.Resolution);
            if (BusinessEngine.Instance.TaskEngine.IsDocumentOpen)
            {
                return true;
            }

            options.targetOptions.target = TransferTargetType.Printer;

            var printer = go.PrinterSettings.Printer.Value;
            // With no printer set, the user is asked to pick one. A false answer cancels the
            // export; after a true answer the printer setting is read again.
            if (printer == null || printer.Length < 1)
            {
                if (!BusinessEngine.Instance.Events.FireAskUserToSelectPrinterOrCancel(printer))
                {
                    return false; // No printer, don't try preset
                }
                printer = go.PrinterSettings.Printer.Value;
            }
            go.PrinterPropertyInterface.LoadPreset(printer, false);

            var filename = Path.GetFileName(fo.FileReaderInterface.CurrentFile);
            // The job name is built from the current file's name without its directory. It is set
            // only when the property interface supports the job-name property.
            if (Properties.IsSupported("IMG_IO_P_JobName"))
            {
                var jobName = PrinterSettings.CreateJobName(filename);
                Properties.SetValue<string>("IMG_IO_P_JobName", jobName);
            }
            // Quality and paper source are applied only when the printer interface supports them,
            // while the copy count is always applied.
            if (go.PrinterPropertyInterface.IsQualitySupported)
            {
                go.PrinterPropertyInterface.Quality = go.PrinterSettings.Quality.ValueLocalized;
            }
            go.PrinterPropertyInterface.Copies = go.PrinterSettings.Copies.Value;
            if (go.PrinterPropertyInterface.IsPaperSourceSupported)
            {
                go.PrinterPropertyInterface.PaperSource = go.PrinterSettings.PaperSource.ValueLocalized;
            }
            return true;
        }

        private void CheckThatSavedFileExists()
        {
            var fo = BusinessEngine.Instance.FileOperations;
            // Nothing is checked while a document is open. Otherwise only the first saved name is
            // tested, and a missing file is reported through an event.
            if (BusinessEngine.Instance.TaskEngine.IsDocumentOpen)
            {
                return;
            }

            if (fo.DestinationSettings.SaveFileNames.Count > 0 &&
                !File.Exists(fo.DestinationSettings.SaveFileNames[0]))
            {
                BusinessEngine.Instance.Events.FireNotifySavedFileMissing();
            }
        }
    }
}
