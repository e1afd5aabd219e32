namespace NEXTImage.Dialogs
{
	partial class OneTouchConfigurationDialog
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OneTouchConfigurationDialog));
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.CancelBtn = new System.Windows.Forms.Button();
			this.OKButton = new System.Windows.Forms.Button();
			this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
			this.labelSimple3 = new IxroRo.LabelSimple();
			this.labelSimple2 = new IxroRo.LabelSimple();
			this.pictureBoxAppKey3 = new IxroRo.PictureBoxSimple();
			this.pictureBoxAppKey2 = new IxroRo.PictureBoxSimple();
			this.presetForButton1 = new System.Windows.Forms.ComboBox();
			this.presetForButton2 = new System.Windows.Forms.ComboBox();
			this.presetForButton3 = new System.Windows.Forms.ComboBox();
			this.comboBoxScanCopyButton2 = new System.Windows.Forms.ComboBox();
			this.comboBoxScanCopyButton1 = new System.Windows.Forms.ComboBox();
			this.comboBoxScanCopyButton3 = new System.Windows.Forms.ComboBox();
			this.pictureBoxAppKey1 = new IxroRo.PictureBoxSimple();
			this.labelSimple1 = new IxroRo.LabelSimple();
			this.labelSimple4 = new IxroRo.LabelSimple();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.tableLayoutPanel4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxAppKey3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxAppKey2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxAppKey1)).BeginInit();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// folderBrowserDialog1
			// 
			resources.ApplyResources(this.folderBrowserDialog1, "folderBrowserDialog1");
			this.folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.MyComputer;
			// 
			// CancelBtn
			// 
			resources.ApplyResources(this.CancelBtn, "CancelBtn");
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.UseVisualStyleBackColor = true;
			this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
			// 
			// OKButton
			// 
			resources.ApplyResources(this.OKButton, "OKButton");
			this.OKButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.OKButton.Name = "OKButton";
			this.OKButton.UseVisualStyleBackColor = true;
			this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// tableLayoutPanel4
			// 
			resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
			this.tableLayoutPanel4.Controls.Add(this.labelSimple4, 0, 0);
			this.tableLayoutPanel4.Controls.Add(this.pictureBoxAppKey3, 0, 4);
			this.tableLayoutPanel4.Controls.Add(this.pictureBoxAppKey2, 0, 3);
			this.tableLayoutPanel4.Controls.Add(this.presetForButton1, 2, 2);
			this.tableLayoutPanel4.Controls.Add(this.presetForButton2, 2, 3);
			this.tableLayoutPanel4.Controls.Add(this.presetForButton3, 2, 4);
			this.tableLayoutPanel4.Controls.Add(this.comboBoxScanCopyButton2, 1, 3);
			this.tableLayoutPanel4.Controls.Add(this.comboBoxScanCopyButton1, 1, 2);
			this.tableLayoutPanel4.Controls.Add(this.comboBoxScanCopyButton3, 1, 4);
			this.tableLayoutPanel4.Controls.Add(this.pictureBoxAppKey1, 0, 2);
			this.tableLayoutPanel4.Controls.Add(this.labelSimple3, 2, 1);
			this.tableLayoutPanel4.Controls.Add(this.labelSimple2, 1, 1);
			this.tableLayoutPanel4.Controls.Add(this.labelSimple1, 0, 1);
			this.tableLayoutPanel4.Name = "tableLayoutPanel4";
			this.tableLayoutPanel4.TabStop = true;
			// 
			// labelSimple3
			// 
			resources.ApplyResources(this.labelSimple3, "labelSimple3");
			this.labelSimple3.Name = "labelSimple3";
			// 
			// labelSimple2
			// 
			resources.ApplyResources(this.labelSimple2, "labelSimple2");
			this.labelSimple2.Name = "labelSimple2";
			// 
			// pictureBoxAppKey3
			// 
			this.pictureBoxAppKey3.Image = NEXTImage.Properties.Resources.TW_OneTouchButtonEmail;
			resources.ApplyResources(this.pictureBoxAppKey3, "pictureBoxAppKey3");
			this.pictureBoxAppKey3.Interpolation = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
			this.pictureBoxAppKey3.Name = "pictureBoxAppKey3";
			this.pictureBoxAppKey3.TabStop = false;
			// 
			// pictureBoxAppKey2
			// 
			this.pictureBoxAppKey2.Image = NEXTImage.Properties.Resources.TW_OneTouchButtonCopy;
			resources.ApplyResources(this.pictureBoxAppKey2, "pictureBoxAppKey2");
			this.pictureBoxAppKey2.Interpolation = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
			this.pictureBoxAppKey2.Name = "pictureBoxAppKey2";
			this.pictureBoxAppKey2.TabStop = false;
			// 
			// presetForButton1
			// 
			this.presetForButton1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.presetForButton1.DropDownWidth = 280;
			this.presetForButton1.FormattingEnabled = true;
			resources.ApplyResources(this.presetForButton1, "presetForButton1");
			this.presetForButton1.Name = "presetForButton1";
			// 
			// presetForButton2
			// 
			this.presetForButton2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.presetForButton2.DropDownWidth = 280;
			this.presetForButton2.FormattingEnabled = true;
			resources.ApplyResources(this.presetForButton2, "presetForButton2");
			this.presetForButton2.Name = "presetForButton2";
			// 
			// presetForButton3
			// 
			this.presetForButton3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.presetForButton3.DropDownWidth = 280;
			this.presetForButton3.FormattingEnabled = true;
			resources.ApplyResources(this.presetForButton3, "presetForButton3");
			this.presetForButton3.Name = "presetForButton3";
			// 
			// comboBoxScanCopyButton2
			// 
			this.comboBoxScanCopyButton2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxScanCopyButton2.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxScanCopyButton2, "comboBoxScanCopyButton2");
			this.comboBoxScanCopyButton2.Name = "comboBoxScanCopyButton2";
			// 
			// comboBoxScanCopyButton1
			// 
			this.comboBoxScanCopyButton1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxScanCopyButton1.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxScanCopyButton1, "comboBoxScanCopyButton1");
			this.comboBoxScanCopyButton1.Name = "comboBoxScanCopyButton1";
			// 
			// comboBoxScanCopyButton3
			// 
			this.comboBoxScanCopyButton3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxScanCopyButton3.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxScanCopyButton3, "comboBoxScanCopyButton3");
			this.comboBoxScanCopyButton3.Name = "comboBoxScanCopyButton3";
			// 
			// pictureBoxAppKey1
			// 
			this.pictureBoxAppKey1.Image = NEXTImage.Properties.Resources.TW_OneTouchButtonScan;
			resources.ApplyResources(this.pictureBoxAppKey1, "pictureBoxAppKey1");
			this.pictureBoxAppKey1.Interpolation = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
			this.pictureBoxAppKey1.Name = "pictureBoxAppKey1";
			this.pictureBoxAppKey1.TabStop = false;
			// 
			// labelSimple1
			// 
			resources.ApplyResources(this.labelSimple1, "labelSimple1");
			this.labelSimple1.Name = "labelSimple1";
			// 
			// labelSimple4
			// 
			resources.ApplyResources(this.labelSimple4, "labelSimple4");
			this.tableLayoutPanel4.SetColumnSpan(this.labelSimple4, 3);
			this.labelSimple4.Name = "labelSimple4";
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.CancelBtn);
			this.flowLayoutPanel1.Controls.Add(this.OKButton);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// OneTouchConfigurationDialog
			// 
			this.AcceptButton = this.OKButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.CancelBtn;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Controls.Add(this.tableLayoutPanel4);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OneTouchConfigurationDialog";
			this.ShowInTaskbar = false;
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OneTouchConfigurationDialog_HelpButtonClicked);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OptionsDialog_FormClosed);
			this.Load += new System.EventHandler(this.OptionsDialog_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OneTouchConfigurationDialog_HelpRequested);
			this.tableLayoutPanel4.ResumeLayout(false);
			this.tableLayoutPanel4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxAppKey3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxAppKey2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxAppKey1)).EndInit();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.Button OKButton;
		private IxroRo.LabelSimple labelSimple4;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
		private IxroRo.LabelSimple labelSimple3;
		private IxroRo.LabelSimple labelSimple2;
		private IxroRo.PictureBoxSimple pictureBoxAppKey3;
		private IxroRo.PictureBoxSimple pictureBoxAppKey2;
		private System.Windows.Forms.ComboBox presetForButton1;
		private System.Windows.Forms.ComboBox presetForButton2;
		private System.Windows.Forms.ComboBox presetForButton3;
		private System.Windows.Forms.ComboBox comboBoxScanCopyButton2;
		private System.Windows.Forms.ComboBox comboBoxScanCopyButton1;
		private System.Windows.Forms.ComboBox comboBoxScanCopyButton3;
		private IxroRo.PictureBoxSimple pictureBoxAppKey1;
		private IxroRo.LabelSimple labelSimple1;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
	}
}
