/*
 * Asks the user for a palette name. textBoxName is public, so the caller reads the entered text
 * after the dialog closes with OK; Cancel or OK only set DialogResult and close the form. The help
 * button and F1 both open help through WebsiteHelper.
 */
namespace Galretia.SetupPanel.Dialogs
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using IxroRo;

    public class PaletteSaveAs : Form
    {
        private IContainer components;
        private Label label2;
        private Button buttonCancel;
        private Button buttonOK;
        /// <summary>
        /// Public so the caller can read the name directly; the dialog itself never inspects it.
        /// </summary>
        public TextBoxSimple textBoxName;
        private TableLayoutPanel tableLayoutPanel1;

        public PaletteSaveAs()
        {
            this.InitializeComponent();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Accepts whatever is in textBoxName, including empty text; any checking is left to the
        /// caller.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private async void PaletteSaveAs_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            await WebsiteHelper.OpenHelp(this);
        }

        private async void PaletteSaveAs_HelpRequested(object sender, HelpEventArgs hlpevent)
        {         
            // Help opens only if no earlier handler has already handled the request.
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
        /// buttonCancel carries DialogResult.Cancel, so it closes the dialog even without its Click
        /// handler.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PaletteSaveAs));
            this.label2 = new Label();
            this.buttonCancel = new Button();
            this.buttonOK = new Button();
            this.textBoxName = new TextBoxSimple();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackColor = Color.DimGray;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.buttonCancel.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.BackColor = Color.DimGray;
            this.buttonOK.FlatAppearance.BorderSize = 0;
            this.buttonOK.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.buttonOK.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = false;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // textBoxName
            // 
            this.textBoxName.BackColor = Color.FromArgb(43, 43, 43);
            this.textBoxName.BorderStyle = BorderStyle.FixedSingle;
            this.textBoxName.ForeColor = Color.White;
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxName, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // PaletteSaveAs
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(43, 43, 43);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.ForeColor = Color.White;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PaletteSaveAs";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.HelpButtonClicked += new CancelEventHandler(this.PaletteSaveAs_HelpButtonClicked);
            this.HelpRequested += new HelpEventHandler(this.PaletteSaveAs_HelpRequested);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
