/*
 * Panel actions, with UnknownMode as zero, the default for an unset value.
 */
namespace Galretia.SetupPanel.ActionPanel
{
    public enum ActionMode
    {
        UnknownMode = 0,
        Scan2File,
        Scan2Mail,
        Scan2Twain,
        Scan2Printer,
        Scan2Free,
        Scan2FreeTwain,
        File
    }
}
