/*
 * Enum of original status codes whose high hex digit groups them: 0x1_ is not ready, 0x2_ is busy
 * and 0x3_ is ready, with NoMedia at zero. For example, (value & 0xF0) == 0x20 holds for every
 * Busy member, such as Busy_ScanningOriginal at 0x24.
 */
namespace IxnoRel.TaskEngine
{
    public enum OriginalStatusType
    {
        NoMedia = 0,
        NotReady_OriginalEjected = 0x10,
        NotReady_OriginalInserted = 0x11,
        NotReady_OriginalPositionUnknown = 0x12,
        NotReady_PaperJam = 0x13,
        NotReady_LidOpen = 0x14,
        Busy_LoadingOriginal = 0x20,
        Busy_MovingOriginal = 0x21,
        Busy_PositioningOriginal = 0x22,
        Busy_EjectingOriginal = 0x23,
        Busy_ScanningOriginal = 0x24,
        Busy_BasicCalibration = 0x25,
        Busy_Initialising = 0x26,
        Busy_MovingPaperForward = 0x27,
        Busy_MovingPaperBackward = 0x28,
        Busy_ReadingLocalUsb = 0x29,
        Busy_WritingLocalUsb = 0x2A,
        Ready_Loaded = 0x30,
        Ready_PaperMoved = 0x31
    }
}
