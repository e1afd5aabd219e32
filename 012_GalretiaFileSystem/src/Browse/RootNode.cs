/*
 * Builds the top-level local and network branches from the setup and resolves a typed path into a
 * chain of nodes. GetDirectory makes sure the branches exist, picks one from the path's form, and
 * for network paths connects before walking. It then creates a drive or share node and one
 * DirectoryNode per later segment, each checked to exist. These nodes are built directly, not
 * taken from any Children list.
 */
namespace TELSALIA.Logic.IO.FileSystem.Browse {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents a FileSystemNode for all machines on the network
    /// </summary>
    public class RootNode : BrowseNode {

        /// <summary>
        /// Creates a new RootNode object
        /// </summary>
        public RootNode(BrowseSetup setup)
            : base(null) {
            // The base constructor copies Setup only from a parent, so the root sets it and every
            // descendant inherits it.
            this.Name = "ROOT";
            this.FullPath = null;
            this.Setup = setup;
        }

        /// <summary>
        /// The local node
        /// </summary>
        public LocalNode LocalNode { get; private set; }

        /// <summary>
        /// The network node
        /// </summary>
        public NetworkNode NetworkNode { get; private set; }

        protected override FileSystemResult DoUpdate(int timeout) {
            // Each update replaces both branch nodes, so earlier references stop being children.
            this.Children = new List<BrowseNode>();
            if (Setup.ShowInternalDrives || Setup.ShowExternalDrives) {
                this.LocalNode = new LocalNode(this);
                this.Children.Add(this.LocalNode);
            }
            if (Setup.ShowNetworkDrives) {
                this.NetworkNode = new NetworkNode(this);
                this.Children.Add(this.NetworkNode);
            }
            return FileSystemResult.OK;
        }

        public Task<Tuple<FileSystemResult, BrowseNode>> GetDirectory(string directory, string user, string password, int timeout) {
            // The task is returned unstarted; the caller must start or run it.
            return new Task<Tuple<FileSystemResult, BrowseNode>>(() => { return DoGetDirectory(directory, user, password, timeout); });
        }

        private Tuple<FileSystemResult, BrowseNode> DoGetDirectory(string directory, string user, string password, int timeout) {
            try {
                BrowseNode node = this;
                FileSystemResult result = FileSystemResult.OK;
                result = SelectLocalOrNetworkNode(ref node, directory);
                if (result != FileSystemResult.OK) {
                    return new Tuple<FileSystemResult, BrowseNode>(result, null);
                }
                if (node is NetworkNode) {
                    // A failed walk still returns the node reached so far with the error; only a
                    // bad prefix yields null.
                    result = AddNetworkNodes(ref node, directory, user, password, timeout);
                } else {
                    result = AddLocalNodes(ref node, directory);
                }
                return new Tuple<FileSystemResult, BrowseNode>(result, node);
            } catch (Exception e) {
                return new Tuple<FileSystemResult, BrowseNode>(new FileSystemResult(e), null);
            }
        }

        private FileSystemResult SelectLocalOrNetworkNode(ref BrowseNode node, string directory) {
            // Update(-1) builds the branch nodes on first use; without them LocalNode and
            // NetworkNode would be null.
            if (node.Children == null) {
                node.Update(-1).RunSynchronously();
            }

            if (directory == null || directory.Length < 2) {
                return new FileSystemResult(FileSystemErrorType.DirectoryNotFound);
            }

            // \\srv\share selects the network branch and C:\Users the local one, each only if
            // enabled in the setup; a relative path is not found.
            if (directory.StartsWith(@"\\")) {
                if (Setup.ShowNetworkDrives) {
                    node = NetworkNode;
                } else {
                    return new FileSystemResult(FileSystemErrorType.DirectoryNotFound);
                }
            } else if (Char.IsLetter(directory[0]) && directory[1] == ':') {
                if (Setup.ShowInternalDrives || Setup.ShowExternalDrives) {
                    node = LocalNode;
                } else {
                    return new FileSystemResult(FileSystemErrorType.DirectoryNotFound);
                }
            } else {
                return new FileSystemResult(FileSystemErrorType.DirectoryNotFound);
            }

            return FileSystemResult.OK;
        }

        private FileSystemResult AddNetworkNodes(ref BrowseNode node, string directory, string user, string password, int timeout) {
            FileSystemResult fsr = FileSystemResult.OK;

            // Empty entries are removed, so \\srv\share\docs splits into srv, share and docs;
            // server and share are both required.
            string[] splitPath = directory.Split(@"/\".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (splitPath.Length < 2) {
                return new FileSystemResult(FileSystemErrorType.DirectoryNotFound);
            }

            // The connection is made for the full path before the share's existence is tested; a
            // failure ends the walk with its result.
            Task<FileSystemResult> connect = StoredConnections.Instance.Add(directory, user, password, timeout, false);
            connect.RunSynchronously();
            if (connect.Result != FileSystemResult.OK) {
                return connect.Result;
            }

            // Segments 0 and 1 rebuild \\srv\share, and walking resumes at segment 2.
            string share = @"\\" + splitPath[0] + @"\" + splitPath[1];
            fsr = AddShareNode(ref node, share);
            if (fsr != FileSystemResult.OK) {
                return fsr;
            }

            return AddDirectoryNodes(ref node, splitPath, 2);
        }

        private FileSystemResult AddLocalNodes(ref BrowseNode node, string directory) {
            FileSystemResult fsr = FileSystemResult.OK;

            // C:\Users\me splits into C:, Users and me; the drive segment keeps its colon for
            // DriveInfo.
            string[] splitPath = directory.Split(@"/\".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (splitPath.Length < 1) {
                return new FileSystemResult(FileSystemErrorType.DirectoryNotFound);
            }

            fsr = AddDriveNode(ref node, splitPath[0]);
            if (fsr != FileSystemResult.OK) {
                return fsr;
            }

            return AddDirectoryNodes(ref node, splitPath, 1);
        }

        private FileSystemResult AddShareNode(ref BrowseNode node, string share) {
            DirectoryInfo dirInfo = new DirectoryInfo(share);
            if (dirInfo.Exists) {
                node = new ShareNode(node, dirInfo);
                return FileSystemResult.OK;
            }
            return new FileSystemResult(FileSystemErrorType.DirectoryNotFound);
        }

        private FileSystemResult AddDriveNode(ref BrowseNode node, string drive) {
            DriveInfo driveInfo = new DriveInfo(drive);
            // The drive must be ready and of a type the setup shows.
            if (DriveNode.IsValidDrive(driveInfo, Setup)) {
                node = new DriveNode(node as LocalNode, driveInfo);
                return FileSystemResult.OK;
            }
            return new FileSystemResult(FileSystemErrorType.DirectoryNotFound);
        }

        private FileSystemResult AddDirectoryNodes(ref BrowseNode node, string[] splitPath, int start) {
            for (int i = start; i < splitPath.Length; i++) {
                // C:\ and Users combine into C:\Users; the first missing directory stops the walk
                // with node left at its parent.
                DirectoryInfo dirInfo = new DirectoryInfo(Path.Combine(node.FullPath, splitPath[i]));
                if (dirInfo.Exists) {
                    node = new DirectoryNode(node, dirInfo);
                } else {
                    return new FileSystemResult(FileSystemErrorType.DirectoryNotFound);
                }
            }
            return FileSystemResult.OK;
        }
    }
}
