/*
 * Applies scanner-load and alignment parameter changes. For load options, a scanner in a known
 * state takes the new value. Otherwise the parameter is set back to the scanner's value, and that
 * revert can be kept out of the history. Scan-mode changes are mirrored into the destination
 * parameters.
 */
using Galretia.BusinessEngine.TaskEngineWrapper;

namespace Galretia.BusinessEngine
{
	public partial class CtxScanOperations : CtxOperationsBase
	{
		/// <summary>
		/// Writes the new value to the scanner only if its state is known; otherwise it restores
		/// the parameter from the scanner, which the user is notified about through
		/// CheckScannerInKnownState.
		/// </summary>
		private void HandleSoftLoadParamChanged()
		{
			if (CheckScannerInKnownState(true))
			{
				this.TheScannerSpecs.SoftLoad = this.TheScannerParams.SoftLoad.Value;
			}
			else
			{
				this.TheScannerParams.SoftLoad.Value = this.TheScannerSpecs.SoftLoad;
				if (HistoryActionManager.TheHistoryActionManager.HistoryEnabled)
				{
					// Skips the history entry for the revert, but only while history is enabled.
					HistoryActionManager.TheHistoryActionManager.AddNextToHistory = false;
				}
			}
		}

		private void HandleFastLoadParamChanged()
		{
			if (CheckScannerInKnownState(true))
			{
				this.TheScannerSpecs.FastLoad = this.TheScannerParams.FastLoad.Value;
			}
			else
			{
				this.TheScannerParams.FastLoad.Value = this.TheScannerSpecs.FastLoad;
				if (HistoryActionManager.TheHistoryActionManager.HistoryEnabled)
				{
					HistoryActionManager.TheHistoryActionManager.AddNextToHistory = false;
				}
			}
		}

		private void HandleAutoLoadDelayParamChanged()
		{
			if (CheckScannerInKnownState(true))
			{
				this.TheScannerSpecs.AutoPaperLoadDelay = this.TheScannerParams.AutoPaperLoadDelay.Value;
			}
			else
			{
				this.TheScannerParams.AutoPaperLoadDelay.Value = this.TheScannerSpecs.AutoPaperLoadDelay;
				if (HistoryActionManager.TheHistoryActionManager.HistoryEnabled)
				{
					HistoryActionManager.TheHistoryActionManager.AddNextToHistory = false;
				}
			}
		}

		private void HandleAutoPaperLoadParamChanged()
		{
			if (CheckScannerInKnownState(true))
			{
				this.TheScannerSpecs.AutoPaperLoad = this.TheScannerParams.AutoPaperLoad.Value;
			}
			else
			{
				this.TheScannerParams.AutoPaperLoad.Value = this.TheScannerSpecs.AutoPaperLoad;
				if (HistoryActionManager.TheHistoryActionManager.HistoryEnabled)
				{
					HistoryActionManager.TheHistoryActionManager.AddNextToHistory = false;
				}
			}
		}

		private void HandleAutoAlignParamChanged()
		{
			// With auto-align on and a valid prescan, a stored detection result is applied at
			// once; if there is none, a detection run is queued.
			if (this.TheScannerParams.AutoAlign.Value && this.PrescanAvailable)
			{
				if (!this.m_detection.AlignmentDetected)
				{
					this.generalOperations.QueueUpdateAlignment();
				}
				else
				{
					HistoryActionManager.TheHistoryActionManager.AddNextToHistory = false;
					this.TheScannerParams.Align.Value = this.m_detection.Alignment;
					HistoryActionManager.TheHistoryActionManager.AddNextToHistory = true;
				}
			}
		}

		private void HandleScanModeParamChanged(bool bForced)
		{
			this.m_detection.HistogramModeCurrent = this.TheScannerParams.ScanMode.Value;

			// Forced changes only update the histogram mode. Otherwise the destination scan mode
			// follows the scanner scan mode with history turned off, and the previous history
			// setting is restored afterwards.
			if (!bForced)
			{
				if (this.TheDestinationParams.ScanMode.Value != this.TheScannerParams.ScanMode.Value)
				{
					bool bHistory = HistoryActionManager.TheHistoryActionManager.HistoryEnabled;
					HistoryActionManager.TheHistoryActionManager.HistoryEnabled = false;
					this.TheDestinationParams.ScanMode.Value = this.TheScannerParams.ScanMode.Value;
					HistoryActionManager.TheHistoryActionManager.HistoryEnabled = bHistory;
				}
			}
		}
	}
}
