/*
 * Routes every scan and copy parameter change to its side effects. Palette, level and histogram
 * updates are queued, and values are pushed into the scanner specs. Prescan and detail engines are
 * refreshed for a range of parameter ids, and the preset change state is checked last.
 */
using Galretia.BusinessEngine;

using Galretia.BusinessEngine.TaskEngineWrapper;
using Galretia.BusinessEngine.StateMachine;

namespace Galretia.BusinessEngine
{
	public partial class CtxScanOperations : CtxOperationsBase
	{
		private CtxGeneralOperations generalOperations;

		internal CtxGeneralOperations GeneralOperations
		{
			get
			{
				return this.generalOperations;
			}
			set
			{
				this.generalOperations = value;
				// scanActions must exist before this setter runs, because the constructor creates
				// it and this propagates the same instance.
				this.scanActions.generalOperations = value;
			}
		}

		/// <summary>
		/// Forces another cluster of scans if turbo scanning is enabled.
		/// </summary>
		internal bool TurboBatchScanParameterChanged { get; set; }

		/// <summary>
		/// Shared ParamChanged handler for scanner, original, destination, region and batch
		/// parameters; a forced change (a.bForced) skips the scan-mode sync and the prescan
		/// refresh.
		/// </summary>
		internal void OnScanCopyTaskParamChanged(object sender, ParamEventArgs a)
		{
			PARAMETER_ID paramId;

			using (new CtxLog.LogRegion("id: " + a.paramId))
			{
				paramId = a.paramId;

				// These queue calls run for every parameter id; the general operations decide
				// whether that id affects them.
				generalOperations.QueueUpdatePaletteIfNeccessary(paramId);
				generalOperations.QueueUpdateBwLevelsIfNeccessary(paramId);
				generalOperations.QueueUpdateHistogramIfNeccessary(paramId);

				// Handle parameters with side effects
				switch (paramId)
				{
					// A scan mode change can also reapply detected alignment.
					case PARAMETER_ID.SCAN_MODE:
						this.HandleScanModeParamChanged(a.bForced);
						this.HandleAutoAlignParamChanged();
						break;
					// Scanner change: the prescan is invalidated before the input ICC is updated
					// for the new scanner.
					case PARAMETER_ID.SCAN_SCANNER:
						this.HandleScannerParamChanged();
						this.TheDestinationParams.UpdateInputIcc();
						break;
					case PARAMETER_ID.SCAN_AUTOALIGN:
						this.HandleAutoAlignParamChanged();
						break;
					case PARAMETER_ID.SCAN_AUTOPAPERLOAD:
						this.HandleAutoPaperLoadParamChanged();
						break;
					case PARAMETER_ID.SCAN_AUTOLOADDELAY:
						this.HandleAutoLoadDelayParamChanged();
						break;
					case PARAMETER_ID.SCAN_ALE:
						this.TheScannerSpecs.ALE = this.TheScannerParams.ALE.Value;
						break;
					case PARAMETER_ID.SCAN_EHA:
						this.TheScannerSpecs.EHA = this.TheScannerParams.EHA.Value;
						break;
					case PARAMETER_ID.SCAN_HIGHQUALITY:
						this.TheScannerSpecs.HQ = this.TheScannerParams.HighQuality.Value;
						break;
					case PARAMETER_ID.SCAN_FASTLOAD:
						this.HandleFastLoadParamChanged();
						break;
					case PARAMETER_ID.SCAN_SOFTLOAD:
						this.HandleSoftLoadParamChanged();
						break;
					case PARAMETER_ID.SCAN_VERTICALADJUSTMENTFACTOR:
						this.TheScannerSpecs.VertAdjFact = this.TheScannerParams.VerticalAdjustmentFactor.Value;
						break;
					case PARAMETER_ID.SCAN_HORIZONTALADJUSTMENTFACTOR:
						this.TheScannerSpecs.HorizAdjFact = this.TheScannerParams.HorizontalAdjustmentFactor.Value;
						break;
					case PARAMETER_ID.SCAN_STITCHINGAB:
						this.TheScannerSpecs.StitchAB = this.TheScannerParams.StitchingAB.Value;
						break;
					case PARAMETER_ID.SCAN_STITCHINGBC:
						this.TheScannerSpecs.StitchBC = this.TheScannerParams.StitchingBC.Value;
						break;
					case PARAMETER_ID.SCAN_STITCHINGCD:
						this.TheScannerSpecs.StitchCD = this.TheScannerParams.StitchingCD.Value;
						break;
					case PARAMETER_ID.SCAN_TOPOFFSET:
						this.TheScannerSpecs.TopOffset = this.TheScannerParams.TopOffset.Value;
						break;
					case PARAMETER_ID.SCAN_LEFTOFFSET:
						this.TheScannerSpecs.LeftOffset = this.TheScannerParams.LeftOffset.Value;
						break;
					case PARAMETER_ID.SCAN_BOTTOMOFFSET:
						this.TheScannerSpecs.BottomOffset = this.TheScannerParams.BottomOffset.Value;
						break;
					case PARAMETER_ID.SCAN_SCANSPEEDLIMIT:
						this.TheScannerSpecs.ScanSpeedLimit = this.TheScannerParams.ScanSpeedLimit.Value;
						break;
					case PARAMETER_ID.SCAN_SCANSPEEDLIMITABS:
						this.TheScannerSpecs.ScanSpeedLimitAbs = this.TheScannerParams.ScanSpeedLimitAbs.Value;
						break;
					case PARAMETER_ID.SCAN_STITCHTHIN:
						this.TheScannerSpecs.StitchThin = this.TheScannerParams.StitchThin.Value;
						break;
					case PARAMETER_ID.SCAN_STITCHTHICK:
						this.TheScannerSpecs.StitchThick = this.TheScannerParams.StitchThick.Value;
						break;
					case PARAMETER_ID.SCAN_AUTO_ENHANCE_BLACK:
						// Detected black level is copied in only when auto-enhance is on and a
						// level was detected. Turning AddNextToHistory off keeps this derived
						// assignment out of the undo history.
						if (this.TheScannerParams.AutoEnhanceBlack.Value && this.m_detection.BwLevelDetected)
						{
							HistoryActionManager.TheHistoryActionManager.AddNextToHistory = false;
							this.TheScannerParams.EnhanceBlack.Value = this.m_detection.BwLevelBlack;
							HistoryActionManager.TheHistoryActionManager.AddNextToHistory = true;
						}
						break;
					case PARAMETER_ID.SCAN_AUTO_ENHANCE_WHITE:
						if (this.TheScannerParams.AutoEnhanceWhite.Value && this.m_detection.BwLevelDetected)
						{
							HistoryActionManager.TheHistoryActionManager.AddNextToHistory = false;
							this.TheScannerParams.EnhanceWhite.Value = this.m_detection.BwLevelWhite;
							HistoryActionManager.TheHistoryActionManager.AddNextToHistory = true;
						}
						break;
					case PARAMETER_ID.SCAN_AUTO_INDEXCOLOR:
						if (this.TheScannerParams.AutoIndexedColor.Value && this.m_detection.ColorMapDetected)
						{
							HistoryActionManager.TheHistoryActionManager.AddNextToHistory = false;
							this.TheScannerParams.IndexedColorMap.Value = this.m_detection.ColorMap;
							HistoryActionManager.TheHistoryActionManager.AddNextToHistory = true;
						}
						break;
				}

				// Update prescan settings if a new parameter is changed (and should be used if it's enabled)
				if ((((int)paramId) > 512) && (int)paramId < 612)
				{
					if (this.PrescanAvailable && !a.bForced)
					{
						this.UpdatePrescanSettings();
						foreach (TaskEngine te in this._detailScans)
						{
							this.UpdateDetailScanSettings(te);
						}
					}
				}

				// Check if preset values have changed
				this.CheckIfPresetValueIsChanged(paramId);
			}
		}
		
	}
}
