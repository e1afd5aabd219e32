namespace Nextimage.Helpers
{
    /// <summary>
    /// Type of tools.
    /// </summary>
    public enum Tool
    {
        /// <summary>
        /// When no tool is active.
        /// </summary>
        None,

        /// <summary>
        /// Select part of image.
        /// </summary>
        Select,

        /// <summary>
        /// Measure tool.
        /// </summary>
        Measure = 2,

        /// <summary>
        /// Paper frame.
        /// </summary>
        PaperFrame,

        /// <summary>
        /// color Picker
        /// </summary>
        ColorPicker
    }
}
