/*
 * Categories that FileSystemResult uses to sort successes, timeouts and failures.
 */
namespace TELSALIA.Logic.IO.FileSystem
{
    public enum FileSystemErrorType
    {
        OK,
        Exception,
        InvalidOperation,
        AccessDenied,
        TimeoutSelected,
        TimeoutInfinite,
        DirectoryNotFound,
    }
}
