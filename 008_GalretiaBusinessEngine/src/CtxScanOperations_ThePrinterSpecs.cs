/*
 * Lazily creates printer specs on the final engine, and forwards printer profile list changes to
 * the file operations, whose printer list is reset and whose printer name is re-announced.
 */
using Galretia.BusinessEngine;

using Galretia.BusinessEngine.TaskEngineWrapper;
using Galretia.BusinessEngine.StateMachine;
namespace Galretia.BusinessEngine
{
	public partial class CtxScanOperations : CtxOperationsBase
	{
		internal override CtxPrinterSpecs PrinterSpecs
		{
			get
			{
				CtxPrinterSpecs printerSpecs;
				lock (CtxOperationsBase._thisLock)
				{
					if (this.m_printerSpecs == null)
					{
						using (new CtxLog.LogRegion())
						{
							// Hack to get around needing to deal with the fact that FinalTE may be null at
							// the time when this property is accessed.
							TaskEngine finalTE = this.FinalTE;
							this.m_printerSpecs = new CtxPrinterSpecs(finalTE);
							this.m_printerSpecs.evNotifyPrinterProfileListChanged += new CtxPrinterSpecs.NotifyPrinterProfileListChangedHandler(_copyPrinterSpecs_evNotifyPrinterProfileListChanged);
						}
					}
					printerSpecs = this.m_printerSpecs;
				}
				return printerSpecs;
			}
		}

		/// <summary>
		/// Reentrancy guard: a notification raised again while the file-side list is being reset is
		/// ignored.
		/// </summary>
		internal bool _inCall_CopyPrinterSpecs_evNotifyPrinterProfileListChanged = false;
		internal void _copyPrinterSpecs_evNotifyPrinterProfileListChanged()
		{
			if (!this._inCall_CopyPrinterSpecs_evNotifyPrinterProfileListChanged)
			{
				this._inCall_CopyPrinterSpecs_evNotifyPrinterProfileListChanged = true;
				this.generalOperations.fileOperations.PrinterSpecs.ResetList();
				this.generalOperations.fileOperations.TheDestinationParams.PrinterName.ForceNotifyValueChanged();
				this._inCall_CopyPrinterSpecs_evNotifyPrinterProfileListChanged = false;
			}
		}
	}
}
