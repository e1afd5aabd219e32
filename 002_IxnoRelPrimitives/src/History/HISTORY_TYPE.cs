/*
 * Enumerates four history kinds: parameter, preference, preset switch and callback.
 */
namespace IxnoRel.Primitives.History
{
    public enum HISTORY_TYPE
    {
        PARAMETER,
        PREFERENCE,
        PRESET_SWITCH,
        CALLBACK
    };
}
