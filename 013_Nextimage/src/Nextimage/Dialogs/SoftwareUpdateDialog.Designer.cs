namespace NEXTImage.Dialogs
{
    partial class SoftwareUpdateDialog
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SoftwareUpdateDialog));
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.tableLayoutPanelSimple2 = new IxroRo.TableLayoutPanelSimple();
            this.labelSimple1 = new IxroRo.LabelSimple();
            this.buttonOpen3 = new IxroRo.ButtonSimple();
            this.buttonOpen2 = new IxroRo.ButtonSimple();
            this.labelLatest2 = new IxroRo.LabelSimple();
            this.labelLatest3 = new IxroRo.LabelSimple();
            this.labelLatest1 = new IxroRo.LabelSimple();
            this.labelCurrent3 = new IxroRo.LabelSimple();
            this.labelSoftware3 = new IxroRo.LabelSimple();
            this.labelSimple3 = new IxroRo.LabelSimple();
            this.labelSimple2 = new IxroRo.LabelSimple();
            this.buttonOpen1 = new IxroRo.ButtonSimple();
            this.labelSimple4 = new IxroRo.LabelSimple();
            this.labelCurrent2 = new IxroRo.LabelSimple();
            this.labelSoftware2 = new IxroRo.LabelSimple();
            this.labelSoftware1 = new IxroRo.LabelSimple();
            this.labelCurrent1 = new IxroRo.LabelSimple();
            this.buttonAction = new IxroRo.ButtonSimple();
            this.buttonCancel = new IxroRo.ButtonSimple();
            this.labelExplain = new System.Windows.Forms.Label();
            this.tableLayoutPanelSimple1.SuspendLayout();
            this.tableLayoutPanelSimple2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.Controls.Add(this.tableLayoutPanelSimple2, 0, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.buttonAction, 1, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.buttonCancel, 3, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelExplain, 0, 1);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // tableLayoutPanelSimple2
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple2, "tableLayoutPanelSimple2");
            this.tableLayoutPanelSimple1.SetColumnSpan(this.tableLayoutPanelSimple2, 5);
            this.tableLayoutPanelSimple2.Controls.Add(this.labelSimple1, 0, 0);
            this.tableLayoutPanelSimple2.Controls.Add(this.buttonOpen3, 3, 3);
            this.tableLayoutPanelSimple2.Controls.Add(this.buttonOpen2, 3, 2);
            this.tableLayoutPanelSimple2.Controls.Add(this.labelLatest2, 2, 2);
            this.tableLayoutPanelSimple2.Controls.Add(this.labelLatest3, 2, 3);
            this.tableLayoutPanelSimple2.Controls.Add(this.labelLatest1, 2, 1);
            this.tableLayoutPanelSimple2.Controls.Add(this.labelCurrent3, 1, 3);
            this.tableLayoutPanelSimple2.Controls.Add(this.labelSoftware3, 0, 3);
            this.tableLayoutPanelSimple2.Controls.Add(this.labelSimple3, 2, 0);
            this.tableLayoutPanelSimple2.Controls.Add(this.labelSimple2, 1, 0);
            this.tableLayoutPanelSimple2.Controls.Add(this.buttonOpen1, 3, 1);
            this.tableLayoutPanelSimple2.Controls.Add(this.labelSimple4, 3, 0);
            this.tableLayoutPanelSimple2.Controls.Add(this.labelCurrent2, 1, 2);
            this.tableLayoutPanelSimple2.Controls.Add(this.labelSoftware2, 0, 2);
            this.tableLayoutPanelSimple2.Controls.Add(this.labelSoftware1, 0, 1);
            this.tableLayoutPanelSimple2.Controls.Add(this.labelCurrent1, 1, 1);
            this.tableLayoutPanelSimple2.Name = "tableLayoutPanelSimple2";
            // 
            // labelSimple1
            // 
            resources.ApplyResources(this.labelSimple1, "labelSimple1");
            this.labelSimple1.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.labelSimple1.Name = "labelSimple1";
            // 
            // buttonOpen3
            // 
            resources.ApplyResources(this.buttonOpen3, "buttonOpen3");
            this.buttonOpen3.Header = false;
            this.buttonOpen3.Name = "buttonOpen3";
            this.buttonOpen3.UseVisualStyleBackColor = true;
            // 
            // buttonOpen2
            // 
            resources.ApplyResources(this.buttonOpen2, "buttonOpen2");
            this.buttonOpen2.Header = false;
            this.buttonOpen2.Name = "buttonOpen2";
            this.buttonOpen2.UseVisualStyleBackColor = true;
            // 
            // labelLatest2
            // 
            resources.ApplyResources(this.labelLatest2, "labelLatest2");
            this.labelLatest2.Name = "labelLatest2";
            // 
            // labelLatest3
            // 
            resources.ApplyResources(this.labelLatest3, "labelLatest3");
            this.labelLatest3.Name = "labelLatest3";
            // 
            // labelLatest1
            // 
            resources.ApplyResources(this.labelLatest1, "labelLatest1");
            this.labelLatest1.Name = "labelLatest1";
            // 
            // labelCurrent3
            // 
            resources.ApplyResources(this.labelCurrent3, "labelCurrent3");
            this.labelCurrent3.Name = "labelCurrent3";
            // 
            // labelSoftware3
            // 
            resources.ApplyResources(this.labelSoftware3, "labelSoftware3");
            this.labelSoftware3.Name = "labelSoftware3";
            // 
            // labelSimple3
            // 
            resources.ApplyResources(this.labelSimple3, "labelSimple3");
            this.labelSimple3.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.labelSimple3.Name = "labelSimple3";
            // 
            // labelSimple2
            // 
            resources.ApplyResources(this.labelSimple2, "labelSimple2");
            this.labelSimple2.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.labelSimple2.Name = "labelSimple2";
            // 
            // buttonOpen1
            // 
            resources.ApplyResources(this.buttonOpen1, "buttonOpen1");
            this.buttonOpen1.Header = false;
            this.buttonOpen1.Name = "buttonOpen1";
            this.buttonOpen1.UseVisualStyleBackColor = true;
            // 
            // labelSimple4
            // 
            resources.ApplyResources(this.labelSimple4, "labelSimple4");
            this.labelSimple4.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.labelSimple4.Name = "labelSimple4";
            // 
            // labelCurrent2
            // 
            resources.ApplyResources(this.labelCurrent2, "labelCurrent2");
            this.labelCurrent2.Name = "labelCurrent2";
            // 
            // labelSoftware2
            // 
            resources.ApplyResources(this.labelSoftware2, "labelSoftware2");
            this.labelSoftware2.Name = "labelSoftware2";
            // 
            // labelSoftware1
            // 
            resources.ApplyResources(this.labelSoftware1, "labelSoftware1");
            this.labelSoftware1.Name = "labelSoftware1";
            // 
            // labelCurrent1
            // 
            resources.ApplyResources(this.labelCurrent1, "labelCurrent1");
            this.labelCurrent1.Name = "labelCurrent1";
            // 
            // buttonAction
            // 
            this.buttonAction.Header = false;
            resources.ApplyResources(this.buttonAction, "buttonAction");
            this.buttonAction.Name = "buttonAction";
            this.buttonAction.UseVisualStyleBackColor = true;
            this.buttonAction.Click += new System.EventHandler(this.buttonAction_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Header = false;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelExplain
            // 
            resources.ApplyResources(this.labelExplain, "labelExplain");
            this.tableLayoutPanelSimple1.SetColumnSpan(this.labelExplain, 5);
            this.labelExplain.Name = "labelExplain";
            // 
            // SoftwareUpdateDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelSimple1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SoftwareUpdateDialog";
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            this.tableLayoutPanelSimple2.ResumeLayout(false);
            this.tableLayoutPanelSimple2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
        private IxroRo.ButtonSimple buttonOpen3;
        private IxroRo.ButtonSimple buttonOpen2;
        private IxroRo.LabelSimple labelLatest3;
        private IxroRo.LabelSimple labelLatest2;
        private IxroRo.LabelSimple labelLatest1;
        private IxroRo.LabelSimple labelSimple1;
        private IxroRo.LabelSimple labelSimple2;
        private IxroRo.LabelSimple labelSimple3;
        private IxroRo.LabelSimple labelSimple4;
        private IxroRo.LabelSimple labelSoftware1;
        private IxroRo.LabelSimple labelSoftware2;
        private IxroRo.LabelSimple labelSoftware3;
        private IxroRo.LabelSimple labelCurrent1;
        private IxroRo.LabelSimple labelCurrent2;
        private IxroRo.LabelSimple labelCurrent3;
        private IxroRo.ButtonSimple buttonOpen1;
        private IxroRo.ButtonSimple buttonAction;
        private IxroRo.ButtonSimple buttonCancel;
        private System.Windows.Forms.Label labelExplain;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple2;
    }
}
