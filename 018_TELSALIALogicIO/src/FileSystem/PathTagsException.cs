using System;

namespace TELSALIA.Logic.IO.FileSystem
{
    /// <summary>
    /// A file or folder name pattern that cannot be expanded (see FileTagFormatError).
    /// </summary>
    public class PathTagsException : Exception
    {
        public PathTagsException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
