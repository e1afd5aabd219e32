using IxroRo;
namespace NEXTImage.Dialogs
{
    partial class PasswordDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PasswordDialog));
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.buttonSimpleCancel = new IxroRo.ButtonSimple();
            this.textBoxPassword = new IxroRo.TextBoxSimple();
            this.textBoxSimple2 = new IxroRo.TextBoxSimple();
            this.panelSimple1 = new IxroRo.PanelSimple();
            this.buttonSimpleOK = new IxroRo.ButtonSimple();
            this.tableLayoutPanelSimple1.SuspendLayout();
            this.panelSimple1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.Controls.Add(this.textBoxPassword, 0, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.textBoxSimple2, 0, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.panelSimple1, 0, 2);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // textBoxPassword
            // 
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.UseSystemPasswordChar = true;
            // 
            // textBoxSimple2
            // 
            resources.ApplyResources(this.textBoxSimple2, "textBoxSimple2");
            this.textBoxSimple2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSimple2.Name = "textBoxSimple2";
            this.textBoxSimple2.ReadOnly = true;
            // 
            // panelSimple1
            // 
            this.panelSimple1.Controls.Add(this.buttonSimpleOK);
            this.panelSimple1.Controls.Add(this.buttonSimpleCancel);
            resources.ApplyResources(this.panelSimple1, "panelSimple1");
            this.panelSimple1.Name = "panelSimple1";
            // 
            // buttonSimpleOK
            // 
            resources.ApplyResources(this.buttonSimpleOK, "buttonSimpleOK");
            this.buttonSimpleOK.Name = "buttonSimpleOK";
            this.buttonSimpleOK.UseVisualStyleBackColor = true;
            this.buttonSimpleOK.Click += new System.EventHandler(this.buttonSimpleOK_Click);
            // 
            // buttonSimpleCancel
            // 
            resources.ApplyResources(this.buttonSimpleCancel, "buttonSimpleCancel");
            this.buttonSimpleCancel.Name = "buttonSimpleCancel";
            this.buttonSimpleCancel.UseVisualStyleBackColor = true;
            this.buttonSimpleCancel.Click += new System.EventHandler(this.buttonSimpleCancel_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanelSimple1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "PasswordDialog";
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            this.panelSimple1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        private TableLayoutPanelSimple tableLayoutPanelSimple1;
        private PanelSimple panelSimple1;
        private ButtonSimple buttonSimpleCancel;
        private ButtonSimple buttonSimpleOK;
        private TextBoxSimple textBoxPassword;
        private TextBoxSimple textBoxSimple2;
    }
}
