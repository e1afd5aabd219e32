using Galretia.BusinessEngine;

using Galretia.BusinessEngine.TaskEngineWrapper;
using Galretia.BusinessEngine.StateMachine;

namespace Galretia.BusinessEngine
{
	public partial class CtxScanOperations : CtxOperationsBase
	{
		private CtxScannerSpecs _scannerSpecs;
		internal CtxScannerSpecs TheScannerSpecs
		{
			// Built lazily under the lock. Reading FinalTE here blocks until the final engine is
			// open.
			get
			{
				CtxScannerSpecs CtxScannerSpecs;
				lock (_thisLock)
				{
					if (this._scannerSpecs == null)
					{
						using (new CtxLog.LogRegion())
						{
							// Hack to get around needing to deal with the fact that FinalTE may be null at the
							// time when this property is accessed.
							TaskEngine finalTE = this.FinalTE;
							this._scannerSpecs = new CtxScannerSpecs(finalTE);
						}
					}
					CtxScannerSpecs = this._scannerSpecs;
				}
				return CtxScannerSpecs;
			}
		}
	}
}
