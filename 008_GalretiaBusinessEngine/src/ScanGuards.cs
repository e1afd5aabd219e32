/*
 * Supplies the boolean guard callbacks the scan state machine consults when choosing transitions
 * between prescan, final scan, detail scan, analysis and edit states. The constructor attaches
 * every handler to a TheStateMachine event, and Close detaches the same set, so Close must run
 * before the instance is dropped or the state machine keeps calling it. Many guards are not pure:
 * they read and also write flags on the shared GalretiaScanOperations and
 * CommonOperationsVariables objects, such as _bPrescanNeeded, _bFinalScan and _bUnresolvedError.
 * They can also rebuild the analysis stack or discard prescan data, so each evaluation can change
 * what later guards see.
 */
using System;
using Galretia.BusinessEngine.StateMachine;

namespace Galretia.BusinessEngine
{
	internal class ScanGuards : StateGuardBase
	{
		/// <summary>
		/// Shared scan state that the guards read and mutate; it is set once in the constructor.
		/// </summary>
		protected GalretiaScanOperations ScanOperations;

		internal ScanGuards(GalretiaScanOperations scanOperations, CommonOperationsVariables commonOperationsVars)
			: base(commonOperationsVars)
		{
			ScanOperations = scanOperations;

			CommonOperationsVars.TheStateMachine.ErrorOccuredDuringPrescanGuard += OnErrorOccuredDuringPrescanGuard;
			CommonOperationsVars.TheStateMachine.IsAllReadyForPrescanGuard += OnIsAllReadyForPrescanGuard;
			CommonOperationsVars.TheStateMachine.ShouldPrescanBeforeFinalScanGuard += OnShouldPrescanBeforeFinalScanGuard;
			CommonOperationsVars.TheStateMachine.IsPrescanNeededBeforeFinalScanGuard +=
				OnIsPrescanNeededBeforeFinalScanGuard;
			CommonOperationsVars.TheStateMachine.ShouldBatchWithPrescanGuard += OnShouldBatchWithPrescanGuard;
			CommonOperationsVars.TheStateMachine.ShouldFinalScanGuard += OnShouldFinalScanGuard;
			CommonOperationsVars.TheStateMachine.ShouldBatchScanGuard += OnShouldBatchScanGuard;
			CommonOperationsVars.TheStateMachine.ShouldAnalyseGuard += OnShouldAnalyseGuard;
			CommonOperationsVars.TheStateMachine.ShouldAnalysePrescanAfterCancelGuard += OnShouldAnalysePrescanAfterCancelGuard;
			CommonOperationsVars.TheStateMachine.HaveDetailScanGuard += OnHaveDetailScanGuard;
			CommonOperationsVars.TheStateMachine.PrescanEditValidateEjectGuard += OnPrescanEditValidateEjectGuard;
			CommonOperationsVars.TheStateMachine.PrescanEditValidateRejectGuard += OnPrescanEditValidateRejectGuard;
			CommonOperationsVars.TheStateMachine.PrescanEditValidateLoadOriginalGuard += OnPrescanEditValidateLoadOriginalGuard;
			CommonOperationsVars.TheStateMachine.ShouldSwitchToPrescanAfterFinalScanGuard +=
				OnShouldSwitchToPrescanAfterFinalScanGuard;
			CommonOperationsVars.TheStateMachine.SwitchToPrescanAfterCancelFinalScanGuard +=
				OnSwitchToPrescanAfterCancelFinalScanGuard;
			CommonOperationsVars.TheStateMachine.IsPrescanAvailableGuard += OnIsPrescanAvailableGuard;
			CommonOperationsVars.TheStateMachine.ErrorOccuredDuringDetailScanGuard += OnErrorOccuredDuringDetailScanGuard;
			CommonOperationsVars.TheStateMachine.ErrorOccuredDuringFinalScanGuard += OnErrorOccuredDuringFinalScanGuard;
			CommonOperationsVars.TheStateMachine.IsAfterFinalScanGuard += OnIsAfterFinalScanGuard;

			CommonOperationsVars.TheStateMachine.OkToDetailScanGuard += OnOkToDetailScanGuard;
			CommonOperationsVars.TheStateMachine.SwitchToFileEditAfterFinalScanGuard += OnSwitchToFileEditAfterFinalScanGuard;
			CommonOperationsVars.TheStateMachine.ShouldSwitchToDetailEditGuard += OnShouldSwitchToDetailEditGuard;
			CommonOperationsVars.TheStateMachine.ShouldSwitchToDetailEditAfterCancelGuard +=
				OnShouldSwitchToDetailEditAfterCancelGuard;
			CommonOperationsVars.TheStateMachine.DetailEditValidateEjectGuard += OnDetailEditValidateEjectGuard;
			CommonOperationsVars.TheStateMachine.DetailEditValidateRejectGuard += OnDetailEditValidateRejectGuard;
			CommonOperationsVars.TheStateMachine.ShouldSwitchToPrescanEditAfterCancelGuard +=
				OnShouldSwitchToPrescanEditAfterCancelGuard;
		}

		/// <summary>
		/// Mirrors the constructor's subscriptions one for one; any guard added there needs a
		/// matching removal here.
		/// </summary>
		internal override void Close()
		{
			CommonOperationsVars.TheStateMachine.ErrorOccuredDuringPrescanGuard -= OnErrorOccuredDuringPrescanGuard;
			CommonOperationsVars.TheStateMachine.IsAllReadyForPrescanGuard -= OnIsAllReadyForPrescanGuard;
			CommonOperationsVars.TheStateMachine.ShouldPrescanBeforeFinalScanGuard -= OnShouldPrescanBeforeFinalScanGuard;
			CommonOperationsVars.TheStateMachine.IsPrescanNeededBeforeFinalScanGuard -=
				OnIsPrescanNeededBeforeFinalScanGuard;
			CommonOperationsVars.TheStateMachine.ShouldBatchWithPrescanGuard -= OnShouldBatchWithPrescanGuard;
			CommonOperationsVars.TheStateMachine.ShouldFinalScanGuard -= OnShouldFinalScanGuard;
			CommonOperationsVars.TheStateMachine.ShouldBatchScanGuard -= OnShouldBatchScanGuard;
			CommonOperationsVars.TheStateMachine.ShouldAnalyseGuard -= OnShouldAnalyseGuard;
			CommonOperationsVars.TheStateMachine.ShouldAnalysePrescanAfterCancelGuard -= OnShouldAnalysePrescanAfterCancelGuard;
			CommonOperationsVars.TheStateMachine.HaveDetailScanGuard -= OnHaveDetailScanGuard;
			CommonOperationsVars.TheStateMachine.PrescanEditValidateEjectGuard -= OnPrescanEditValidateEjectGuard;
			CommonOperationsVars.TheStateMachine.PrescanEditValidateRejectGuard -= OnPrescanEditValidateRejectGuard;
			CommonOperationsVars.TheStateMachine.PrescanEditValidateLoadOriginalGuard -= OnPrescanEditValidateLoadOriginalGuard;
			CommonOperationsVars.TheStateMachine.ShouldSwitchToPrescanAfterFinalScanGuard -=
				OnShouldSwitchToPrescanAfterFinalScanGuard;
			CommonOperationsVars.TheStateMachine.SwitchToPrescanAfterCancelFinalScanGuard -=
				OnSwitchToPrescanAfterCancelFinalScanGuard;
			CommonOperationsVars.TheStateMachine.IsPrescanAvailableGuard -= OnIsPrescanAvailableGuard;
			CommonOperationsVars.TheStateMachine.ErrorOccuredDuringDetailScanGuard -= OnErrorOccuredDuringDetailScanGuard;
			CommonOperationsVars.TheStateMachine.ErrorOccuredDuringFinalScanGuard -= OnErrorOccuredDuringFinalScanGuard;
			CommonOperationsVars.TheStateMachine.IsAfterFinalScanGuard -= OnIsAfterFinalScanGuard;

			CommonOperationsVars.TheStateMachine.OkToDetailScanGuard -= OnOkToDetailScanGuard;
			CommonOperationsVars.TheStateMachine.SwitchToFileEditAfterFinalScanGuard -= OnSwitchToFileEditAfterFinalScanGuard;
			CommonOperationsVars.TheStateMachine.ShouldSwitchToDetailEditGuard -= OnShouldSwitchToDetailEditGuard;
			CommonOperationsVars.TheStateMachine.ShouldSwitchToDetailEditAfterCancelGuard -=
				OnShouldSwitchToDetailEditAfterCancelGuard;
			CommonOperationsVars.TheStateMachine.DetailEditValidateEjectGuard -= OnDetailEditValidateEjectGuard;
			CommonOperationsVars.TheStateMachine.DetailEditValidateRejectGuard -= OnDetailEditValidateRejectGuard;
			CommonOperationsVars.TheStateMachine.ShouldSwitchToPrescanEditAfterCancelGuard -=
				OnShouldSwitchToPrescanEditAfterCancelGuard;
		}

		/// <summary>
		/// The unresolved-error flag is consumed on read: the first error guard to see it true
		/// clears it and returns true, and later error guards return false until it is set again.
		/// </summary>
		internal bool OnErrorOccuredDuringPrescanGuard(object[] args)
		{
			if (!CommonOperationsVars._bUnresolvedError)
				return false;

			CommonOperationsVars._bUnresolvedError = false;
			return true;
		}

		/// <summary>
		/// Rebuilds the prescan analysis stack as a side effect and never blocks the transition.
		/// </summary>
		protected bool OnIsAllReadyForPrescanGuard(object[] args)
		{
			ScanOperations.BuildPrescanAnalysisStack(false);
			return true;
		}

		/// <summary>
		/// Returns true when batch scanning was requested or when a region-id list exists and more
		/// than one scan region is defined. Otherwise, with several regions, a positive initial
		/// active region and no list, it restores that region as current and returns false.
		/// </summary>
		protected bool OnShouldBatchScanGuard(object[] args)
		{
			if (ScanOperations._bShouldBatchScan)
				return ScanOperations._bShouldBatchScan;

			if (ScanOperations.TheRegionParams._scanRegionIds != null && ScanOperations.TheRegionParams.ScanRegionIds.Count > 1)
			{
				if (ScanOperations.TheRegionParams._scanRegionIds.Count > 0)
				{
					return true;
				}
				ScanOperations.TheRegionParams._scanRegionIds = null;
			}
			else if (ScanOperations.TheRegionParams.ScanRegionIds.Count > 1 &&
			         ScanOperations.TheRegionParams._initialActiveRegion > 0 && ScanOperations.TheRegionParams._scanRegionIds == null)
			{
				// History recording is switched off around the region change so the restore is not
				// recorded as an undoable step, then put back to its earlier setting.
				bool bIgnore = HistoryActionManager.TheHistoryActionManager.HistoryEnabled; 
				HistoryActionManager.TheHistoryActionManager.HistoryEnabled = false;
				ScanOperations.TheRegionParams.CurrentScanRegion.Value = ScanOperations.TheRegionParams._initialActiveRegion;
				HistoryActionManager.TheHistoryActionManager.HistoryEnabled = bIgnore;
				// Marking the initial region as -1 makes this restore happen only once.
				ScanOperations.TheRegionParams._initialActiveRegion = -1;
			}
			return false;
		}

		/// <summary>
		/// Decides whether a prescan must run before the final scan and caches the answer in
		/// _bPrescanNeeded. It first drops prescan data that no longer matches the scanner, then
		/// requests a prescan when analysis detectors are queued, when the size must be detected,
		/// or for flatbed auto-align.
		/// </summary>
		protected bool OnShouldPrescanBeforeFinalScanGuard(object[] args)
		{
			// If the scanner state is unknown, no prescan is requested and the cached flag is
			// cleared.
			if (!ScanOperations.CheckScannerInKnownState(false))
				return ScanOperations._bPrescanNeeded = false;

			if (ScanOperations._partialPrescanAvailable || ScanOperations._fullPrescanAvailable)
			{
				bool bClearFullAndPartial = false;
				// A prescan made with a different scanner or bit mode no longer matches the
				// current setup. On an ADF that reports a number of loads, a load count different
				// from the one at the last prescan also invalidates it.
				if ((ScanOperations._prescanScannerName != ScanOperations.TheScannerParams.Scanner.Value) || (ScanOperations._prescanBitMode != ScanOperations.TheScannerParams.ScanBitMode))
				{
					bClearFullAndPartial = true;
				} 
				else if (ScanOperations.TheScannerSpecs.ScannerType == SCANNERTYPE.ADF && ScanOperations.PrescanTE.IsPropertySupported("galretiaScannerProp_propNumberOfLoads")) //if NumberOfLoads changed, clear prescan
				{
					int passadf = (int)ScanOperations.PrescanTE.GetProperty("galretiaScannerProp_propNumberOfLoads");
					if (passadf != ScanOperations._loadNumberOfLastPrescan)
					{
						bClearFullAndPartial = true;
					}
				}
				// Clears both availability flags and all detection results together so no detector
				// works on stale prescan data.
				if (bClearFullAndPartial)
				{
					ScanOperations.FullPrescanAvailable = false;
					ScanOperations.PartialPrescanAvailable = false;
					ScanOperations.m_detection.ClearAll();
				}
			}
			// The flag is cleared before BuildPrescanAnalysisStack(true) so that only the checks
			// below decide the result.
			ScanOperations._bPrescanNeeded = false;
			ScanOperations.BuildPrescanAnalysisStack(true);

			// Each return of the form `_bPrescanNeeded = true` both stores and returns the answer.
			if (ScanOperations.m_detection.DetectorStack.Count > 0)
			{
				return ScanOperations._bPrescanNeeded = true;
			}

			// Size-based reasons for a prescan apply only while the size has not yet been
			// detected.
			if (!ScanOperations.m_detection.SizeDetected)
			{
				switch (ScanOperations.TheOriginalParams.SizeMethod.Value)
				{
					case SIZEMETHOD.FIXEDSIZE:
						//OK
						break;
					// Auto width and auto size always need a prescan to measure the original.
					case SIZEMETHOD.AUTOWIDTH:
					case SIZEMETHOD.AUTOSIZE:
						return ScanOperations._bPrescanNeeded = true;
					// Auto length needs a prescan on a flatbed, for TWAIN output or for a fixed
					// output size; on other paths it falls through to the rotation check.
					case SIZEMETHOD.AUTOLENGTH:
						if (ScanOperations.TheScannerSpecs.ScannerType == SCANNERTYPE.FLATBED)
						{
							return ScanOperations._bPrescanNeeded = true;
						}
						if (ScanOperations.TheDestinationParams.Destination.Value == DESTINATIONS.TWAIN)
						{
							return ScanOperations._bPrescanNeeded = true;
						}
						if (ScanOperations.TheDestinationParams.OutputSizeMethod.Value == OUTPUTSIZEMETHOD.FIXED)
						{
							return ScanOperations._bPrescanNeeded = true;
						}

						// Requests a prescan when the combined rotation and alignment angle is at
						// least half an alignment step; for example, with an increment of 1.0, a
						// rotation of 0 and an alignment of 0.6, 0.6 ≥ 0.5 requires a prescan.
						if (
							Math.Abs(ScanOperations.TheScannerParams.FixedRotation.Value + ScanOperations.TheScannerParams.Align.Value) >=
							ScanOperations.TheScannerParams.Align.Increment/2.0)
						{
							return ScanOperations._bPrescanNeeded = true;
						}
						break;
				}
			}

			if (ScanOperations.TheScannerParams.AutoAlign.Value && ScanOperations.TheScannerSpecs.ScannerType == SCANNERTYPE.FLATBED && ScanOperations.TheScannerSpecs.ScannerType == SCANNERTYPE.FLATBED)
			{
				ScanOperations._bPrescanNeeded = true;
			}

			// When no prescan is needed, the full-length prescan mode is also switched off.
			if (!ScanOperations._bPrescanNeeded)
				ScanOperations._bUsingFullLengthPrescan = false;

			return ScanOperations._bPrescanNeeded;
		}

		/// <summary>
		/// Delegates to the full prescan decision, so every call repeats its side effects,
		/// including rebuilding the analysis stack and possibly clearing prescan data.
		/// </summary>
		protected bool OnIsPrescanNeededBeforeFinalScanGuard(object[] args)
		{
			return OnShouldPrescanBeforeFinalScanGuard(args);
		}

		protected bool OnShouldBatchWithPrescanGuard(object[] args)
		{
			return OnShouldPrescanBeforeFinalScanGuard(args);
		}


		/// <summary>
		/// Reads _bFinalScan, which OnSwitchToPrescanAfterCancelFinalScanGuard clears.
		/// </summary>
		protected bool OnShouldFinalScanGuard(object[] args)
		{
			return ScanOperations._bFinalScan;
		}

		/// <summary>
		/// Depends on the detector stack that an earlier BuildPrescanAnalysisStack call filled.
		/// </summary>
		protected bool OnShouldAnalyseGuard(object[] args)
		{
			if (ScanOperations.m_detection.DetectorStack.Count != 0)
				return true;
			return false;
		}

		/// <summary>
		/// Analysis never resumes after a prescan is cancelled.
		/// </summary>
		protected bool OnShouldAnalysePrescanAfterCancelGuard(object[] args)
		{
			return false;
		}


		/// <summary>
		/// Consumes the same shared error flag as the prescan and detail-scan error guards.
		/// </summary>
		protected bool OnErrorOccuredDuringFinalScanGuard(object[] args)
		{
			if (!CommonOperationsVars._bUnresolvedError)
				return false;

			CommonOperationsVars._bUnresolvedError = false;
			return true;
		}

		protected bool OnErrorOccuredDuringDetailScanGuard(object[] args)
		{
			if (!CommonOperationsVars._bUnresolvedError)
				return false;

			CommonOperationsVars._bUnresolvedError = false;
			return true;
		}

		protected bool OnIsAfterFinalScanGuard(object[] args)
		{
			return ScanOperations._bIsAfterFinalScan;
		}

		/// <summary>
		/// With the same scanner but a changed number of loads, the stored prescan is discarded and
		/// reported as unavailable. Otherwise either a partial or a full prescan counts as
		/// available.
		/// </summary>
		protected bool OnIsPrescanAvailableGuard(object[] args)
		{
			if (ScanOperations._prescanScannerName == ScanOperations.TheScannerParams.Scanner.Value)
			{
				if (ScanOperations.TheScannerSpecs.NumberOfLoads != ScanOperations._loadNumberOfLastPrescan)
				{
					ScanOperations.ClearPrescanDatamanager();
					return false;
				}
			}

			return ScanOperations._partialPrescanAvailable | ScanOperations._fullPrescanAvailable;
		}

		/// <summary>
		/// Batch scanning, or a final scan made with a different load count than the prescan,
		/// cancels the pending switch back to the prescan. Otherwise the switch needs both switch
		/// flags set and some prescan available.
		/// </summary>
		protected bool OnShouldSwitchToPrescanAfterFinalScanGuard(object[] args)
		{
			if (ScanOperations._bShouldBatchScan)
			{
				ScanOperations._bSwitchToPrescanAfterFinalScan = false;
				return false;
			}
			if (ScanOperations._loadNumberOfLastFinalScan != ScanOperations._loadNumberOfLastPrescan)
			{
				ScanOperations._bSwitchToPrescanAfterFinalScan = false;
				return false;
			}
			return ScanOperations._bSwitchToPrescanAfterFinalScan && ScanOperations._bSwitchToPrescanAfterFinalScanIfPossible &&
			       ((ScanOperations._partialPrescanAvailable | ScanOperations._fullPrescanAvailable));
		}

		/// <summary>
		/// Unless batch scanning is active, it clears _bFinalScan whatever the result, then applies
		/// the same switch condition as after a completed final scan.
		/// </summary>
		protected bool OnSwitchToPrescanAfterCancelFinalScanGuard(object[] args)
		{
			if (ScanOperations._bShouldBatchScan)
			{
				return false;
			}
			ScanOperations._bFinalScan = false;
			return ScanOperations._bSwitchToPrescanAfterFinalScan && ScanOperations._bSwitchToPrescanAfterFinalScanIfPossible &&
			       ((ScanOperations._partialPrescanAvailable | ScanOperations._fullPrescanAvailable));
		}

		/// <summary>
		/// Returns false only once CurrentDetail is greater than the number of detail scans.
		/// </summary>
		protected bool OnHaveDetailScanGuard(object[] args)
		{
			if (ScanOperations.CurrentDetail > ScanOperations._detailScans.Count)
				return false;
			return true;
		}

		/// <summary>
		/// The eject, reject and load-original validations pass only when media is present and the
		/// scanner is idle; args is not used.
		/// </summary>
		private bool ValidateObjectPosition(object[] args)
		{
			if (ScanOperations.TheScannerSpecs.IsMediaPresent(false)
			    && !ScanOperations.TheScannerSpecs.IsScanning())
				return true;
			return false;
		}

		protected bool OnPrescanEditValidateEjectGuard(object[] args)
		{
			return ValidateObjectPosition(args);
		}

		protected bool OnPrescanEditValidateRejectGuard(object[] args)
		{
			return ValidateObjectPosition(args);
		}

		protected bool OnPrescanEditValidateLoadOriginalGuard(object[] args)
		{
			return ValidateObjectPosition(args);
		}

		protected bool OnShouldSwitchToPrescanEditAfterCancelGuard(object[] args)
		{
			return false;
		}

		/// <summary>
		/// A detail scan can start only after a detail rectangle has been defined.
		/// </summary>
		protected bool OnOkToDetailScanGuard(object[] args)
		{
			return ScanOperations.detailHelpers.IsDetailRectDefined;
		}

		/// <summary>
		/// Only the viewer destination moves to file editing after a final scan.
		/// </summary>
		protected bool OnSwitchToFileEditAfterFinalScanGuard(object[] args)
		{
			if (ScanOperations.TheDestinationParams.Destination.Value == DESTINATIONS.VIEWER)
				return true;
			return false;
		}

		/// <summary>
		/// Both detail-edit switch guards need a full prescan, at least one detail, and analysis
		/// begun from detail edit.
		/// </summary>
		private bool OnShouldSwitchToDetailEditAfterCancelGuard(object[] args)
		{
			if (ScanOperations.FullPrescanAvailable &&
			    ScanOperations.NumDetails > 0 &&
			    (ScanOperations._bAnalysisStartedInDetailEdit))
				return true;
			return false;
		}

		private bool OnShouldSwitchToDetailEditGuard(object[] args)
		{
			if (ScanOperations.FullPrescanAvailable &&
			    ScanOperations.NumDetails > 0 &&
			    (ScanOperations._bAnalysisStartedInDetailEdit))
				return true;

			return false;
		}

		/// <summary>
		/// Uses the same media-present, not-scanning test as ValidateObjectPosition, here and in
		/// the reject guard.
		/// </summary>
		protected bool OnDetailEditValidateEjectGuard(object[] args)
		{
			if (ScanOperations.TheScannerSpecs.IsMediaPresent(false)
			    && !ScanOperations.TheScannerSpecs.IsScanning())
				return true;
			return false;
		}

		protected bool OnDetailEditValidateRejectGuard(object[] args)
		{
			if (ScanOperations.TheScannerSpecs.IsMediaPresent(false)
			    && !ScanOperations.TheScannerSpecs.IsScanning())
				return true;
			return false;
		}
	}
}
