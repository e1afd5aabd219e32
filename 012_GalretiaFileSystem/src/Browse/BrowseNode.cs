namespace TELSALIA.Logic.IO.FileSystem.Browse {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading.Tasks;

    /// <summary>
    /// A node in the DFS tree
    /// </summary>
    public abstract class BrowseNode {

        /// <summary>
        /// Creates a new BrowseNode
        /// </summary>
        protected BrowseNode(BrowseNode parent) {
            // Only the root passes a null parent; every other node inherits its parent's setup
            // here, so a node built before the root's setup is assigned gets a null setup.
            this.Parent = parent;
            // The setup is captured at construction, so later changes to the root's setup reach
            // only nodes created afterwards.
            this.Setup = parent == null ? null : parent.Setup;
        }

        /// <summary>
        /// The display name of this node
        /// </summary>
        public virtual string Name { get; protected set; }

        /// <summary>
        /// The full path to the node on the DFS tree
        /// </summary>
        public string FullPath { get; protected set; }

        /// <summary>
        /// The file name of this node, with no leading path
        /// </summary>
        public string FileName { get { return Path.GetFileName(this.FullPath); } }

        /// <summary>
        /// Setup that controls tree behavior
        /// </summary>
        protected BrowseSetup Setup { get; set; }

        /// <summary>
        /// Any subdirectories found at this level
        /// </summary>
        public virtual List<BrowseNode> Children { get; protected set; }

        /// <summary>
        /// The parent directory of this note on the DFS tree
        /// </summary>
        public BrowseNode Parent { get; protected set; }

        /// <summary>
        /// Updates the node on the DFS tree
        /// </summary>
        /// <param name="timeout">Optional timeout to wait before refreshing</param>
        /// <returns>Task that returns a result when complete</returns>
        public Task<FileSystemResult> Update(int timeout) {
            // The task is created but not started; callers must Start it or call RunSynchronously,
            // or the update never runs.
            return new Task<FileSystemResult>(() => { return DoUpdate(timeout); });
        }

        /// <summary>
        /// Subclasses override this to implement the Update method
        /// </summary>
        /// <param name="timeout">Optional timeout to wait before refreshing</param>
        /// <returns>The result of the Update</returns>
        protected abstract FileSystemResult DoUpdate(int timeout);

        /// <summary>
        /// Returns true if the Login method is supported for this node.
        /// </summary>
        public virtual bool LoginSupported { get { return false; } }

        /// <summary>
        /// Logs into this nodes network drive, using the given user and password
        /// </summary>
        /// <param name="user">Username used to log into the remote system</param>
        /// <param name="password">Password used to log into the remote system</param>
        /// <returns>Task with result</returns>
        public virtual Task<FileSystemResult> Login(string user, string password, int timeout) {
            // Unsupported by default: the task, once run, yields InvalidOperation instead of
            // throwing.
            return new Task<FileSystemResult>(() => { return new FileSystemResult(FileSystemErrorType.InvalidOperation); });
        }

        /// <summary>
        /// Returns true if the CreateDirectory method is supported for this node.
        /// </summary>
        public virtual bool CreateDirectorySupported { get { return false; } }

        /// <summary>
        /// Create a subdirectory that corresponds to this node's file path
        /// </summary>
        /// <param name="directory">Name of directory to create</param>
        /// <param name="timeout">Optional timeout to wait before refreshing</param>
        /// <returns>The result and the node for the new directory</returns>
        public Task<Tuple<FileSystemResult, BrowseNode>> CreateDirectory(string directory, int timeout) {
            // Like Update, this returns an unstarted task that the caller has to run.
            return new Task<Tuple<FileSystemResult, BrowseNode>>(() => { return DoCreateDirectory(directory, timeout); });
        }

        /// <summary>
        /// Subclasses override this method to implement CreateDirectory
        /// </summary>
        /// <param name="directory">Name of directory to create</param>
        /// <param name="timeout">Optional timeout to wait before refreshing</param>
        /// <returns>The result and the node for the new directory</returns>
        protected virtual Tuple<FileSystemResult, BrowseNode> DoCreateDirectory(string directory, int timeout) {
            // Nodes that do not override this report InvalidOperation with a null node.
            return new Tuple<FileSystemResult, BrowseNode>(new FileSystemResult(FileSystemErrorType.InvalidOperation), null);
        }
    }
}
