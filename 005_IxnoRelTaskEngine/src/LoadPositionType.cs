/*
 * Flags enum of three single-bit load positions that can be combined; no member has the value
 * zero.
 */
namespace IxnoRel.TaskEngine
{
    [System.Flags]
    public enum LoadPositionType
    {
        Left = 0x01,
        Center = 0x02,
        Right = 0x04,
    }
}
