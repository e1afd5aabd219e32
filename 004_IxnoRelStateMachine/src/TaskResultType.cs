/*
 * Task outcomes with explicit values 0 to 4, so default(TaskResultType) equals OK.
 */
namespace IxnoRel.StateMachine
{
    public enum TaskResultType
    {
        OK = 0,
        NotStarted = 1,
        Cancel = 2,
        Error = 3,
        MultipageEmptyScan = 4,
    }
}
