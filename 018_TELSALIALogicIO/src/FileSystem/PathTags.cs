using System.Collections.Generic;
using System.Linq;
using IxnoRel.Features;
using IxnoRel.Features.FilePattern;

namespace TELSALIA.Logic.IO.FileSystem
{
    /// <summary>
    /// Expands file and folder name patterns (date, time and system tags, and one counter tag at
    /// the end of the file name) through FilePatternFormat.
    /// </summary>
    public static class PathTags
    {
        public static List<PathTagType> ValidFileTags()
        {
            return FilePatternFormat.GetValidFileTags().Select(x => (PathTagType)x).ToList();
        }

        public static List<PathTagType> ValidDirectoryTags()
        {
            return FilePatternFormat.GetValidFolderTags().Select(x => (PathTagType)x).ToList();
        }

        public static bool IsFormatValid(string path)
        {
            return FilePatternFormat.IsFormatValid(path);
        }

        public static string FormatStaticInfoTag(string path)
        {
            return FilePatternFormat.FormatStaticInfoTag(path);
        }

        /// <summary>
        /// Returns the names of the next <paramref name="count"/> files of the pattern; the counter
        /// goes up by one from name to name. The batch counter itself is not moved on: the caller
        /// adds the files it saved.
        /// </summary>
        public static List<string> FormatString(string path, int count)
        {
            bool batch = FilePatternFormat.Batch;
            long batchCount = FilePatternFormat.BatchCount;
            var result = new List<string>();
            try
            {
                // Outside batch mode a batch count of zero makes the first name look the current
                // number up in the folder, and the next names count on from there.
                if (!batch)
                {
                    FilePatternFormat.Batch = true;
                    FilePatternFormat.BatchCount = 0;
                }

                for (int i = 0; i < count; i++)
                {
                    result.Add(FilePatternFormat.FormatString(path));
                    if (i == 0)
                        batchCount = batch ? FilePatternFormat.BatchCount : batchCount;
                    FilePatternFormat.BatchCount++;
                }
            }
            catch (FileTagFormatException ex)
            {
                throw new PathTagsException(ex.Message, ex);
            }
            finally
            {
                FilePatternFormat.Batch = batch;
                FilePatternFormat.BatchCount = batchCount;
            }
            return result;
        }
    }
}
