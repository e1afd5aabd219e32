using System;

namespace Nextimage.Dialogs
{
    partial class ProductActivationDialog
    {
        #region Variables
        private global::System.ComponentModel.IContainer components = null;
        private global::System.Windows.Forms.Label labelExplainingText;
        private global::IxroRo.TextBoxSimple textBoxProductKey;
        private global::System.Windows.Forms.Label labelSerialNumber;
        private global::System.Windows.Forms.Label labelRegisteredUser;
        private global::IxroRo.TextBoxSimple textBoxRegisteredUser;
        private global::System.Windows.Forms.Label labelEmail;
        private global::IxroRo.TextBoxSimple textBoxEmail;
        private global::System.Windows.Forms.Label label3;
        private global::IxroRo.TextBoxSimple textBoxCurrentEdition;
        private global::IxroRo.TableLayoutPanelSimple MainTableLayout;
        private global::IxroRo.TableLayoutPanelSimple ButtonsTableLayout;
        private global::System.Windows.Forms.Button RegisterButton;
        private global::System.Windows.Forms.Button PostponeOkButton;
        private global::System.Windows.Forms.Button TouchModeButton;
        private global::System.Windows.Forms.Button ChangeEmailButton;
        #endregion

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
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(ProductActivationDialog));
            this.labelExplainingText = new System.Windows.Forms.Label();
            this.textBoxProductKey = new IxroRo.TextBoxSimple();
            this.labelSerialNumber = new System.Windows.Forms.Label();
            this.labelRegisteredUser = new System.Windows.Forms.Label();
            this.textBoxRegisteredUser = new IxroRo.TextBoxSimple();
            this.labelEmail = new System.Windows.Forms.Label();
            this.textBoxEmail = new IxroRo.TextBoxSimple();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxCurrentEdition = new IxroRo.TextBoxSimple();
            this.MainTableLayout = new IxroRo.TableLayoutPanelSimple();
            this.ChangeEmailButton = new System.Windows.Forms.Button();
            this.ButtonsTableLayout = new IxroRo.TableLayoutPanelSimple();
            this.RegisterButton = new System.Windows.Forms.Button();
            this.PostponeOkButton = new System.Windows.Forms.Button();
            this.TouchModeButton = new System.Windows.Forms.Button();
            this.MainTableLayout.SuspendLayout();
            this.ButtonsTableLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelExplainingText
            // 
            resources.ApplyResources(this.labelExplainingText, "labelExplainingText");
            this.MainTableLayout.SetColumnSpan(this.labelExplainingText, 3);
            this.labelExplainingText.Name = "labelExplainingText";
            // 
            // textBoxProductKey
            // 
            resources.ApplyResources(this.textBoxProductKey, "textBoxProductKey");
            this.textBoxProductKey.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.textBoxProductKey.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.MainTableLayout.SetColumnSpan(this.textBoxProductKey, 2);
            this.textBoxProductKey.ForeColor = System.Drawing.Color.White;
            this.textBoxProductKey.Name = "textBoxProductKey";
            this.textBoxProductKey.TextChanged += new System.EventHandler(this.textBoxProductKey_TextChanged);
            // 
            // labelSerialNumber
            // 
            resources.ApplyResources(this.labelSerialNumber, "labelSerialNumber");
            this.labelSerialNumber.Name = "labelSerialNumber";
            // 
            // labelRegisteredUser
            // 
            resources.ApplyResources(this.labelRegisteredUser, "labelRegisteredUser");
            this.labelRegisteredUser.Name = "labelRegisteredUser";
            // 
            // textBoxRegisteredUser
            // 
            resources.ApplyResources(this.textBoxRegisteredUser, "textBoxRegisteredUser");
            this.textBoxRegisteredUser.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.textBoxRegisteredUser.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxRegisteredUser.ForeColor = System.Drawing.Color.White;
            this.textBoxRegisteredUser.Name = "textBoxRegisteredUser";
            this.textBoxRegisteredUser.ReadOnly = true;
            this.textBoxRegisteredUser.TabStop = false;
            // 
            // labelEmail
            // 
            resources.ApplyResources(this.labelEmail, "labelEmail");
            this.labelEmail.Name = "labelEmail";
            // 
            // textBoxEmail
            // 
            resources.ApplyResources(this.textBoxEmail, "textBoxEmail");
            this.textBoxEmail.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.textBoxEmail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxEmail.ForeColor = System.Drawing.Color.White;
            this.textBoxEmail.Name = "textBoxEmail";
            this.textBoxEmail.ReadOnly = true;
            this.textBoxEmail.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textBoxCurrentEdition
            // 
            resources.ApplyResources(this.textBoxCurrentEdition, "textBoxCurrentEdition");
            this.textBoxCurrentEdition.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.textBoxCurrentEdition.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.MainTableLayout.SetColumnSpan(this.textBoxCurrentEdition, 2);
            this.textBoxCurrentEdition.ForeColor = System.Drawing.Color.White;
            this.textBoxCurrentEdition.Name = "textBoxCurrentEdition";
            // 
            // MainTableLayout
            // 
            resources.ApplyResources(this.MainTableLayout, "MainTableLayout");
            this.MainTableLayout.Controls.Add(this.ButtonsTableLayout, 0, 8);
            this.MainTableLayout.Controls.Add(this.ChangeEmailButton, 2, 2);
            this.MainTableLayout.Controls.Add(this.labelExplainingText, 0, 0);
            this.MainTableLayout.Controls.Add(this.labelEmail, 0, 2);
            this.MainTableLayout.Controls.Add(this.textBoxEmail, 1, 2);
            this.MainTableLayout.Controls.Add(this.labelRegisteredUser, 0, 3);
            this.MainTableLayout.Controls.Add(this.textBoxRegisteredUser, 1, 3);
            this.MainTableLayout.Controls.Add(this.label3, 0, 5);
            this.MainTableLayout.Controls.Add(this.textBoxCurrentEdition, 1, 5);
            this.MainTableLayout.Controls.Add(this.labelSerialNumber, 0, 6);
            this.MainTableLayout.Controls.Add(this.textBoxProductKey, 1, 6);
            this.MainTableLayout.Name = "MainTableLayout";
            // 
            // ChangeEmailButton
            // 
            resources.ApplyResources(this.ChangeEmailButton, "ChangeEmailButton");
            this.ChangeEmailButton.BackColor = System.Drawing.Color.DimGray;
            this.ChangeEmailButton.FlatAppearance.BorderSize = 0;
            this.ChangeEmailButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.ChangeEmailButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.ChangeEmailButton.Name = "ChangeEmailButton";
            this.ChangeEmailButton.UseVisualStyleBackColor = false;
            this.ChangeEmailButton.Click += new System.EventHandler(this.ChangeEmailButton_Click);
            // 
            // ButtonsTableLayout
            // 
            resources.ApplyResources(this.ButtonsTableLayout, "ButtonsTableLayout");
            this.MainTableLayout.SetColumnSpan(this.ButtonsTableLayout, 3);
            this.ButtonsTableLayout.Controls.Add(this.RegisterButton, 1, 0);
            this.ButtonsTableLayout.Controls.Add(this.PostponeOkButton, 2, 0);
            this.ButtonsTableLayout.Controls.Add(this.TouchModeButton, 0, 0);
            this.ButtonsTableLayout.Name = "ButtonsTableLayout";
            // 
            // RegisterButton
            // 
            resources.ApplyResources(this.RegisterButton, "RegisterButton");
            this.RegisterButton.BackColor = System.Drawing.Color.DimGray;
            this.RegisterButton.FlatAppearance.BorderSize = 0;
            this.RegisterButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.RegisterButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.RegisterButton.Name = "RegisterButton";
            this.RegisterButton.UseVisualStyleBackColor = false;
            this.RegisterButton.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // PostponeOkButton
            // 
            resources.ApplyResources(this.PostponeOkButton, "PostponeOkButton");
            this.PostponeOkButton.BackColor = System.Drawing.Color.DimGray;
            this.PostponeOkButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.PostponeOkButton.FlatAppearance.BorderSize = 0;
            this.PostponeOkButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.PostponeOkButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.PostponeOkButton.Name = "PostponeOkButton";
            this.PostponeOkButton.UseVisualStyleBackColor = false;
            this.PostponeOkButton.Click += new System.EventHandler(this.buttonPostpone_Click);
            // 
            // TouchModeButton
            // 
            resources.ApplyResources(this.TouchModeButton, "TouchModeButton");
            this.TouchModeButton.BackColor = System.Drawing.Color.DimGray;
            this.TouchModeButton.FlatAppearance.BorderSize = 0;
            this.TouchModeButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.TouchModeButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.TouchModeButton.Name = "TouchModeButton";
            this.TouchModeButton.UseVisualStyleBackColor = false;
            this.TouchModeButton.Click += new System.EventHandler(this.TouchModeButton_Click);
            // 
            // ProductActivationDialog
            // 
            this.AcceptButton = this.RegisterButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.CancelButton = this.PostponeOkButton;
            this.Controls.Add(this.MainTableLayout);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProductActivationDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.ProductActivationDialog_HelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProductActivationDialog_FormClosing);
            this.Shown += new System.EventHandler(this.SerialNumberDialog_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ProductActivationDialog_HelpRequested);
            this.MainTableLayout.ResumeLayout(false);
            this.MainTableLayout.PerformLayout();
            this.ButtonsTableLayout.ResumeLayout(false);
            this.ButtonsTableLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
