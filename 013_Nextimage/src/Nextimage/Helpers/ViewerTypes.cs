namespace Nextimage.Helpers
{
    /// <summary>
    /// Main State for viewer.
    /// </summary>
    public enum ViewerTypes
    {
        /// <summary>
        /// Main viewer.
        /// </summary>
        ViewerMain,

        /// <summary>
        /// Logo viewer.
        /// </summary>
        ViewerLogo
    }
}
