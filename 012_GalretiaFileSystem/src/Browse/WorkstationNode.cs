/*
 * Represents one computer from a server enumeration as a browse node. Its path is the UNC root
 * \\name, and its children are the shares that the network enumeration lists under that root.
 * Logging in opens a temporary connection to the computer's IPC$ share through the process-wide
 * connection store.
 */
using TELSALIA.Logic.IO.FileSystem.PInvoke;
using TELSALIA.Logic.IO.FileSystem;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

namespace TELSALIA.Logic.IO.FileSystem.Browse
{
    public class WorkstationNode : BrowseNode
    {
        private readonly Netapi32.SERVER_INFO_101 info;

        internal WorkstationNode(NetworkNode parent, Netapi32.SERVER_INFO_101 info) :
            base(parent)
        {
            this.info = info;
            Name = info.sv101_name;
            FullPath = @"\\" + Name;
        }

        internal Netapi32.SERVER_INFO_101 Info
        {
            get { return info; }
        }

        protected override FileSystemResult DoUpdate(int timeout)
        {
            List<Mpr.NetResource> resources = new List<Mpr.NetResource>();
            FileSystemResult result = ManagedMpr.WNetEnumResource(resources, FullPath, timeout);
            // Children are replaced only on success, so a failed or timed-out enumeration keeps
            // the previous list.
            if (result == FileSystemResult.OK)
            {
                Children = resources.Select(x => new ShareNode(this, x)).Cast<BrowseNode>().ToList();
            }
            return result;
        }

        public override bool LoginSupported
        {
            get { return true; }
        }

        private string IPC
        {
            get
            {
                return FullPath + @"\IPC$";
            }
        }

        /// <summary>
        /// The task comes from StoredConnections.Add and is not started, so the caller must start
        /// it before waiting. The connection is never saved as permanent.
        /// </summary>
        public override Task<FileSystemResult> Login(string user, string password, int timeout)
        {
            return StoredConnections.Instance.Add(IPC, user, password, timeout, false);
        }
    }
}
