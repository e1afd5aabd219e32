/*
 * States a tool can be in, from hidden to three active interactions.
 */
namespace TELSALIA.GUI.Viewer.Tools
{
    public enum ToolModeType
    {
        Hidden,
        Disabled,
        Enabled,
        ActiveDraw,
        ActiveMove,
        ActiveResize
    }
}
