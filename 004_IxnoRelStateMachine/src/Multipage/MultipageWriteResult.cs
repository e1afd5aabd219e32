/*
 * Outcome of a multipage write: success, failure, or cancellation.
 */
namespace IxnoRel.StateMachine.Multipage
{
    public enum MultipageWriteResult
    {
        Success,
        Failure,
        Cancel
    }
}
