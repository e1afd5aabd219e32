/*
 * Finds network workstations in the background and gives each NetworkNode its own copy of the
 * latest list. One static BackgroundWorker, shared by all instances, enumerates domains and then
 * each domain's workstations, then swaps the shared list and bumps a counter under a lock. Each
 * instance remembers which counter value it last copied, so DoUpdate waits only when nothing newer
 * exists.
 */
namespace TELSALIA.Logic.IO.FileSystem.Browse {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TELSALIA.Logic.IO.FileSystem.PInvoke;
    using System.Threading;

    public class NetworkNode : BrowseNode {
        private static object staticLock = new object();
        /// <summary>
        /// Count of finished scans across all instances.
        /// </summary>
        private static int updateChildrenId = 0;

        /// <summary>
        /// Scan number this instance last copied; 0 means none yet.
        /// </summary>
        private int childrenId = 0;
        public List<BrowseNode> children;

        /// <summary>
        /// Creates a new NetworkNode object from a RootNode object
        /// </summary>
        internal NetworkNode(RootNode parent)
            : base(parent) {
            Name = "NETWORK";
            FullPath = null;
        }

        /// <summary>
        /// Any subdirectories found at this level
        /// </summary>
        override public List<BrowseNode> Children {
            get {
                // Only a node that has never copied a list fills itself here, and only once some
                // scan has finished; later refreshes come through DoUpdate.
                if (childrenId == 0 && childrenId != updateChildrenId) {
                    PopulateChildrenList();
                }
                return this.children;
            }
            protected set {
                this.children = value;
            }
        }

        private void PopulateChildrenList() {
            lock (staticLock) {
                // Entries are rewrapped with this node as parent, and the list and its scan number
                // are read under the lock the worker writes them with, so they match.
                this.children = updateChildren.Select(x => new WorkstationNode(this, x.Info)).Cast<BrowseNode>().ToList();
                childrenId = updateChildrenId;
            }
        }

        /// <summary>
        /// Update nodes
        /// </summary>
        protected override FileSystemResult DoUpdate(int timeout) {
            // On the first call both counters are 0, so a scan starts and the thread pumps
            // messages every 100 ms until it ends; if a newer scan already finished, it is copied
            // without waiting.
            if (childrenId == updateChildrenId) {
                UpdateAsync(timeout);
                while (updateWorker.IsBusy) {
                    System.Windows.Forms.Application.DoEvents();    // keeps the main UI alive while we process
                    Thread.Sleep(100);
                }
            }
            PopulateChildrenList();
            UpdateAsync(timeout);   // return results immediatly, refresh in background
            return FileSystemResult.OK;
        }

        private static System.ComponentModel.BackgroundWorker updateWorker;
        private static List<WorkstationNode> updateChildren;

        public static void UpdateAsync(int timeout) {
            if (updateWorker == null) {
                updateWorker = new System.ComponentModel.BackgroundWorker();
                updateWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(updateWorker_DoWorkWrapper);
            }

            // At most one scan runs at a time; a request while busy is dropped, and DoUpdate's
            // loop waits for the running one.
            if (updateWorker.IsBusy) {
                return;
            }

            updateWorker.RunWorkerAsync(timeout);
        }

        private static void updateWorker_DoWorkWrapper(object sender, System.ComponentModel.DoWorkEventArgs e) {
            var workstations = GetWorkstations((int)e.Argument);
            // The slow enumeration runs outside the lock; only the swap and counter bump are
            // guarded.
            lock (staticLock) {
                updateChildren = workstations;
                updateChildrenId++;
            }
        }

        private static List<WorkstationNode> GetWorkstations(int timeout) {
            List<WorkstationNode> workstations = new List<WorkstationNode>();

            List<Netapi32.SERVER_INFO_101> domainInfo = new List<Netapi32.SERVER_INFO_101>();
            // A failed domain list is logged and yields an empty list, which still counts as a
            // finished scan.
            FileSystemResult fsr = ManagedNetapi32.NetServerEnum(domainInfo, Netapi32.ServerType.SV_TYPE_DOMAIN_ENUM, null, timeout);
            if (fsr != FileSystemResult.OK) {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Error, "DOMAIN_ENUM: " + fsr.ToString());
            } else {
                GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Debug, "Results: " + String.Join(";", domainInfo.Select(x => x.sv101_name)));
                foreach (var domain in domainInfo) {
                    GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Debug, "Domain: " + domain.sv101_name);
                    var workstationInfo = new List<Netapi32.SERVER_INFO_101>();
                    fsr = ManagedNetapi32.NetServerEnum(workstationInfo, Netapi32.ServerType.SV_TYPE_WORKSTATION, domain.sv101_name, timeout);
                    if (fsr != FileSystemResult.OK) {
                        GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Warn, domain.sv101_name + ": " + fsr.ToString());
                    } else {
                        GalretiaLog.Log.WriteLine(GalretiaLog.Log.Level.Debug, "Results: " + String.Join(";", workstationInfo.Select(x => x.sv101_name)));
                        // A domain whose workstation list fails is skipped. These nodes have no
                        // parent until PopulateChildrenList rewraps them.
                        workstations.AddRange(workstationInfo.Select(x => new WorkstationNode(null, x)));
                    }
                }
            }

            return workstations.OrderBy(x => x.Name).ToList();
        }
    }
}
