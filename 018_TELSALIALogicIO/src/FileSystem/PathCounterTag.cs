using IxnoRel.Features.FilePattern;

namespace TELSALIA.Logic.IO.FileSystem
{
    /// <summary>
    /// The counter tag of a file name pattern, e.g. "&lt;001&gt;" (3 digits, starting at 1), and the
    /// batch counter that all names share while batch scanning is on. The counting is done by
    /// FilePatternFormat.
    /// </summary>
    public class PathCounterTag
    {
        public PathCounterTag(int digits, int number)
        {
            Digits = digits;
            Number = number;
        }

        public int Digits { get; private set; }

        public int Number { get; private set; }

        /// <summary>
        /// The tag text, e.g. digits 3 and number 1 give "&lt;001&gt;".
        /// </summary>
        public string Tag
        {
            get { return FilePatternFormat.GetTagAutoCount((uint)Digits, (uint)Number); }
        }

        /// <summary>
        /// While on, the counter continues from BatchCount instead of from the files in the folder.
        /// </summary>
        public static bool Batch
        {
            get { return FilePatternFormat.Batch; }
            set { FilePatternFormat.Batch = value; }
        }

        /// <summary>
        /// The last number used in batch mode; zero or less makes the next name look it up again.
        /// </summary>
        public static long BatchCount
        {
            get { return FilePatternFormat.BatchCount; }
            set { FilePatternFormat.BatchCount = value; }
        }

        public static void ResetBatchCount()
        {
            FilePatternFormat.ResetBatchCount();
        }
    }
}
