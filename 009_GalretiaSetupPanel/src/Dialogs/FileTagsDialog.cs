/*
 * Offers the user a list of path tags and returns the chosen one in FileTag, while previewing what
 * the path would look like with that tag in place. In folder mode the list holds only directory
 * tags, and the tag is spliced into Folder. In file mode it holds four counter tags plus file
 * tags, and the tag is spliced into Filename. The splice happens at SelectionStart and replaces
 * SelectionLength characters. The preview reads Folder, Filename, Extension and the selection, so
 * these must be set before a row is selected. Insert or a double-click closes the dialog with OK.
 */
namespace Galretia.SetupPanel.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using GalretiaLog;

    using IxroRo;
    using IxnoRel.Features.ExtensionMethods;
    using TELSALIA.Logic.IO.FileSystem;
    using TELSALIA.Logic.IO.FileSystem.ExtensionMethods;

    public class FileTagsDialog : Form
    {
        /// <summary>
        /// Holds each row's tag text in the order rows are added to listViewTags, so a selected row
        /// index is also an index into this list; a row added to one without the other would make
        /// the lookup return the wrong tag.
        /// </summary>
        private readonly List<string> tags = new List<string>();
        /// <summary>
        /// Fixed at construction; picks both which tags are listed and whether the preview edits
        /// Folder or Filename.
        /// </summary>
        private readonly bool usedByFolderSetup;

        private IContainer components;
        private Button ButtonCancel;
        private Button InsertButton;
        private Label ExampleLabel;
        private ListView listViewTags;
        private ColumnHeader columnHeaderTag;
        private ColumnHeader columnHeaderDescription;
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel1;
        private TableLayoutPanelSimple tableLayoutPanelSimple1;

        /// <summary>
        /// Gets or sets the base file name.  For example for file name "abc-def.raw" the value
        /// would be "abc-def".
        /// </summary>
        public string Filename { get; set; }

        public string Folder { get; set; }

        public string Extension { get; set; }

         /// <summary>
         /// Gets or sets the index of the text selection start.
         /// </summary>
        public int SelectionStart { get; set; }

        /// <summary>
        /// Gets or sets the length of the text selection.
        /// </summary>
        public int SelectionLength { get; set; }

        /// <summary>
        /// Gets the tag last selected by the user.  Null if no tag was selected.
        /// </summary>
        public string FileTag { get; set; }

        public FileTagsDialog(bool usedByFolderSetup)
        {
            this.InitializeComponent();

            this.usedByFolderSetup = usedByFolderSetup;

            // Insert stays disabled until the selection handler sees a row selected.
            this.InsertButton.Enabled = false;
            this.ExampleLabel.Text = "";

            // Counter tags are listed only in file mode, numbered 1 to 4, so in file mode the
            // date/time rows start at index 4.
            if (!usedByFolderSetup)
            {
                // Counter tags.
                for (int i = 1; i <= 4; ++i)
                {
                    var countertag = new PathCounterTag(i, 1);
                    this.tags.Add(countertag.Tag);
                    string[] row = { countertag.Tag, countertag.Description() };
                    this.listViewTags.Items.Add(new ListViewItem(row));
                }
            }

            // Date/time tags.
            List<PathTagType> applicableTags = usedByFolderSetup ? PathTags.ValidDirectoryTags() : PathTags.ValidFileTags();

            // Rows are appended after any counter rows, keeping tags and list rows aligned index
            // for index.
            foreach (PathTagType tag in applicableTags)
            {
                string tagString = tag.Text();
                this.tags.Add(tagString);
                string[] row = { tagString, tag.Description() };
                this.listViewTags.Items.Add(new ListViewItem(row));
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Columns are sized here rather than in the constructor so they fit the rows already
            // added once the form is displayed.
            this.listViewTags.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);
            this.listViewTags.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        private void InsertButton_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so only the first selected index matters; with nothing selected
            // FileTag is left unchanged and the dialog stays open.
            if (this.listViewTags.SelectedIndices == null || this.listViewTags.SelectedIndices.Count <= 0 || this.listViewTags.SelectedIndices[0] < 0)
            {
                return;
            }

            this.FileTag = this.tags[this.listViewTags.SelectedIndices[0]];

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void listViewTags_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no row selected Insert is disabled and no preview is built; FileTag keeps
            // whatever was chosen before.
            if (this.listViewTags.SelectedIndices == null || this.listViewTags.SelectedIndices.Count <= 0 || this.listViewTags.SelectedIndices[0] < 0)
            {
                this.InsertButton.Enabled = false;
                return;
            }
            else
            {
                this.InsertButton.Enabled = true;
                this.FileTag = this.tags[this.listViewTags.SelectedIndices[0]];
            }

            string fName = this.Filename;
            string folder = this.Folder;

            if (usedByFolderSetup)
            {
                // A non-empty selection is replaced by the tag. For example, Filename "abc-def"
                // with SelectionStart 3 and SelectionLength 1 becomes "abcdef" and then "abc" +
                // tag + "def". SelectionStart and SelectionLength must lie within the string, or
                // Remove and Insert throw.
                if (this.SelectionLength > 0)
                {
                    folder = this.Folder.Remove(this.SelectionStart, this.SelectionLength);
                }

                folder = folder.Insert(this.SelectionStart, this.FileTag);
            }
            else
            {
                if (this.SelectionLength > 0)
                {
                    fName = this.Filename.Remove(this.SelectionStart, this.SelectionLength);
                }
                fName = fName.Insert(this.SelectionStart, this.FileTag);
            }

            // The extension is appended only when the preview does not already end with "." +
            // Extension, so a name already carrying it does not get it twice.
            string example = folder + "\\" + fName;

            if (!example.EndsWith("." + this.Extension))
            {
                example += "." + this.Extension;
            }

            try
            {
                // FormatString is given counter value 1 and only its first result is shown; a null
                // result leaves the label empty. A PathTagsException is logged at Info level, and
                // the label then shows the unformatted preview.
                example = PathTags.FormatString(example, 1)?[0];
            }
            catch (PathTagsException ex)
            {
                Log.WriteLine(Log.Level.Info, ex.Message);
            }

            this.ExampleLabel.Text = example;
        }

        /// <summary>
        /// Goes through the same selection guard and close path as the Insert button.
        /// </summary>
        private void listViewTags_DoubleClick(object sender, EventArgs e)
        {
            this.InsertButton_Click(sender, e);
        }

        ////
        // Text sizes are only determined after Form Constructor has run and all GUI objects have been constructed.
        // Hence, resizing of GUI objects in abstract constructor (through usage of FontScaledValue() or FontScaledSize())
        // must be performed in OnFontChanged method.
        ////
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);// Must be called first.
            // The height scales with the font from a base of 375 but never exceeds 700.
            this.Height = Math.Min(700, AppMode.FontScaledValue(375));
        }

        private async void FileTagsDialog_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            await WebsiteHelper.OpenHelp(this);
        }

        private async void FileTagsDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {         
            // Help opens only when no earlier handler has marked the request as handled.
            if (!hlpevent.Handled)
            {
                await WebsiteHelper.OpenHelp(this);
                hlpevent.Handled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// ButtonCancel carries DialogResult.Cancel, so it closes the dialog on its own.
        /// InsertButton has none, so OK depends on InsertButton_Click. The list sits in row 0, the
        /// example label in row 1 and the buttons in row 2.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FileTagsDialog));
            this.ButtonCancel = new Button();
            this.InsertButton = new Button();
            this.ExampleLabel = new Label();
            this.listViewTags = new ListView();
            this.columnHeaderTag = new ColumnHeader();
            this.columnHeaderDescription = new ColumnHeader();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.tableLayoutPanelSimple1 = new TableLayoutPanelSimple();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanelSimple1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.BackColor = Color.DimGray;
            this.ButtonCancel.DialogResult = DialogResult.Cancel;
            this.ButtonCancel.FlatAppearance.BorderSize = 0;
            this.ButtonCancel.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.ButtonCancel.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.UseVisualStyleBackColor = false;
            this.ButtonCancel.Click += new EventHandler(this.CancelButton_Click);
            // 
            // InsertButton
            // 
            resources.ApplyResources(this.InsertButton, "InsertButton");
            this.InsertButton.BackColor = Color.DimGray;
            this.InsertButton.FlatAppearance.BorderSize = 0;
            this.InsertButton.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.InsertButton.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.InsertButton.Name = "InsertButton";
            this.InsertButton.UseVisualStyleBackColor = false;
            this.InsertButton.Click += new EventHandler(this.InsertButton_Click);
            // 
            // ExampleLabel
            // 
            resources.ApplyResources(this.ExampleLabel, "ExampleLabel");
            this.ExampleLabel.Name = "ExampleLabel";
            // 
            // listViewTags
            // 
            resources.ApplyResources(this.listViewTags, "listViewTags");
            this.listViewTags.BackColor = Color.FromArgb(43, 43, 43);
            this.listViewTags.BorderStyle = BorderStyle.FixedSingle;
            this.listViewTags.Columns.AddRange(new ColumnHeader[] { this.columnHeaderTag, this.columnHeaderDescription });
            this.listViewTags.ForeColor = Color.White;
            this.listViewTags.FullRowSelect = true;
            this.listViewTags.HideSelection = false;
            this.listViewTags.MultiSelect = false;
            this.listViewTags.Name = "listViewTags";
            this.listViewTags.UseCompatibleStateImageBehavior = false;
            this.listViewTags.View = View.Details;
            this.listViewTags.SelectedIndexChanged += new EventHandler(this.listViewTags_SelectedIndexChanged);
            this.listViewTags.DoubleClick += new EventHandler(this.listViewTags_DoubleClick);
            // 
            // columnHeaderTag
            // 
            resources.ApplyResources(this.columnHeaderTag, "columnHeaderTag");
            // 
            // columnHeaderDescription
            // 
            resources.ApplyResources(this.columnHeaderDescription, "columnHeaderDescription");
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.listViewTags, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanelSimple1, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.ExampleLabel);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.Controls.Add(this.ButtonCancel, 3, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.InsertButton, 1, 0);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // FileTagsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(43, 43, 43);
            this.Controls.Add(this.tableLayoutPanel1);
            this.ForeColor = Color.White;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileTagsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.HelpButtonClicked += new CancelEventHandler(this.FileTagsDialog_HelpButtonClicked);
            this.HelpRequested += new HelpEventHandler(this.FileTagsDialog_HelpRequested);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
