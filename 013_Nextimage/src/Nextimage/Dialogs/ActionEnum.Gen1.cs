/*
 * Choices for handling a file name: a new name, overwriting, or renaming.
 */
namespace NEXTImage.Dialogs
{
    public enum ActionEnum
    {
        NewFileName,
        Overwrite,
        Rename,
    }
}
