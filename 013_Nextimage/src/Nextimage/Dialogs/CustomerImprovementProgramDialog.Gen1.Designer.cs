namespace NEXTImage.Dialogs
{
    partial class CustomerImprovementProgramDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomerImprovementProgramDialog));
            this.label2 = new System.Windows.Forms.Label();
            this.RadioButtonYes = new IxroRo.RadioButtonSimple();
            this.RadioButtonNo = new IxroRo.RadioButtonSimple();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.tableLayoutPanel1.SetColumnSpan(this.label2, 2);
            this.label2.Name = "label2";
            // 
            // RadioButtonYes
            // 
            this.RadioButtonYes.Checked = true;
            this.tableLayoutPanel1.SetColumnSpan(this.RadioButtonYes, 2);
            resources.ApplyResources(this.RadioButtonYes, "RadioButtonYes");
            this.RadioButtonYes.Name = "RadioButtonYes";
            this.RadioButtonYes.TabStop = true;
            this.RadioButtonYes.UseVisualStyleBackColor = true;
            // 
            // RadioButtonNo
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.RadioButtonNo, 2);
            resources.ApplyResources(this.RadioButtonNo, "RadioButtonNo");
            this.RadioButtonNo.Name = "RadioButtonNo";
            this.RadioButtonNo.UseVisualStyleBackColor = true;
            // 
            // ButtonOK
            // 
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.UseVisualStyleBackColor = true;
            this.ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.RadioButtonYes, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.RadioButtonNo, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.ButtonCancel, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.ButtonOK, 0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // CustomerImprovementProgramDialog
            // 
            this.AcceptButton = this.ButtonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomerImprovementProgramDialog";
            this.ShowInTaskbar = false;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label label2;
        private IxroRo.RadioButtonSimple RadioButtonYes;
        private IxroRo.RadioButtonSimple RadioButtonNo;
        private System.Windows.Forms.Button ButtonOK;
        private System.Windows.Forms.Button ButtonCancel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
