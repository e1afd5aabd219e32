/*
 * Lists the action modes as one enum; UnknownMode comes first, so it is the default zero value.
 */
namespace Galretia.SetupPanel.ActionPanel
{
    public enum ActionModes
    {
        UnknownMode,
        Scan2File,
        Scan2Mail,
        Scan2Twain,
        Scan2Cloud,
        Scan2Printer,
        Scan2Free,
        Scan2FreeTwain,
        File,
        Editor,
        TwainApp,
        ExternalDevice,
        ImportFiles,
        ViewerOnly,
    }
}
