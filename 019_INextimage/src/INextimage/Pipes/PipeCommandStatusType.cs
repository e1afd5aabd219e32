/*
 * Outcome a handler reports for a command; Ok is first, so it is the default when nothing sets it.
 */
namespace INextimage.Pipes
{
    public enum PipeCommandStatusType
    {
        Ok,
        Info,
        Warning,
        Error,
        Failure,
        WrongState,
        ActionFailed,
        ProductionMode,
        InternalStatusError,
        NotSet,
        ConnectionLost,
        ScanningStarted,
        ScanningFinished
    }
}
