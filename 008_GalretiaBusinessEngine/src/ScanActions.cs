using Galretia.BusinessEngine.TaskEngineWrapper;
using GalretiaLog;

namespace Galretia.BusinessEngine
{
    /// <summary>
	/// This class implements all actions that are connected to scan states.
	/// 
	/// Please see the GalretiaStateMachine for more information.
	/// 
	/// Every function of this class is an event hander connected to an action.
	/// romoving a function from this class might cause problems.
	/// These functions are perfectly named so that the purpose of each function is easily indentified by its name.
	/// 
	/// Adding new functions is -of course- possible.
	/// Please consider also to update the constructor to connect the 
	/// statemachines action events with your event handler functions.
	/// </summary>
	internal class ScanActions : StateActionBase
    {
        #region Constructor

        protected GalretiaScanOperations scanOperations;
        internal GalretiaGeneralOperations generalOperations;

        /// <summary>
        /// Creates a new instance of the scan actions
        /// </summary>
		internal ScanActions(GalretiaScanOperations thescanOperations, CommonOperationsVariables commonOperationsVars, GalretiaBusinessLogicEvents events)
			: base(commonOperationsVars, events)
		{
			this.scanOperations = thescanOperations;
			// Each handler is subscribed here and unsubscribed in Close. Delegates compare equal
			// by target and method, so the fresh delegates created in Close remove these ones. Any
			// handler added here needs a matching removal there.
			CommonOperationsVars.TheStateMachine.PreparePrescanAction += new GalretiaStateMachine.ActionEventHandler(OnPreparePrescanAction);
			CommonOperationsVars.TheStateMachine.PrepareFinalScanAction += new GalretiaStateMachine.ActionEventHandler(OnPrepareFinalScanAction);
			CommonOperationsVars.TheStateMachine.PrepareAnalyseAction += new GalretiaStateMachine.ActionEventHandler(OnPrepareAnalyseAction);
			CommonOperationsVars.TheStateMachine.PrepareAnalyseBeforeFinalScanAction += new GalretiaStateMachine.ActionEventHandler(OnPrepareAnalyseBeforeFinalScanAction);
			CommonOperationsVars.TheStateMachine.PrepareEjectFromScanEmptyAction += new GalretiaStateMachine.ActionEventHandler(OnPrepareEjectFromScanEmptyAction);
			CommonOperationsVars.TheStateMachine.PrepareRejectFromScanEmptyAction += new GalretiaStateMachine.ActionEventHandler(OnPrepareRejectFromScanEmptyAction);
			CommonOperationsVars.TheStateMachine.PrepareDetailAction += new GalretiaStateMachine.ActionEventHandler(OnPrepareDetailAction);
			CommonOperationsVars.TheStateMachine.FinalizeFinalScanAndBatchScanAction += new GalretiaStateMachine.ActionEventHandler(OnFinalizeFinalScanAndBatchScanAction);
			CommonOperationsVars.TheStateMachine.FinalizeFinalScanAction += new GalretiaStateMachine.ActionEventHandler(OnFinalizeFinalScanAction);
			CommonOperationsVars.TheStateMachine.FinalizeFinalScanAndSwitchToFileEditAction += new GalretiaStateMachine.ActionEventHandler(OnFinalizeFinalScanAndSwitchToFileEditAction);
			CommonOperationsVars.TheStateMachine.CleanUpFinalScanAfterCancelAction += new GalretiaStateMachine.ActionEventHandler(OnCleanUpFinalScanAfterCancelAction);
			CommonOperationsVars.TheStateMachine.StartBatchScanWithPrescanAction += new GalretiaStateMachine.ActionEventHandler(OnStartBatchScanWithPrescanAction);
			CommonOperationsVars.TheStateMachine.StartBatchScanAction += new GalretiaStateMachine.ActionEventHandler(OnStartBatchScanAction);
			CommonOperationsVars.TheStateMachine.CleanUpBatchAfterCancelAction += new GalretiaStateMachine.ActionEventHandler(OnCleanUpBatchAfterCancelAction);
			CommonOperationsVars.TheStateMachine.CleanUpDetailScanAfterErrorAction += new GalretiaStateMachine.ActionEventHandler(OnCleanUpDetailScanAfterErrorAction);
			CommonOperationsVars.TheStateMachine.CleanUpFinalScanAfterErrorAction += new GalretiaStateMachine.ActionEventHandler(OnCleanUpFinalScanAfterErrorAction);
			CommonOperationsVars.TheStateMachine.CleanUpPrescanAfterErrorAction += new GalretiaStateMachine.ActionEventHandler(OnCleanUpPrescanAfterErrorAction);
			CommonOperationsVars.TheStateMachine.PreparePrescanBeforeFinalScanAction += new GalretiaStateMachine.ActionEventHandler(OnPreparePrescanBeforeFinalScanAction);
			CommonOperationsVars.TheStateMachine.PrepareMoveAfterFinalScanAction += new GalretiaStateMachine.ActionEventHandler(OnPrepareMoveAfterFinalScan);
			CommonOperationsVars.TheStateMachine.SaveResultAndAnalyseAction += new GalretiaStateMachine.ActionEventHandler(OnSaveResultAndAnalyseAction);
			CommonOperationsVars.TheStateMachine.SaveResultAndPrepareFinalScanAction += new GalretiaStateMachine.ActionEventHandler(OnSaveResultAndPrepareFinalScanAction);
			CommonOperationsVars.TheStateMachine.SaveResultAndEditPrescanAction += new GalretiaStateMachine.ActionEventHandler(OnSaveResultAndEditPrescanAction);
			CommonOperationsVars.TheStateMachine.PrepareSwitchToDetailEditAction += new GalretiaStateMachine.ActionEventHandler(OnPrepareSwitchToDetailEditAction);
			CommonOperationsVars.TheStateMachine.PrepareEjectFromPrescanEditAction += new GalretiaStateMachine.ActionEventHandler(OnPrepareEjectFromPrescanEditAction);
			CommonOperationsVars.TheStateMachine.PrepareRejectFromPrescanEditAction += new GalretiaStateMachine.ActionEventHandler(OnPrepareRejectFromPrescanEditAction);
			CommonOperationsVars.TheStateMachine.PrepareLoadOriginalFromPrescanEditAction += new GalretiaStateMachine.ActionEventHandler(OnPrepareLoadOriginalFromPrescanEditAction);
			CommonOperationsVars.TheStateMachine.FinalizePrescanAction += new GalretiaStateMachine.ActionEventHandler(OnFinalizePrescanAction);
			CommonOperationsVars.TheStateMachine.CleanUpPrescanAfterCancelAction += new GalretiaStateMachine.ActionEventHandler(OnCleanUpPrescanAfterCancelAction);
			CommonOperationsVars.TheStateMachine.FinalizePrescanAfterCancelAction += new GalretiaStateMachine.ActionEventHandler(OnFinalizePrescanAfterCancelAction);
			CommonOperationsVars.TheStateMachine.AbortAnalysingAction += new GalretiaStateMachine.ActionEventHandler(OnAbortAnalysingAction);
			CommonOperationsVars.TheStateMachine.PrepareEjectFromDetailEditAction += new GalretiaStateMachine.ActionEventHandler(OnPrepareEjectFromDetailEditAction);
			CommonOperationsVars.TheStateMachine.PrepareRejectFromDetailEditAction += new GalretiaStateMachine.ActionEventHandler(OnPrepareRejectFromDetailEditAction);
			CommonOperationsVars.TheStateMachine.FinalizeDetailScanAction += new GalretiaStateMachine.ActionEventHandler(OnFinalizeDetailScanAction);
			CommonOperationsVars.TheStateMachine.AbortDetailScanAction += new GalretiaStateMachine.ActionEventHandler(OnAbortDetailScanAction);
			CommonOperationsVars.TheStateMachine.SwitchToPrescanEditFromDetailEditAction += new GalretiaStateMachine.ActionEventHandler(OnSwitchToPrescanEditFromDetailEditAction);
			CommonOperationsVars.TheStateMachine.SwitchToPrescanEditFromFileEditAction += new GalretiaStateMachine.ActionEventHandler(OnSwitchToPrescanEditFromFileEditAction);
			CommonOperationsVars.TheStateMachine.SwitchToScanEmptyFromFileEditAction += new GalretiaStateMachine.ActionEventHandler(OnSwitchToScanEmptyFromFileEditAction);
			CommonOperationsVars.TheStateMachine.SwitchToScanEmptyFromPrescanEditAction += new GalretiaStateMachine.ActionEventHandler(OnSwitchToScanEmptyFromPrescanEditAction);
			CommonOperationsVars.TheStateMachine.SaveResultAndDetailEditAction += new GalretiaStateMachine.ActionEventHandler(OnSaveResultAndDetailEditAction);
			CommonOperationsVars.TheStateMachine.FinalizeAnalysisAfterCancelAction += new GalretiaStateMachine.ActionEventHandler(OnFinalizeAnalysisAfterCancelAction);
			CommonOperationsVars.TheStateMachine.PrepareAnalyseFromDetailEditAction += new GalretiaStateMachine.ActionEventHandler(OnPrepareAnalyseFromDetailEditAction);
			CommonOperationsVars.TheStateMachine.SwitchToPrescanEditFromFileEmptyAction += new GalretiaStateMachine.ActionEventHandler(OnSwitchToPrescanEditFromFileEmptyAction);
			CommonOperationsVars.TheStateMachine.SwitchToScanEmptyFromFileEmptyAction += new GalretiaStateMachine.ActionEventHandler(OnSwitchToScanEmptyFromFileEmptyAction);
			CommonOperationsVars.TheStateMachine.SwitchToPrescanEditFromSetEditAction += new GalretiaStateMachine.ActionEventHandler(OnSwitchToPrescanEditFromSetEditAction);
			CommonOperationsVars.TheStateMachine.SwitchToScanEmptyFromSetEditAction += new GalretiaStateMachine.ActionEventHandler(OnSwitchToScanEmptyFromSetEditAction);
		}

		/// <summary>
		/// This is the counterpart of the constructor. Until it runs, the state machine keeps this
		/// instance alive and keeps calling it.
		/// </summary>
		internal override void Close()
		{
			CommonOperationsVars.TheStateMachine.PreparePrescanAction -= new GalretiaStateMachine.ActionEventHandler(OnPreparePrescanAction);
			CommonOperationsVars.TheStateMachine.PrepareFinalScanAction -= new GalretiaStateMachine.ActionEventHandler(OnPrepareFinalScanAction);
			CommonOperationsVars.TheStateMachine.PrepareAnalyseAction -= new GalretiaStateMachine.ActionEventHandler(OnPrepareAnalyseAction);
			CommonOperationsVars.TheStateMachine.PrepareAnalyseBeforeFinalScanAction -= new GalretiaStateMachine.ActionEventHandler(OnPrepareAnalyseBeforeFinalScanAction);
			CommonOperationsVars.TheStateMachine.PrepareEjectFromScanEmptyAction -= new GalretiaStateMachine.ActionEventHandler(OnPrepareEjectFromScanEmptyAction);
			CommonOperationsVars.TheStateMachine.PrepareRejectFromScanEmptyAction -= new GalretiaStateMachine.ActionEventHandler(OnPrepareRejectFromScanEmptyAction);
			CommonOperationsVars.TheStateMachine.PrepareDetailAction -= new GalretiaStateMachine.ActionEventHandler(OnPrepareDetailAction);
			CommonOperationsVars.TheStateMachine.FinalizeFinalScanAndBatchScanAction -= new GalretiaStateMachine.ActionEventHandler(OnFinalizeFinalScanAndBatchScanAction);
			CommonOperationsVars.TheStateMachine.FinalizeFinalScanAction -= new GalretiaStateMachine.ActionEventHandler(OnFinalizeFinalScanAction);
			CommonOperationsVars.TheStateMachine.FinalizeFinalScanAndSwitchToFileEditAction -= new GalretiaStateMachine.ActionEventHandler(OnFinalizeFinalScanAndSwitchToFileEditAction);
			CommonOperationsVars.TheStateMachine.CleanUpFinalScanAfterCancelAction -= new GalretiaStateMachine.ActionEventHandler(OnCleanUpFinalScanAfterCancelAction);
			CommonOperationsVars.TheStateMachine.StartBatchScanWithPrescanAction -= new GalretiaStateMachine.ActionEventHandler(OnStartBatchScanWithPrescanAction);
			CommonOperationsVars.TheStateMachine.StartBatchScanAction -= new GalretiaStateMachine.ActionEventHandler(OnStartBatchScanAction);
			CommonOperationsVars.TheStateMachine.CleanUpBatchAfterCancelAction -= new GalretiaStateMachine.ActionEventHandler(OnCleanUpBatchAfterCancelAction);
			CommonOperationsVars.TheStateMachine.CleanUpDetailScanAfterErrorAction -= new GalretiaStateMachine.ActionEventHandler(OnCleanUpDetailScanAfterErrorAction);
			CommonOperationsVars.TheStateMachine.CleanUpFinalScanAfterErrorAction -= new GalretiaStateMachine.ActionEventHandler(OnCleanUpFinalScanAfterErrorAction);
			CommonOperationsVars.TheStateMachine.CleanUpPrescanAfterErrorAction -= new GalretiaStateMachine.ActionEventHandler(OnCleanUpPrescanAfterErrorAction);
			CommonOperationsVars.TheStateMachine.PreparePrescanBeforeFinalScanAction -= new GalretiaStateMachine.ActionEventHandler(OnPreparePrescanBeforeFinalScanAction);
			CommonOperationsVars.TheStateMachine.PrepareMoveAfterFinalScanAction -= new GalretiaStateMachine.ActionEventHandler(OnPrepareMoveAfterFinalScan);
			CommonOperationsVars.TheStateMachine.SaveResultAndAnalyseAction -= new GalretiaStateMachine.ActionEventHandler(OnSaveResultAndAnalyseAction);
			CommonOperationsVars.TheStateMachine.SaveResultAndPrepareFinalScanAction -= new GalretiaStateMachine.ActionEventHandler(OnSaveResultAndPrepareFinalScanAction);
			CommonOperationsVars.TheStateMachine.SaveResultAndEditPrescanAction -= new GalretiaStateMachine.ActionEventHandler(OnSaveResultAndEditPrescanAction);
			CommonOperationsVars.TheStateMachine.PrepareSwitchToDetailEditAction -= new GalretiaStateMachine.ActionEventHandler(OnPrepareSwitchToDetailEditAction);
			CommonOperationsVars.TheStateMachine.PrepareEjectFromPrescanEditAction -= new GalretiaStateMachine.ActionEventHandler(OnPrepareEjectFromPrescanEditAction);
			CommonOperationsVars.TheStateMachine.PrepareRejectFromPrescanEditAction -= new GalretiaStateMachine.ActionEventHandler(OnPrepareRejectFromPrescanEditAction);
			CommonOperationsVars.TheStateMachine.PrepareLoadOriginalFromPrescanEditAction -= new GalretiaStateMachine.ActionEventHandler(OnPrepareLoadOriginalFromPrescanEditAction);
			CommonOperationsVars.TheStateMachine.FinalizePrescanAction -= new GalretiaStateMachine.ActionEventHandler(OnFinalizePrescanAction);
			CommonOperationsVars.TheStateMachine.CleanUpPrescanAfterCancelAction -= new GalretiaStateMachine.ActionEventHandler(OnCleanUpPrescanAfterCancelAction);
			CommonOperationsVars.TheStateMachine.FinalizePrescanAfterCancelAction -= new GalretiaStateMachine.ActionEventHandler(OnFinalizePrescanAfterCancelAction);
			CommonOperationsVars.TheStateMachine.AbortAnalysingAction -= new GalretiaStateMachine.ActionEventHandler(OnAbortAnalysingAction);
			CommonOperationsVars.TheStateMachine.PrepareEjectFromDetailEditAction -= new GalretiaStateMachine.ActionEventHandler(OnPrepareEjectFromDetailEditAction);
			CommonOperationsVars.TheStateMachine.PrepareRejectFromDetailEditAction -= new GalretiaStateMachine.ActionEventHandler(OnPrepareRejectFromDetailEditAction);
			CommonOperationsVars.TheStateMachine.FinalizeDetailScanAction -= new GalretiaStateMachine.ActionEventHandler(OnFinalizeDetailScanAction);
			CommonOperationsVars.TheStateMachine.AbortDetailScanAction -= new GalretiaStateMachine.ActionEventHandler(OnAbortDetailScanAction);
			CommonOperationsVars.TheStateMachine.SwitchToPrescanEditFromDetailEditAction -= new GalretiaStateMachine.ActionEventHandler(OnSwitchToPrescanEditFromDetailEditAction);
			CommonOperationsVars.TheStateMachine.SwitchToPrescanEditFromFileEditAction -= new GalretiaStateMachine.ActionEventHandler(OnSwitchToPrescanEditFromFileEditAction);
			CommonOperationsVars.TheStateMachine.SwitchToScanEmptyFromFileEditAction -= new GalretiaStateMachine.ActionEventHandler(OnSwitchToScanEmptyFromFileEditAction);
			CommonOperationsVars.TheStateMachine.SwitchToScanEmptyFromPrescanEditAction -= new GalretiaStateMachine.ActionEventHandler(OnSwitchToScanEmptyFromPrescanEditAction);
			CommonOperationsVars.TheStateMachine.SaveResultAndDetailEditAction -= new GalretiaStateMachine.ActionEventHandler(OnSaveResultAndDetailEditAction);
			CommonOperationsVars.TheStateMachine.FinalizeAnalysisAfterCancelAction -= new GalretiaStateMachine.ActionEventHandler(OnFinalizeAnalysisAfterCancelAction);
			CommonOperationsVars.TheStateMachine.PrepareAnalyseFromDetailEditAction -= new GalretiaStateMachine.ActionEventHandler(OnPrepareAnalyseFromDetailEditAction);
			CommonOperationsVars.TheStateMachine.SwitchToPrescanEditFromFileEmptyAction -= new GalretiaStateMachine.ActionEventHandler(OnSwitchToPrescanEditFromFileEmptyAction);
			CommonOperationsVars.TheStateMachine.SwitchToScanEmptyFromFileEmptyAction -= new GalretiaStateMachine.ActionEventHandler(OnSwitchToScanEmptyFromFileEmptyAction);
			CommonOperationsVars.TheStateMachine.SwitchToPrescanEditFromSetEditAction -= new GalretiaStateMachine.ActionEventHandler(OnSwitchToPrescanEditFromSetEditAction);
			CommonOperationsVars.TheStateMachine.SwitchToScanEmptyFromSetEditAction -= new GalretiaStateMachine.ActionEventHandler(OnSwitchToScanEmptyFromSetEditAction);
		}

		#endregion // Constructor

		#region ERROR ACTIONS

		/// <summary>
		/// Cleans up the (failed) pre-scan
		/// </summary>
		protected void OnCleanUpPrescanAfterErrorAction(object[] args)
		{
			scanOperations.ClearPrescanDatamanager();
			// The final-scan flag is cleared so that a failed prescan inside a final scan sequence
			// does not leave the workflow in final scan mode.
			scanOperations._bFinalScan = false;
		}

		/// <summary>
		/// Cleans up the (failed) final scan
		/// </summary>
		protected void OnCleanUpFinalScanAfterErrorAction(object[] args)
		{
			scanOperations.FinalTE.DataManager.EmptyDataManager();
			scanOperations.FullPrescanAvailable = false;
			scanOperations.PartialPrescanAvailable = false;
			scanOperations._bFinalScan = false;
			scanOperations.ClearScanRegions();
			// The partial output file is deleted and its name cleared, so nothing later treats it
			// as a finished scan.
			GalretiaFileUtility.DeleteFile(scanOperations.TheDestinationParams.SaveFileName);
			scanOperations.TheDestinationParams.SaveFileName = null;
			// The paper movement is chosen after the scan flags are reset, so the failed or
			// cancelled scan still ejects or reloads the paper.
			PrepareMoveAfterFinalScan();
		}

		/// <summary>
		/// Cleans up the (failed) preview
		/// </summary>
		protected void OnCleanUpDetailScanAfterErrorAction(object[] args)
		{
			scanOperations.DetailTE.DataManager.EmptyDataManager();
		}

		#endregion // ERROR ACTIONS

		#region ACTIONS DURING NORMAL SCANNING ACTIONS
		
		/// <summary>
		/// Cleans up after a final scan. Call this function after a final scan before the next prescan.
		/// This function is used for the normal scan.
		/// </summary>
		protected void OnFinalizeFinalScanAction(object[] args)
		{
			scanOperations._bFinalScan = false;
		}

	
		/// <summary>
		/// Cleans up after a final scan. Call this function after a final scan before the next prescan or detail scan.
		/// This function is used for the normal scan.
		/// </summary>
		private void OnFinalizeFinalScanAndSwitchToFileEditAction(object[] args)
		{
			scanOperations._bFinalScan = false;
		}

		/// <summary>
		/// Cleans up after a final scan. Call this function after a final scan before the next prescan or detail scan.
		/// This function is used for the batch scan.
		/// </summary>
		private void OnFinalizeFinalScanAndBatchScanAction(object[] args)
		{
			// Detection results are discarded only after a batch scan, so the next batch region
			// detects again.
			if (scanOperations._bShouldBatchScan)
			{
				scanOperations.m_detection.DetectorStack.Clear();
				scanOperations.m_detection.ClearAll();
			}
			// This uses the same rule as OnPrepareMoveAfterFinalScan: no file check for email or
			// cancelled scans.
			if (scanOperations.TheDestinationParams.FileDestination.Value != FILEDESTINATIONS.EMAIL)
			{
				if (!scanOperations._finalTE.TaskCanceled)
				{
					scanOperations.CheckThatScannedFileExists();
				}
			}
		}

		/// <summary>
		/// Prepare the pre-scan.
		/// This function is NOT used for the normal and batch scan.
		/// </summary>
		protected void OnStartBatchScanWithPrescanAction(object[] args)
		{
			// The final-scan flag is set before the prescan is prepared. This skips the standalone
			// prescan byte estimate and allows a detected size to be reused.
			scanOperations._bFinalScan = true;
			scanOperations._bSwitchToPrescanAfterFinalScan = false;
			// do a complete pre-scan independent of all parameters that
			// would switch to partial pre-scan.
			OnPreparePrescanAction(args);
		}

		/// <summary>
		/// starts the next active batch region or return, if there are no more regions
		/// </summary>
		protected void OnStartBatchScanAction(object[] args)
		{
			//try to get the next region from the scanRegionsIds list if it exists
			if ((scanOperations.TheRegionParams._scanRegionIds != null) && (scanOperations.TheRegionParams._scanRegionIds.Count > 0))
			{
				// Regions are processed from the front of the pending list. Each one is removed
				// once it becomes the current region.
				long nextRegionId = scanOperations.TheRegionParams._scanRegionIds[0];

				//we do not want to record this action
				bool orgRecordState = HistoryActionManager.TheHistoryActionManager.HistoryEnabled;
				HistoryActionManager.TheHistoryActionManager.HistoryEnabled = false;
				//activate next region
				scanOperations.TheRegionParams.CurrentScanRegion.Value = nextRegionId;
				HistoryActionManager.TheHistoryActionManager.HistoryEnabled = orgRecordState;

				//remove the region id
				scanOperations.TheRegionParams._scanRegionIds.Remove(nextRegionId);
                
				// The list is set to null once it is empty, which marks that no region is left.
				// The next call then skips the region switch entirely.
				if (scanOperations.TheRegionParams._scanRegionIds.Count == 0)
				{
					scanOperations.TheRegionParams._scanRegionIds.Clear();
					scanOperations.TheRegionParams._scanRegionIds = null;
				}
				//empty the data manager - we need a new scan
				scanOperations.FinalTE.DataManager.EmptyDataManager();
			}
            
			// Turbo batch mode is enabled only for a batch scan on hardware that supports it, with
			// a manual or auto-length size method and auto align turned off. In every other case
			// the property is not touched here.
			if ((scanOperations._bShouldBatchScan) && (scanOperations.TheScannerSpecs.FastBatchModeSupported == true))
			{
				if ((scanOperations.TheOriginalParams.SizeMethod.Value == SIZEMETHOD.MANUAL) || (scanOperations.TheOriginalParams.SizeMethod.Value == SIZEMETHOD.AUTOLENGTH))
				{
					if (scanOperations.TheScannerParams.AutoAlign.Value == false)
					{
						scanOperations.FinalTE.SetProperty("galretiaScannerProp_propUseTurboBatchMode", 1);
					}
				}
			}
		}

		/// <summary>
		/// cleans up after the batch scan was cancelled
		/// </summary>
		protected void OnCleanUpBatchAfterCancelAction(object[] args)
		{
			scanOperations.FinalTE.DataManager.EmptyDataManager();
			scanOperations.FullPrescanAvailable = false;
			scanOperations.PartialPrescanAvailable = false;
			scanOperations._bFinalScan = false;
			scanOperations.ClearScanRegions();
		}

		/// <summary>
		/// Cleans up the (cancelled) final scan
		/// </summary>
		protected void OnCleanUpFinalScanAfterCancelAction(object[] args)
		{
			scanOperations.FinalTE.DataManager.EmptyDataManager();
			//if final scan is the first one
			if ((scanOperations._bShouldBatchScan) || (!scanOperations._bSwitchToPrescanAfterFinalScan))
			{
				scanOperations.FullPrescanAvailable = false;
				scanOperations.PartialPrescanAvailable = false;
				scanOperations.ClearScanRegions();
			}
			scanOperations._bFinalScan = false;
			GalretiaFileUtility.DeleteFile(scanOperations.TheDestinationParams.SaveFileName);
			scanOperations.TheDestinationParams.SaveFileName = null;
			PrepareMoveAfterFinalScan();
		}

		#endregion // ACTIONS DURING NORMAL SCANNING ACTIONS
	
		#region ACTIONS RESULTING IN STATE CHANGES

		/// <summary>
		/// Prepares the analysis
		/// </summary>
		protected void OnPrepareAnalyseAction(object[] args)
		{
			scanOperations.UpdatePrescanSettings();
		}

		/// <summary>
		/// Prepares the analysis before a final scan
		/// </summary>
		protected void OnPrepareAnalyseBeforeFinalScanAction(object[] args)
		{
			scanOperations._bFinalScan = true;
			scanOperations._bShouldBatchScan = scanOperations.TheBatchParams.EnableBatchScan.Value;
			if (scanOperations._bShouldBatchScan == true)
			{
				scanOperations._bSwitchToPrescanAfterFinalScan = false;
			}
			else
			{
				// A final scan on a different load than the last prescan cannot go back to that
				// prescan.
				if (scanOperations._loadNumberOfLastFinalScan != scanOperations._loadNumberOfLastPrescan)
				{
					scanOperations._bSwitchToPrescanAfterFinalScan = false;
				}
				else
				{
					scanOperations._bSwitchToPrescanAfterFinalScan = true;
				}
			}

			scanOperations.UpdatePrescanSettings();
		}

		/// <summary>
		/// Prepares the eject from the scan empty state
		/// </summary>
		protected void OnPrepareEjectFromScanEmptyAction(object[] args)
		{
			scanOperations.moveTask = TaskEngine.Task.Eject;
		}

		/// <summary>
		/// Prepares the reject from the scan empty state
		/// </summary>
		protected void OnPrepareRejectFromScanEmptyAction(object[] args)
		{
			scanOperations.moveTask = TaskEngine.Task.Reject;
		}

		/// <summary>
		/// Prepares the detail
		/// </summary>
		protected void OnPrepareDetailAction(object[] args)
		{
			// This is cleared first so that every early return leaves the detail scan marked as
			// not ready. It becomes true only after the media check at the end passes.
			scanOperations.detailHelpers.IsReadyForDetail = false;
			// Earlier detail scans were taken at a different resolution or resolution method and
			// cannot be reused. They are reset before the new values are stored below.
			if ((scanOperations.detailHelpers.DetailScanResolution != scanOperations.TheScannerParams.Resolution.Value) ||
				(scanOperations.detailHelpers.DetailScanResolutionMethod != scanOperations.TheScannerParams.ResolutionMethod.Value))
			{
				scanOperations.ResetDetailScans();
			}

			scanOperations.detailHelpers.DetailScanResolution = scanOperations.TheScannerParams.Resolution.Value;
			scanOperations.detailHelpers.DetailScanResolutionMethod = scanOperations.TheScannerParams.ResolutionMethod.Value;

			scanOperations.DetailTE.DataManager.EmptyDataManager();
			scanOperations.UpdateDetailScanSettings(scanOperations.DetailTE);
            
			// Adaptive black and white mode always scans with the normal resolution method,
			// whatever method the user picked.
			if (scanOperations.TheScannerParams.ScanMode.Value != SCANMODE.BWADAPTIVE)
			{
				scanOperations.DetailTE.SetProperty("galretiaScannerProp_propDPIMode",
					GalretiaScannerSpecs.ResolutionMethodToResolutionMethodString(scanOperations.TheScannerParams.ResolutionMethod.Value));
			}
			else
			{
				scanOperations.DetailTE.SetProperty("galretiaScannerProp_propDPIMode",
					GalretiaScannerSpecs.ResolutionMethodToResolutionMethodString(RESOLUTIONMETHOD.NORMAL));
			}
            
			scanOperations.DetailTE.SetProperty("galretiaScannerProp_propDPI", scanOperations.TheScannerParams.Resolution.Value);

			int xOffsetPx = System.Convert.ToInt32(GalretiaUnits.Convert(scanOperations.detailHelpers.DetailLeft,
				scanOperations.detailHelpers.DetailUnits, GalretiaUnits.unitType.inchDiv1200, 
				scanOperations.TheScannerParams.Resolution.Value));
			int yOffsetPx = System.Convert.ToInt32(GalretiaUnits.Convert(scanOperations.detailHelpers.DetailTop,
				scanOperations.detailHelpers.DetailUnits, GalretiaUnits.unitType.inchDiv1200, 
				scanOperations.TheScannerParams.Resolution.Value));
			int xWidthPx = System.Convert.ToInt32(GalretiaUnits.Convert(scanOperations.detailHelpers.DetailRight,
				scanOperations.detailHelpers.DetailUnits, GalretiaUnits.unitType.inchDiv1200, 
				scanOperations.TheScannerParams.Resolution.Value));
			int yHeightPx = System.Convert.ToInt32(GalretiaUnits.Convert(scanOperations.detailHelpers.DetailBottom,
				scanOperations.detailHelpers.DetailUnits, GalretiaUnits.unitType.inchDiv1200, 
				scanOperations.TheScannerParams.Resolution.Value));

			/// width and height of the "scanned region"
			int width = xWidthPx - xOffsetPx;
			int height = yHeightPx - yOffsetPx;

			// Only a negative factor changes the height, and it enlarges it. For example, with a
			// factor of -2 and a height of 10000, the new height is 10000 * 1.02 = 10200. Zero and
			// positive factors leave the height unchanged. The tiny threshold keeps rounding noise
			// around zero from counting as negative.
			if (scanOperations.TheScannerParams.VerticalAdjustmentFactor.Value < -0.000000001)
			{
				height = (int)(height * (1.0 - (scanOperations.TheScannerParams.VerticalAdjustmentFactor.Value / 100.0)));
			} 
            
			if (scanOperations.TheScannerSpecs.ScanSpeedLimitAbsSupported == true)
			{
				scanOperations.DetailTE.SetProperty("galretiaScannerProp_propScanSpeedAbs",
					scanOperations.TheScannerParams.ScanSpeedLimitAbs.Value);
			}
			else
			{
				scanOperations.DetailTE.SetProperty("galretiaScannerProp_propScanSpeed",
					scanOperations.TheScannerParams.ScanSpeedLimit.Value);
			}

			// Only the X offset result is checked. On failure the handler returns before the Y
			// offset, size, rotation and byte estimate are set, so IsReadyForDetail keeps the
			// false value set at the start.
			if (scanOperations.DetailTE.SetProperty("galretiaScannerProp_propXoffset", xOffsetPx)
				== false)
			{
				Events.FireNotifyErrorMessage(
					scanOperations.DetailTE.LastErrorMessage,
					scanOperations.DetailTE.LastErrorCode);
				return;
			}

			scanOperations.DetailTE.SetProperty("galretiaScannerProp_propYoffset", yOffsetPx);
			scanOperations.DetailTE.SetProperty("galretiaScannerProp_propWidth", width);
			scanOperations.DetailTE.SetProperty("galretiaScannerProp_propLength", height);
			double Alignangle = scanOperations.TheScannerParams.Align.Value + scanOperations.TheScannerParams.FixedRotation.Value;
			scanOperations.DetailTE.SetProperty("TE_Rotate", Alignangle);

			// The width and length above are sent to the scanner in 1/1200 inch. They are
			// converted here only to estimate the data volume.
			width = System.Convert.ToInt32(GalretiaUnits.Convert((double)width, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.unitType.pixels));
			height = System.Convert.ToInt32(GalretiaUnits.Convert((double)height, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.unitType.pixels));
			// One byte per pixel, times three for 24-bit colour. For example, 1000 x 2000 pixels
			// gives 2,000,000 bytes, or 6,000,000 bytes in 24-bit mode.
			CommonOperationsVars.ExpectedTotalBytes = System.Convert.ToInt64(width * height);
			if (scanOperations.TheScannerParams.ScanBitMode == SCANBITMODE.SCANMODE_24BIT)
			{
				CommonOperationsVars.ExpectedTotalBytes *= 3;
			}

			// The stored top offset is cleared before the media check, so a detail scan does not
			// inherit the offset used for an earlier prescan.
			scanOperations.TheScannerSpecs.ClearNoFlashMediaTopOffset();
			if (scanOperations.TheScannerSpecs.IsMediaPresent(false) == false)
			{
				// no media present. print warning
				scanOperations.detailHelpers.IsReadyForDetail = false;
				return;
			}
			else
			{
				// all checks passed. go to detail scan
				scanOperations.detailHelpers.IsReadyForDetail = true;
			}
		}

		/// <summary>
		/// Prepares the final scan
		/// </summary>
		/// <param name="args"></param>
		protected void OnPrepareFinalScanAction(object[] args)
		{
			scanOperations._bFinalScan = true;
			scanOperations._bShouldBatchScan = scanOperations.TheBatchParams.EnableBatchScan.Value;

			//switching back to pre-scan depends on three conditions:
			//1. must not do a batch scan
			//2. a pre-scan must be available before the final scan
			//3. the pre-scan must be in the same folder as the scan (same number of loads)
			if ((scanOperations._fullPrescanAvailable == true) && (scanOperations._bShouldBatchScan == false) &&
				(scanOperations.TheScannerSpecs.NumberOfLoads == scanOperations._loadNumberOfLastPrescan))
			{
				scanOperations._bSwitchToPrescanAfterFinalScan = true;
			}
			else
			{
				scanOperations._bSwitchToPrescanAfterFinalScan = false;
			}
            
			// In a non-batch scan with several regions, the current region is scanned first. The
			// remaining ids are queued for OnStartBatchScanAction, and the starting region is
			// remembered.
			if ((scanOperations._bShouldBatchScan == false) && (scanOperations.TheRegionParams.ScanRegionIds.Count > 1))
			{
				scanOperations.TheRegionParams._scanRegionIds = scanOperations.TheRegionParams.ScanRegionIds;
				scanOperations.TheRegionParams._initialActiveRegion = scanOperations.TheRegionParams.CurrentScanRegion.Value;
				scanOperations.TheRegionParams._scanRegionIds.Remove(scanOperations.TheRegionParams.CurrentScanRegion.Value);
			}
			scanOperations.FinalTE.DataManager.EmptyDataManager();
		}

		/// <summary>
		/// prepares the pre-scan
		/// </summary>
		protected void OnPreparePrescanAction(object[] args)
		{
			scanOperations.ClearPrescanDatamanager();
			// If the scanner is not ready, the prescan data has already been cleared and no
			// scanner property is changed.
			if (scanOperations.CheckReadyForScanning() == false)
			{
				CommonOperationsVars._bUnresolvedError = true;
				return;
			}
			// The prescan resolution preference is taken over here. Both the DPI setting and the
			// pixel-based conversions below depend on it.
			generalOperations.ActivePrescanResolution = generalOperations.ThePreferenceParams.PrescanResolution.Value;

			scanOperations.UpdatePrescanSettings();

			scanOperations._prescanBitMode = scanOperations.TheScannerParams.ScanBitMode;
			scanOperations._prescanScannerName = scanOperations.TheScannerParams.Scanner.Value;


			//Prescan is always "normal" resolution method.
			scanOperations.PrescanTE.SetProperty("galretiaScannerProp_propDPIMode",
				GalretiaScannerSpecs.ResolutionMethodToResolutionMethodString(RESOLUTIONMETHOD.NORMAL));
			//Prescan uses the active prescan resolution.
			scanOperations.PrescanTE.SetProperty("galretiaScannerProp_propDPI",
				generalOperations.ActivePrescanResolution);
			//Prescan always begins at 0, using the full available width
			scanOperations.PrescanTE.SetProperty("galretiaScannerProp_propXoffset", 0);
			scanOperations.PrescanTE.SetProperty("galretiaScannerProp_propYoffset", 0);
			object width = scanOperations.PrescanTE.GetProperty("galretiaScannerProp_naMaxScanWidth");
			scanOperations.PrescanTE.SetProperty("galretiaScannerProp_propWidth", width);
			// 0 = use full length
			int length = 0;
			// A length of 0 tells the scanner to scan the full length of the media. A shorter
			// length is used only when a full prescan is not needed.
			scanOperations._bUsingFullLengthPrescan = scanOperations.NeedFullPrescan;
			if (scanOperations._bUsingFullLengthPrescan == false)
			{
				// With auto indexed colour, an auto-sized or auto-length original is scanned in
				// full. Any other size method uses the original's length. Otherwise the preferred
				// auto scan length is used.
				if (generalOperations.DoAutoIndexColorOnScan())
				{
					switch (scanOperations.TheOriginalParams.SizeMethod.Value)
					{
					case SIZEMETHOD.AUTOSIZE:
					case SIZEMETHOD.AUTOLENGTH:
						length = 0;
						break;
					default:
						length = (int)GalretiaUnits.Convert(scanOperations.TheOriginalParams.Length.Value, 
							GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200);
						break;
					}
				}
				else
				{
					length = (int)GalretiaUnits.Convert(generalOperations.ThePreferenceParams.AutoScanLength.Value, 
						GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.inchDiv1200);
				}
			}
                
			scanOperations.PrescanTE.SetProperty("galretiaScannerProp_propLength", length);

			// The estimate is made only for a standalone prescan. When the prescan runs ahead of a
			// final scan, the current ExpectedTotalBytes is left unchanged.
			if (scanOperations._bFinalScan == false)
			{
				// all prescans should have same size, independent of media size.
				// therefore, width is static for each device
				double width_in_pixels = GalretiaUnits.Convert(scanOperations.TheScannerSpecs.MaxWidth, 
					GalretiaUnits.CurrentUnits, GalretiaUnits.unitType.pixels, generalOperations.ActivePrescanResolution);
				// Diagonal size = width * sqrt(2)
				CommonOperationsVars.ExpectedTotalBytes = (long)(width_in_pixels * (width_in_pixels * 1.4142));
				if (scanOperations.TheScannerParams.ScanBitMode == SCANBITMODE.SCANMODE_24BIT)
				{
					CommonOperationsVars.ExpectedTotalBytes *= 3;
				} 
			}

			// If this fails, the handler stops with an unresolved error. Flash parameters, left
			// offset, auto-size settings and speed are then not set for this prescan.
			if (scanOperations.TheScannerSpecs.ClearNoFlashMediaTopOffset() == false)
			{
				CommonOperationsVars._bUnresolvedError = true;
				return;
			}

			/// update all changed parameters for flash devices
			/// if there are no changes, there is no harm done ;-)
			if (scanOperations.TheScannerSpecs.UpdateChangedFlashParameters() == false)
			{
				GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.WARNING, "UpdateChangedFlashParameters");
			}

			/// then update leftmargin
			int scannerMediaOffsetLeft = (int)scanOperations.TheScannerSpecs.GetProperty("galretiaScannerProp_propMediaOffsetLeft");
			// The left margin reported by the scanner, in 1/1200 inch, is stored in the user's
			// current units.
			scanOperations.TheScannerParams.LeftOffset.Value = GalretiaUnits.Convert((double)scannerMediaOffsetLeft, GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.CurrentUnits);

			/// set autosizecroptoplines HERE
			scanOperations.PrescanTE.SetProperty("galretiaScannerProp_propAutoSizeCropTopLines", 0);
			scanOperations.PrescanTE.SetProperty("galretiaScannerProp_propAutoSizeProcessNumberOfLines", -1);

			/// use already detected size if available and if there is no change in the loads since last prescan in this session
			if ((scanOperations._bFinalScan == false) || (scanOperations.m_detection.SizeDetected == false) || (scanOperations.TheScannerSpecs.NumberOfLoads != scanOperations._loadNumberOfLastPrescan))
			{
				scanOperations.m_detection.SizeClear();
				scanOperations.m_detection.AlignmentClear();
				// this is for DI 2900
				if (scanOperations.TheScannerSpecs.ScannerType == SCANNERTYPE.FLATBED)
				{
					scanOperations.PrescanTE.SetProperty("galretiaScannerProp_propAutoSizeMethod", "AutoSizeDataNoBackground");
					scanOperations.PrescanTE.SetProperty("galretiaScannerProp_propAutoSizeCropTopLines", 0);
					scanOperations.PrescanTE.SetProperty("galretiaScannerProp_propAutoSizeProcessNumberOfLines", 0);
				}
				else if (scanOperations.TheScannerSpecs.CameraTechnology == CAMERATECHNOLOGY.CIS)
				{
					scanOperations.PrescanTE.SetProperty("galretiaScannerProp_propAutoSizeMethod", "AutoSizeDataSideBackground");
					scanOperations.PrescanTE.SetProperty("galretiaScannerProp_propAutoSizeCropTopLines", 0);
					// CIS Sheetfeeder
					if (!scanOperations._bFinalScan)
					{
						scanOperations.PrescanTE.SetProperty("galretiaScannerProp_propAutoSizeProcessNumberOfLines", 0);
					} 
					else
					{
						// Before a final scan, auto-size examines only the preferred auto scan
						// length in prescan pixels. A standalone prescan examines the whole image
						// (0).
						int nFinalScanFixedLength = System.Convert.ToInt32(GalretiaUnits.Convert(
						                                generalOperations.ThePreferenceParams.AutoScanLength.Value, 
						                                GalretiaUnits.CurrentUnits, 
						                                GalretiaUnits.unitType.pixels, generalOperations.ActivePrescanResolution));
						scanOperations.PrescanTE.SetProperty("galretiaScannerProp_propAutoSizeProcessNumberOfLines", nFinalScanFixedLength);
					}
				}
				else if (scanOperations.TheScannerSpecs.SupportNoFlashPaperAdjust == true)
				{
					// if there is a media then adjust vertical media position manually since it is unknown.
					int scannerMediaOffsetTop = (int)scanOperations.TheScannerSpecs.GetProperty("galretiaScannerProp_propMediaOffsetTop");
					// If the scanner rejects the new top offset, the media offset is taken as
					// equal to the auto-size offset. This makes the crop below zero lines.
					if (scanOperations.TheScannerSpecs.SetNoFlashMediaTopOffset(scanOperations.TheScannerSpecs.AutoSizeTopOffset) == false)
					{
						scannerMediaOffsetTop = scanOperations.TheScannerSpecs.AutoSizeTopOffset;
					}
					scanOperations.PrescanTE.SetProperty("galretiaScannerProp_propAutoSizeMethod", "AutoSizePaper");
					// The crop equals the media top offset minus the auto-size top offset, in
					// 1/1200 inch, converted to pixels at the prescan resolution. For example, 600
					// - 200 = 400/1200 inch, which is about 33 pixels at 100 dpi.
					scanOperations.PrescanTE.SetProperty("galretiaScannerProp_propAutoSizeCropTopLines",
						GalretiaUnits.Convert((double)(-scanOperations.TheScannerSpecs.AutoSizeTopOffset + scannerMediaOffsetTop),
						GalretiaUnits.unitType.inchDiv1200, GalretiaUnits.unitType.pixels, generalOperations.ActivePrescanResolution));
					// A fixed prescan length before a final scan is extended by the negated
					// auto-size top offset. A length of 0 stays full length.
					if ((scanOperations._bFinalScan == true) && (length > 0))
					{
						length += -scanOperations.TheScannerSpecs.AutoSizeTopOffset;
						scanOperations.PrescanTE.SetProperty("galretiaScannerProp_propLength", length);
					}
					//default is process the entire image, but when doing a final scan, we use a fixed length.
					if (scanOperations._bFinalScan == false)
					{
						scanOperations.PrescanTE.SetProperty("galretiaScannerProp_propAutoSizeProcessNumberOfLines", 0);
					}
					else
					{
						int nFinalScanFixedLength = System.Convert.ToInt32(GalretiaUnits.Convert(
							generalOperations.ThePreferenceParams.AutoScanLength.Value, GalretiaUnits.CurrentUnits,
							GalretiaUnits.unitType.pixels, generalOperations.ActivePrescanResolution));
						scanOperations.PrescanTE.SetProperty("galretiaScannerProp_propAutoSizeProcessNumberOfLines", nFinalScanFixedLength);
					}
				}
			}

			if (scanOperations.TheScannerSpecs.ScanSpeedLimitAbsSupported == true)
			{
				scanOperations.PrescanTE.SetProperty("galretiaScannerProp_propScanSpeedAbs",
					scanOperations.TheScannerParams.ScanSpeedLimitAbs.Value);
			}
			else
			{
				scanOperations.PrescanTE.SetProperty("galretiaScannerProp_propScanSpeed",
					scanOperations.TheScannerParams.ScanSpeedLimit.Value);
			}
		}

		protected void OnPreparePrescanBeforeFinalScanAction(object[] args)
		{
			// The batch flag is read here because the prescan preparation below does not set it.
			scanOperations._bFinalScan = true;
			scanOperations._bSwitchToPrescanAfterFinalScan = false;
			scanOperations._bShouldBatchScan = scanOperations.TheBatchParams.EnableBatchScan.Value;
			OnPreparePrescanAction(args);
		}

		/// <summary>
		/// Prepares the Movement after the final scan.
		/// That may be unload or eject.
		/// </summary>
		protected void OnPrepareMoveAfterFinalScan(object[] args)
		{
			PrepareMoveAfterFinalScan();
			// The file check is skipped for email destinations and for cancelled scans. It runs
			// after the move is chosen so that a failed check does not stop the paper from moving.
			if (scanOperations.TheDestinationParams.FileDestination.Value != FILEDESTINATIONS.EMAIL)
			{
				if (!scanOperations._finalTE.TaskCanceled)
				{
					// checked here so if the validity fails, the scanner may still eject.
					scanOperations.CheckThatScannedFileExists();
				}
			}
		}

		/// <summary>
		/// Prepares the movement after the final scan.
		/// That may be unload or eject.
		/// </summary>
		private void PrepareMoveAfterFinalScan()
		{
			// A cancelled final scan always reloads the paper, whatever eject method is set. An
			// eject method other than back or front leaves moveTask unchanged.
			if ((scanOperations._bIsAfterFinalScan == true) && (scanOperations.FinalTE.TaskCanceled == true))
			{//process the disconnect if cancelled Turbo mode
				scanOperations.moveTask = TaskEngine.Task.Load;
			}
			else
			{
				switch (scanOperations.TheScannerParams.EjectMethod.Value)
				{
				case EJECTMETHOD.EJECTBACK:
					scanOperations.moveTask = TaskEngine.Task.Unload;
					break;
				case EJECTMETHOD.EJECTFRONT:
					scanOperations.moveTask = TaskEngine.Task.Load;
					break;		
				}
			}
		}

		protected void OnSaveResultAndEditPrescanAction(object[] args)
		{
		}

		protected void OnSaveResultAndAnalyseAction(object[] args)
		{
		}

		/// <summary>
		/// Saves the result of the current image editing and prepares the final scan
		/// </summary>
		protected void OnSaveResultAndPrepareFinalScanAction(object[] args)
		{
			scanOperations._bShouldBatchScan = scanOperations.TheBatchParams.EnableBatchScan.Value;
			// This uses the same region queueing as OnPrepareFinalScanAction, but does not record
			// the starting region.
			if ((scanOperations._bShouldBatchScan == false) && (scanOperations.TheRegionParams.ScanRegionIds.Count > 1))
			{
				scanOperations.TheRegionParams._scanRegionIds = scanOperations.TheRegionParams.ScanRegionIds;
				scanOperations.TheRegionParams._scanRegionIds.Remove(scanOperations.TheRegionParams.CurrentScanRegion.Value);
			}
			scanOperations.FinalTE.DataManager.EmptyDataManager();
		}

		/// <summary>
		/// Prepares the change from prescan to detail edit.
		/// </summary>
		protected void OnPrepareSwitchToDetailEditAction(object[] args)
		{
		}

		/// <summary>
		/// Prepares the eject from the prescan edit state
		/// </summary>
		protected void OnPrepareEjectFromPrescanEditAction(object[] args)
		{
			scanOperations.moveTask = TaskEngine.Task.Eject;
			// Leaving prescan edit by moving the paper invalidates both the detail scans and the
			// prescan.
			scanOperations.ResetDetailScans();
			scanOperations.ClearPrescanDatamanager();
		}

		/// <summary>
		/// Prepares the reject from the prescan edit state
		/// </summary>
		protected void OnPrepareRejectFromPrescanEditAction(object[] args)
		{
			scanOperations.moveTask = TaskEngine.Task.Reject;
			scanOperations.ResetDetailScans();
			scanOperations.ClearPrescanDatamanager();
		}

		/// <summary>
		/// Prepares the load original from the prescan edit state
		/// </summary>
		protected void OnPrepareLoadOriginalFromPrescanEditAction(object[] args)
		{	
			scanOperations.moveTask = TaskEngine.Task.Load;
			scanOperations.ResetDetailScans();
			scanOperations.ClearPrescanDatamanager();
		}

		/// <summary>
		/// Prepares the eject from the detail edit state
		/// </summary>
		protected void OnPrepareEjectFromDetailEditAction(object[] args)
		{
			scanOperations.moveTask = TaskEngine.Task.Eject;
		}

		/// <summary>
		/// Prepares the reject from the detail edit state
		/// </summary>
		protected void OnPrepareRejectFromDetailEditAction(object[] args)
		{	
			scanOperations.moveTask = TaskEngine.Task.Reject;
		}

		#endregion // ACTIONS RESULTING IN STATE CHANGES
		
		#region ACTIONS AFTER CANCEL
		
		/// <summary>
		/// Finalizes the analysis-withoutscan cycle after cancel
		/// </summary>
		/// <param name="args"></param>
		private void OnAbortAnalysingAction(object[] args)
		{
			scanOperations._bFinalScan = false;		
			scanOperations._partialPrescanAvailable = false;
		}

		/// <summary>
		/// Cleans up after the cancelled pre-scan to get back to the special state we were in before.
		/// </summary>
		private void OnFinalizePrescanAfterCancelAction(object[] args)
		{
			scanOperations.UpdatePrescanSettings();
			scanOperations.FullPrescanAvailable = false;
			// If some prescan data survived the cancel, it is kept as a partial prescan rather
			// than discarded.
			if (scanOperations.PrescanAvailable == true)
			{
				scanOperations.PartialPrescanAvailable = true;
			}
		}

		/// <summary>
		/// Cleans up the (cancelled) pre-scan
		/// </summary>
		private void OnCleanUpPrescanAfterCancelAction(object[] args)
		{
			scanOperations.ClearPrescanDatamanager();
			scanOperations._bFinalScan = false;
			// After a cancelled prescan, the paper is moved back to the load position.
			scanOperations.moveTask = TaskEngine.Task.Load;
		}

		/// <summary>
		/// Cleans up after the pre-scan preparation
		/// </summary>
		private void OnFinalizePrescanAction(object[] args)
		{
			scanOperations.UpdatePrescanSettings();
		}

		/// <summary>
		/// Cleans up after the detail
		/// </summary>
		private void OnFinalizeDetailScanAction(object[] args)
		{
			// The detail rectangle must be defined again before the next detail scan.
			scanOperations.detailHelpers.IsDetailRectDefined = false;
		}

		/// <summary>
		/// switch to prescan edit because no image was avaialble yet
		/// </summary>
		/// <param name="args"></param>
		private void OnSwitchToPrescanEditFromFileEmptyAction(object[] args)
		{
			scanOperations.UpdatePrescanSettings();
		}

		/// <summary>
		/// switch to scan empty because no image was avaialble yet
		/// </summary>
		/// <param name="args"></param>
		private void OnSwitchToScanEmptyFromFileEmptyAction(object[] args)
		{			
		}

		/// <summary>
		/// switch to prescan edit after an set detail edit
		/// </summary>
		/// <param name="args"></param>
		private void OnSwitchToPrescanEditFromSetEditAction(object[] args)
		{
		}

		/// <summary>
		/// switch to scan empty after an set detail edit
		/// </summary>
		/// <param name="args"></param>
		private void OnSwitchToScanEmptyFromSetEditAction(object[] args)
		{
		}

		/// <summary>
		/// Cleans up after the detail was cancelled
		/// </summary>
		private void OnAbortDetailScanAction(object[] args)
		{
			scanOperations.DetailTE.DataManager.EmptyDataManager();
			scanOperations.detailHelpers.IsDetailRectDefined = false;
		}

		/// <summary>
		/// Switch back to pre-scan
		/// </summary>
		private void OnSwitchToPrescanEditFromDetailEditAction(object[] args)
		{			
		}

		/// <summary>
		/// Switch back to pre-scan
		/// </summary>
		private void OnSwitchToPrescanEditFromFileEditAction(object[] args)
		{
			scanOperations.UpdatePrescanSettings();
		}

		/// <summary>
		/// switch to empty from a file edit state
		/// </summary>
		/// <param name="args"></param>
		private void OnSwitchToScanEmptyFromFileEditAction(object[] args)
		{
		}

		/// <summary>
		/// switch to scan empty from a prescan edit state
		/// </summary>
		/// <param name="args"></param>
		private void OnSwitchToScanEmptyFromPrescanEditAction(object[] args)
		{
			scanOperations.ResetDetailScans();
			scanOperations.ClearPrescanDatamanager();
		}

		/// <summary>
		/// Prepares the analysis from detail scan
		/// </summary>
		/// <param name="args"></param>
		private void OnPrepareAnalyseFromDetailEditAction(object[] args)
		{
			scanOperations._bAnalysisStartedInDetailEdit = true;
		}

		/// <summary>
		/// Cleans up after cancelling the analysis
		/// </summary>
		/// <param name="args"></param>
		private void OnFinalizeAnalysisAfterCancelAction(object[] args)
		{
			scanOperations.UpdatePrescanSettings();
		}
       
		/// <summary>
		/// Save result ionformations , switch from detail scan to Pre-Scan
		/// </summary>
		/// <param name="args"></param>
		private void OnSaveResultAndDetailEditAction(object[] args)
		{
			scanOperations.UpdatePrescanSettings();
		}
		#endregion // ACTIONS AFTER CANCEL
    }
}
