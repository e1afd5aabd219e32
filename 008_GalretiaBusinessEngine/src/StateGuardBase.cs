/*
 * Base for guard classes; it only forwards the shared variables to StateHelpers.
 */
namespace Galretia.BusinessEngine
{
  internal abstract class StateGuardBase : StateHelpers
  {
    internal StateGuardBase(CommonOperationsVariables commonOperationsVars)
      : base(commonOperationsVars)
    {
    }
  }
}
