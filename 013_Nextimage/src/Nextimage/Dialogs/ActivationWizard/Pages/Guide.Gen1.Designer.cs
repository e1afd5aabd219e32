namespace NEXTImage.Dialogs.ActivationWizard.Pages
{
    partial class Guide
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Guide));
            this.labelHeader = new IxroRo.LabelSimple();
            this.textBoxLine1 = new IxroRo.TextBoxSimple();
            this.textBoxLine4 = new IxroRo.TextBoxSimple();
            this.textBoxLine3 = new IxroRo.TextBoxSimple();
            this.textBoxLine2 = new IxroRo.TextBoxSimple();
            this.textBoxHWID = new IxroRo.TextBoxSimple();
            this.SuspendLayout();
            // 
            // labelHeader
            // 
            resources.ApplyResources(this.labelHeader, "labelHeader");
            this.labelHeader.Name = "labelHeader";
            // 
            // textBoxLine1
            // 
            this.textBoxLine1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBoxLine1, "textBoxLine1");
            this.textBoxLine1.Name = "textBoxLine1";
            this.textBoxLine1.ReadOnly = true;
            // 
            // textBoxLine4
            // 
            this.textBoxLine4.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBoxLine4, "textBoxLine4");
            this.textBoxLine4.Name = "textBoxLine4";
            this.textBoxLine4.ReadOnly = true;
            // 
            // textBoxLine3
            // 
            this.textBoxLine3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBoxLine3, "textBoxLine3");
            this.textBoxLine3.Name = "textBoxLine3";
            this.textBoxLine3.ReadOnly = true;
            // 
            // textBoxLine2
            // 
            this.textBoxLine2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBoxLine2, "textBoxLine2");
            this.textBoxLine2.Name = "textBoxLine2";
            this.textBoxLine2.ReadOnly = true;
            // 
            // textBoxHWID
            // 
            this.textBoxHWID.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBoxHWID, "textBoxHWID");
            this.textBoxHWID.Name = "textBoxHWID";
            this.textBoxHWID.ReadOnly = true;
            // 
            // Guide
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxHWID);
            this.Controls.Add(this.textBoxLine2);
            this.Controls.Add(this.textBoxLine3);
            this.Controls.Add(this.textBoxLine4);
            this.Controls.Add(this.textBoxLine1);
            this.Controls.Add(this.labelHeader);
            this.Name = "Guide";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IxroRo.LabelSimple labelHeader;
        private IxroRo.TextBoxSimple textBoxLine1;
        private IxroRo.TextBoxSimple textBoxLine4;
        private IxroRo.TextBoxSimple textBoxLine3;
        private IxroRo.TextBoxSimple textBoxLine2;
        private IxroRo.TextBoxSimple textBoxHWID;
    }
}
