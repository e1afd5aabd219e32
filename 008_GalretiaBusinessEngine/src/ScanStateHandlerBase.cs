/*
 * Abstract base for state handlers that also need the scan operations object; it passes the shared
 * variables and events up to StateHandlerBase.
 */
namespace Galretia.BusinessEngine
{
  internal abstract class ScanStateHandlerBase : StateHandlerBase
  {
    protected GalretiaScanOperations ScanOperations;

    internal ScanStateHandlerBase(GalretiaScanOperations scanOperations, CommonOperationsVariables commonOperationsVars, GalretiaBusinessLogicEvents events)
      : base(commonOperationsVars, events)
    {
      ScanOperations = scanOperations;
    }
  }
}
