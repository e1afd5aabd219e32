/*
 * Shows drives, folders and optionally files in a tree that is filled lazily from BrowseNode
 * children. OnLoad builds a RootNode from the drive flags, the file setting and the filter, and
 * lists its children; every non-file node gets a placeholder child so it can be expanded, and
 * expanding replaces that with a fresh listing through AddChildren. Selecting a node copies its
 * path into the text box, and on OK, OnFormClosing checks that path against SelectionMode before
 * storing SelectedPath and IsSelectedFile. The properties must be set before the dialog is shown,
 * since OnLoad reads them.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Galretia.SetupPanel.Properties;
using TELSALIA.Logic.IO.FileSystem;
using TELSALIA.Logic.IO.FileSystem.Browse;

namespace Galretia.SetupPanel.Dialogs
{
    /// <summary>
    /// A large-button folder and file browser for touch screens. The drives offered are chosen by
    /// kind (internal, external, network); SelectionMode says whether a folder, a file or either
    /// may be chosen.
    /// </summary>
    public class FolderBrowser : Form
    {
        /// <summary>
        /// Both allows an existing file or folder; File and FileOnly are handled alike, accepting
        /// only an existing file; FolderDialogOnly accepts only a folder and hides files in the
        /// tree.
        /// </summary>
        public enum SelectionModeType
        {
            Both,
            FolderDialogOnly,
            File,
            FileOnly
        }

        private readonly bool showInternalDrives;
        private readonly bool showExternalDrives;
        private readonly bool showNetworkDrives;
        private readonly TreeView tree = new TreeView();
        private readonly TextBox pathBox = new TextBox();
        private readonly Button okButton = new Button();
        private readonly Button cancelButton = new Button();

        public FolderBrowser(bool showInternalDrives, bool showExternalDrives, bool showNetworkDrives)
        {
            this.showInternalDrives = showInternalDrives;
            this.showExternalDrives = showExternalDrives;
            this.showNetworkDrives = showNetworkDrives;

            Width = 640;
            Height = 520;
            StartPosition = FormStartPosition.CenterParent;
            tree.Dock = DockStyle.Fill;
            tree.Font = new System.Drawing.Font(Font.FontFamily, 12f);
            // The node is listed again on every expansion, so reopening a folder shows its current
            // contents.
            tree.BeforeExpand += (s, e) => AddChildren(e.Node.Nodes, (BrowseNode)e.Node.Tag);
            // A node without a path clears the text box.
            tree.AfterSelect += (s, e) => pathBox.Text = ((BrowseNode)e.Node.Tag).FullPath ?? string.Empty;
            pathBox.Dock = DockStyle.Top;
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            okButton.Dock = DockStyle.Right;
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Dock = DockStyle.Right;
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);
            Controls.Add(tree);
            Controls.Add(pathBox);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>The text shown to the user for a failed file system access.</summary>
        public static string GetErrorText(FileSystemResult result)
        {
            // Both timeout codes share one message; any other code falls back to the result's own
            // text.
            switch (result.ErrorCode)
            {
                case FileSystemErrorType.AccessDenied:
                    return Resources.Browse_ErrorAccessDenied;
                case FileSystemErrorType.DirectoryNotFound:
                    return Resources.Browse_ErrorDirectoryNotFound;
                case FileSystemErrorType.TimeoutSelected:
                case FileSystemErrorType.TimeoutInfinite:
                    return Resources.Browse_ErrorTimeout;
                default:
                    return result.ToString();
            }
        }

        public SelectionModeType SelectionMode { get; set; } = SelectionModeType.FolderDialogOnly;

        /// <summary>File pattern(s) such as "*.xml" or "*.tif;*.jpg".</summary>
        public string Filter { get; set; } = string.Empty;

        public string InitialDirectory { get; set; } = string.Empty;

        public string Title
        {
            get => Text;
            set => Text = value;
        }

        public string SelectedPath { get; private set; } = string.Empty;

        public bool IsSelectedFile { get; private set; }

        private bool ShowFiles => SelectionMode != SelectionModeType.FolderDialogOnly;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            var setup = new BrowseSetup
            {
                ShowInternalDrives = showInternalDrives,
                ShowExternalDrives = showExternalDrives,
                ShowNetworkDrives = showNetworkDrives,
                ShowFiles = ShowFiles,
                ExtensionFilter = Filter ?? string.Empty
            };
            var root = new RootNode(setup);
            // Only the root's children are listed now; deeper levels are read when expanded.
            AddChildren(tree.Nodes, root);
            pathBox.Text = InitialDirectory ?? string.Empty;
        }

        private static TreeNode ToTreeNode(BrowseNode node)
        {
            var item = new TreeNode(node.Name) { Tag = node };
            // The empty child makes the tree draw an expander for drives and folders before their
            // contents are read; BeforeExpand replaces it.
            if (!(node is FileNode))
                item.Nodes.Add(new TreeNode());
            return item;
        }

        /// <summary>
        /// Lists a node's children; a network location that refuses access asks for a login once
        /// and is listed again.
        /// </summary>
        private void AddChildren(TreeNodeCollection items, BrowseNode node)
        {
            items.Clear();
            // Update yields a task that RunSynchronously runs on this thread, so the dialog waits
            // until the listing ends.
            var update = node.Update(NetworkTimeout);
            update.RunSynchronously();
            var result = update.Result;
            // A second try follows only an AccessDenied on a node that supports login and a login
            // confirmed with OK; the retry's result is then handled below like the first.
            if (result.ErrorCode == FileSystemErrorType.AccessDenied && node.LoginSupported &&
                UseridPasswordDialog.ShowTemporaryLoginIfNecessary(this, node.FullPath) == DialogResult.OK)
            {
                update = node.Update(NetworkTimeout);
                update.RunSynchronously();
                result = update.Result;
            }
            // A failed update still lists children left from an earlier one; the message appears
            // only when there are none, so a network folder listed before that now times out keeps
            // its old entries.
            if (result != FileSystemResult.OK && node.Children == null)
            {
                IxroRo.MessageBox.MessageBox.ShowDialog(this, GetErrorText(result), Resources.Browse_AccessError, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            foreach (var child in node.Children ?? Enumerable.Empty<BrowseNode>())
                items.Add(ToTreeNode(child));
        }

        /// <summary>
        /// Passed to every Update call in AddChildren.
        /// </summary>
        private const int NetworkTimeout = 10000;

        /// <summary>A choice that the selection mode does not allow keeps the dialog open.</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only OK is checked; any other result closes without a selection.
            if (DialogResult == DialogResult.OK)
            {
                var path = pathBox.Text.Trim();
                bool isFile = File.Exists(path);
                bool isFolder = Directory.Exists(path);
                // Example: with File or FileOnly, a folder path gives allowed false and the dialog
                // stays open; an empty path is neither file nor folder and is never allowed.
                bool allowed = SelectionMode == SelectionModeType.Both ? isFile || isFolder
                    : SelectionMode == SelectionModeType.FolderDialogOnly ? isFolder
                    : isFile;
                if (!allowed)
                {
                    // Returning here also skips base.OnFormClosing, so the FormClosing event is
                    // not raised for a refused choice.
                    e.Cancel = true;
                    return;
                }
                SelectedPath = path;
                IsSelectedFile = isFile;
            }
            base.OnFormClosing(e);
        }
    }
}
