/*
 * Lazily creates the batch parameters under the shared lock, and hooks them to the same change
 * handler as the other parameter sets.
 */
using System;
using Galretia.BusinessEngine.TaskEngineWrapper;
using CtxLog;

namespace Galretia.BusinessEngine
{
	public partial class CtxScanOperations : CtxOperationsBase
	{
		internal ParamsBatch TheBatchParams
		{
			get
			{
				lock (_thisLock)
				{
					if (this._theBatchParams == null)
					{
						using (new CtxLog.LogRegion())
						{
							this._theBatchParams = new ParamsBatch();
							this._theBatchParams.ParamChanged += new EventHandler<ParamEventArgs>(OnScanCopyTaskParamChanged);
						}
					}
				}
				return this._theBatchParams;
			}
		}
	}
}
