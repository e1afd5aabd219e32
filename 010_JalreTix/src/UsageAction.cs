/*
 * Lists the detailed action kinds a usage record can hold: scan, edit and file operations per
 * destination, file and history loads, and Other.
 */
using IxnoRel.TaskEngine;

namespace JalreTix
{
    public enum UsageAction
    {
        Scan2File,
        Scan2Print,
        Scan2Twain,
        Scan2Preview,
        Scan2Email,
        Edit2File,
        Edit2Print,
        Edit2Twain,
        Edit2Email,
        File2File,
        File2Print,
        FileLoaded,
        MultipageFileLoaded,
        HistoryLoad,
        Other
    }
}
