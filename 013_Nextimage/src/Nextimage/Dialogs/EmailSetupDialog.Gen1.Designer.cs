namespace NEXTImage.Dialogs
{
    partial class EmailSetupDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailSetupDialog));
            this.FromAddressLabel = new IxroRo.LabelSimple();
            this.SmtpServerLabel = new IxroRo.LabelSimple();
            this.UserNameLabel = new IxroRo.LabelSimple();
            this.PasswordLabel = new IxroRo.LabelSimple();
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.PortTextBox = new IxroRo.TextBoxSimple();
            this.PortLabel = new IxroRo.LabelSimple();
            this.SmtpServerTextBox = new IxroRo.TextBoxSimple();
            this.FromAddressTextBox = new IxroRo.TextBoxSimple();
            this.UserNameTextBox = new IxroRo.TextBoxSimple();
            this.PasswordTextBox = new IxroRo.TextBoxSimple();
            this.EnableSslCheckBox = new IxroRo.CheckBoxSimple();
            this.DisplayNameLabel = new IxroRo.LabelSimple();
            this.DisplayNameTextBox = new IxroRo.TextBoxSimple();
            this.SizeLimitLabel = new IxroRo.LabelSimple();
            this.SizeLimitTextBox = new IxroRo.TextBoxSimple();
            this.labelMB = new IxroRo.LabelSimple();
            this.CancellingButton = new IxroRo.ButtonSimple();
            this.OkButton = new IxroRo.ButtonSimple();
            this.TestSetupButton = new IxroRo.ButtonSimple();
            this.tableLayoutPanelSimple1.SuspendLayout();
            this.SuspendLayout();
            // 
            // FromAddressLabel
            // 
            resources.ApplyResources(this.FromAddressLabel, "FromAddressLabel");
            this.FromAddressLabel.Name = "FromAddressLabel";
            // 
            // SmtpServerLabel
            // 
            resources.ApplyResources(this.SmtpServerLabel, "SmtpServerLabel");
            this.SmtpServerLabel.Name = "SmtpServerLabel";
            // 
            // UserNameLabel
            // 
            resources.ApplyResources(this.UserNameLabel, "UserNameLabel");
            this.UserNameLabel.Name = "UserNameLabel";
            // 
            // PasswordLabel
            // 
            resources.ApplyResources(this.PasswordLabel, "PasswordLabel");
            this.PasswordLabel.Name = "PasswordLabel";
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.Controls.Add(this.PortTextBox, 3, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.PortLabel, 2, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.SmtpServerTextBox, 1, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.FromAddressTextBox, 1, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.FromAddressLabel, 0, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.SmtpServerLabel, 0, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.PasswordLabel, 0, 4);
            this.tableLayoutPanelSimple1.Controls.Add(this.UserNameLabel, 0, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.UserNameTextBox, 1, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.PasswordTextBox, 1, 4);
            this.tableLayoutPanelSimple1.Controls.Add(this.EnableSslCheckBox, 0, 5);
            this.tableLayoutPanelSimple1.Controls.Add(this.DisplayNameLabel, 0, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.DisplayNameTextBox, 1, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.SizeLimitLabel, 0, 6);
            this.tableLayoutPanelSimple1.Controls.Add(this.SizeLimitTextBox, 1, 6);
            this.tableLayoutPanelSimple1.Controls.Add(this.labelMB, 2, 6);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // PortTextBox
            // 
            resources.ApplyResources(this.PortTextBox, "PortTextBox");
            this.PortTextBox.Name = "PortTextBox";
            this.PortTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.AcceptDigitsAndControlCharactersOnly);
            // 
            // PortLabel
            // 
            resources.ApplyResources(this.PortLabel, "PortLabel");
            this.PortLabel.Name = "PortLabel";
            // 
            // SmtpServerTextBox
            // 
            resources.ApplyResources(this.SmtpServerTextBox, "SmtpServerTextBox");
            this.SmtpServerTextBox.Name = "SmtpServerTextBox";
            // 
            // FromAddressTextBox
            // 
            resources.ApplyResources(this.FromAddressTextBox, "FromAddressTextBox");
            this.tableLayoutPanelSimple1.SetColumnSpan(this.FromAddressTextBox, 3);
            this.FromAddressTextBox.Name = "FromAddressTextBox";
            // 
            // UserNameTextBox
            // 
            resources.ApplyResources(this.UserNameTextBox, "UserNameTextBox");
            this.tableLayoutPanelSimple1.SetColumnSpan(this.UserNameTextBox, 3);
            this.UserNameTextBox.Name = "UserNameTextBox";
            // 
            // PasswordTextBox
            // 
            resources.ApplyResources(this.PasswordTextBox, "PasswordTextBox");
            this.tableLayoutPanelSimple1.SetColumnSpan(this.PasswordTextBox, 3);
            this.PasswordTextBox.Name = "PasswordTextBox";
            // 
            // EnableSslCheckBox
            // 
            resources.ApplyResources(this.EnableSslCheckBox, "EnableSslCheckBox");
            this.tableLayoutPanelSimple1.SetColumnSpan(this.EnableSslCheckBox, 4);
            this.EnableSslCheckBox.Name = "EnableSslCheckBox";
            this.EnableSslCheckBox.UseVisualStyleBackColor = true;
            // 
            // DisplayNameLabel
            // 
            resources.ApplyResources(this.DisplayNameLabel, "DisplayNameLabel");
            this.DisplayNameLabel.Name = "DisplayNameLabel";
            // 
            // DisplayNameTextBox
            // 
            resources.ApplyResources(this.DisplayNameTextBox, "DisplayNameTextBox");
            this.tableLayoutPanelSimple1.SetColumnSpan(this.DisplayNameTextBox, 3);
            this.DisplayNameTextBox.Name = "DisplayNameTextBox";
            // 
            // SizeLimitLabel
            // 
            resources.ApplyResources(this.SizeLimitLabel, "SizeLimitLabel");
            this.SizeLimitLabel.Name = "SizeLimitLabel";
            // 
            // SizeLimitTextBox
            // 
            resources.ApplyResources(this.SizeLimitTextBox, "SizeLimitTextBox");
            this.SizeLimitTextBox.Name = "SizeLimitTextBox";
            this.SizeLimitTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.AcceptDigitsAndControlCharactersOnly);
            // 
            // labelMB
            // 
            resources.ApplyResources(this.labelMB, "labelMB");
            this.labelMB.Name = "labelMB";
            // 
            // CancellingButton
            // 
            resources.ApplyResources(this.CancellingButton, "CancelButton");
            this.CancellingButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancellingButton.Header = false;
            this.CancellingButton.Name = "CancelButton";
            this.CancellingButton.UseVisualStyleBackColor = true;
            // 
            // OkButton
            // 
            resources.ApplyResources(this.OkButton, "OkButton");
            this.OkButton.Header = false;
            this.OkButton.Name = "OkButton";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // TestSetupButton
            // 
            resources.ApplyResources(this.TestSetupButton, "TestSetupButton");
            this.TestSetupButton.Header = false;
            this.TestSetupButton.Name = "TestSetupButton";
            this.TestSetupButton.UseVisualStyleBackColor = true;
            this.TestSetupButton.Click += new System.EventHandler(this.TestSetupButton_Click);
            // 
            // EmailSetupDialog
            // 
            this.AcceptButton = this.OkButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TestSetupButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.CancellingButton);
            this.Controls.Add(this.tableLayoutPanelSimple1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EmailSetupDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.EmailSetupDialog_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EmailSetupDialog_HelpRequested);
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private IxroRo.LabelSimple FromAddressLabel;
        private IxroRo.LabelSimple SmtpServerLabel;
        private IxroRo.LabelSimple UserNameLabel;
        private IxroRo.LabelSimple PasswordLabel;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
        private IxroRo.LabelSimple PortLabel;
        private IxroRo.TextBoxSimple SmtpServerTextBox;
        private IxroRo.TextBoxSimple FromAddressTextBox;
        private IxroRo.TextBoxSimple UserNameTextBox;
        private IxroRo.TextBoxSimple PasswordTextBox;
        private IxroRo.TextBoxSimple PortTextBox;
        private IxroRo.ButtonSimple CancellingButton;
        private IxroRo.ButtonSimple OkButton;
        private IxroRo.ButtonSimple TestSetupButton;
        private IxroRo.CheckBoxSimple EnableSslCheckBox;
        private IxroRo.LabelSimple DisplayNameLabel;
        private IxroRo.TextBoxSimple DisplayNameTextBox;
        private IxroRo.LabelSimple SizeLimitLabel;
        private IxroRo.TextBoxSimple SizeLimitTextBox;
        private IxroRo.LabelSimple labelMB;
    }
}
