/*
 * Lists the tools that can be active; None is 0 and so the default.
 */
namespace Nextimage.Helpers
{
    public enum Tool
    {
        None,
        Select,
        Measure,
        PaperFrame,
        ColorPicker
    }
}
