namespace Nextimage.Dialogs
{
    partial class PresetImportDialog
    {
        private System.ComponentModel.IContainer components = null;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
        private IxroRo.ButtonSimple buttonShowLog;
        private IxroRo.ButtonSimple buttonOK;
        private IxroRo.TextBoxSimple textBoxSimple1;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PresetImportDialog));
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.buttonShowLog = new IxroRo.ButtonSimple();
            this.buttonOK = new IxroRo.ButtonSimple();
            this.textBoxSimple1 = new IxroRo.TextBoxSimple();
            this.tableLayoutPanelSimple1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.Controls.Add(this.buttonShowLog, 1, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.buttonOK, 2, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.textBoxSimple1, 0, 0);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // buttonShowLog
            // 
            resources.ApplyResources(this.buttonShowLog, "buttonShowLog");
            this.buttonShowLog.BackColor = System.Drawing.Color.DimGray;
            this.buttonShowLog.FlatAppearance.BorderSize = 0;
            this.buttonShowLog.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonShowLog.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonShowLog.Header = false;
            this.buttonShowLog.IgnoreSwipe = true;
            this.buttonShowLog.Name = "buttonShowLog";
            this.buttonShowLog.UseVisualStyleBackColor = false;
            this.buttonShowLog.Click += new System.EventHandler(this.buttonShowLog_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.BackColor = System.Drawing.Color.DimGray;
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonOK.FlatAppearance.BorderSize = 0;
            this.buttonOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonOK.Header = false;
            this.buttonOK.IgnoreSwipe = true;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = false;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // textBoxSimple1
            // 
            this.textBoxSimple1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.textBoxSimple1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.textBoxSimple1, 3);
            resources.ApplyResources(this.textBoxSimple1, "textBoxSimple1");
            this.textBoxSimple1.ForeColor = System.Drawing.Color.White;
            this.textBoxSimple1.Name = "textBoxSimple1";
            this.textBoxSimple1.ReadOnly = true;
            // 
            // PresetImportDialog
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.CancelButton = this.buttonOK;
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanelSimple1);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "PresetImportDialog";
            this.Load += new System.EventHandler(this.PresetImportDialog_Load);
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
