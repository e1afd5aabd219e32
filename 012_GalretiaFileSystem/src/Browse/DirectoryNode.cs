/*
 * Lists one directory's subdirectories and, when files are shown, its files as child nodes,
 * filtered by the shared setup. DoUpdate rebuilds Children on each call, and DoCreateDirectory
 * reuses it to find a new subdirectory's node. Login support comes from walking up Parent to the
 * node whose parent is a NetworkNode.
 */
namespace TELSALIA.Logic.IO.FileSystem.Browse {
    using System;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Browses a diretory tree
    /// </summary>
    public class DirectoryNode : BrowseNode {

        /// <summary>
        /// Creates a new DirectoryNode object
        /// </summary>
        internal DirectoryNode(BrowseNode parent, DirectoryInfo info)
            : base(parent) {
            Initialize(info);
        }

        /// <summary>
        /// Name and FullPath come straight from the DirectoryInfo; DriveNode overwrites Name
        /// afterwards.
        /// </summary>
        private void Initialize(DirectoryInfo info) {
            this.Info = info;
            this.Name = info.Name;
            this.FullPath = info.FullName;
        }

        /// <summary>
        /// Information about the directory
        /// </summary>
        internal DirectoryInfo Info { get; private set; }

        /// <summary>
        /// Update children nodes
        /// </summary>
        protected override FileSystemResult DoUpdate(int timeout) {
            try {
                // Children is replaced, not merged: directories come first, sorted by name, and
                // files follow in their own sorted block.
                this.Children =
                    Info.GetDirectories()
                    .Where(x => IsValidAttributes(x.Attributes))
                    .Select(x => new DirectoryNode(this, x))
                    .OrderBy(x => x.Name)
                    .Cast<BrowseNode>()
                    .ToList();

                if (Setup.ShowFiles) {
                    Children.AddRange(
                        Info.GetFiles()
                        .Where(x => IsValidAttributes(x.Attributes) && IsValidExtension(x))
                        .Select(x => new FileNode(this, x))
                        .OrderBy(x => x.Name)
                        .Cast<BrowseNode>()
                        .ToList());
                }
                return FileSystemResult.OK;
            } catch (Exception e) {
                // Children may still hold the directory list here if only the file listing threw.
                return new FileSystemResult(e);
            }
        }

        private bool IsValidExtension(FileInfo fileInfo) {
            // The filter splits on spaces and semicolons, so "*.txt; *.csv" yields "*.txt", "" and
            // "*.csv", and Report.TXT matches as "*.txt". With an empty filter no file passes.
            string[] extensions = this.Setup.ExtensionFilter.ToLower().Split(" ;".ToCharArray());
            return extensions.Contains("*" + fileInfo.Extension.ToLower());
        }

        private bool IsValidAttributes(FileAttributes attributes) {
            if (attributes.HasFlag(FileAttributes.System))
                return false;
            if (!Setup.ShowHidden && attributes.HasFlag(FileAttributes.Hidden))
                return false;
            return true;
        }

        public override bool CreateDirectorySupported { get { return true; } }

        protected override Tuple<FileSystemResult, BrowseNode> DoCreateDirectory(string directory, int timeout) {
            BrowseNode newNode = null;
            try {
                Info.CreateSubdirectory(directory);
                // Re-listing rebuilds Children so the new entry can be found by a case-insensitive
                // name; the node stays null if the update fails or nothing matches.
                FileSystemResult fsr = DoUpdate(timeout);
                if (fsr == FileSystemResult.OK) {
                    newNode = Children.Where(x => x.Name.Equals(directory, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                }
                return new Tuple<FileSystemResult, BrowseNode>(fsr, newNode);
            } catch (Exception e) {
                return new Tuple<FileSystemResult, BrowseNode>(new FileSystemResult(e), newNode);
            }
        }

        /// <summary>
        /// Returns the ancestor whose parent is a NetworkNode, for example the share node of
        /// \\srv\share\a\b; reaching a LocalNode parent yields null.
        /// </summary>
        private BrowseNode LoginNode {
            get {
                BrowseNode node = this;
                while (true) {
                    BrowseNode parent = node.Parent;
                    if (parent is NetworkNode) {
                        return node;
                    }
                    if (parent is LocalNode) {
                        return null;
                    }
                    node = parent;
                }
            }
        }

        public override bool LoginSupported { get { return LoginNode != null; } }

        /// <summary>
        /// LoginNode is walked once for the check and again for the call; without one the base
        /// InvalidOperation result is returned.
        /// </summary>
        public override System.Threading.Tasks.Task<FileSystemResult> Login(string user, string password, int timeout) {
            if (LoginSupported) {
                return LoginNode.Login(user, password, timeout);
            } else {
                return base.Login(user, password, timeout);
            }
        }
    }
}
