namespace TELSALIA.Logic.IO.FileSystem.Browse {
    using System;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Represents a FileSystemNode for the local machine
    /// </summary>
    public class LocalNode : BrowseNode {

        /// <summary>
        /// Creates a new LocalNode object
        /// </summary>
        internal LocalNode(RootNode parent)
            : base(parent) {
            // The local node has no path; it is a grouping node only.
            this.Name = "LOCAL";
            this.FullPath = null;
        }

        /// <summary>
        /// Update nodes
        /// </summary>
        protected override FileSystemResult DoUpdate(int timeout) {
            try {
                // Drives keep the system's order and are filtered by type and readiness.
                this.Children = DriveInfo.GetDrives()
                    .Where(x => DriveNode.IsValidDrive(x, Setup))
                    .Select(x => new DriveNode(this, x))
                    .Cast<BrowseNode>()
                    .ToList();
                return FileSystemResult.OK;
            } catch (Exception e) {
                return new FileSystemResult(e);
            }
        }
    }
}
