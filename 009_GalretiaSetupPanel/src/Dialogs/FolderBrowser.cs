using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Galretia.SetupPanel.Properties;
using TELSALIA.Logic.IO.FileSystem;

namespace Galretia.SetupPanel.Dialogs
{
    /// <summary>
    /// A large-button folder and file browser for touch screens. The drives offered are chosen by
    /// kind (internal, external, network); SelectionMode says whether a folder, a file or either
    /// may be chosen.
    /// </summary>
    public class FolderBrowser : Form
    {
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
            tree.BeforeExpand += (s, e) => FillChildren(e.Node);
            tree.AfterSelect += (s, e) => pathBox.Text = (string)e.Node.Tag;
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

        /// <summary>File pattern(s) such as "*.xml" or "*.tif;*.jpg"; empty shows all files.</summary>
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
            foreach (var drive in DriveInfo.GetDrives().Where(IsOffered))
            {
                var node = new TreeNode(drive.Name) { Tag = drive.RootDirectory.FullName };
                node.Nodes.Add(new TreeNode());
                tree.Nodes.Add(node);
            }
            pathBox.Text = InitialDirectory ?? string.Empty;
        }

        private bool IsOffered(DriveInfo drive)
        {
            switch (drive.DriveType)
            {
                case DriveType.Network:
                    return showNetworkDrives;
                case DriveType.Removable:
                case DriveType.CDRom:
                    return showExternalDrives;
                default:
                    return showInternalDrives;
            }
        }

        private void FillChildren(TreeNode node)
        {
            node.Nodes.Clear();
            var path = (string)node.Tag;
            try
            {
                foreach (var dir in Directory.GetDirectories(path).OrderBy(d => d))
                {
                    var child = new TreeNode(Path.GetFileName(dir)) { Tag = dir };
                    child.Nodes.Add(new TreeNode());
                    node.Nodes.Add(child);
                }
                if (ShowFiles)
                {
                    var patterns = string.IsNullOrEmpty(Filter) ? new[] { "*" } : Filter.Split(';', '|').Where(p => p.Contains("*")).ToArray();
                    foreach (var file in patterns.SelectMany(p => Directory.GetFiles(path, p.Trim())).Distinct().OrderBy(f => f))
                    {
                        node.Nodes.Add(new TreeNode(Path.GetFileName(file)) { Tag = file });
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                // An unreadable folder is shown without children.
            }
        }

        /// <summary>A choice that the selection mode does not allow keeps the dialog open.</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                var path = pathBox.Text.Trim();
                bool isFile = File.Exists(path);
                bool isFolder = Directory.Exists(path);
                bool allowed = SelectionMode == SelectionModeType.Both ? isFile || isFolder
                    : SelectionMode == SelectionModeType.FolderDialogOnly ? isFolder
                    : isFile;
                if (!allowed)
                {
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
