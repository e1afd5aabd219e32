/*
 * Cursor shapes the viewer can request, including a colour-picker shape and a no-cursor value.
 */
namespace TELSALIA.GUI.Viewer
{
    public enum CursorType
    {
        AppStarting,
        Arrow,
        Wait,
        Cross,
        SizeAll,
        SizeNWSE, //Northwest -> Southeast
        SizeNESW, //Northeast -> Southwest
        SizeWE,   //West      <-> East
        /// <summary>
        /// Vertical resize, north to south.
        /// </summary>
        SizeNS,
        Hand,
        None,
        ColorPicker
    }
}
