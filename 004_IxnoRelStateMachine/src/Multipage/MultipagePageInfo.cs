/*
 * Holds the state of one page in a multipage document: a fixed original index, a movable current
 * index, and flags for edits, deletion and thumbnail loading.
 */
namespace IxnoRel.StateMachine.Multipage
{
    public class MultipagePageInfo
    {
        public int OriginalPageNumber { get; internal set; } // 0 based
        public int CurrentPageNumber { get; set; } // 0 based
        public bool HasUnsavedChanges { get; set; }
        public bool IsDeleted { get; set; }
        public string ThumbnailFilePath { get; internal set; }
        public bool ThumbnailLoadError { get; internal set; }

        /// <summary>
        /// Built from the original index, so it stays the same after pages are reordered.
        /// </summary>
        public string PresetName
        {
            get { return $"preset_{OriginalPageNumber}"; }
        }

        public override string ToString()
        {
            return $"{CurrentPageNumber + 1}: {(CurrentPageNumber != OriginalPageNumber ? $" (original page: {OriginalPageNumber + 1})" : "")}" +
                $"{(IsDeleted ? " DELETED" : "")}{(string.IsNullOrEmpty(ThumbnailFilePath) ? "" : " (Thumbnail loaded)")}{(HasUnsavedChanges ? " [unsaved changes]" : "")}";
        }
    }
}
