/*
 * Enum of device connection kinds, with Unknown as the zero value.
 */
namespace IxnoRel.TaskEngine
{
    public enum ConnectionType
    {
        Unknown,
        Usb,
        Scsi,
        Firewire,
        Ethernet,
        Usb3
    }

}
