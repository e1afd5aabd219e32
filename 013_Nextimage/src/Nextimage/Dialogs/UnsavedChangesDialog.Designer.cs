using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxroRo;

namespace Nextimage.Dialogs
{
    public partial class UnsavedChangesDialog
    {
        private IContainer components;
        private ButtonSimple buttonIgnore;
        private ButtonSimple buttonCancel;
        private TextBoxSimple textboxText;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UnsavedChangesDialog));
            this.buttonIgnore = new ButtonSimple();
            this.buttonCancel = new ButtonSimple();
            this.textboxText = new TextBoxSimple();
            this.SuspendLayout();
            // 
            // buttonIgnore
            // 
            resources.ApplyResources(this.buttonIgnore, "buttonIgnore");
            this.buttonIgnore.BackColor = Color.DimGray;
            this.buttonIgnore.FlatAppearance.BorderSize = 0;
            this.buttonIgnore.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.buttonIgnore.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.buttonIgnore.Header = false;
            this.buttonIgnore.IgnoreSwipe = true;
            this.buttonIgnore.Name = "buttonIgnore";
            this.buttonIgnore.UseVisualStyleBackColor = false;
            this.buttonIgnore.Click += new System.EventHandler(this.buttonIgnore_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackColor = Color.DimGray;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.FlatAppearance.MouseDownBackColor = Color.DarkGray;
            this.buttonCancel.FlatAppearance.MouseOverBackColor = Color.DimGray;
            this.buttonCancel.Header = false;
            this.buttonCancel.IgnoreSwipe = true;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // textboxText
            // 
            resources.ApplyResources(this.textboxText, "textboxText");
            this.textboxText.BackColor = Color.FromArgb(43, 43, 43);
            this.textboxText.BorderStyle = BorderStyle.None;
            this.textboxText.ForeColor = Color.White;
            this.textboxText.Name = "textboxText";
            this.textboxText.ReadOnly = true;
            // 
            // UnsavedChangesDialog
            // 
            this.AcceptButton = this.buttonIgnore;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(43, 43, 43);
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.textboxText);
            this.Controls.Add(this.buttonIgnore);
            this.Controls.Add(this.buttonCancel);
            this.ForeColor = Color.White;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UnsavedChangesDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
