namespace TELSALIA.Logic.IO.FileSystem.Browse {
    using System.IO;
    using System.Linq;
    using TELSALIA.Logic.IO.FileSystem.PInvoke;
    using TELSALIA.Logic.IO.FileSystem;
    using System.Threading.Tasks;

    /// <summary>
    /// File system representation of a network share
    /// </summary>
    public class ShareNode : DirectoryNode {
        private readonly Mpr.NetResource shareInfo;

        /// <summary>
        /// Creates a new ShareNode from a WorkstationNode and a Share info record
        /// </summary>
        internal ShareNode(WorkstationNode parent, Mpr.NetResource shareInfo) : base(parent, new DirectoryInfo(shareInfo.remoteName)) {
            this.shareInfo = shareInfo;
        }

        /// <summary>
        /// Creates a new ShareNode from a local directory store
        /// </summary>
        internal ShareNode(BrowseNode parent, DirectoryInfo info) : base(parent, info) {
            // Built from a typed path, so no network resource record is held.
            this.shareInfo = null;
        }

        /// <summary>
        /// ShareNodes support login
        /// </summary>
        public override bool LoginSupported { get { return true; } }

        /// <summary>
        /// Logs into this Share, using the given user and password
        /// </summary>
        /// <param name="user">Username used to log into the remote system</param>
        /// <param name="password">Password used to log into the remote system</param>
        /// <returns>Task with result</returns>
        public override Task<FileSystemResult> Login(string user, string password, int timeout) {
            // Logs on to the share's own UNC path.
            return StoredConnections.Instance.Add(this.FullPath, user, password, timeout, false);
        }
    }
}
