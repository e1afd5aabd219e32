using System;
using System.Collections.Generic;
using System.Globalization;
using GalretiaLog;
using TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.TaskWrapper.File;
using TELSALIA.Logic.TaskWrapper.TaskEngine;
using Galretia.Errors;
using IxnoRel.Primitives;
using IxnoRel.Settings;
using IxnoRel.Settings.Group;
using IxnoRel.StateMachine.ScanHistoryManagement;
using IxnoRel.TaskEngine;

namespace IxnoRel.StateMachine.State
{
	#region StateExportingScan

	/// <summary>
	/// The state exporting scan.
	/// </summary>
	class StateExportingScan : StateScanBase
	{
		#region Members and Properties

		/// <summary>
		/// Gets the scan operations.
		/// </summary>
		static GalretiaScanOperations so { get { return BusinessEngine.Instance.ScanOperations; } }

		/// <summary>
		/// Gets the general operations.
		/// </summary>
		static GalretiaGeneralOperations go { get { return BusinessEngine.Instance.GeneralOperations; } }

		/// <summary>
		/// Gets the file list.
		/// </summary>
		List<string> filenames;

		/// <summary>
		/// Gets a value indicating whether we should export set.
		/// </summary>
		/// <returns>
		///   <c>true</c> if we should export set; otherwise, <c>false</c>.
		/// </returns>
		public static bool ShouldExportSet
		{
			// True only when multipage or set output is requested, the destination is a printer
			// and the set handler has pages waiting to be exported; Enter, SetupTarget and Exit
			// all branch on it, so it must give the same answer for the whole life of the state.
			get { return so.ShouldOutputMultipageOrSet && so.DestinationSettings.Destination.IsPrinter() && BusinessEngine.Instance.SetHandler.ShouldExportSet; }
		}

		#endregion


		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="StateExportingScan"/> class.
		/// </summary>
		internal StateExportingScan()
		{
			// The state subscribes itself once in the constructor, so each instance must be
			// created only once or Enter and Exit would run several times per transition.
			BusinessEngine.Instance.StateMachine.NotifyEntryExportingScan += Enter;
			BusinessEngine.Instance.StateMachine.NotifyExitExportingScan += Exit;
		}

		#endregion


		#region Event handlers

		/// <summary>
		/// Enter the state
		/// </summary>
		protected override void Enter()
		{
			base.Enter();

			so.Scanning = true;

			// Without a task engine no transfer can start; cancelling here leaves the state
			// machine to roll back instead of waiting for a TaskFinished that would never come.
			if (BusinessEngine.Instance.TaskEngine == null)
			{
				Log.WriteLine(Log.Level.Error, "TaskEngine == null");
				Cancel();
				return;
			}

			TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions options = TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions.Default;

			// This method also initializes the scan
			if (!Setup(ref options))
				return;

			// Remote setup runs after Setup so that remote commands can override the local target
			// and file options.
			go.RemoteHandler.ApplyRemoteSetup(ref options);
			
			// The history entry is prepared before the transfer starts, so it records the settings
			// and target file that this scan actually uses.
			SetupScanHistory();

			// The book geometry is cached from the original edit settings before scanning; the
			// spine radius is stored in inches so it does not depend on the current unit.
			if (so.BookSession != GalretiaScanOperations.BookSessionType.Off)
			{
				so.LastBookSize.Left = so.OriginalSettingsEdit.XOffset.Value;
				so.LastBookSize.Top = so.OriginalSettingsEdit.YOffset.Value;
				so.LastBookSize.Width = so.OriginalSettingsEdit.Width.Value;
				so.LastBookSize.Length = so.OriginalSettingsEdit.Length.Value;
				so.LastBookSpineRadiusInInches = GalretiaUnits.ScanEdit.ConvertFromCurrent(so.OriginalSettingsEdit.SpineCropRadius.Value, unitType.inch);
			}

			// Scan and handle the destination that is not a file
			options.transferType = TELSALIA.Logic.TaskWrapper.TaskEngine.TransferType.Copy;
			// With nesting turned off, each scanned file is exported separately so that every file
			// prints as its own job.
			if (ShouldExportSet && !go.PrinterSettings.Nesting.Value)
			{
				// Export to print with a single file (must use the TransferType.Export to make the printing single per scanned file)
				options.transferType = TELSALIA.Logic.TaskWrapper.TaskEngine.TransferType.Export;
			}
			else if (so.ShouldOutputMultipageOrSet && !so.DestinationSettings.Destination.IsPrinter())
			{
				// We use the copy transfer if the we are scanning an collection of files and the destination is 
				// not printer (since we need to do the scan 2 time if we are importing.
				options.transferType = TELSALIA.Logic.TaskWrapper.TaskEngine.TransferType.CopyMultiPage;
			}

			// TaskFinished runs on the task continuation, not on the caller's thread, once the
			// transfer completes.
			TaskEngine.Transfer(options).ContinueWith(x =>
			{
				if (x.IsFaulted || x.IsCanceled)
				{
					GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Exception, "Transfer did not complete: " + x.Exception);
					Cancel();
					return;
				}
				TaskFinished(x.Result);
			});
		}

		/// <summary>
		/// Leaving this state (rolling back last operation).
		/// </summary>
		protected override void Exit()
		{
			// The accounting record is written whenever the destination is a printer, before the
			// result is checked, so failed and cancelled print jobs are recorded as well.
			if (so.DestinationSettings.Destination.IsPrinter())
			{
				AccountingHelper.SetAccountingPrintRecord(so.ScannerSettings, go.PrinterSettings, go.PrinterPropertyInterface);
			}

			// The set is closed before the result is handled; UpdateSet below only adds items
			// while the set is still open.
			if (ShouldExportSet)
				BusinessEngine.Instance.SetHandler.Close();

			if (go.LastTaskResult == TaskResultType.OK)
			{
				//Reset any parameter changed flag since we just did a scan
				so.ParameterChangedSinceLastSave = false;

				switch (so.DestinationSettings.Destination)
				{
					case DestinationType.File:
						so.CheckThatScannedFileExists();
						break;

					case DestinationType.Email:
						so.SendEmail();
						break;

					case DestinationType.Printer:
						UpdateSet();
						break;
				}

				//Update the scan history entry if we should export a scanhistory entry..
				//(In history mode we are alrteady setting the preview mode, then skipping)
				if (!go.History.Active && ScanHistoryManager.Enabled)
				{
					go.History.CurrentScanEntry.Preview = false;
					ScanHistoryManager.Update();
				}
			}
			else
			{
				//Cancel the scan history entry we should export a scanhistory entry..
				TELSALIA.Logic.IO.FileSystem.FileUtility.DeleteFiles(so.DestinationSettings.SaveFileNames);
				// On failure or cancel, any partly written output files are deleted and the cached
				// names are dropped, so the next scan does not reuse names that no longer exist.
				so.DestinationSettings.SaveFileNames.Clear();

				// In history mode the selected entry belongs to an earlier scan and is left alone;
				// only a new entry is cancelled.
				if (!go.History.Active && ScanHistoryManager.Enabled)
					go.History.CancelLatest();
			}
		}

		/// <summary>
		/// Adds the scanned page to the set if the set is openned.
		/// </summary>
		private void UpdateSet()
		{
			SetHandler setHandler = BusinessEngine.Instance.SetHandler;
			if (setHandler.IsOpen)
				setHandler.UpdateCurrentItems();
		}

		#endregion


		#region Private methods

		/// <summary>
		/// Setups the scan history manager.
		/// </summary>
		private static void SetupScanHistory()
		{
			if (go.History.Active)
			{
				go.History.Saving = true;
				ScanEntry entry = go.History.SelectedScanEntry;
				// In history mode the settings are written into the selected entry's files, so
				// that entry is overwritten with the current setup.
				BusinessEngine.Instance.Settings.SaveTaskSettings(SettingsLevelFlags.Scan, entry.GeneralSettingsFile, entry.ScannerSpecificSettingsFile, entry.IndexedColorFile);
				string filename, destination;
				ScanEntry.ScanModeEnum scanMode;
				StateImportingScan.PrepareOrUpdateScanEntry(out filename, out destination, out scanMode);
				entry.ScanMode = scanMode;
				entry.TargetFile = filename;
				entry.Destination = destination;
			}
			else if (ScanHistoryManager.Enabled)
			{
				//Save setup of the latest entry.
				ScanEntry entry = go.History.CurrentScanEntry;
				BusinessEngine.Instance.Settings.SaveTaskSettings(SettingsLevelFlags.Scan, entry.GeneralSettingsFile, entry.ScannerSpecificSettingsFile, entry.IndexedColorFile);
				string filename, destination;
				ScanEntry.ScanModeEnum scanMode;
				StateImportingScan.PrepareOrUpdateScanEntry(out filename, out destination, out scanMode);
				entry.ScanMode = scanMode;
				entry.TargetFile = filename;
				entry.Destination = destination;
			}
		}

		/// <summary>
		/// Sets up the transfer options.
		/// </summary>
		/// <param name="options">The options.</param>
		/// <returns>Last operation succeeded?</returns>
		private bool Setup(ref TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions options)
		{
			// Update scan settings
			IxnoRelErrors.IxnoRelErrorValue error = so.UpdateScanSettings(GalretiaScanOperations.UpdateScanSettingsType.Export, ref options);
			if (error != IxnoRelErrors.IxnoRelErrorValue.NoError)
			{
				NotifyAndCancel(error);
				return false;
			}

			options.sourceOptions.source = TELSALIA.Logic.TaskWrapper.TaskEngine.TransferSourceType.Scanner;

			if (!SetupTarget(ref options))
			{
				Cancel();
				return false;
			}

			return true;
		}

		/// <summary>
		/// Setups the target options.
		/// </summary>
		/// <param name="options">The options.</param>
		/// <returns>Last operation succeeded?</returns>
		private bool SetupTarget(ref TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions options)
		{
			// The spine radius is passed in pixels, and only for book output; 0 turns spine
			// handling off.
			options.targetOptions.spineRadius = so.ShouldOutputBook
			                                    	? (int)GalretiaUnits.ScanEdit.ConvertFromCurrent(so.OriginalSettingsEdit.SpineCropRadius.Value, unitType.pixels)
			                                    	: 0;

			switch (so.DestinationSettings.Destination)
			{
				case DestinationType.File:
				case DestinationType.Email:
					return SetupSave(ref options);

				case DestinationType.Printer:
					// In import mode or if we should export to print then setup printing
					if (ShouldExportSet)
						return SetupExportSet(ref options);

					// Is multipage mode... we cannot scan directly to print
					if (so.ShouldOutputMultipageOrSet)
						return SetupUpdateSet(ref options);

					// Else just import to preview
					return SetupPrint(ref options);

				case DestinationType.Twain:
					options.targetOptions.target = TELSALIA.Logic.TaskWrapper.TaskEngine.TransferTargetType.Buffer;
					return true;

				case DestinationType.Memory:
					options.targetOptions.target = TELSALIA.Logic.TaskWrapper.TaskEngine.TransferTargetType.Preview;
					return true;

				default:
					// An unknown destination is logged and returns false, which makes Setup cancel
					// the state.
					Log.WriteLine(Log.Level.Error, string.Format(CultureInfo.InvariantCulture, "Invalid destination ({0})", so.DestinationSettings.Destination));
					return false;
			}
		}

		/// <summary>
		/// Setups the save options.
		/// </summary>
		/// <param name="options">The options.</param>
		/// <returns>Last operation succeeded?</returns>
		private bool SetupSave(ref TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions options)
		{
			options.targetOptions.target = so.ShouldOutputBook ? TELSALIA.Logic.TaskWrapper.TaskEngine.TransferTargetType.File2Files : TELSALIA.Logic.TaskWrapper.TaskEngine.TransferTargetType.File1File;

			// A book scanned as separate pages writes two files, one per page; in multipage or set
			// mode both pages go into a single file name.
			int outputFiles = (so.ShouldOutputBook && !so.ShouldOutputMultipageOrSet ? 2 : 1);
			
			// Existing names are reused only when the file destination is unchanged and names are
			// cached; otherwise a remote rescan path takes priority over building new names.
			if (!so.HasFileDestinationChanged && so.DestinationSettings.SaveFileNames.Count > 0)
			{
				// Use the previous filename from destination (we did not change it)
				filenames = so.DestinationSettings.SaveFileNames;
			}
			else if (go.RemoteHandler.ShouldRescan)
			{
				// Use filenames from remote command
				filenames = new List<string> {go.RemoteHandler.RescanPath};
				// The rescan path is cleared once it has been taken, so a later scan does not
				// write to the same path again.
				go.RemoteHandler.SetRescanPath("");
			}
			else
			{
				// Build a user chosen filename
				filenames = FilenameHandler.CreateFinalFilenames(so.DestinationSettings, false, outputFiles);
			}

			// A null list means no file names could be created, for example when the user
			// cancelled, and the scan is aborted.
			if (filenames == null)
			{
				return false;
			}

			// Update output path, framestore, output format, output settings, and path buffer
			UpdateOutputFileSettings.ApplyWriterOptions(ref options, so.DestinationSettings, so.ScannerPropertyInterface, so.ScannerSettings.ScanMode.Value, filenames);

			// Cache for scan history
			so.DestinationSettings.SaveFileNames = filenames;

			// Cache the latest used destination
			so.UpdateLastFileDestination();

			return true;
		}

		/// <summary>
		/// Setups the export set options.
		/// </summary>
		/// <param name="options">The options.</param>
		/// <returns>Last operation succeeded?</returns>
		private bool SetupExportSet(ref TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions options)
		{
			// Setup for printing
			if (!SetupPrint(ref options))
				return false;

			// Clear the number of copies on the printer if the driver does not support the virtual page copy
			if (go.PrinterPropertyInterface.Copies > 1 && !go.PrinterPropertyInterface.IsCollateSupported)
			{
				// Could not set the number of pages, so we send it to the setup (virtual copy nbr = paper copy nbr)
				options.copies = go.PrinterPropertyInterface.Copies;
				// The copy count is moved into the transfer options and the printer is set to 1,
				// so copies are not multiplied by both the driver and the transfer.
				go.PrinterPropertyInterface.Copies = 1;
			}

			// Printing to printer
			options.targetOptions.target = TELSALIA.Logic.TaskWrapper.TaskEngine.TransferTargetType.Printer;

			// Configure for input from file
			options.sourceOptions.source = TransferSourceType.File;

			if (go.PrinterSettings.Nesting.Value)
			{
				// Using nesting export
				options.sourceOptions.fileOptions.format = FileFormatType.NestingXml;
				double width = go.PrinterPropertyInterface.SelectedMediaWidth;
				// A media width of zero or near zero means it is unknown, and the nesting default
				// is kept.
				if (width > 0.001)
					options.sourceOptions.fileOptions.nestingOptions.max_width = (float)width;
			}
			else
			{
				// Use normal sequence export
				options.sourceOptions.fileOptions.format = FileFormatType.NestingSequence;
			}

			// The print job reads back the set's stored files, in reverse order when the printer
			// setting asks for it.
			options.sourceOptions.fileOptions.pathOptions.inputPath = BusinessEngine.Instance.SetHandler.GenerateFileList(go.PrinterSettings.ReverseOrder.Value);

			// Restore margin options
			TELSALIA.Logic.TaskWrapper.Filter.FilterPrinterMarginsOptions printerMarginOptions = options.filterOptions.printerMarginOptions;

			// Reset filter options
			options.filterOptions = TELSALIA.Logic.TaskWrapper.Filter.FilterCollectionOptions.Default;

			// Add back margin options
			options.filterOptions.printerMarginOptions = printerMarginOptions;

			// Intentionally reset remote query commands ready state for next print job,
			// such as job status
			go.RemoteHandler.SetCurrentState(RemoteHandler.StateType.None, true);

			return true;
		}

		/// <summary>
		/// Setups the update set options.
		/// </summary>
		/// <param name="options">The options.</param>
		/// <returns>Last operation succeeded?</returns>
		private bool SetupUpdateSet(ref TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions options)
		{
			//Print page
			options.targetOptions.target = so.ShouldOutputBook ? TELSALIA.Logic.TaskWrapper.TaskEngine.TransferTargetType.File2Files : TELSALIA.Logic.TaskWrapper.TaskEngine.TransferTargetType.File1File;

			// The first page of a set opens it; later pages write to the set's current file names
			// or to a remote rescan path.
			SetHandler setHandler = BusinessEngine.Instance.SetHandler;
			if (!setHandler.IsOpen)
			{
				setHandler.Open();
			}
			else if (go.RemoteHandler.ShouldRescan)
			{
				// Use filenames from remote command
				so.DestinationSettings.SaveFileNames = new List<string> {go.RemoteHandler.RescanPath};
				go.RemoteHandler.SetRescanPath("");
			}
			else
			{
				// Use the last scanned (cached) filename
				so.DestinationSettings.SaveFileNames = setHandler.CurrentFilenames;
			}

			// Set set master file
			options.targetOptions.file1.fileFormat = FileFormatType.Tiff6Ifd;
			// This assumes SaveFileNames has at least one entry; the second file is set only when
			// a second entry exists.
			options.targetOptions.file1.baseOptions.outputPath = so.DestinationSettings.SaveFileNames[0];
			options.targetOptions.file1.tifOptions.compression = TELSALIA.Logic.TaskWrapper.File.TiffCompressionType.LZW;

			if (so.ShouldOutputBook && so.DestinationSettings.SaveFileNames.Count > 1)
			{
				// Set set slave file
				options.targetOptions.twoFiles = true;            
				options.targetOptions.file2.fileFormat = FileFormatType.Tiff6Ifd;
				options.targetOptions.file2.baseOptions.outputPath = so.DestinationSettings.SaveFileNames[1];
				options.targetOptions.file2.tifOptions.compression = TELSALIA.Logic.TaskWrapper.File.TiffCompressionType.LZW;
			}

			// Remote setup is applied here as well so that remote options override the set's file
			// settings.
			go.RemoteHandler.ApplyRemoteSetup(ref options);

			return true;
		}

		/// <summary>
		/// Setups the print options.
		/// </summary>
		/// <param name="options">The options.</param>
		/// <returns>Last operation succeeded?</returns>
		private bool SetupPrint(ref TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions options)
		{
			//If should export set then print all pages
			options.targetOptions.target = so.ShouldOutputBook && !ShouldExportSet ? TransferTargetType.WorkingCopyAndPreview : TELSALIA.Logic.TaskWrapper.TaskEngine.TransferTargetType.Printer;

			// Print given presets
			string printerName = go.PrinterSettings.Printer.Value;
			// With no printer configured the user is asked to choose one; if the user cancels, the
			// setup fails and the scan is cancelled.
			if (printerName == null || printerName.Length < 1)
			{
				if (!BusinessEngine.Instance.Events.FireAskUserToSelectPrinterOrCancel(printerName))
					return false;
				// Update the printer setting
				printerName = go.PrinterSettings.Printer.Value;
			}

			// The preset must be loaded before quality, copies and paper source are set, because
			// loading it replaces those printer properties.
			go.PrinterPropertyInterface.LoadPreset(printerName, false);

			// Set job name from the scanner name
			if (Properties.IsSupported("IMG_IO_P_JobName"))
			{
				string jobName = PrinterSettings.CreateJobName(so.ScannerSettings.Scanner.Value);
				Properties.SetValue("IMG_IO_P_JobName", jobName);
			}

			// Setup output quality
			if (go.PrinterPropertyInterface.IsQualitySupported)
				go.PrinterPropertyInterface.Quality = go.PrinterSettings.Quality.ValueLocalized;

			// Number of copies
			go.PrinterPropertyInterface.Copies = go.PrinterSettings.Copies.Value;

			// PaperSource
			if (go.PrinterPropertyInterface.IsPaperSourceSupported)
				go.PrinterPropertyInterface.PaperSource = go.PrinterSettings.PaperSource.ValueLocalized;

			// Account for printer margins
			PrinterHelper.CompensateForPrinterMargins(ref options, true, GalretiaUnits.ScanEdit.CurrentDpi);

			return true;
		}
		#endregion
	}

	#endregion
}
