/*
 * Builds a file picker from a folder tree, a detailed list of the selected folder, and a name box
 * beside a filter box. FolderLogic fills tree nodes as they expand or are selected. It also fills
 * the list using the first pattern of the chosen filter and returns the folder shown, which
 * FileName joins to the typed name. The image lists and the start folder are set up only in
 * OnLoad, so InitialDirectory must be set before the control loads. Double-clicking a file copies
 * its name and raises FileDoubleClickEvent.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace IxroRo.FileBrowser
{
    public delegate void FileDoubleClickEventHandler(EventArgs e);

    /// <summary>
    /// Folder tree, file list and file name field of the file browser dialog. The tree and list
    /// are filled through FolderLogic; files are listed with the pattern of the chosen filter.
    /// </summary>
    public class FileBrowserControl : UserControl
    {
        public event FileDoubleClickEventHandler FileDoubleClickEvent;

        private readonly FolderLogic folderLogic = new FolderLogic();
        private readonly SplitContainer splitContainer = new SplitContainer();
        private readonly TreeView treeView = new TreeView();
        private readonly ListView listView = new ListView();
        private readonly TableLayoutPanel bottomPanel = new TableLayoutPanel();
        private readonly TextBox fileNameTextBox = new TextBox();
        private readonly System.Windows.Forms.ComboBox filterComboBox = new System.Windows.Forms.ComboBox();
        /// <summary>
        /// Raw filter text as set; the combo box holds the parsed pairs.
        /// </summary>
        private string filter = "";
        /// <summary>
        /// Folder shown in the list, as returned by FolderLogic.PopulateListView. It stays empty
        /// until a node is selected.
        /// </summary>
        private string currentDirectory = "";

        public FileBrowserControl()
        {
            treeView.Dock = DockStyle.Fill;
            treeView.HideSelection = false;
            listView.Dock = DockStyle.Fill;
            listView.View = View.Details;
            listView.FullRowSelect = true;
            listView.MultiSelect = false;
            listView.Columns.Add("Name", 200);
            listView.Columns.Add("Size", 80, HorizontalAlignment.Right);
            listView.Columns.Add("Date", 120);
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.Panel1.Controls.Add(treeView);
            splitContainer.Panel2.Controls.Add(listView);

            filterComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            fileNameTextBox.Dock = DockStyle.Fill;
            filterComboBox.Dock = DockStyle.Fill;
            bottomPanel.Dock = DockStyle.Bottom;
            bottomPanel.AutoSize = true;
            bottomPanel.ColumnCount = 2;
            bottomPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60));
            bottomPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40));
            bottomPanel.Controls.Add(fileNameTextBox, 0, 0);
            bottomPanel.Controls.Add(filterComboBox, 1, 0);

            // The fill-docked split container is added before the bottom panel. Docking then
            // places the bottom panel first, and the split container takes the rest.
            Controls.Add(splitContainer);
            Controls.Add(bottomPanel);

            treeView.BeforeExpand += TreeView_BeforeExpand;
            treeView.AfterSelect += TreeView_AfterSelect;
            listView.SelectedIndexChanged += ListView_SelectedIndexChanged;
            listView.DoubleClick += ListView_DoubleClick;
            filterComboBox.SelectedIndexChanged += FilterComboBox_SelectedIndexChanged;
        }

        /// <summary>
        /// The chosen file: the typed or selected name inside the shown folder. Setting a path
        /// with a folder part opens that folder.
        /// </summary>
        public string FileName
        {
            get
            {
                string name = fileNameTextBox.Text;
                // A typed name without an extension gets DefaultExt with any leading dot removed.
                // "scan" with ".pdf" gives "scan.pdf", which is then joined to the shown folder.
                if (!string.IsNullOrEmpty(DefaultExt) && name.Length > 0 && !Path.HasExtension(name))
                    name += "." + DefaultExt.TrimStart('.');
                return Path.Combine(currentDirectory ?? "", name);
            }
            set
            {
                value = value ?? "";
                string dir = Path.GetDirectoryName(value);
                // Only an existing folder is kept, and it is used when OnLoad runs. After loading,
                // setting FileName changes only the name box.
                if (!string.IsNullOrEmpty(dir) && Directory.Exists(dir))
                    InitialDirectory = dir;
                fileNameTextBox.Text = Path.GetFileName(value);
            }
        }

        /// <summary>
        /// Same form as FileDialog.Filter: "Text|*.ext|Text|*.ext".
        /// </summary>
        public string Filter
        {
            get => filter;
            set
            {
                filter = value ?? "";
                filterComboBox.Items.Clear();
                string[] parts = filter.Split('|');
                // Text and pattern alternate, so "Images|*.png;*.jpg|All|*.*" gives two items. A
                // trailing unpaired part is dropped.
                for (int i = 0; i + 1 < parts.Length; i += 2)
                    filterComboBox.Items.Add(new FilterItem(parts[i], parts[i + 1]));
                // Reapplies the stored index to the new items.
                FilterIndex = FilterIndex;
            }
        }

        private int filterIndex;

        /// <summary>
        /// One-based, as in FileDialog; 0 selects the first filter.
        /// </summary>
        public int FilterIndex
        {
            get => filterIndex;
            set
            {
                filterIndex = value;
                if (filterComboBox.Items.Count > 0)
                    filterComboBox.SelectedIndex = Math.Min(Math.Max(value, 1), filterComboBox.Items.Count) - 1;
            }
        }

        public string InitialDirectory { get; set; } = "";

        /// <summary>
        /// Added to a typed name that has no extension.
        /// </summary>
        public string DefaultExt { get; set; } = "";

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string CurrentDirectory => currentDirectory;

        private string ExtFilter
        {
            get
            {
                var item = filterComboBox.SelectedItem as FilterItem;
                // Only the first of several patterns is used, so "*.png;*.jpg" lists only *.png
                // files. With nothing selected, every file is listed.
                return item == null ? "*.*" : item.Pattern.Split(';')[0].Trim();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Skipped in the designer, so no shell calls run there. The image lists are set before
            // the tree is filled.
            if (DesignMode) return;

            folderLogic.InitializeImageList(treeView, listView);
            folderLogic.PopulateTreeViewDesktopItems(treeView);
            folderLogic.SetDirectory(treeView, InitialDirectory);
        }

        private void TreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Child nodes are filled when a node is about to expand.
            folderLogic.PopulateTreeView(treeView, e.Node);
        }

        private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            folderLogic.PopulateTreeView(treeView, e.Node);
            currentDirectory = folderLogic.PopulateListView(listView, e.Node, ExtFilter);
        }

        private void FilterComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps FilterIndex one-based and in step with the user's choice before relisting.
            filterIndex = filterComboBox.SelectedIndex + 1;
            if (treeView.SelectedNode != null)
                currentDirectory = folderLogic.PopulateListView(listView, treeView.SelectedNode, ExtFilter);
        }

        private void ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView.SelectedItems.Count != 1) return;
            // Each list item's Tag must be a ListViewTags value. Only files copy their name into
            // the box.
            if ((FolderLogic.ListViewTags)listView.SelectedItems[0].Tag == FolderLogic.ListViewTags.File)
                fileNameTextBox.Text = listView.SelectedItems[0].Text;
        }

        private void ListView_DoubleClick(object sender, EventArgs e)
        {
            if (listView.SelectedItems.Count != 1) return;
            if ((FolderLogic.ListViewTags)listView.SelectedItems[0].Tag == FolderLogic.ListViewTags.Folder)
            {
                // Opening a folder selects its tree node, which lists it through AfterSelect.
                folderLogic.PopulateListView(listView, treeView, ExtFilter);
                return;
            }

            // The name is set before the event, so handlers that read FileName see it. The event
            // passes on the double-click's arguments.
            fileNameTextBox.Text = listView.SelectedItems[0].Text;
            FileDoubleClickEvent?.Invoke(e);
        }

        private class FilterItem
        {
            public FilterItem(string text, string pattern)
            {
                Text = text;
                Pattern = pattern;
            }

            public string Text { get; }

            public string Pattern { get; }

            /// <summary>
            /// The combo box shows the filter's text.
            /// </summary>
            public override string ToString() => Text;
        }
    }
}
