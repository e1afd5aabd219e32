/*
 * Flags enum of printer modes, where None is zero and Usb and Default are single bits.
 */
namespace IxnoRel.TaskEngine
{
    [System.Flags]
    public enum PrinterModeType
    {
        None = 0x00,
        Usb = 0x01,
        Default = 0x02
    }
}
