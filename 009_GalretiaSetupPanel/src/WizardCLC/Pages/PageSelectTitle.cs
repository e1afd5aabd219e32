/*
 * Wizard page where the user types a title, which the host reads back through the Title property.
 */
namespace Galretia.SetupPanel.WizardCLC.Pages
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using IxroRo;

    public class PageSelectTitle : UserControl
    {
        private IContainer components;
        private TextBoxSimple textBox1;
        private Label label1;
        private TextBoxSimple textBoxTitle;

        public PageSelectTitle()
        {
            InitializeComponent();
        }

        public string Title
        {
            get
            {
                // The text is returned as typed, with no trimming or check, so it is empty until
                // the user enters something.
                return this.textBoxTitle.Text;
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

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(PageSelectTitle));
            this.textBox1 = new TextBoxSimple();
            this.label1 = new Label();
            this.textBoxTitle = new TextBoxSimple();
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

            resources.ApplyResources(this.textBoxTitle, "textBoxTitle");
            this.textBoxTitle.BackColor = Color.FromArgb(43, 43, 43);
            this.textBoxTitle.BorderStyle = BorderStyle.FixedSingle;
            this.textBoxTitle.ForeColor = Color.White;
            this.textBoxTitle.Name = "textBoxTitle";

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(43, 43, 43);
            this.Controls.Add(this.textBoxTitle);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label1);
            this.ForeColor = Color.White;
            this.Name = "PageSelectTitle";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
