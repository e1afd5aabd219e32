/*
 * Print job kinds; System goes into the ICC wizard's print accounting record.
 */
namespace IxnoRel.StateMachine.Settings
{
    public enum PrintType
    {
        Copy,
        File,
        System,
    }
}
