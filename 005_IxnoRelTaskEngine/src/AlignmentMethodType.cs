/*
 * Flags enum of alignment method versions, where Default is zero and has no bits set.
 */
namespace IxnoRel.TaskEngine
{
    [System.Flags]
    public enum AlignmentMethodType
    {
        Default = 0,
        v1 = 0x01,
        v2 = 0x02,
    }
}
