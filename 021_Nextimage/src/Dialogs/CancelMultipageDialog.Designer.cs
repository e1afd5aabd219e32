namespace Nextimage.Dialogs
{
    partial class CancelMultipageDialog
    {
        private System.ComponentModel.IContainer components = null;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
        private IxroRo.LabelSimple labelSimple1;
        private IxroRo.ButtonSimple buttonPage;
        private IxroRo.ButtonSimple buttonDocument;
        private IxroRo.ButtonSimple buttonNothing;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CancelMultipageDialog));
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.labelSimple1 = new IxroRo.LabelSimple();
            this.buttonPage = new IxroRo.ButtonSimple();
            this.buttonDocument = new IxroRo.ButtonSimple();
            this.buttonNothing = new IxroRo.ButtonSimple();
            this.tableLayoutPanelSimple1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.Controls.Add(this.labelSimple1, 0, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.buttonPage, 1, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.buttonDocument, 1, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.buttonNothing, 1, 3);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // labelSimple1
            // 
            resources.ApplyResources(this.labelSimple1, "labelSimple1");
            this.tableLayoutPanelSimple1.SetColumnSpan(this.labelSimple1, 3);
            this.labelSimple1.ForeColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(195)))), ((int)(((byte)(195)))));
            this.labelSimple1.Name = "labelSimple1";
            // 
            // buttonPage
            // 
            this.buttonPage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            resources.ApplyResources(this.buttonPage, "buttonPage");
            this.buttonPage.FlatAppearance.BorderSize = 0;
            this.buttonPage.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonPage.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonPage.Header = false;
            this.buttonPage.IgnoreSwipe = true;
            this.buttonPage.Name = "buttonPage";
            this.buttonPage.UseVisualStyleBackColor = false;
            this.buttonPage.Click += new System.EventHandler(this.buttonPage_Click);
            // 
            // buttonDocument
            // 
            this.buttonDocument.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            resources.ApplyResources(this.buttonDocument, "buttonDocument");
            this.buttonDocument.FlatAppearance.BorderSize = 0;
            this.buttonDocument.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonDocument.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonDocument.Header = false;
            this.buttonDocument.IgnoreSwipe = true;
            this.buttonDocument.Name = "buttonDocument";
            this.buttonDocument.UseVisualStyleBackColor = false;
            this.buttonDocument.Click += new System.EventHandler(this.buttonDocument_Click);
            // 
            // buttonNothing
            // 
            this.buttonNothing.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            resources.ApplyResources(this.buttonNothing, "buttonNothing");
            this.buttonNothing.FlatAppearance.BorderSize = 0;
            this.buttonNothing.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonNothing.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonNothing.Header = false;
            this.buttonNothing.IgnoreSwipe = true;
            this.buttonNothing.Name = "buttonNothing";
            this.buttonNothing.UseVisualStyleBackColor = false;
            this.buttonNothing.Click += new System.EventHandler(this.buttonNothing_Click);
            // 
            // CancelMultipageDialog
            // 
            this.AcceptButton = this.buttonPage;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanelSimple1);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CancelMultipageDialog";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.CancelMultipageDialog_Load);
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
