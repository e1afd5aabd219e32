/*
 * Flags enum whose seven values are each a single bit, so one value can report several support
 * states at once, e.g. Supported|IsActivated is 5.
 */
namespace IxnoRel.TaskEngine
{
    [System.Flags]
    public enum CobraSupportType
    {
        Supported = 1,
        StorageSupported = 2,
        IsActivated = 4,
        NeedsReboot = 8,
        InOutOfBoxMode = 16,
        InFactoryMode = 32,
        SoftwareLicenseSupported = 64
    }
}
