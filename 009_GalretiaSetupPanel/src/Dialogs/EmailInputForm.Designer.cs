namespace Galretia.SetupPanel.Dialogs
{
    partial class EmailInputForm
    {
        private System.ComponentModel.IContainer components;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
        private IxroRo.ButtonSimple OkButton;
        private IxroRo.ButtonSimple CancelButton;
        private IxroRo.LabelSimple EmailToLabel;
        private IxroRo.TextBoxSimple AddressTextBox;
        private IxroRo.LabelSimple SubjectLabel;
        private IxroRo.TextBoxSimple SubjectTextBox;
        private IxroRo.LabelSimple MessageLabel;
        private IxroRo.TextBoxSimple MessageTextBox;
        private IxroRo.LabelSimple NameLabel;
        private IxroRo.TextBoxSimple NameTextBox;
        private IxroRo.DropDownButton savedNamesDropDown;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailInputForm));
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.EmailToLabel = new IxroRo.LabelSimple();
            this.AddressTextBox = new IxroRo.TextBoxSimple();
            this.SubjectLabel = new IxroRo.LabelSimple();
            this.NameTextBox = new IxroRo.TextBoxSimple();
            this.SubjectTextBox = new IxroRo.TextBoxSimple();
            this.MessageLabel = new IxroRo.LabelSimple();
            this.MessageTextBox = new IxroRo.TextBoxSimple();
            this.NameLabel = new IxroRo.LabelSimple();
            this.savedNamesDropDown = new IxroRo.DropDownButton();
            this.OkButton = new IxroRo.ButtonSimple();
            this.CancelButton = new IxroRo.ButtonSimple();
            this.tableLayoutPanelSimple1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.Controls.Add(this.EmailToLabel, 0, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.AddressTextBox, 1, 1);
            this.tableLayoutPanelSimple1.Controls.Add(this.SubjectLabel, 0, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.NameTextBox, 1, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.SubjectTextBox, 1, 2);
            this.tableLayoutPanelSimple1.Controls.Add(this.MessageLabel, 0, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.MessageTextBox, 1, 3);
            this.tableLayoutPanelSimple1.Controls.Add(this.NameLabel, 0, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.savedNamesDropDown, 2, 0);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // EmailToLabel
            // 
            resources.ApplyResources(this.EmailToLabel, "EmailToLabel");
            this.EmailToLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            this.EmailToLabel.Name = "EmailToLabel";
            // 
            // AddressTextBox
            // 
            resources.ApplyResources(this.AddressTextBox, "AddressTextBox");
            this.AddressTextBox.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.AddressTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.AddressTextBox, 2);
            this.AddressTextBox.ForeColor = System.Drawing.Color.White;
            this.AddressTextBox.Name = "AddressTextBox";
            // 
            // SubjectLabel
            // 
            resources.ApplyResources(this.SubjectLabel, "SubjectLabel");
            this.SubjectLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            this.SubjectLabel.Name = "SubjectLabel";
            // 
            // NameTextBox
            // 
            this.NameTextBox.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.NameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.NameTextBox, "NameTextBox");
            this.NameTextBox.ForeColor = System.Drawing.Color.White;
            this.NameTextBox.Name = "NameTextBox";
            // 
            // SubjectTextBox
            // 
            resources.ApplyResources(this.SubjectTextBox, "SubjectTextBox");
            this.SubjectTextBox.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.SubjectTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.SubjectTextBox, 2);
            this.SubjectTextBox.ForeColor = System.Drawing.Color.White;
            this.SubjectTextBox.Name = "SubjectTextBox";
            // 
            // MessageLabel
            // 
            resources.ApplyResources(this.MessageLabel, "MessageLabel");
            this.MessageLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            this.MessageLabel.Name = "MessageLabel";
            // 
            // MessageTextBox
            // 
            resources.ApplyResources(this.MessageTextBox, "MessageTextBox");
            this.MessageTextBox.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.MessageTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanelSimple1.SetColumnSpan(this.MessageTextBox, 2);
            this.MessageTextBox.ForeColor = System.Drawing.Color.White;
            this.MessageTextBox.Name = "MessageTextBox";
            // 
            // NameLabel
            // 
            resources.ApplyResources(this.NameLabel, "NameLabel");
            this.NameLabel.ForeColorDisabled = System.Drawing.Color.FromArgb(195, 195, 195);
            this.NameLabel.Name = "NameLabel";
            // 
            // savedNamesDropDown
            // 
            resources.ApplyResources(this.savedNamesDropDown, "savedNamesDropDown");
            this.savedNamesDropDown.DropDownEnable = true;
            this.savedNamesDropDown.Name = "savedNamesDropDown";
            // 
            // OkButton
            // 
            resources.ApplyResources(this.OkButton, "OkButton");
            this.OkButton.BackColor = System.Drawing.Color.DimGray;
            this.OkButton.FlatAppearance.BorderSize = 0;
            this.OkButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.OkButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.OkButton.Header = false;
            this.OkButton.IgnoreSwipe = true;
            this.OkButton.Name = "OkButton";
            this.OkButton.UseVisualStyleBackColor = false;
            // 
            // CancelButton
            // 
            resources.ApplyResources(this.CancelButton, "CancelButton");
            this.CancelButton.BackColor = System.Drawing.Color.DimGray;
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.FlatAppearance.BorderSize = 0;
            this.CancelButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
            this.CancelButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
            this.CancelButton.Header = false;
            this.CancelButton.IgnoreSwipe = true;
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.UseVisualStyleBackColor = false;
            // 
            // EmailInputForm
            // 
            this.AcceptButton = this.OkButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.tableLayoutPanelSimple1);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EmailInputForm";
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
