/*
 * Enum of four keyboard button layouts with explicit values zero to three.
 */
namespace IxnoRel.TaskEngine
{
    public enum OneTouchKeyboardLayoutType
    {
        SDButtons_1And2And3      = 0,
        HDButtons_ScanCopyEmail  = 1,
        TWButtons_DottedScanCopyEmail = 2,
        NoButtons = 3

    }
}
