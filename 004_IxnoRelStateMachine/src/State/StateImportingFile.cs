using System;
using GalretiaLog;
using TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.TaskWrapper.TaskEngine;
using IxnoRel.Features.ColorManagement;
using IxnoRel.Primitives;
using IxnoRel.Primitives.History;
using IxnoRel.Settings.Group;
using IxnoRel.TaskEngine;

namespace IxnoRel.StateMachine.State
{
	#region StateFileBase

	/// <summary>
	/// Marks every file state as part of the File state group; GetFileTaskParameterList uses this
	/// group to decide which undo entries belong to file import.
	/// </summary>
	abstract class StateFileBase : StateBase
	{
		protected override void Enter()
		{
			base.Enter();
			BusinessEngine.Instance.GeneralOperations.CurrentStateGroup = StateGroup.File;
		}
	}

	#endregion


	#region StateImportingFile

	/// <summary>
	/// The Sate that is imported. 
	/// </summary>
	class StateImportingFile : StateFileBase
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="StateImportingFile"/> class.
		/// </summary>
		internal StateImportingFile()
		{
			BusinessEngine.Instance.StateMachine.NotifyEntryImportingFile += Enter;
			BusinessEngine.Instance.StateMachine.NotifyExitImportingFile += Exit;
		}

		#endregion


		#region Event handlers

		/// <summary>
		/// Perform operations on entering the state.
		/// </summary>
		protected override void Enter()
		{
			// The earlier file data, analysis results and adjustments are cleared before the
			// dialog, so nothing from the previous file is left behind if the user cancels.
			base.Enter();

			GalretiaFileOperations fo = BusinessEngine.Instance.FileOperations;
			GalretiaGeneralOperations go = BusinessEngine.Instance.GeneralOperations;

			// Clears any data
			ClearDataManager();

			//Clear the analysis results when we import a new file.
			go.Analysis.DetectionResults.ClearAll();
			go.Analysis.BuildAnalysisStack(true);

			fo.AdjustmentSettings.Reset();

			// Clear save filenames
			fo.DestinationSettings.SaveFileNames.Clear();

			// Open a file dialog until a file was selected or canceled
			while (!IsFilePresent())
			{
				// Open file dialog. If CANCEL was pressed then cancel operation, otherwise try again. 
				if (!BusinessEngine.Instance.Events.FireAskUserToSelectFileOrCancel())
				{
					// Cancelling the dialog cancels the state, and no transfer is started.
					Cancel();
					return;
				}
			}

			// Update current dpi in units
			GalretiaUnits.File.CurrentDpi = fo.FileReaderInterface.Resolution;

			// Init a transfer
			TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions options = TELSALIA.Logic.TaskWrapper.TaskEngine.TransferOptions.Default;

			//Fill open galretia memory settings options
			FillMemoryOptions(ref options);

			// Load the filename and destination options from task engine and store it to settings
			bool histActive = HistoryActionManager.Instance.HistoryEnabled;
			// History is turned off so that the scan-mode and bit-depth values taken from the file
			// are not recorded as undoable user changes.
			HistoryActionManager.Instance.HistoryEnabled = false;

			//Assure any user changes after import to output scan mode is preserved.
			fo.AdjustmentSettings.ScanMode.Value = fo.FileReaderInterface.NativeScanMode;
			fo.DestinationSettings.ScanMode.Value = fo.FileReaderInterface.NativeScanMode;
			fo.DestinationSettings.PngSaveAs16Bit.Value = fo.FileReaderInterface.Is16Bit;
			fo.DestinationSettings.TiffSaveAs16Bit.Value = fo.FileReaderInterface.Is16Bit;
			HistoryActionManager.Instance.HistoryEnabled = histActive;

			// Update the size and resolution parameters. This will also update the task engine with these (changed) parameters
			fo.UpdateFileEditSettings(ref options);

			// Set the input path file and image format
			// Empty image path (ctor default) to indicate reading from file (not from scanner as before)
			options.sourceOptions.page = fo.FileReaderInterface.PageCurrent;
			// The source is the selected file, which is read into the preview.
			options.sourceOptions.source = TELSALIA.Logic.TaskWrapper.TaskEngine.TransferSourceType.File;
			options.sourceOptions.fileOptions.pathOptions.inputPath = fo.FileReaderInterface.CurrentFile;
			options.targetOptions.target = TELSALIA.Logic.TaskWrapper.TaskEngine.TransferTargetType.Preview;

			// Set embedded icc profile when available (update embedded icc).
			GalretiaColorManagementInputIcc.UpdateEmbeddedIccGuid();
			// The embedded ICC GUID is refreshed first so that the path matches the file being
			// loaded.
			options.sourceOptions.fileOptions.pathOptions.outputIccPath = GalretiaColorManagementInputIcc.CurrentEmbeddedIcc;

			// Start a copy transfer into the working copy.
			options.transferType = TELSALIA.Logic.TaskWrapper.TaskEngine.TransferType.Copy;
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
		/// Performed on exiting the state
		/// </summary>
		protected override void Exit()
		{
			GalretiaFileOperations fo = BusinessEngine.Instance.FileOperations;

			// Keep record of the loaded file (even if wrong format)
			fo.CurrentlyLoadedFile = fo.FileReaderInterface.CurrentFile;

			// Empty filename means no file was loaded
			if (String.IsNullOrEmpty(fo.FileReaderInterface.CurrentFile))
				return;

			// Do below without history
			bool histActive = HistoryActionManager.Instance.HistoryEnabled;
			// The size and preset resets below are made without history; the matching undo entries
			// are removed explicitly further down.
			HistoryActionManager.Instance.HistoryEnabled = false;

			//Init
			int numberOfFileOperations = 1;

			// Reset the file presets to programm (needed to able to change width and height once importing files)
			BusinessEngine.Instance.GeneralOperations.PreferenceSettings.FilePreset.Set(null, ParameterNotifyType.Never);

			fo.SizePolicy.ChangeOutputSizeMethod(SizeMethodType.AUTOSIZE);
			fo.SizePolicy.ChangeOutputScaleOnly(100);

			// Intentionally change the input size because a size mode change is undone
			if (BusinessEngine.Instance.GeneralOperations.LastTaskResult == TaskResultType.OK)
			{
				// On success the input size is taken from the file; on failure every size is set
				// to zero so no stale dimensions remain.
				fo.SizePolicy.ChangeInputSize(0, 0, fo.FileReaderInterface.Width, fo.FileReaderInterface.Length);
			}
			else
			{
				fo.OriginalSettings.Width.ValueInternal = 0;
				fo.OriginalSettings.Length.ValueInternal = 0;
				fo.DestinationSettings.OutputWidth.ValueInternal = 0;
				fo.DestinationSettings.OutputLength.ValueInternal = 0;
			}

			// Keep original icc handling
			fo.DestinationSettings.UpdateInputIcc(true);

			// Notify listeners that the adjustment settings should be applied.
			if (numberOfFileOperations > 0)
				fo.AdjustmentSettings.ForceNotifyParams();

			// Check for inherited path.
			if (fo.DestinationSettings.InheritFilename.Value && BusinessEngine.Instance.GeneralOperations.LastTaskResult == TaskResultType.OK && !fo.FileReaderInterface.IsMultipageWorkingCopyFile)
			{
				// The output name is inherited only after a successful load of a single file, not
				// a multipage working copy.
				fo.DestinationSettings.FilePath.Value = System.IO.Path.GetDirectoryName(fo.FileReaderInterface.CurrentFile);
				fo.DestinationSettings.FileFormat.Value = fo.FileReaderInterface.FileFormat;
				fo.DestinationSettings.FileNameWithoutExtension.Value = System.IO.Path.GetFileNameWithoutExtension(fo.FileReaderInterface.CurrentFile);
			}

			// Notify file loaded
			BusinessEngine.Instance.Events.FireNotifyFileLoaded(BusinessEngine.Instance.GeneralOperations.LastTaskResult == TaskResultType.Cancel);

			// Restore history
			HistoryActionManager.Instance.HistoryEnabled = histActive;

			// Clear LIVE undo stack
			var fileParams = GetFileTaskParameterList();
			// The entries are removed from the last index to the first, so earlier indexes stay
			// valid while removing; for example, with indexes 1, 2 and 5, it removes 5, then 2,
			// then 1.
			for (int i = 1; i <= fileParams.Count; i++)
				HistoryActionManager.Instance.RemoveEntryFromUndoStack(fileParams[fileParams.Count - i]);

			// Clear redo stack
			HistoryActionManager.Instance.ClearRedoStack();

			if (BusinessEngine.Instance.GeneralOperations.LastTaskResult == TaskResultType.OK)
			{
				//Reset any parameter changed flag.
				fo.ParameterChangedSinceLastSave = false;
			}
		}

		/// <summary>
		/// Determines whether [is file present].
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if [is file present]; otherwise, <c>false</c>.
		/// </returns>
		private bool IsFilePresent()
		{
			// Get filename from options
			string filename = BusinessEngine.Instance.FileOperations.FileReaderInterface.CurrentFile;

			// Set if path is valid
			return !String.IsNullOrEmpty(filename) && System.IO.File.Exists(filename);
		}

		/// <summary>
		/// Gets the file task parameter list for the last open task.
		/// The ids are the indexes from the bottom of the undo task stack
		/// so they are different from normal parameter ids.
		/// </summary>
		/// <returns>Transaction id list</returns>
		private System.Collections.Generic.List<int> GetFileTaskParameterList()
		{
			// Vars
			int i = 1;
			HistoryActionManager actionManager = HistoryActionManager.Instance;
			// Index 1 is the bottom of the undo stack; an ID of 0 marks the end of the stack.
			int id = actionManager.GetIDOfUndoEntry(i++);
			var list = new System.Collections.Generic.List<int>();

			// Assume target state machine mode
			bool targetMachine = (BusinessEngine.Instance.GeneralOperations.CurrentStateGroup == StateGroup.File);

			// Search index backwards from all bottom IDs placed in target or other state machine mode
			while (id != 0)
			{
				// The OFF and ON markers switch whether the entries that follow belong to file
				// mode; only entries seen while in file mode are collected.
				switch (id)
				{
					// Change state machine mode
					case HistoryParameter.ID.FileStateMachineOFF:
						targetMachine = false;
						break;

					case HistoryParameter.ID.FileStateMachineON:
						targetMachine = true;
						break;

					// ID is target state machine event ?
					default:
						if (targetMachine)
							list.Add(i - 1);
						break;
				}
				id = actionManager.GetIDOfUndoEntry(i++);
			}
			return list;
		}

		#endregion
	}

	#endregion
}
