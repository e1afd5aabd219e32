/*
 * Names three actions: new file name, overwrite or rename, valued 0 to 2.
 */
namespace Nextimage.Dialogs
{
    public enum ActionEnum
    {
        NewFileName,
        Overwrite,
        Rename,
    }
}
