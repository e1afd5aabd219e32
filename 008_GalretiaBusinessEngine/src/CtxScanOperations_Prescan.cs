/*
 * Prepares prescan work. It queues detection tasks to run after a prescan, discards scan regions,
 * tells the user when the saved scan file is gone, and pushes the viewer zoom and scan mode
 * settings into the prescan engine.
 */
using System;

using Galretia.BusinessEngine;

using Galretia.BusinessEngine.TaskEngineWrapper;
using Galretia.BusinessEngine.StateMachine;
using CtxLog;
namespace Galretia.BusinessEngine
{
	public partial class CtxScanOperations : CtxOperationsBase
	{
		/// <summary>
		/// Builds the prescan analysis stack so analysis tasks can be performed after a new prescan.
		/// </summary>
		internal bool BuildPrescanAnalysisStack(bool bIsFinalScan)
		{
			// DetectorStack is rebuilt from empty each time, so tasks from an earlier prescan
			// never carry over.
			using (new LogRegion())
			{
				this.m_detection.DetectorStack.Clear();

				if (this.generalOperations._bEnableAutoUpdateAutoAlign)
				{
					// For a final scan, alignment already detected is kept; otherwise earlier
					// results are cleared and detection is queued if AutoAlign is on.
					if (!bIsFinalScan || !this.m_detection.AlignmentDetected)
					{
						// Clear any previous results
						this.m_detection.AlignmentClear();

						if (this.TheScannerParams.AutoAlign.Value)
						{
							this.m_detection.DetectorStack.Push(TaskEngine.Task.DetectAlignment);
						}
					}
				}
				if (this.generalOperations._bEnableAutoUpdateBWLevel)
				{
					if (!bIsFinalScan || !this.m_detection.BwLevelDetected)
					{
						// Clear any previous results
						this.m_detection.BwLevelClear();

						if (this.generalOperations.DoAutoBWLevelScan())
						{
							this.m_detection.DetectorStack.Push(TaskEngine.Task.DetectBWLevel);
						}
					}
				}
				if (this.generalOperations._bEnableAutoUpdateAutoPalette)
				{
					if (!bIsFinalScan || !this.m_detection.ColorMapDetected)
					{
						// Clear any previous results
						this.m_detection.ColorMapClear();

						if (this.generalOperations.DoAutoIndexColorOnScan())
						{
							this.m_detection.DetectorStack.Push(TaskEngine.Task.DetectLUT);
						}
					}
				}

				// Histogram detection is queued only for non-final scans and, unlike the others,
				// does not depend on a previous result.
				if (this.generalOperations._bEnableAutoUpdateHistogram)
				{
					if (!bIsFinalScan)
					{
						//Clear any previous results
						this.m_detection.HistogramClear();

						this.m_detection.DetectorStack.Push(TaskEngine.Task.DetectHistogram);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Clears and then nulls the region id list; SetupAutoMoveAfterScan treats null as "no
		/// regions".
		/// </summary>
		internal void ClearScanRegions()
		{
			if (this.TheRegionParams._scanRegionIds != null)
			{
				this.TheRegionParams._scanRegionIds.Clear();
				this.TheRegionParams._scanRegionIds = null;
			}
		}

		/// <summary>
		/// Only a non-empty save file name that does not exist on disk triggers the notification.
		/// </summary>
		internal void CheckThatScannedFileExists()
		{
			if (!String.IsNullOrEmpty(this.TheDestinationParams.SaveFileName) &&
				!System.IO.File.Exists(this.TheDestinationParams.SaveFileName))
			{
				events.FireNotifyScannedFileMissing();
			}
		}
		#region Settings

		internal void UpdatePrescanSettings()
		{
			using (new CtxLog.LogRegion())
			{
				TaskEngine te = this.PrescanTE;
				double prescanZoomFactor = events.FireRetrievePrescanViewerZoomFactor();
				// Scales the viewer zoom to the scan resolution. Example: zoom 0.5 with a prescan
				// resolution of 50 and a scan resolution of 200 gives 0.5 * 50 / 200 = 0.125.
				double zoomFactor = (prescanZoomFactor *
				  this.generalOperations.ActivePrescanResolution /
				  this.TheScannerParams.Resolution.Value);
				this.SetBackgroundColor(te, this.TheScannerParams.FillColor.Value);
				switch (this.TheScannerParams.ScanBitMode)
				{
					case SCANBITMODE.SCANMODE_8BIT:
						te.SetProperty("ctxScannerProp_propScanMode", "ModeGraytone");
						break;
					case SCANBITMODE.SCANMODE_24BIT:
						te.SetProperty("ctxScannerProp_propScanMode", "ModeRGB24bit");
						break;
					// An unknown bit mode is logged and falls back to graytone, so the engine
					// still gets a scan mode.
					default:
						CtxLog.Log.WriteLine(CtxLog.Log.Level.Warning, String.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid scanbit mode {0}", this.TheScannerParams.ScanBitMode));
						te.SetProperty("ctxScannerProp_propScanMode", "ModeGraytone");
						break;
				}

				te.SetProperty("FM_propModeFilterEnabled", true);
				te.SetProperty("FM_propColorManagementMode", "ColorManagementModeNone");
				te.SetProperty("FM_propMaxSlope", this.TheScannerSpecs.GammaSlopeLimit);
				switch (this.TheScannerParams.ScanMode.Value)
				{
					case SCANMODE.BWTHRESHOLD:
						int defVal = this.TheScannerParams.WhitePointR.Default;
						this.UpdateSettings.BwThreshold(te, this.TheScannerParams, zoomFactor, false, defVal);
						break;
					case SCANMODE.BWADAPTIVE:
						this.UpdateSettings.BwAdaptive(te, this.TheScannerParams, zoomFactor, false);
						break;
					case SCANMODE.GRAYTONE:
						this.UpdateSettings.Grayscale(te, this.TheScannerParams, zoomFactor, false);
						break;
					case SCANMODE.COLOR24BIT:
						double[] balance = new double[] { 1.0, 1.0, 1.0 };
						this.UpdateSettings.Color(te, this.TheScannerParams, zoomFactor, false, balance);
						break;
					case SCANMODE.COLORINDEXED:
						bool show = this.TheScannerParams.IndexedColorShowInViewer.Value &&
						  this.TheScannerParams.IndexedColorMap.Value.DictInput2Index.Count > 0;
						this.UpdateSettings.IndexedColor(te, this.TheScannerParams, false, show);
						break;
					default:
						CtxLog.Log.WriteLine(CtxLog.Log.Level.Warning, String.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid scanmode {0}.", this.TheScannerParams.ScanMode.Value));
						break;
				}
			}
		}

		#endregion
	}
}
