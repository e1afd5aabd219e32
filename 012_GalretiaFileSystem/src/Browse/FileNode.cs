namespace TELSALIA.Logic.IO.FileSystem.Browse {
    using System.IO;

    /// <summary>
    /// Represents a fine on the FileSytem.
    /// This is not a browable part of the tree.
    /// </summary>
    public class FileNode : BrowseNode {

        private readonly FileInfo info;

        /// <summary>
        /// Creates a new FileNode object
        /// </summary>
        internal FileNode(BrowseNode parent, FileInfo info) : base(parent) {
            this.info = info;
            Name = info.Name;
            FullPath = info.FullName;
        }

        /// <summary>
        /// Update node
        /// </summary>
        protected override FileSystemResult DoUpdate(int timeout) {
            // Files have no children, so updating does nothing.
            return FileSystemResult.OK;
        }
    }
}
