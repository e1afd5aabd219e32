/*
 * Profile kinds: CLC for the CLC wizard, ICC_OUPUT for output ICC.
 */
using IxnoRel.TaskEngine;

namespace IxnoRel.StateMachine.Settings
{
    public enum ColorManagementProfileType
    {
        CLC,
        ICC_OUPUT
    }
}
