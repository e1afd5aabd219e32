using IxnoRel.Features;
using IxnoRel.Features.FilePattern;

namespace TELSALIA.Logic.IO.FileSystem.ExtensionMethods
{
    public static class PathTagTypeExtensions
    {
        /// <summary>
        /// The text of the tag as written in a pattern, e.g. "&lt;DATE&gt;".
        /// </summary>
        public static string Text(this PathTagType tag)
        {
            return FilePatternFormat.GetTagInfo((FileTagType)tag);
        }
    }
}
