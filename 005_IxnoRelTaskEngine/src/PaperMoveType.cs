/*
 * Enum of paper move directions plus Stop, with Forward as zero.
 */
namespace IxnoRel.TaskEngine
{
    public enum PaperMoveType
    {
        Forward,
        Backward,
        Stop
    }
}
