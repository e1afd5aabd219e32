/*
 * Scan kinds; System goes into the CLC wizard's scan accounting record.
 */
namespace IxnoRel.StateMachine.Settings
{
    public enum ScanType
    {
        Prescan,
        Scan,
        Copy,
        System,
    }
}
