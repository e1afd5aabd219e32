/*
 * Wizard page that shows a list of media names and reports the user's choice. The host fills the
 * list through SetValidMedias and reads the choice from SelectedMedia. Clicking the refresh button
 * raises RefreshValidMedias so a handler can supply a new list. Double-clicking the list raises
 * MediaSelected.
 */
namespace Galretia.SetupPanel.WizardCLC.Pages
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using IxroRo;

    public class PageSelectMedia : UserControl
    {
        private IContainer components;
        private TextBoxSimple textBox1;
        private Label label1;
        private ListBox listBoxMedias;
        private Button buttonRefresh;

        public PageSelectMedia()
        {
            InitializeComponent();
        }

        public string SelectedMedia
        {
            get
            {
                // The cast gives null when no row is selected.
                return (string)this.listBoxMedias.SelectedItem;
            }
        }

        public void SetValidMedias(ReadOnlyCollection<string> validMedias)
        {
            // The selection is saved before Clear so it can be restored if the new list still has
            // that name.
            var selected = this.listBoxMedias.SelectedItem;

            this.listBoxMedias.Items.Clear();

            // A null list leaves the box empty and nothing selected.
            if (validMedias == null)
                return;

            foreach (var mediaName in validMedias)
            {
                this.listBoxMedias.Items.Add(mediaName);
            }

            // A single entry is selected automatically, even if another was chosen before. With
            // two or more entries, the earlier name is selected again only if it is still present,
            // otherwise nothing is.
            if (this.listBoxMedias.Items.Count == 1)
            {
                this.listBoxMedias.SelectedIndex = 0;
            }
            else if (selected != null && this.listBoxMedias.Items.Contains(selected))
            {
                this.listBoxMedias.SelectedItem = selected;
            }
        }

        public event EventHandler RefreshValidMedias;

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            // The page, not the button, is passed as sender.
            this.RefreshValidMedias?.Invoke(this, e);
        }

        public event EventHandler MediaSelected;

        private void listBoxMedias_DoubleClick(object sender, EventArgs e)
        {
            // This fires even when the double-click hits empty space, so SelectedMedia may be
            // null.
            this.MediaSelected?.Invoke(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(PageSelectMedia));
            this.textBox1 = new TextBoxSimple();
            this.label1 = new Label();
            this.listBoxMedias = new ListBox();
            this.buttonRefresh = new Button();
            this.SuspendLayout();

            this.textBox1.AcceptsReturn = true;
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.BackColor = Color.FromArgb(43, 43, 43);
            this.textBox1.BorderStyle = BorderStyle.None;
            this.textBox1.ForeColor = Color.White;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.TabStop = false;

            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            resources.ApplyResources(this.listBoxMedias, "listBoxMedias");
            this.listBoxMedias.BackColor = Color.FromArgb(43, 43, 43);
            this.listBoxMedias.BorderStyle = BorderStyle.FixedSingle;
            this.listBoxMedias.ForeColor = Color.White;
            this.listBoxMedias.FormattingEnabled = true;
            this.listBoxMedias.Name = "listBoxMedias";
            this.listBoxMedias.DoubleClick += new EventHandler(this.listBoxMedias_DoubleClick);

            resources.ApplyResources(this.buttonRefresh, "buttonRefresh");
            this.buttonRefresh.BackColor = Color.DimGray;
            this.buttonRefresh.FlatAppearance.BorderSize = 0;
            this.buttonRefresh.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.buttonRefresh.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.UseVisualStyleBackColor = false;
            this.buttonRefresh.Click += new EventHandler(this.buttonRefresh_Click);

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(43, 43, 43);
            this.Controls.Add(this.buttonRefresh);
            this.Controls.Add(this.listBoxMedias);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label1);
            this.ForeColor = Color.White;
            this.Name = "PageSelectMedia";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
