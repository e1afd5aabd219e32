/*
 * Attaches one handler to each of eight set-edit actions on the shared state machine when
 * constructed, and detaches the same eight in Close, so the two lists must stay matched. The
 * handlers have empty bodies, so running these transitions changes no state in this class; the set
 * operations object passed in is only stored.
 */
namespace Galretia.BusinessEngine.StateMachine
{
  internal class SetActions : StateActionBase
  {
    protected GalretiaSetOperations setOperations;
    internal GalretiaGeneralOperations generalOperations;

    internal SetActions(GalretiaSetOperations thesetOperations, CommonOperationsVariables commonOperationsVars, GalretiaBusinessLogicEvents events)
      : base(commonOperationsVars, events)
    {
      setOperations = thesetOperations;

      // Subscribing here makes the state machine hold a reference to this object until Close runs;
      // every handler added below needs a matching removal there.
      CommonOperationsVars.TheStateMachine.SwitchToSetEditFromScanEmptyAction += OnSwitchToSetEditFromScanEmptyAction;
      CommonOperationsVars.TheStateMachine.SwitchToSetEditFromPrescanEditAction += OnSwitchToSetEditFromPrescanEditAction;
      CommonOperationsVars.TheStateMachine.SwitchToSetEditFromDetailEditAction += OnSwitchToSetEditFromDetailEditAction;
      CommonOperationsVars.TheStateMachine.SwitchToSetEditFromFileEmptyAction += OnSwitchToSetEditFromFileEmptyAction;
      CommonOperationsVars.TheStateMachine.SwitchToSetEditFromFileEditAction += OnSwitchToSetEditFromFileEditAction;
      CommonOperationsVars.TheStateMachine.PrepareFinalSetEditAction += OnPrepareFinalSetEditAction;
      CommonOperationsVars.TheStateMachine.FinalizeFinalSetEditAction += OnFinalizeFinalSetEditAction;
      CommonOperationsVars.TheStateMachine.CleanUpFinalSetEditAfterCancelAction += OnCleanUpFinalSetEditAfterCancelAction;
    }

    /// <summary>
    /// Without these removals, a closed instance would still be invoked by later transitions and
    /// kept alive by the state machine's event lists.
    /// </summary>
    internal override void Close()
    {
      CommonOperationsVars.TheStateMachine.SwitchToSetEditFromScanEmptyAction -= OnSwitchToSetEditFromScanEmptyAction;
      CommonOperationsVars.TheStateMachine.SwitchToSetEditFromPrescanEditAction -= OnSwitchToSetEditFromPrescanEditAction;
      CommonOperationsVars.TheStateMachine.SwitchToSetEditFromDetailEditAction -= OnSwitchToSetEditFromDetailEditAction;
      CommonOperationsVars.TheStateMachine.SwitchToSetEditFromFileEmptyAction -= OnSwitchToSetEditFromFileEmptyAction;
      CommonOperationsVars.TheStateMachine.SwitchToSetEditFromFileEditAction -= OnSwitchToSetEditFromFileEditAction;
      CommonOperationsVars.TheStateMachine.PrepareFinalSetEditAction -= OnPrepareFinalSetEditAction;
      CommonOperationsVars.TheStateMachine.FinalizeFinalSetEditAction -= OnFinalizeFinalSetEditAction;
      CommonOperationsVars.TheStateMachine.CleanUpFinalSetEditAfterCancelAction -= OnCleanUpFinalSetEditAfterCancelAction;
    }

    /// <summary>
    /// The body is empty, so leaving the empty scan state for set edit does no work here.
    /// </summary>
    private void OnSwitchToSetEditFromScanEmptyAction(object[] args)
    {
    }

    private void OnSwitchToSetEditFromPrescanEditAction(object[] args)
    {
    }

    private void OnSwitchToSetEditFromDetailEditAction(object[] args)
    {
    }

    private void OnSwitchToSetEditFromFileEmptyAction(object[] args)
    {
    }

    private void OnSwitchToSetEditFromFileEditAction(object[] args)
    {
    }

    /// <summary>
    /// Prepare, finalize and cancel clean-up of the final set edit are likewise empty handlers,
    /// with the same object array signature as the other actions.
    /// </summary>
    private void OnPrepareFinalSetEditAction(object[] args)
    {
    }

    private void OnFinalizeFinalSetEditAction(object[] args)
    {
    }

    private void OnCleanUpFinalSetEditAfterCancelAction(object[] args)
    {
    }
  }
}
