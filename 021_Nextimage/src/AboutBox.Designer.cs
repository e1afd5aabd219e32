namespace Nextimage
{
	partial class AboutBox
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutBox));
			this.labelProductName = new System.Windows.Forms.Label();
			this.labelRegistredTo = new System.Windows.Forms.Label();
			this.labelEdition = new System.Windows.Forms.Label();
			this.groupBox1 = new IxroRo.GalretiaGroupBox();
			this.button1 = new System.Windows.Forms.Button();
			this.groupBox2 = new IxroRo.GalretiaGroupBox();
			this.patentText = new System.Windows.Forms.Label();
			this.logoControl = new Galretia.SetupPanel.LogoControl();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelProductName
			// 
			resources.ApplyResources(this.labelProductName, "labelProductName");
			this.labelProductName.Name = "labelProductName";
			// 
			// labelRegistredTo
			// 
			resources.ApplyResources(this.labelRegistredTo, "labelRegistredTo");
			this.labelRegistredTo.Name = "labelRegistredTo";
			this.labelRegistredTo.UseMnemonic = false;
			// 
			// labelEdition
			// 
			resources.ApplyResources(this.labelEdition, "labelEdition");
			this.labelEdition.Name = "labelEdition";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.BorderColor = System.Drawing.Color.White;
			this.groupBox1.Controls.Add(this.labelProductName);
			this.groupBox1.Controls.Add(this.labelEdition);
			this.groupBox1.Controls.Add(this.labelRegistredTo);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.BackColor = System.Drawing.Color.DimGray;
			this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button1.FlatAppearance.BorderSize = 0;
			this.button1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
			this.button1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
			this.button1.Name = "button1";
			this.button1.UseVisualStyleBackColor = false;
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.BorderColor = System.Drawing.Color.White;
			this.groupBox2.Controls.Add(this.patentText);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// patentText
			// 
			resources.ApplyResources(this.patentText, "patentText");
			this.patentText.Name = "patentText";
			// 
			// logoControl
			// 
			resources.ApplyResources(this.logoControl, "logoControl");
			this.logoControl.BackColor = System.Drawing.Color.White;
			this.logoControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.logoControl.Image = global::Nextimage.Properties.Resources.Logo;
			this.logoControl.Name = "logoControl";
			// 
			// AboutBox
			// 
			this.AcceptButton = this.button1;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(43, 43, 43);
			this.Controls.Add(this.logoControl);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.groupBox1);
			this.ForeColor = System.Drawing.Color.White;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutBox";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Shown += new System.EventHandler(this.AboutBox_Shown);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label labelProductName;
		private System.Windows.Forms.Label labelRegistredTo;
		private System.Windows.Forms.Label labelEdition;
		private IxroRo.GalretiaGroupBox groupBox1;
		private System.Windows.Forms.Button button1;
		private IxroRo.GalretiaGroupBox groupBox2;
		private System.Windows.Forms.Label patentText;
		private Galretia.SetupPanel.LogoControl logoControl;
	}
}
