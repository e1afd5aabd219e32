/*
 * Drives a folder tree and a file list from the Windows shell and the file system.
 * InitializeImageList must run first, because every node and list item takes its icon index from
 * the shared shell image list. PopulateTreeViewDesktopItems builds the root and its first level.
 * PopulateTreeView then fills child folders one level ahead of what is opened, and SetDirectory
 * walks the tree down to a given path the same way. Each node is mapped in treeViewDict to a path
 * string or a shell Folder, and the PopulateListView overloads read that map to list a node's
 * contents.
 */
namespace IxroRo.FileBrowser
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using Shell32;

    /// <summary>
    /// Folder Browser controller
    /// </summary>
    public class FolderLogic
    {
        /// <summary>
        /// Stored in each list item's Tag so a double-click can tell folders, which can be opened
        /// in the tree, from files.
        /// </summary>
        public enum ListViewTags
        {
            File,
            Folder
        }

        /// <summary>
        /// Maps a tree node's hash code to what the node stands for: a path string for file-system
        /// items or a shell Folder object for virtual ones. Add throws on a repeated key, so each
        /// AddItem call must create a fresh node.
        /// </summary>
        private Dictionary<int, object> treeViewDict = new Dictionary<int, object>();

        private ShellImageList imageList;

        /// <summary>
        /// Initialize ImageList
        /// </summary>
        public void InitializeImageList(TreeView treeView, ListView listView)
        {
            // Touch mode picks the large shell icons, otherwise small ones. One list is attached
            // to both controls, so an index from IconIndex is valid in either.
            if (AppMode.TouchMode)
            {
                this.imageList = new ShellImageList(ShellImageListSize.LargeIcons);
            }
            else
            {
                this.imageList = new ShellImageList(ShellImageListSize.SmallIcons);
            }
            ShellImageListHelper.SetTreeViewImageList(treeView, this.imageList, false);
            ShellImageListHelper.SetListViewImageList(listView, this.imageList, false);
        }

        /// <summary>
        /// Populate with desktop items
        /// </summary>
        public void PopulateTreeViewDesktopItems(TreeView treeView)
        {
            Shell shell = new Shell();

            // first root node 'DESKTOP'
            FolderItem dirItem = null;
            // The root node is the desktop's entry in its parent folder, found by matching display
            // name to the desktop directory's title. If no entry matches, the tree stays empty.
            Folder folder = shell.NameSpace(Win32API.ShellFolder.DesktopDirectory);
            FolderItems folderItems = folder.ParentFolder.Items();
            foreach (FolderItem fi in folderItems)
            {
                if (fi.Name == folder.Title)
                {
                    dirItem = fi; break;
                }
            }
            if (dirItem == null) return;

            TreeNode rootNode = this.AddItem(treeView, null, dirItem);

            // then node 'Desktop'
            folder = shell.NameSpace(Win32API.ShellFolder.Desktop);
            // Every folder on the shell desktop becomes a child of the root, except those whose
            // title equals the Recycle Bin's or Control Panel's.
            folderItems = folder.Items();
            foreach (FolderItem fi in folderItems)
            {
                if (fi.IsFolder)
                {
                    if (!((Folder)fi.GetFolder).Title.Equals(shell.NameSpace(Win32API.ShellFolder.RecycleBin).Title)
                        && !((Folder)fi.GetFolder).Title.Equals(shell.NameSpace(Win32API.ShellFolder.ControlPanel).Title))
                        this.AddItem(treeView, rootNode, fi);
                }
            }
        }

        /// <summary>
        /// Populates TreeView when pressed the button
        /// </summary>
        public void PopulateTreeView(TreeView treeView, TreeNode treeNode)
        {
            // Fills the children of each child of treeNode, so an expanded node's subfolders
            // already show whether they can be expanded in turn. Children that already have nodes
            // are skipped, so repeated calls add no duplicates.
            treeView.BeginUpdate();
            foreach (TreeNode node in treeNode.Nodes)
            {
                if (node.Nodes.Count <= 0)
                {
                    // Errors are swallowed per child, so an unreadable folder or a node with no
                    // map entry stays empty while the loop goes on.
                    try
                    {
                        // A string value is a real directory listed with DirectoryInfo. Anything
                        // else is tried as a shell Folder, and only its folder items are added.
                        string dir = this.treeViewDict[node.GetHashCode()] as string;
                        if (dir != null)
                        {
                            DirectoryInfo info = new DirectoryInfo(dir);
                            foreach (DirectoryInfo subInfo in info.GetDirectories())
                            {
                                AddItem(treeView, node, subInfo);
                            }
                        }
                        else
                        {
                            Folder folder = this.treeViewDict[node.GetHashCode()] as Folder;
                            if (folder != null)
                            {
                                FolderItems items = folder.Items();
                                foreach (FolderItem item in items)
                                {
                                    if (item.IsFolder)
                                    {
                                        this.AddItem(treeView, node, item);
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }
            }
            treeView.EndUpdate();
        }

        /// <summary>
        /// Adds a new node into treeView
        /// </summary>
        private TreeNode AddItem(TreeView treeView, TreeNode parent, FolderItem folderItem)
        {
            TreeNode node = null;
            // The icon comes from the shell path, which also works for virtual items. The node key
            // is the display name, which the list double-click and SetDirectory later look up.
            int iconIndex = this.imageList.IconIndex(folderItem.Path);
            if (parent == null)
            {
                node = treeView.Nodes.Add(folderItem.Name, folderItem.Name, iconIndex, iconIndex);
            }
            else
            {
                node = parent.Nodes.Add(folderItem.Name, folderItem.Name, iconIndex, iconIndex);
            }
            // File-system items are stored by path so listing can use DirectoryInfo. Virtual items
            // keep their shell Folder, which the list view cannot show because it expects a
            // string.
            if (folderItem.IsFileSystem)
            {
                this.treeViewDict.Add(node.GetHashCode(), folderItem.Path);
            }
            else
            {
                this.treeViewDict.Add(node.GetHashCode(), folderItem.GetFolder);
            }

            return node;
        }

        /// <summary>
        /// Adds a new node into treeView
        /// </summary>
        private TreeNode AddItem(TreeView treeView, TreeNode parent, DirectoryInfo info)
        {
            TreeNode node = null;
            int iconIndex = this.imageList.IconIndex(info.FullName);
            if (parent == null)
            {
                node = treeView.Nodes.Add(info.Name, info.Name, iconIndex, iconIndex);
            }
            else
            {
                node = parent.Nodes.Add(info.Name, info.Name, iconIndex, iconIndex);
            }
            this.treeViewDict.Add(node.GetHashCode(), info.FullName);

            return node;
        }

        /// <summary>
        /// Adds a new node into treeView
        /// </summary>
        private TreeNode AddItem(TreeView treeView, TreeNode parent, string directory, string iconDirectory)
        {
            // The icon is taken from iconDirectory, while the node key, text and stored value are
            // the bare name. SetDirectory passes a server or share name here and then overwrites
            // the stored value with the full UNC path. parent must not be null.
            int iconIndex = this.imageList.IconIndex(iconDirectory);
            TreeNode node = parent.Nodes.Add(directory, directory, iconIndex, iconIndex);
            this.treeViewDict.Add(node.GetHashCode(), directory);

            return node;
        }
        
        /// <summary>
        /// Populates ListView when double-clicked
        /// </summary>
        public void PopulateListView(ListView listView, TreeView treeView, string extFilter)
        {
            // Only a single selection is acted on, and a selected file does nothing here.
            if (listView.SelectedItems.Count != 1) return;

            if ((ListViewTags)listView.SelectedItems[0].Tag == ListViewTags.Folder)
            {
                try
                {
                    // The list entry is matched to the child node with the same key. If none
                    // exists, IndexOfKey returns -1, the indexer throws, and the exception is only
                    // written to the console. On success the tree selection moves down one level
                    // and the list shows that folder.
                    int treeIndex = 
                        treeView.SelectedNode.Nodes.IndexOfKey(listView.SelectedItems[0].Text);
                    treeView.SelectedNode = treeView.SelectedNode.Nodes[treeIndex];

                    this.PopulateListView(listView, treeView.SelectedNode, extFilter);
                }
                catch (System.Exception ex) { Console.WriteLine(ex.ToString()); }
            }
        }

        /// <summary>
        /// Populates ListView when pressed the button
        /// </summary>
        public string PopulateListView(ListView listView, TreeNode treeNode, string extFilter)
        {
            // Returns the listed directory path, or an empty string for a null node.
            string dir = string.Empty;
            if (treeNode == null) return dir;

            listView.Items.Clear();
            try
            {
                listView.BeginUpdate();
                // If the node maps to a shell Folder, dir becomes null, DirectoryInfo throws, the
                // list stays empty and null is returned.
                dir = this.treeViewDict[treeNode.GetHashCode()] as string;
                DirectoryInfo info = new DirectoryInfo(dir);
                // Subfolders come first and unfiltered, then only files matching extFilter as a
                // search pattern such as "*.txt". Each file row gets a size column and a
                // last-write date and time column.
                foreach (DirectoryInfo subInfo in info.GetDirectories())
                {
                    ListViewItem item = listView.Items.Add(subInfo.Name,
                        this.imageList.IconIndex(subInfo.FullName));
                    item.Tag = ListViewTags.Folder;
                }
                foreach (FileInfo fileInfo in info.GetFiles(extFilter))
                {
                    ListViewItem item = listView.Items.Add(fileInfo.Name,
                        this.imageList.IconIndex(fileInfo.FullName));
                    item.Tag = ListViewTags.File;
                    item.SubItems.Add(ControlHelper.GetFileSizeString(fileInfo.Length));
                    item.SubItems.Add(fileInfo.LastWriteTime.ToShortDateString() + " " + fileInfo.LastWriteTime.ToShortTimeString());
                }
            }
            catch (System.Exception ex) { Console.WriteLine(ex.ToString()); }
            // EndUpdate sits outside the try so it still runs when listing fails after
            // BeginUpdate.
            listView.EndUpdate();

            return dir;
        }
        
        /// <summary>
        /// Sets the current directory as treeNode
        /// </summary>
        public void SetDirectory(TreeView treeView, string directory)
        {
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory)) return;

            // Splits the path into root and rest. For C:\Data\Reports the root is C:\ and
            // directory becomes Data\Reports. For \\srv\share\a the root is \\srv\share and
            // directory becomes \a.
            string currentDir = Directory.GetDirectoryRoot(directory);

            // remove root dir
            directory = directory.Replace(currentDir, "");

            Shell shell = new Shell();
            Folder desktop = shell.NameSpace(Win32API.ShellFolder.Desktop);

            // populate network directories
            bool isNetwork = currentDir.StartsWith(@"\\");
            // A UNC root is looked up under the Network node, any other under the My Computer
            // node. Each is found by its shell title among the desktop items, then by that name
            // under the first root node, so PopulateTreeViewDesktopItems must have run.
            string rootFolderTitle = 
                isNetwork ? shell.NameSpace(Win32API.ShellFolder.NetworkNeighborhood).Title : shell.NameSpace(Win32API.ShellFolder.MyComputer).Title;

            // find Desktop folder
            foreach (FolderItem folderItem in desktop.Items())
            {
                if (folderItem.Name.Equals(rootFolderTitle))
                {
                    int nodeIndex = treeView.Nodes[0].Nodes.IndexOfKey(folderItem.Name);
                    if (nodeIndex < 0) return;

                    TreeNode treeNode = treeView.Nodes[0].Nodes[nodeIndex];
                    // For the root \\srv\share, the server is the text between the leading two
                    // backslashes and the next one, srv, and the share is everything after that,
                    // share.
                    if (isNetwork)
                    {
                        // select server
                        string server = currentDir.Substring(2, currentDir.IndexOf(@"\", 2) - 2);
                        TreeNode[] foundNodes = treeNode.Nodes.Find(server, false);
                        // A missing server node is created and mapped to \\srv. A missing share
                        // node is mapped to the full \\srv\share root, and its subfolders are
                        // added at once.
                        if (foundNodes == null || foundNodes.GetUpperBound(0) < 0)
                        {
                            treeNode = this.AddItem(treeView, treeNode, server, @"\\" + server);
                            this.treeViewDict[treeNode.GetHashCode()] = @"\\" + server;
                        }
                        else
                        {
                            treeNode = foundNodes[0];
                        }
                        // select share
                        string share = currentDir.Substring(currentDir.IndexOf(@"\", 2) + 1);
                        foundNodes = treeNode.Nodes.Find(share, false);
                        if (foundNodes == null || foundNodes.GetUpperBound(0) < 0)
                        {
                            treeNode = this.AddItem(treeView, treeNode, share, currentDir);
                            this.treeViewDict[treeNode.GetHashCode()] = currentDir;
                            DirectoryInfo info = new DirectoryInfo(currentDir);
                            foreach (DirectoryInfo subInfo in info.GetDirectories())
                            {
                                this.AddItem(treeView, treeNode, subInfo);
                            }
                        }
                        else
                        {
                            treeNode = foundNodes[0];
                        }
                    }
                    else
                    {   // local
                        // The local root C:\ becomes C:, and the first drive node whose name
                        // contains it, ignoring case, is taken, such as Local Disk (C:). Its
                        // children are filled before the walk.
                        currentDir = currentDir.Replace(@"\", "");
                        foreach (TreeNode node in treeNode.Nodes)
                        {
                            if (node.Name.ToLower().Contains(currentDir.ToLower()))
                            {
                                treeNode = node;
                                this.PopulateTreeView(treeView, treeNode);
                                break;
                            }
                        }
                    }

                    // then populate current directory
                    string[] dirs = directory.Split(new char[] { '\\' });
                    // Each segment selects the child with the same name, ignoring case, then
                    // pre-fills its children so the next segment can be found. A segment with no
                    // match leaves the current node unchanged. An empty segment, such as the
                    // leading one from \a, only matches a node with an empty name.
                    foreach (string dir in dirs)
                    {
                        foreach (TreeNode node in treeNode.Nodes)
                        {
                            if (node.Name.ToLower() == dir.ToLower())
                            {
                                treeNode = node;
                                this.PopulateTreeView(treeView, treeNode);
                                break;
                            }
                        }
                    }

                    // The node the walk reached is selected and expanded, even if it stopped short
                    // of the full path. The outer break stops after the first matching desktop
                    // item.
                    treeView.SelectedNode = treeNode;
                    treeNode.Expand();

                    break;
                }
            }
        }
    }
}
