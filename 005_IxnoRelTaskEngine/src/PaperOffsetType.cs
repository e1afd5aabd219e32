/*
 * Flags enum of four single-bit paper edges that can be combined, e.g. Top|Left is 5.
 */
namespace IxnoRel.TaskEngine
{
    [System.Flags]
    public enum PaperOffsetType
    {
        Top = 0x01,
        Bottom = 0x02,
        Left = 0x04,
        Right = 0x08,
    }
}
