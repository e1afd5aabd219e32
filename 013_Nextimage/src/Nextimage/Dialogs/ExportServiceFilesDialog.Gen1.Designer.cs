namespace NEXTImage.Dialogs
{
    partial class ExportServiceFilesDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportServiceFilesDialog));
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.textBoxDescription = new IxroRo.TextBoxSimple();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.tableLayoutPanelSimple1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.Controls.Add(this.textBoxDescription, 0, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.progressBar, 0, 1);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.ReadOnly = true;
            this.textBoxDescription.TabStop = false;
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // ExportServiceFilesDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanelSimple1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ExportServiceFilesDialog";
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
        private IxroRo.TextBoxSimple textBoxDescription;
        private System.Windows.Forms.ProgressBar progressBar;
    }
}
