/*
 * Lazily creates the output file specs on the final engine, which blocks until that engine is
 * open.
 */
using Galretia.BusinessEngine.TaskEngineWrapper;

namespace Galretia.BusinessEngine
{
	public partial class CtxScanOperations : CtxOperationsBase
	{
		internal override CtxOutputFileSpecs TheOutputFileSpecs
		{
			get
			{
				CtxOutputFileSpecs outputFileSpecs;
				lock (_thisLock)
				{
					if (this.m_outputFileSpecs == null)
					{
						using (new CtxLog.LogRegion())
						{
							TaskEngine finalTE = FinalTE;
							this.m_outputFileSpecs = new CtxOutputFileSpecs(finalTE);
						}
					}
					outputFileSpecs = this.m_outputFileSpecs;
				}
				return outputFileSpecs;
			}
		}
	}
}
