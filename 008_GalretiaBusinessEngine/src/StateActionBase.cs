/*
 * Gives state-machine helpers the shared operations variables and requires Close; StateActionBase
 * adds the events object that action handlers use.
 */
namespace Galretia.BusinessEngine
{
  internal abstract class StateHelpers
  {
    protected CommonOperationsVariables CommonOperationsVars;

    internal StateHelpers(CommonOperationsVariables commonOperationsVars)
    {
      CommonOperationsVars = commonOperationsVars;
    }

    /// <summary>
    /// FileGuards and SetActions use Close to detach the handlers they attached.
    /// </summary>
    internal abstract void Close();
  }

  internal abstract class StateActionBase : StateHelpers
  {
    protected GalretiaBusinessLogicEvents Events;

    internal StateActionBase(CommonOperationsVariables commonOperationsVars, GalretiaBusinessLogicEvents events)
      : base(commonOperationsVars)
    {
      Events = events;
    }
  }
}
