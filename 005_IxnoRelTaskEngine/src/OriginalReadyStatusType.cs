/*
 * Enum of four readiness states for an original, with Ready as zero.
 */
namespace IxnoRel.TaskEngine
{
    public enum OriginalReadyStatusType
    {
        Ready,
        Moving,
        NotReadyLoadCorrect,
        NotReady
    }
}
