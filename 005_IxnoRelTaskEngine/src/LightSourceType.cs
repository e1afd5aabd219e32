/*
 * Enum of four light source settings, with Dual as the zero value.
 */
namespace IxnoRel.TaskEngine
{
    public enum LightSourceType
    {
        Dual,
        Bottom,
        Top,
        None
    }
}
