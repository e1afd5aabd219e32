namespace IxnoRel.StateMachine.State
{
    /// <summary>
    /// Markers in the undo stack that tell where the file state machine was switched off and on;
    /// negative, so they never equal a parameter id.
    /// </summary>
    internal static class HistoryParameter
    {
        internal static class ID
        {
            internal const int FileStateMachineOFF = -1;
            internal const int FileStateMachineON = -2;
        }
    }
}
