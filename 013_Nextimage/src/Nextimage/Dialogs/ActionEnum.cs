namespace Nextimage.Dialogs
{
    /// <summary>
    /// Type of action to execute when user is confronted with an action dialog.
    /// </summary>
    public enum ActionEnum
    {
        /// <summary>
        /// Try again with new file name.
        /// </summary>
        NewFileName,

        /// <summary>
        /// Overwrite existing files.
        /// </summary>
        Overwrite,

        /// <summary>
        /// Rename.
        /// </summary>
        Rename
    }
}
