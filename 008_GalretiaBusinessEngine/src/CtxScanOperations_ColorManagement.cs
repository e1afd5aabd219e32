/*
 * Lazily builds the scan-side color management on the final engine and destination parameters.
 * When its CLC or output ICC profile lists change, the matching lists of the file operations are
 * reset.
 */
using Galretia.BusinessEngine.TaskEngineWrapper;
using CtxLog;
namespace Galretia.BusinessEngine
{
	partial class CtxScanOperations : CtxOperationsBase
	{
		internal CtxColorManagement TheColorManagement
		{
			get
			{
				lock (_thisLock)
				{
					if (this.m_colorManagement == null)
					{
						using (new CtxLog.LogRegion())
						{
							TaskEngine finalTE = this.FinalTE;
							this.m_colorManagement = new CtxColorManagement(
							  this.PrinterSpecs, this.TheDestinationParams,
							  finalTE, false);
							// Both notifications are forwarded to the file operations' color
							// management, so the two sides show the same profile lists.
							this.m_colorManagement.evNotifyClcProfileListChanged += new CtxColorManagement.NotifyClcProfileListChangedHandler(_copyColorManagement_evNotifyClcProfileListChanged);
							this.m_colorManagement.evNotifyOutputIccProfileListChanged += new CtxColorManagement.NotifyOutputIccProfileListChangedHandler(_copyColorManagement_evNotifyOutputIccProfileListChanged);
						}
					}
				}
				return this.m_colorManagement;
			}
		}

		/// <summary>
		/// Reentrancy guard: if resetting the file-side list raises this notification again during
		/// the call, the nested call is skipped. An exception from ResetList leaves the flag set,
		/// and later notifications are then ignored.
		/// </summary>
		bool _inCall_CopyColorManagement_evNotifyClcProfileListChanged = false;
		void _copyColorManagement_evNotifyClcProfileListChanged()
		{
			if (!this._inCall_CopyColorManagement_evNotifyClcProfileListChanged)
			{
				this._inCall_CopyColorManagement_evNotifyClcProfileListChanged = true;
				this.generalOperations.fileOperations.TheColorManagement.Clc.ResetList();
				this._inCall_CopyColorManagement_evNotifyClcProfileListChanged = false;
			}
		}

		bool _inCall_CopyColorManagement_evNotifyOutputIccProfileListChanged = false;
		void _copyColorManagement_evNotifyOutputIccProfileListChanged()
		{
			if (!this._inCall_CopyColorManagement_evNotifyOutputIccProfileListChanged)
			{
				this._inCall_CopyColorManagement_evNotifyOutputIccProfileListChanged = true;
				this.generalOperations.fileOperations.TheColorManagement.IccOutput.ResetList();
				this._inCall_CopyColorManagement_evNotifyOutputIccProfileListChanged = false;
			}
		}
	}
}
