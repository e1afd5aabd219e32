namespace NEXTImage.Dialogs.ActivationWizard
{
    partial class FormActivationWizard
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormActivationWizard));
            this.panelTop = new System.Windows.Forms.Panel();
            this.buttonAction = new System.Windows.Forms.Button();
            this.buttonActivate = new System.Windows.Forms.Button();
            this.buttonGuide = new System.Windows.Forms.Button();
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.tableLayoutPanelSimple2 = new IxroRo.TableLayoutPanelSimple();
            this.tableLayoutPanelSimple1.SuspendLayout();
            this.tableLayoutPanelSimple2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // buttonAction
            // 
            resources.ApplyResources(this.buttonAction, "buttonAction");
            this.buttonAction.Name = "buttonAction";
            this.buttonAction.UseVisualStyleBackColor = true;
            this.buttonAction.Click += new System.EventHandler(this.buttonAction_Click);
            // 
            // buttonActivate
            // 
            resources.ApplyResources(this.buttonActivate, "buttonActivate");
            this.buttonActivate.Name = "buttonActivate";
            this.buttonActivate.UseVisualStyleBackColor = true;
            this.buttonActivate.Click += new System.EventHandler(this.buttonActivate_Click);
            // 
            // buttonGuide
            // 
            resources.ApplyResources(this.buttonGuide, "buttonGuide");
            this.buttonGuide.Name = "buttonGuide";
            this.buttonGuide.UseVisualStyleBackColor = true;
            this.buttonGuide.Click += new System.EventHandler(this.buttonGuide_Click);
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.Controls.Add(this.tableLayoutPanelSimple2, 0, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.panelTop, 0, 0);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // tableLayoutPanelSimple2
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple2, "tableLayoutPanelSimple2");
            this.tableLayoutPanelSimple2.Controls.Add(this.buttonAction, 5, 0);
            this.tableLayoutPanelSimple2.Controls.Add(this.buttonActivate, 3, 0);
            this.tableLayoutPanelSimple2.Controls.Add(this.buttonGuide, 1, 0);
            this.tableLayoutPanelSimple2.Name = "tableLayoutPanelSimple2";
            // 
            // FormActivationWizard
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanelSimple1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormActivationWizard";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.FormActivationWizard_HelpButtonClicked);
            this.Shown += new System.EventHandler(this.FormActivationWizard_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormActivationWizard_HelpRequested);
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Button buttonAction;
        private System.Windows.Forms.Button buttonActivate;
        private System.Windows.Forms.Button buttonGuide;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple2;
    }
}
