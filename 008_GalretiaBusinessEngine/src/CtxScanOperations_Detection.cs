namespace Galretia.BusinessEngine
{
	public partial class CtxScanOperations : CtxOperationsBase
	{
	}
}
