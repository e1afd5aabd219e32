using IxroRo;
namespace Nextimage.Dialogs
{
    partial class PasswordDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PasswordDialog));
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.textBoxPassword = new IxroRo.TextBoxSimple();
            this.textBoxSimple2 = new IxroRo.TextBoxSimple();
            this.panelSimple1 = new IxroRo.PanelSimple();
            this.buttonSimpleOK = new IxroRo.ButtonSimple();
            this.buttonStateCancel = new IxroRo.ButtonSimple();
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
            this.textBoxPassword.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.textBoxPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxPassword.ForeColor = System.Drawing.Color.White;
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.UseSystemPasswordChar = true;
            // 
            // textBoxSimple2
            // 
            resources.ApplyResources(this.textBoxSimple2, "textBoxSimple2");
            this.textBoxSimple2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.textBoxSimple2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSimple2.ForeColor = System.Drawing.Color.White;
            this.textBoxSimple2.Name = "textBoxSimple2";
            this.textBoxSimple2.ReadOnly = true;
            // 
            // panelSimple1
            // 
            this.panelSimple1.Controls.Add(this.buttonSimpleOK);
            this.panelSimple1.Controls.Add(this.buttonStateCancel);
            resources.ApplyResources(this.panelSimple1, "panelSimple1");
            this.panelSimple1.Name = "panelSimple1";
            // 
            // buttonSimpleOK
            // 
            resources.ApplyResources(this.buttonSimpleOK, "buttonSimpleOK");
            this.buttonSimpleOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.buttonSimpleOK.FlatAppearance.BorderSize = 0;
            this.buttonSimpleOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonSimpleOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonSimpleOK.Header = false;
            this.buttonSimpleOK.IgnoreSwipe = true;
            this.buttonSimpleOK.Name = "buttonSimpleOK";
            this.buttonSimpleOK.UseVisualStyleBackColor = false;
            this.buttonSimpleOK.Click += new System.EventHandler(this.buttonSimpleOK_Click);
            // 
            // buttonStateCancel
            // 
            resources.ApplyResources(this.buttonStateCancel, "buttonStateCancel");
            this.buttonStateCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.buttonStateCancel.FlatAppearance.BorderSize = 0;
            this.buttonStateCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.buttonStateCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.buttonStateCancel.Header = false;
            this.buttonStateCancel.IgnoreSwipe = true;
            this.buttonStateCancel.Name = "buttonStateCancel";
            this.buttonStateCancel.UseVisualStyleBackColor = false;
            this.buttonStateCancel.Click += new System.EventHandler(this.buttonSimpleCancel_Click);
            // 
            // PasswordDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanelSimple1);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "PasswordDialog";
            this.Load += new System.EventHandler(this.PasswordDialog_Load);
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            this.panelSimple1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private TableLayoutPanelSimple tableLayoutPanelSimple1;
        private TextBoxSimple textBoxPassword;
        private TextBoxSimple textBoxSimple2;
        private PanelSimple panelSimple1;
        private ButtonSimple buttonSimpleOK;
        private ButtonSimple buttonStateCancel;
    }
}
