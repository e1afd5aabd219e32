/*
 * Two-value enum naming camera technologies, with CCD as the zero value.
 */
namespace IxnoRel.TaskEngine
{
    public enum CameraTechnologyType
    {
        CCD,
        CIS
    }
}
