namespace Galretia.SetupPanel.Dialogs
{
    partial class UseridPasswordDialog
    {
        private System.ComponentModel.IContainer components;
        private IxroRo.ButtonSimple buttonOk;
        private IxroRo.ButtonSimple buttonCancel;
        private IxroRo.LabelSimple labelUserId;
        private IxroRo.TextBoxSimple textBoxUserId;
        private IxroRo.TextBoxSimple textBoxPassword;
        private IxroRo.LabelSimple labelPassword;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple2;
        private IxroRo.TextBoxSimple textBoxIntroText;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UseridPasswordDialog));
            this.buttonOk = new IxroRo.ButtonSimple();
            this.buttonCancel = new IxroRo.ButtonSimple();
            this.labelUserId = new IxroRo.LabelSimple();
            this.textBoxUserId = new IxroRo.TextBoxSimple();
            this.textBoxPassword = new IxroRo.TextBoxSimple();
            this.labelPassword = new IxroRo.LabelSimple();
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.tableLayoutPanelSimple2 = new IxroRo.TableLayoutPanelSimple();
            this.textBoxIntroText = new IxroRo.TextBoxSimple();
            this.tableLayoutPanelSimple1.SuspendLayout();
            this.tableLayoutPanelSimple2.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.BackColor = System.Drawing.Color.DimGray;
            this.buttonOk.FlatAppearance.BorderSize = 0;
            this.buttonOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonOk.Header = false;
            this.buttonOk.IgnoreSwipe = true;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = false;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackColor = System.Drawing.Color.DimGray;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonCancel.Header = false;
            this.buttonCancel.IgnoreSwipe = true;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelUserId
            // 
            resources.ApplyResources(this.labelUserId, "labelUserId");
            this.labelUserId.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            this.labelUserId.Name = "labelUserId";
            // 
            // textBoxUserId
            // 
            resources.ApplyResources(this.textBoxUserId, "textBoxUserId");
            this.textBoxUserId.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.textBoxUserId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxUserId.ForeColor = System.Drawing.Color.White;
            this.textBoxUserId.Name = "textBoxUserId";
            // 
            // textBoxPassword
            // 
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.textBoxPassword.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.textBoxPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxPassword.ForeColor = System.Drawing.Color.White;
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.UseSystemPasswordChar = true;
            // 
            // labelPassword
            // 
            resources.ApplyResources(this.labelPassword, "labelPassword");
            this.labelPassword.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            this.labelPassword.Name = "labelPassword";
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.Controls.Add(this.tableLayoutPanelSimple2, 1, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelPassword, 0, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.textBoxPassword, 1, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelUserId, 0, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.textBoxUserId, 1, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.textBoxIntroText, 0, 0);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // tableLayoutPanelSimple2
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple2, "tableLayoutPanelSimple2");
            this.tableLayoutPanelSimple2.Controls.Add(this.buttonCancel, 3, 0);
            this.tableLayoutPanelSimple2.Controls.Add(this.buttonOk, 1, 0);
            this.tableLayoutPanelSimple2.Name = "tableLayoutPanelSimple2";
            // 
            // textBoxIntroText
            // 
            resources.ApplyResources(this.textBoxIntroText, "textBoxIntroText");
            this.textBoxIntroText.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.textBoxIntroText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.textBoxIntroText, 2);
            this.textBoxIntroText.ForeColor = System.Drawing.Color.White;
            this.textBoxIntroText.Name = "textBoxIntroText";
            this.textBoxIntroText.ReadOnly = true;
            this.textBoxIntroText.TabStop = false;
            // 
            // UseridPasswordDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanelSimple1);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UseridPasswordDialog";
            this.ShowIcon = false;
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            this.tableLayoutPanelSimple2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
