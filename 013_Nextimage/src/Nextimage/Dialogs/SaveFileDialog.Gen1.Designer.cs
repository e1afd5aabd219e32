namespace NEXTImage.Dialogs
{
    partial class SaveFileDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveFileDialog));
            this.OKButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.AutoRenameRadioButton = new IxroRo.RadioButtonSimple();
            this.OverWriteRadioButton = new IxroRo.RadioButtonSimple();
            this.NewNameRadioButton = new IxroRo.RadioButtonSimple();
            this.BrowseButton = new System.Windows.Forms.Button();
            this.FileNameTextBox = new IxroRo.TextBoxSimple();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.NewFileNameGroupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.FolderTextBox = new IxroRo.TextBoxSimple();
            this.FileLabel = new System.Windows.Forms.Label();
            this.FolderLabel = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
            this.groupBox1.SuspendLayout();
            this.NewFileNameGroupBox.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.tableLayoutPanelSimple1.SuspendLayout();
            this.SuspendLayout();
            // 
            // OKButton
            // 
            resources.ApplyResources(this.OKButton, "OKButton");
            this.OKButton.Name = "OKButton";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.AutoRenameRadioButton);
            this.groupBox1.Controls.Add(this.OverWriteRadioButton);
            this.groupBox1.Controls.Add(this.NewNameRadioButton);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // AutoRenameRadioButton
            // 
            resources.ApplyResources(this.AutoRenameRadioButton, "AutoRenameRadioButton");
            this.AutoRenameRadioButton.Name = "AutoRenameRadioButton";
            this.AutoRenameRadioButton.TabStop = true;
            this.AutoRenameRadioButton.UseVisualStyleBackColor = true;
            this.AutoRenameRadioButton.CheckedChanged += new System.EventHandler(this.AutoRenameRadioButton_CheckedChanged);
            // 
            // OverWriteRadioButton
            // 
            resources.ApplyResources(this.OverWriteRadioButton, "OverWriteRadioButton");
            this.OverWriteRadioButton.Name = "OverWriteRadioButton";
            this.OverWriteRadioButton.TabStop = true;
            this.OverWriteRadioButton.UseVisualStyleBackColor = true;
            this.OverWriteRadioButton.CheckedChanged += new System.EventHandler(this.OverWriteRadioButton_CheckedChanged);
            // 
            // NewNameRadioButton
            // 
            resources.ApplyResources(this.NewNameRadioButton, "NewNameRadioButton");
            this.NewNameRadioButton.Name = "NewNameRadioButton";
            this.NewNameRadioButton.TabStop = true;
            this.NewNameRadioButton.UseVisualStyleBackColor = true;
            this.NewNameRadioButton.CheckedChanged += new System.EventHandler(this.NewNameRadioButton_CheckedChanged);
            // 
            // BrowseButton
            // 
            resources.ApplyResources(this.BrowseButton, "BrowseButton");
            this.BrowseButton.Name = "BrowseButton";
            this.BrowseButton.Click += new System.EventHandler(this.BrowseButton_Click);
            // 
            // FileNameTextBox
            // 
            resources.ApplyResources(this.FileNameTextBox, "FileNameTextBox");
            this.FileNameTextBox.Name = "FileNameTextBox";
            this.FileNameTextBox.Validated += new System.EventHandler(this.FileNameTextBox_Validated);
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // NewFileNameGroupBox
            // 
            resources.ApplyResources(this.NewFileNameGroupBox, "NewFileNameGroupBox");
            this.NewFileNameGroupBox.Controls.Add(this.tableLayoutPanel1);
            this.NewFileNameGroupBox.Name = "NewFileNameGroupBox";
            this.NewFileNameGroupBox.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.FolderTextBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.BrowseButton, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.FileNameTextBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.FileLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.FolderLabel, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // FolderTextBox
            // 
            resources.ApplyResources(this.FolderTextBox, "FolderTextBox");
            this.FolderTextBox.Name = "FolderTextBox";
            // 
            // FileLabel
            // 
            resources.ApplyResources(this.FileLabel, "FileLabel");
            this.FileLabel.Name = "FileLabel";
            // 
            // FolderLabel
            // 
            resources.ApplyResources(this.FolderLabel, "FolderLabel");
            this.FolderLabel.Name = "FolderLabel";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.label2);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // tableLayoutPanelSimple1
            // 
            resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
            this.tableLayoutPanelSimple1.Controls.Add(this.OKButton, 1, 0);
            this.tableLayoutPanelSimple1.Controls.Add(this.CancelBtn, 3, 0);
            this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
            // 
            // SaveFileDialog
            // 
            this.AcceptButton = this.OKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.Controls.Add(this.tableLayoutPanelSimple1);
            this.Controls.Add(this.flowLayoutPanel2);
            this.Controls.Add(this.NewFileNameGroupBox);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveFileDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.SaveFileDialog_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SaveFileDialog_HelpRequested);
            this.groupBox1.ResumeLayout(false);
            this.NewFileNameGroupBox.ResumeLayout(false);
            this.NewFileNameGroupBox.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.tableLayoutPanelSimple1.ResumeLayout(false);
            this.tableLayoutPanelSimple1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.GroupBox groupBox1;
        private IxroRo.RadioButtonSimple AutoRenameRadioButton;
        private IxroRo.RadioButtonSimple OverWriteRadioButton;
        private IxroRo.RadioButtonSimple NewNameRadioButton;
        private IxroRo.TextBoxSimple FileNameTextBox;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button BrowseButton;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox NewFileNameGroupBox;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private IxroRo.TextBoxSimple FolderTextBox;
        private System.Windows.Forms.Label FileLabel;
        private System.Windows.Forms.Label FolderLabel;
        private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
    }
}
