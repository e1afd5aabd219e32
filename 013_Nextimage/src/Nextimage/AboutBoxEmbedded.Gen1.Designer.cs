namespace NEXTImage
{
	partial class AboutBoxEmbedded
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutBoxEmbedded));
			this.logoPictureBox = new System.Windows.Forms.PictureBox();
			this.labelSystemImage = new System.Windows.Forms.Label();
			this.labelRecoveryImage = new System.Windows.Forms.Label();
			this.labelScannerModel = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.ScannerModel = new System.Windows.Forms.Label();
			this.RecoveryImage = new System.Windows.Forms.Label();
			this.SystemImage = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.buttonSecret = new System.Windows.Forms.Button();
			this.labelSimple1 = new IxroRo.LabelSimple();
			this.tableLayoutPanelSimple1 = new IxroRo.TableLayoutPanelSimple();
			((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.tableLayoutPanelSimple1.SuspendLayout();
			this.SuspendLayout();
			// 
			// logoPictureBox
			// 
			this.logoPictureBox.BackColor = System.Drawing.Color.White;
			this.logoPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.logoPictureBox.Image = global::NEXTImage.Properties.Resources.LogoTNS;
			resources.ApplyResources(this.logoPictureBox, "logoPictureBox");
			this.logoPictureBox.Name = "logoPictureBox";
			this.logoPictureBox.TabStop = false;
			// 
			// labelSystemImage
			// 
			resources.ApplyResources(this.labelSystemImage, "labelSystemImage");
			this.labelSystemImage.Name = "labelSystemImage";
			// 
			// labelRecoveryImage
			// 
			resources.ApplyResources(this.labelRecoveryImage, "labelRecoveryImage");
			this.labelRecoveryImage.Name = "labelRecoveryImage";
			this.labelRecoveryImage.UseMnemonic = false;
			// 
			// labelScannerModel
			// 
			resources.ApplyResources(this.labelScannerModel, "labelScannerModel");
			this.labelScannerModel.Name = "labelScannerModel";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.tableLayoutPanelSimple1);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// ScannerModel
			// 
			resources.ApplyResources(this.ScannerModel, "ScannerModel");
			this.ScannerModel.Name = "ScannerModel";
			// 
			// RecoveryImage
			// 
			resources.ApplyResources(this.RecoveryImage, "RecoveryImage");
			this.RecoveryImage.Name = "RecoveryImage";
			// 
			// SystemImage
			// 
			resources.ApplyResources(this.SystemImage, "SystemImage");
			this.SystemImage.Name = "SystemImage";
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button1.Name = "button1";
			// 
			// buttonSecret
			// 
			resources.ApplyResources(this.buttonSecret, "buttonSecret");
			this.buttonSecret.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonSecret.Name = "buttonSecret";
			this.buttonSecret.Click += new System.EventHandler(this.buttonSecret_Click);
			// 
			// labelSimple1
			// 
			resources.ApplyResources(this.labelSimple1, "labelSimple1");
			this.labelSimple1.Name = "labelSimple1";
			// 
			// tableLayoutPanelSimple1
			// 
			resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
			this.tableLayoutPanelSimple1.Controls.Add(this.SystemImage, 1, 0);
			this.tableLayoutPanelSimple1.Controls.Add(this.labelScannerModel, 0, 2);
			this.tableLayoutPanelSimple1.Controls.Add(this.RecoveryImage, 1, 1);
			this.tableLayoutPanelSimple1.Controls.Add(this.labelSystemImage, 0, 0);
			this.tableLayoutPanelSimple1.Controls.Add(this.labelRecoveryImage, 0, 1);
			this.tableLayoutPanelSimple1.Controls.Add(this.ScannerModel, 1, 2);
			this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
			// 
			// AboutBoxEmbedded
			// 
			this.AcceptButton = this.button1;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonSecret);
			this.Controls.Add(this.labelSimple1);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.logoPictureBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutBoxEmbedded";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Shown += new System.EventHandler(this.AboutBoxEmbedded_Shown);
			((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.tableLayoutPanelSimple1.ResumeLayout(false);
			this.tableLayoutPanelSimple1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.PictureBox logoPictureBox;
		private System.Windows.Forms.Label labelSystemImage;
		private System.Windows.Forms.Label labelRecoveryImage;
		private System.Windows.Forms.Label labelScannerModel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button button1;
		private IxroRo.LabelSimple labelSimple1;
		private System.Windows.Forms.Button buttonSecret;
		private System.Windows.Forms.Label ScannerModel;
		private System.Windows.Forms.Label RecoveryImage;
		private System.Windows.Forms.Label SystemImage;
		private IxroRo.TableLayoutPanelSimple tableLayoutPanelSimple1;
	}
}
