/*
 * Drives the scan and copy workflow through three kinds of task engine: one prescan engine, one
 * final-scan engine and a collection of detail engines, each selected by a 1-based current index.
 * The engines' completion events are turned into state machine Cancel or TaskDone calls, under the
 * shared base-class lock. Prescan data only counts as available while the scanner name and bit
 * mode recorded for it still match the current scanner parameters. Readiness checks poll the
 * prescan engine's status and loop on user prompts until the scanner is ready or the user cancels.
 * Parameter objects are created lazily and all report changes to OnScanCopyTaskParamChanged.
 */
using System;
using Galretia.BusinessEngine;
using System.Collections.ObjectModel;
using Galretia.BusinessEngine.TaskEngineWrapper;
using Ctx.CtxTwainDotNet;
using CtxLog;
using Galretia.BusinessEngine.StateMachine;

namespace Galretia.BusinessEngine
{
	/// <summary>
	/// Handles scan and copy operations.
	/// </summary>
	public partial class CtxScanOperations : CtxOperationsBase
	{
		/// <summary>
		/// Opened asynchronously for ScanToDataManager in InitializeOperations; read it through
		/// PrescanTE, which blocks until the engine reports open.
		/// </summary>
		internal TaskEngine _prescanTE;
		/// <summary>
		/// Opened asynchronously for ScanToFile; FinalTE blocks until it is open, so any lazy
		/// getter that touches it can wait on the open.
		/// </summary>
		internal TaskEngine _finalTE;
		/// <summary>
		/// The selected detail engine: an element of _detailScans, or null after the last detail is
		/// removed or all are reset.
		/// </summary>
		internal TaskEngine _detailTE;
		internal bool _bIsAfterFinalScan;
		internal bool _bFinalScan;
		internal bool _bPrescanNeeded;
		internal bool _bUsingFullLengthPrescan;
		internal bool _bShouldBatchScan;
		internal int _loadNumberOfLastPrescan;
		internal int _loadNumberOfLastFinalScan;
		internal bool _bAnalysisStartedInDetailEdit;
		internal TaskEngine.Task moveTask;
		/// <summary>
		/// Scanner the held prescan was made with. It starts as an empty string, and the
		/// availability getters compare it with TheScannerParams.Scanner.Value.
		/// </summary>
		internal string _prescanScannerName;
		/// <summary>
		/// Bit mode the held prescan was made with, starting at 24 bit. A mismatch makes the
		/// prescan read as unavailable without clearing its data.
		/// </summary>
		internal SCANBITMODE _prescanBitMode;
		internal bool _bSwitchToPrescanAfterFinalScan;
		internal bool _bSwitchToPrescanAfterFinalScanIfPossible;
		internal ScanEmpty scanEmptyState;
		internal MovingOriginal movingOriginalState;
		internal BatchProcessingScan batchProcessingScan;
		internal Prescanning prescanning;
		internal PrescanEdit prescanEdit;
		internal DetailEdit detailEdit;
		internal DetailScanning detailScanning;
		internal FinalScanning finalScanning;
		internal AnalysingPrescan analysingPrescan;
		internal ScanGuards scanGuards;
		internal ScanActions scanActions;
		private ParamsScanner _theScanParams;
		private ParamsBatch _theBatchParams;

		#region Task complete event.

		/// <summary>
		/// Runs on the prescan engine's completion. The Initialized completion from OpenAsync marks
		/// the engine ready; any other completion advances or cancels the state machine.
		/// </summary>
		private void prescanTE_TaskCompleted(object sender, TaskEngine.TaskCompleteEventArgs e)
		{
			using (new LogRegion())
			{
				lock (CtxOperationsBase._thisLock)
				{
					// Set on every completion, the initialization one included, so a later success
					// clears an earlier error.
					CommonOperationsVars._bUnresolvedError = (e.Error != null);

					if (e.Task == TaskEngine.Task.Initialized)
					{
						CommonOperationsVars._bPrescanTEInitialized = true;
						CheckIfInitialized(e);
						// The buffer property is set here, after the engine reports Initialized,
						// not at construction.
						this._prescanTE.SetProperty("ctxScannerProp_propMaxScanDataBuffer", 20);
					}
					else
					{
						if (e.Cancelled)
						{
							// A cancelled task cancels the state machine; otherwise the machine is
							// told the task finished, even when e.Error is set (the error is only
							// recorded in the flag above).
							CommonOperationsVars.TheStateMachine.Cancel();
						}
						else
						{
							CommonOperationsVars.TheStateMachine.TaskDone();
						}
					}
				}
			}
		}

		/// <summary>
		/// Completion handler of the final engine. On initialization it resets the destination
		/// parameters of both the scan and the file operations, but only when at least one printer
		/// is reported.
		/// </summary>
		private void finalTE_TaskCompleted(object sender, TaskEngine.TaskCompleteEventArgs e)
		{
			using (new LogRegion())
			{
				lock (CtxOperationsBase._thisLock)
				{
					CommonOperationsVars._bUnresolvedError = (e.Error != null);

					if (e.Task == TaskEngine.Task.Initialized)
					{
						CommonOperationsVars._bFinalTEInitialized = true;

						ReadOnlyCollection<string> printers = PrinterSpecs.Printers;

						if (printers.Count != 0)
						{
							this.TheDestinationParams.Reset();
							// fileOperations may not exist yet, so its destination parameters are
							// only reset when present.
							if (this.generalOperations.fileOperations  != null)
							{
								this.generalOperations.fileOperations.TheDestinationParams.Reset();
							}
						}

						CheckIfInitialized(e);
					}
					else
					{
						if (e.Cancelled)
						{
							CommonOperationsVars.TheStateMachine.Cancel();
						}
						else
						{
                            CommonOperationsVars.TheStateMachine.TaskDone();
                        }
					}
				}
			}
		}

		/// <summary>
		/// Detail engines are opened with the blocking Open in DetailTE, so this handler has no
		/// Initialized branch and every completion goes to the state machine.
		/// </summary>
		private void detailTE_TaskCompleted(object sender, TaskEngine.TaskCompleteEventArgs e)
		{
			lock (CtxOperationsBase._thisLock)
			{
				CommonOperationsVars._bUnresolvedError = (e.Error != null);

				if (e.Cancelled)
				{
					CommonOperationsVars.TheStateMachine.Cancel();
				}
				else
				{
					CommonOperationsVars.TheStateMachine.TaskDone();
				}
			}
		}

		#endregion

		/// <summary>
		/// Drops the prescan image data and both raw prescan flags; the recorded scanner name and
		/// bit mode are left as they are.
		/// </summary>
		internal void ClearPrescanDatamanager()
		{
			this.PrescanTE.DataManager.EmptyDataManager();
			this.FullPrescanAvailable = false;
			this.PartialPrescanAvailable = false;
		}

		/// <summary>
		/// Returns the width of the last prescan or zero if no prescan is available.
		/// </summary>
		internal int DataWidthScan
		{
			get
			{
				int width = 0;
				int height;
				try
				{
					// Any exception from the data manager is treated as "no prescan" and gives 0.
					_prescanTE.DataManager.GetDataSize(out width, out height);
				}
				catch (Exception)
				{
					return 0;
				}
				if (width > 0)
				{
					// A prescan made with another scanner or bit mode is reported as width 0, even
					// though its data is still held.
					if (this._prescanScannerName != this.TheScannerParams.Scanner.Value)
					{
						return 0;
					}
					if (this._prescanBitMode != this.TheScannerParams.ScanBitMode)
					{
						return 0;
					}
				}
				return width;
			}
		}

		/// <summary>
		/// Returns the height of the last prescan or zero if no prescan is available.
		/// </summary>
		internal int DataHeightScan
		{
			get
			{
				int width = 0;
				int height;

				try
				{
					this._prescanTE.DataManager.GetDataSize(out width, out height);
				}
				catch (Exception)
				{
					return 0;
				}
				// Same staleness rule as DataWidthScan, applied to the height.
				if (height > 0)
				{
					if (this._prescanScannerName != this.TheScannerParams.Scanner.Value)
					{
						return 0;
					}
					if (this._prescanBitMode != this.TheScannerParams.ScanBitMode)
					{
						return 0;
					}
				}
				return height;
			}
		}

		/// <summary>
		/// Indicates whether a prescan is available.
		/// </summary>
		public bool PrescanAvailable
		{
			get
			{
				int width, height;

				try
				{
					this._prescanTE.DataManager.GetDataSize(out width, out height);
				}
				catch (Exception)
				{
					return false;
				}
				// Both dimensions must be positive, so a zero-height buffer with some width still
				// counts as no prescan.
				if (width > 0 && height > 0)
				{
					if (this._prescanScannerName != this.TheScannerParams.Scanner.Value)
					{
						return false;
					}
					if (this._prescanBitMode != this.TheScannerParams.ScanBitMode)
					{
						return false;
					}
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Raw flag. The getter below hides it when the scanner or bit mode has changed, while
		/// HandleScannerParamChanged reads this field directly so that it still sees a stale
		/// prescan.
		/// </summary>
		internal bool _fullPrescanAvailable = false;
		internal bool FullPrescanAvailable
		{
			get
			{
				if (this._fullPrescanAvailable)
				{
					if (this._prescanScannerName != this.TheScannerParams.Scanner.Value)
					{
						return false;
					}
					if (this._prescanBitMode != this.TheScannerParams.ScanBitMode)
					{
						return false;
					}
				}
				return this._fullPrescanAvailable;
			}
			set
			{
				this._fullPrescanAvailable = value;
			}
		}

		/// <summary>
		/// Raw flag with the same staleness masking as the full-prescan flag.
		/// </summary>
		internal bool _partialPrescanAvailable = false;
		internal bool PartialPrescanAvailable
		{
			get
			{
				if (this._partialPrescanAvailable)
				{
					if (this._prescanScannerName != this.TheScannerParams.Scanner.Value)
					{
						return false;
					}
					if (this._prescanBitMode != this.TheScannerParams.ScanBitMode)
					{
						return false;
					}
				}
				return this._partialPrescanAvailable;
			}
			set
			{
				this._partialPrescanAvailable = value;
			}
		}

		/// <summary>
		/// Decides whether the final scan needs a full-length prescan, from the scanner type,
		/// original size method, destination and alignment. Outside a final scan (_bFinalScan
		/// false) it is true.
		/// </summary>
		internal bool NeedFullPrescan
		{
			get
			{
				if (!_bFinalScan)
				{
					return true;
				}
				SIZEMETHOD sizeMethod;
				if (this.TheScannerSpecs.ScannerType == SCANNERTYPE.FLATBED)
				{
					sizeMethod = this.TheOriginalParams.SizeMethod.Value;
					switch (sizeMethod)
					{
						case SIZEMETHOD.AUTOLENGTH:
						case SIZEMETHOD.AUTOSIZE:
							return true;
						case SIZEMETHOD.AUTOWIDTH:
							if (this.TheDestinationParams.Destination.Value == DESTINATIONS.TWAIN)
							{
								return true;
							}
							// AUTOWIDTH needs a full prescan for TWAIN output, or when the output
							// size method is FIXEDSIZE.
							return (this.TheDestinationParams.OutputSizeMethod.Value == SIZEMETHOD.FIXEDSIZE);
						case SIZEMETHOD.FIXEDSIZE:
							return false;
						default:
							{
								CtxLog.Log.WriteLine(CtxLog.Log.Level.Warning, String.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid size method ({0})", TheOriginalParams.SizeMethod.Value));
								return false;
							}
					}
				}
				// Format = ROLLFED
				sizeMethod = this.TheOriginalParams.SizeMethod.Value;
				switch (sizeMethod)
				{
					case SIZEMETHOD.AUTOLENGTH:
					case SIZEMETHOD.AUTOSIZE:
						{
							if (TheDestinationParams.Destination.Value == DESTINATIONS.TWAIN)
							{
								return true;
							}
							// Any skew correction forces a full prescan. For example, with an
							// Align increment of 0.1, an Align of 0.05 or more (in either
							// direction) counts, as does AutoAlign or a nonzero fixed rotation.
							if (this.TheScannerParams.AutoAlign.Value ||
								Math.Abs(this.TheScannerParams.Align.Value) >= this.TheScannerParams.Align.Increment / 2 ||
								this.TheScannerParams.FixedRotation.Value != 0)
							{
								return true;
							}
							// An OutputSizeMethod whose numeric value is 0 also needs the full
							// prescan; any other value returns false.
							if ((int)this.TheDestinationParams.OutputSizeMethod.Value == 0)
							{
								return true;
							}
							return false;
						}
					case SIZEMETHOD.AUTOWIDTH:
						{
							if (this.TheDestinationParams.Destination.Value == DESTINATIONS.TWAIN)
							{
								return true;
							}
							return (this.TheDestinationParams.OutputSizeMethod.Value == SIZEMETHOD.FIXEDSIZE);
						}
					case SIZEMETHOD.FIXEDSIZE:
						{
							return false;
						}
					default:
						{
							CtxLog.Log.WriteLine(CtxLog.Log.Level.Warning, String.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid size method ({0})", TheOriginalParams.SizeMethod.Value));
							return false;
						}
				}
			}
		}

		/// <summary>
		/// Counts detail scans that are still valid for the current scanner, bit mode, resolution
		/// and resolution method; any mismatch gives 0.
		/// </summary>
		internal int NumDetails
		{
			get
			{
				if (this._prescanScannerName != this.TheScannerParams.Scanner.Value)
				{
					return 0;
				}
				if (this._prescanBitMode != this.TheScannerParams.ScanBitMode)
				{
					return 0;
				}
				if (this._detailHelpers.DetailScanResolution != this.TheScannerParams.Resolution.Value)
				{
					return 0;
				}
				if (this._detailHelpers.DetailScanResolutionMethod != this.TheScannerParams.ResolutionMethod.Value)
				{
					return 0;
				}
				// While a detail scan runs, its engine is already in _detailScans, so it is not
				// counted. Example: 3 engines with one scanning gives 2.
				if (this._detailHelpers.IsDetailScanning)
				{
					return this._detailScans.Count - 1;
				}
				return this._detailScans.Count;
			}
		}

		private int _currentDetail = 1;
		/// <summary>
		/// 1-based index into _detailScans. A value of Count + 1 means "a new detail", which
		/// DetailTE creates on its next read.
		/// </summary>
		internal int CurrentDetail
		{
			get
			{
				return this._currentDetail;
			}
			set
			{
				lock (CtxOperationsBase._thisLock)
				{
					this._currentDetail = value;
					// Clamps to one past the end. Example: with 3 details, setting 7 stores 4.
					if (this._currentDetail > this._detailScans.Count)
					{
						this._currentDetail = this._detailScans.Count + 1;
					}
				}
			}
		}

		/// <summary>
		/// Removes the detail at a 1-based index, closes its engine, and keeps _currentDetail and
		/// _detailTE pointing at a surviving detail. Out-of-range indexes are logged and ignored.
		/// </summary>
		internal void RemoveDetailScan(int iIndex)
		{
			TaskEngine te;
			lock (CtxOperationsBase._thisLock)
			{
				using (new LogRegion())
				{
					if (iIndex < 1 || iIndex > this._detailScans.Count)
					{
						CtxLog.Log.WriteLine(CtxLog.Log.Level.Warning, String.Format(System.Globalization.CultureInfo.InvariantCulture, "Trying to remove detail scan #{0}", iIndex));
						return;
					}

					te = this._detailScans[iIndex - 1];
					if (te != null)
					{
						te.DataManager.EmptyDataManager();
						te.Close();
						this._detailScans.RemoveAt(iIndex - 1);
					}

					// Removing the current detail selects the one now at its position, or the
					// last. Example: 3 details with current 3; removing 3 leaves Count 2 and
					// current min(3,2)=2. Removing detail 1 while current is 3 shifts current to
					// 2.
					if (iIndex == this._currentDetail)
					{
						if (this._detailScans.Count == 0)
						{
							this._currentDetail = 1;
							this._detailTE = null;
						}
						else
						{
							this._currentDetail = Math.Min(this._currentDetail, this._detailScans.Count);
							this._detailTE = this._detailScans[this._currentDetail - 1];
						}
					}
					else
					{
						if (iIndex < this._currentDetail)
						{
							this._currentDetail--;
						}
					}
				}
			}
		}

		/// <summary>
		/// Empties and closes every detail engine, then selects index 1 with no engine, so the next
		/// DetailTE read opens a fresh one.
		/// </summary>
		internal void ResetDetailScans()
		{
			lock (CtxOperationsBase._thisLock)
			{
				using (new LogRegion())
				{
					foreach (TaskEngine te in this._detailScans)
					{
						te.DataManager.EmptyDataManager();
						te.Close();
					}
					this._detailScans.Clear();
					this._currentDetail = 1;
					this._detailTE = null;
				}
			}
		}

		/// <summary>
		/// Stores the detail rectangle and its unit, and marks it defined. No check is made that
		/// left &lt; right or top &lt; bottom.
		/// </summary>
		internal void SetDetailScanArea(double left, double top, double right, double bottom, CtxUnits.unitType units)
		{
			this._detailHelpers.DetailUnits = units;
			this._detailHelpers.DetailLeft = left;
			this._detailHelpers.DetailTop = top;
			this._detailHelpers.DetailRight = right;
			this._detailHelpers.DetailBottom = bottom;
			this._detailHelpers.IsDetailRectDefined = true;
		}

		private DetailHelperFlagStruct _detailHelpers = new DetailHelperFlagStruct();

        internal DetailHelperFlagStruct detailHelpers
        {
            get { return _detailHelpers; }
        }

        /// <summary>
        /// Mutable holder of detail-scan state. A new instance is ready for a detail, uses NORMAL
        /// resolution method and has no rectangle defined.
        /// </summary>
        internal class DetailHelperFlagStruct
		{
			private int _detailScanResolution;
			private RESOLUTIONMETHOD _detailScanResolutionMethod;
			private double _detailLeft;
			private double _detailTop;
			private double _detailRight;
			private double _detailBottom;
			private Galretia.BusinessEngine.CtxUnits.unitType _detailUnits;
			private bool _bDetailScanning;
			private bool _bReadyForDetail;
			private bool _bDetailRectDefined;

			public DetailHelperFlagStruct()
			{
				this._bReadyForDetail = true;
				this._detailScanResolutionMethod = RESOLUTIONMETHOD.NORMAL;
			}
			
			public int DetailScanResolution
			{
				get
				{
					return this._detailScanResolution;
				}
				set
				{
					this._detailScanResolution = value;
				}
			}
			
			public RESOLUTIONMETHOD DetailScanResolutionMethod
			{
				get
				{
					return this._detailScanResolutionMethod;
				}
				set
				{
					this._detailScanResolutionMethod = value;
				}
			}

			public double DetailLeft
			{
				get
				{
					return this._detailLeft;
				}
				set
				{
					this._detailLeft = value;
				}
			}

			public double DetailTop
			{
				get
				{
					return this._detailTop;
				}
				set
				{
					this._detailTop = value;
				}
			}

			public double DetailRight
			{
				get
				{
					return this._detailRight;
				}
				set
				{
					this._detailRight = value;
				}
			}

			public double DetailBottom
			{
				get
				{
					return this._detailBottom;
				}
				set
				{
					this._detailBottom = value;
				}
			}

			public Galretia.BusinessEngine.CtxUnits.unitType DetailUnits
			{
				get
				{
					return this._detailUnits;
				}
				set
				{
					this._detailUnits = value;
				}
			}

			public bool IsDetailScanning
			{
				get
				{
					return this._bDetailScanning;
				}
				set
				{
					this._bDetailScanning = value;
				}
			}

			public bool IsReadyForDetail
			{
				get
				{
					return this._bReadyForDetail;
				}
				set
				{
					this._bReadyForDetail = value;
				}
			}

			public bool IsDetailRectDefined
			{
				get
				{
					return this._bDetailRectDefined;
				}
				set
				{
					this._bDetailRectDefined = value;
				}
			}
		}

		/// <summary>
		/// Reads PrescanTE, so it blocks until the prescan engine is open.
		/// </summary>
		internal bool IsScannerInitializingOrWarmingUp()
		{
			using (new LogRegion())
			{
				switch (PrescanTE.ScannerStatus)
				{
					case ScanStatus.Initializing:
					case ScanStatus.WarmingUp:
						return true;
					default:
						return false;
				}
			}
		}

		internal bool IsScannerInSleepMode()
		{
			using (new LogRegion())
			{
				ScanStatus status = PrescanTE.ScannerStatus;
				if (status == ScanStatus.Standby)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// AutoAdjusting also counts as ready; CheckIsScannerAdjustingReady asks the user
		/// separately about that state.
		/// </summary>
		internal bool IsScannerReadyToScan()
		{
			using (new LogRegion())
			{
				ScanStatus scannerStatus = PrescanTE.ScannerStatus;
				
				switch (scannerStatus)
				{
					case ScanStatus.Ready:
					case ScanStatus.AutoAdjusting:
						return true;
					default:
						Log.WriteLine(Log.Level.Info, "Scanner not ready for scanning. Status is: " + scannerStatus.ToString());
						return false;
				}
			}
		}

		/// <summary>
		/// Empties the queued detectors and detection results, returns to the scan state group and
		/// clears the error flag.
		/// </summary>
		internal void CleanupAfterCancelledScan()
		{
			this.m_detection.DetectorStack.Clear();
			this.m_detection.ClearAll();

			CommonOperationsVars._inStateGroup = StateGroup.StateGroupScan;
			CommonOperationsVars._bUnresolvedError = false;
		}

		/// <summary>
		/// Cleans up first, then cancels the state machine and flags that no task was started.
		/// </summary>
		internal void CleanupAndCancelScan()
		{
			CleanupAfterCancelledScan();
			CommonOperationsVars.TheStateMachine.Cancel();
			CommonOperationsVars._TaskNotStarted = true;
		}

		/// <summary>
		/// Checks that the scanner is awake and scanning is not in progress.
		/// </summary>
		internal bool CheckReadyForScanning()
		{
			// Runs the checks in order: known state, standby, warming up, media present (roll-fed
			// only), ready status, not already scanning. Any refusal by the user cleans up,
			// cancels and returns false.
			if (!CheckScannerInKnownState(true))
			{
				this.CleanupAndCancelScan();
				return false;
			}
			// A scanner in standby makes the user be told to wake it, and the scan is cancelled.
			if (IsScannerInSleepMode())
			{
				if (IsScannerInSleepMode())
				{
					events.FireNotifyUserToWakeUpScanner();
					CleanupAndCancelScan();
					return false;
				}
				int retryCount = 250;	// Max time to wait ~250s
				while (IsScannerInitializingOrWarmingUp())
				{
					System.Threading.Thread.Sleep(1000);
					if (--retryCount < 0)
					{
						CleanupAndCancelScan();
						return false;
					}
				}
			}
			// Warming up: prompt, then wait one second. This repeats without limit while the user
			// keeps choosing retry.
			while (IsScannerInitializingOrWarmingUp())
			{
				if (!events.FireAskUserToRetryOrCancelDueToScannerNotReady(Galretia.BusinessEngine.Properties.Resource.ScannerWarmingUp))
				{
					CleanupAndCancelScan();
					return false;
				}
				System.Threading.Thread.Sleep(1000);
			}

			// Passed to IsMediaPresent; it is true when there is at most one scan region.
			bool bFirstPrescan = (this.TheRegionParams.NumScanRegions <= 1);
			if (TheScannerSpecs.ScannerType != SCANNERTYPE.FLATBED)
			{
				// Non-flatbed scanners loop until media is detected or the scanner is already
				// scanning. A paper jam asks for reinsertion instead of insertion.
				while (!TheScannerSpecs.IsMediaPresent(bFirstPrescan) && !TheScannerSpecs.IsScanning())
				{
					if (TheScannerSpecs.IsPaperJam())
					{
						if (!events.FireAskUserToReInsertMediaOrCancel())
						{
							CleanupAndCancelScan();
							return false;
						}
					}
					else if (!events.FireAskUserToInsertMediaOrCancel())
					{
						CleanupAndCancelScan();
						return false;
					}
				}
			}
			while (!IsScannerReadyToScan())
			{
				// When the scanner reports a nonzero error count, the first entry of the error
				// list is shown with that count, and the scan is cancelled without a retry prompt.
				if (this.PrescanTE.IsPropertySupported("ctxScannerProp_propScannerErrorNumbers"))
				{
					int numErrors = Convert.ToInt32(this.PrescanTE.GetDefaultValue("ctxScannerProp_propScannerErrorNumbers"));
					if (numErrors != 0)
					{
						object errors;
						object kind;
						this.PrescanTE.GetPropertySettings("ctxScannerProp_propScannerErrors", out errors, out kind);

						Array array = kind as Array;
						string strErrorMessage = (string)array.GetValue(0);

						events.FireNotifyErrorMessage(strErrorMessage, numErrors);

						CleanupAndCancelScan();
						return false;
					}
				}
				if (!events.FireAskUserToRetryOrCancelDueToScannerNotReady(CtxScannerSpecs.ScannerStateToString(PrescanTE.ScannerStatus)))
				{
					CleanupAndCancelScan();
					return false;
				}
				System.Threading.Thread.Sleep(1000);
			}
			// An initial one-second wait lets a scan that is just finishing end before the user is
			// prompted.
			if (TheScannerSpecs.IsScanning())
			{
				System.Threading.Thread.Sleep(1000);
				while (TheScannerSpecs.IsScanning())
				{
					if (!events.FireAskUserToRetryOrCancelDueToScannerNotReady(Galretia.BusinessEngine.Properties.Resource.ScannerAlreadyScanning))
					{
						CleanupAndCancelScan();
						return false;
					}
					System.Threading.Thread.Sleep(1000);
				}
			}
			return true;
		}

		/// <summary>
		/// Only the Unknown status counts as unknown; every other status, including standby,
		/// passes.
		/// </summary>
		internal bool IsScannerInKnownState()
		{
			ScanStatus status = PrescanTE.ScannerStatus;
			switch (status)
			{
				case ScanStatus.Unknown:
					return false;
			}
			return true;
		}

		/// <summary>
		/// Checks that the scanner is in a known state (most likely off).
		/// </summary>
		/// <param name="bNotify">True if a notification shall be displayed to the user.</param>
		internal bool CheckScannerInKnownState(bool bNotify)
		{
			// The loop body returns on its first pass, so an unknown state gives false at once.
			// With bNotify the comm-port-open error is logged and sent to the user first.
			if (!IsScannerInKnownState())
			{
				while (!IsScannerInKnownState())
				{
					if (!bNotify)
					{
						return false;
					}
					string strErrMsg = IxnoRelErrors.ErrorCode2Message(QuaveBex.CtxError.ErrorCodesIxnoRel.ctxErrLogicCommPortOpenFailed);
					CtxLog.Log.WriteLine(CtxLog.Log.Level.Warning, strErrMsg);
					uint hrcNotify = QuaveBex.CtxError.MakeCTXRESULT(
					  (ushort)QuaveBex.CtxError.SeverityCodes.Error,
					  (uint)QuaveBex.CtxError.ErrorCodesIxnoRel.ctxErrLogicCommPortOpenFailed,
					  QuaveBex.CtxError.CtxErrorCategory.IxnoRel);
					events.FireNotifyErrorMessage(strErrMsg, (int)hrcNotify);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Checks if the scanner is adjusting.
		/// </summary>
		internal bool CheckIsScannerAdjustingReady()
		{
			// Returns true unless the scanner is auto-adjusting and the user chooses cancel, in
			// which case the scan is also cleaned up and cancelled.
			if (PrescanTE.ScannerStatus == ScanStatus.AutoAdjusting)
			{
				if (!events.FireAskUserToContinueOrCancelDueToScannerAdjusting())
				{
					CleanupAndCancelScan();
					return false;
				}
			}
			return true;
		}


		/// <summary>
		/// Created once under the lock and wired to the change handler. It also becomes m_adjust,
		/// so base-class adjustment code works on these scanner parameters.
		/// </summary>
		internal ParamsScanner TheScannerParams
		{
			get
			{
				lock (_thisLock)
				{
					if (this._theScanParams == null)
					{
						using (new CtxLog.LogRegion())
						{
							this._theScanParams = new ParamsScanner(TheScannerSpecs, this.m_detection);
							this._theScanParams.ParamChanged += new EventHandler<ParamEventArgs
>(OnScanCopyTaskParamChanged);

							this.m_adjust = this._theScanParams;
						}
					}
				}
				return this._theScanParams;
			}
		}

		/// <summary>
		/// m_originalParams is assigned before TheRegionParams.Reset runs; region construction
		/// reads TheOriginalParams again, and the reentrant lock then returns this instance instead
		/// of building a second one.
		/// </summary>
		internal override ParamsOriginal TheOriginalParams
		{
			get
			{
				lock (_thisLock)
				{
					if (this.m_originalParams == null)
					{
						using (new CtxLog.LogRegion())
						{
							this.m_originalParams = new ParamsOriginal("SCAN-ORIGINAL", true);
							this.m_originalParams.ParamChanged += new EventHandler<ParamEventArgs
>(OnScanCopyTaskParamChanged);
							this.m_originalParams.ScannerSpecs = this.TheScannerSpecs;
							this.TheRegionParams.Reset();
						}
					}
				}
				return this.m_originalParams;
			}
		}

		/// <summary>
		/// Construction reads FinalTE, so the first access waits until the final engine is open.
		/// </summary>
		internal override ParamsDestination TheDestinationParams
		{
			get
			{
				lock (_thisLock)
				{
					if (this.m_destinationParams == null)
					{
						using (new CtxLog.LogRegion())
						{
							this.m_destinationParams = new ParamsDestination(this.TheOutputFileSpecs,
							  this.PrinterSpecs, FinalTE, "SCAN-DESTINATION", true);
							this.m_destinationParams.ScannerSpecs = this.TheScannerSpecs;
							this.m_destinationParams.ParamChanged += new EventHandler<
  ParamEventArgs>(OnScanCopyTaskParamChanged);
						}
					}
				}
				return this.m_destinationParams;
			}
		}

		private CtxScanPresets _theScanPresets;
		internal CtxScanPresets TheScanPresets
		{
			get
			{
				lock (_thisLock)
				{
					if (this._theScanPresets == null)
					{
						using (new CtxLog.LogRegion())
						{
							this._theScanPresets = new CtxScanPresets(this, this.generalOperations);
						}
					}
				}
				return this._theScanPresets;
			}
		}

		/// <summary>
		/// Region parameters are shared: after creation the same instance is attached to both the
		/// original and the destination parameters.
		/// </summary>
		internal override ParamsScanRegions TheRegionParams
		{
			get
			{
				lock (_thisLock)
				{
					if (this.m_regionParams == null)
					{
						using (new CtxLog.LogRegion())
						{
							this.m_regionParams = new ParamsScanRegions(this, null, this.TheOriginalParams, this.TheDestinationParams);
							this.m_regionParams.ParamChanged += new EventHandler<
  ParamEventArgs>(OnScanCopyTaskParamChanged);
							this.TheOriginalParams.TheRegionParams = this.m_regionParams;
							this.TheDestinationParams.TheRegionParams = this.m_regionParams;
						}
					}
				}
				return this.m_regionParams;
			}
		}

		/// <summary>
		/// Reacts to a scanner change. A held prescan invalidates detection, prescan data and
		/// details. Otherwise it may reset the media top offset. It then refreshes size methods and
		/// defaults, and copies the scanner name to the final and detail engines.
		/// </summary>
		private void HandleScannerParamChanged()
		{
			if (this._partialPrescanAvailable || this._fullPrescanAvailable)
			{
				this._loadNumberOfLastPrescan = 0;
				this.m_detection.ClearAll();
				this.ClearPrescanDatamanager();
				this.ResetDetailScans();
			}
			else
			{
				// Converts TopOffset to 1/1200 inch and compares it with the autosize offset; when
				// they match (and the offset is nonzero), the media top offset is zeroed and
				// TopOffset is read back from the scanner.
				if ((this.TheScannerSpecs.AutoSizeTopOffset != 0) && ((int)CtxUnits.Convert((double)this.TheScannerSpecs.TopOffset, CtxUnits.CurrentUnits, CtxUnits.unitType.inchDiv1200) == this.TheScannerSpecs.AutoSizeTopOffset))
				{
					this.TheScannerSpecs.SetProperty("ctxScannerProp_propMediaOffsetTop", 0, false);
					this.TheScannerSpecs.TopOffset = CtxUnits.Convert((double)(int)this.TheScannerSpecs.GetProperty("ctxScannerProp_propMediaOffsetTop"), CtxUnits.unitType.inchDiv1200, CtxUnits.CurrentUnits);
				}
			}

			this.TheOriginalParams.UpdateValidSizeMethods();
			this.TheOriginalParams.SetDefaults();

			// The prescan engine's scanner is the reference one; final and detail engines are
			// aligned to it.
			string scannerName = (string)this.PrescanTE.GetProperty("ctxScannerProp_propScanner");
			this.FinalTE.SetProperty("ctxScannerProp_propScanner", scannerName);

			foreach (TaskEngine te in this._detailScans)
			{
				te.SetProperty("ctxScannerProp_propScanner", scannerName);
			}
		}

		/// <summary>
		/// On top of the base behaviour, the same color is used for fit-filter padding and added
		/// borders.
		/// </summary>
		internal override void SetBackgroundColor(TaskEngine taskengine, int color)
		{
			base.SetBackgroundColor(taskengine, color);
			taskengine.SetProperty("ctxScannerProp_propFitFilterColor", color);
			taskengine.SetProperty("ctxScannerProp_propAddBorderColor", color);
		}

		/// <summary>
		/// A different set of parameters is used for detail scans.
		/// </summary>
		/// <param name="taskengine">Detail task engine.</param>
		internal void UpdateDetailScanSettings(TaskEngine taskengine)
		{
			// Configures a detail engine like the prescan engine, but with a zoom factor of 1.0
			// and a non-final flag. The configuration covers bit mode, fill color, rotation,
			// mirror, turbo scaling and scan-mode filters.
			using (new CtxLog.LogRegion())
			{
				// Output
				if (this.TheScannerParams.ScanBitMode == SCANBITMODE.SCANMODE_8BIT)
				{
					taskengine.SetProperty("ctxScannerProp_propScanMode", "ModeGraytone");
				}
				else if (this.TheScannerParams.ScanBitMode == SCANBITMODE.SCANMODE_24BIT)
				{
					taskengine.SetProperty("ctxScannerProp_propScanMode", "ModeRGB24bit");
				}
				SetBackgroundColor(taskengine, this.TheScannerParams.FillColor.Value);
				// Geometry map
				taskengine.SetProperty("FM_propModeFilterEnabled", true);

				// Geometry processor
                double Alignm = this.TheScannerParams.Align.Value + this.TheScannerParams.FixedRotation.Value;
                // Rotation below 0.000001 degrees is sent as exactly 0.0. A mirrored scan negates
                // the angle, so Align 1.5 plus FixedRotation 0 becomes -1.5.
                if (Math.Abs(Alignm) > 0.000001)
                {
                    taskengine.SetProperty("TE_Rotate", this.TheScannerParams.Mirror.Value ? -Alignm : Alignm);
                }
                else
                {
                    taskengine.SetProperty("TE_Rotate", 0.0);
                }

				taskengine.SetProperty("TE_Mirror", this.TheScannerParams.Mirror.Value);

				// Image correction map
				taskengine.SetProperty("FM_propColorManagementMode", "ColorManagementModeNone");

				// Image factory
				if (this.TheScannerParams.ResolutionMethod.Value == RESOLUTIONMETHOD.TURBO)
				{
					// Turbo resolution sends the black-and-white adaptive turbo scale factors; any
					// other method disables turbo.
					taskengine.SetProperty("TE_UseBwaTurbo", true);
					taskengine.SetProperty("ctxScannerProp_propBwaTurboScaleX", this.TheScannerParams.BwAdaptiveTurboScaleX.Value);
					taskengine.SetProperty("ctxScannerProp_propBwaTurboScaleY", this.TheScannerParams.BwAdaptiveTurboScaleY.Value);
				}
				else
				{
					taskengine.SetProperty("TE_UseBwaTurbo", false);
				}

				taskengine.SetProperty("FM_propMaxSlope", this.TheScannerSpecs.GammaSlopeLimit);
				switch (this.TheScannerParams.ScanMode.Value)
				{
					case SCANMODE.BWTHRESHOLD:
						{
							this.UpdateSettings.BwThreshold(taskengine, this.TheScannerParams, 1.0f, false, this.TheScannerParams.WhitePointR.Default);
						}
						break;
					case SCANMODE.BWADAPTIVE:
						{
							this.UpdateSettings.BwAdaptive(taskengine, this.TheScannerParams, 1.0f, false);
						}
						break;
					case SCANMODE.GRAYTONE:
						{
							this.UpdateSettings.Grayscale(taskengine, this.TheScannerParams, 1.0f, false);
						}
						break;
					case SCANMODE.COLOR24BIT:
						{
							double[] balance = new double[] { 1.0, 1.0, 1.0 };
							this.UpdateSettings.Color(taskengine, this.TheScannerParams, 1.0f, false, balance);
						}
						break;
					case SCANMODE.COLORINDEXED:
						// The indexed color map is shown only if enabled for the viewer and the
						// map has at least one input entry.
						this.UpdateSettings.IndexedColor(taskengine, this.TheScannerParams, false, this.TheScannerParams.IndexedColorShowInViewer.Value &&
									this.TheScannerParams.IndexedColorMap.Value.DictInput2Index.Count > 0);
						break;
					default:
						CtxLog.Log.WriteLine(CtxLog.Log.Level.Warning, String.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid scanmode {0}.", this.TheScannerParams.ScanMode.Value));
						break;
				}
			}
		}
	}
}
