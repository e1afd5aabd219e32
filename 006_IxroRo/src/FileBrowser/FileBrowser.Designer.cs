namespace IxroRo.FileBrowser
{
	partial class FileBrowser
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileBrowser));
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.tableLayoutPanelSimple1 = new TableLayoutPanelSimple();
			this.ButtonOK = new System.Windows.Forms.Button();
			this.fileBrowserControl1 = new FileBrowserControl();
			this.tableLayoutPanelSimple1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ButtonCancel
			// 
			this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
			this.ButtonCancel.Name = "ButtonCancel";
			this.ButtonCancel.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanelSimple1
			// 
			resources.ApplyResources(this.tableLayoutPanelSimple1, "tableLayoutPanelSimple1");
			this.tableLayoutPanelSimple1.Controls.Add(this.ButtonOK, 0, 1);
			this.tableLayoutPanelSimple1.Controls.Add(this.fileBrowserControl1, 0, 0);
			this.tableLayoutPanelSimple1.Controls.Add(this.ButtonCancel, 1, 1);
			this.tableLayoutPanelSimple1.Name = "tableLayoutPanelSimple1";
			// 
			// ButtonOK
			// 
			resources.ApplyResources(this.ButtonOK, "ButtonOK");
			this.ButtonOK.Name = "ButtonOK";
			this.ButtonOK.UseVisualStyleBackColor = true;
			this.ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
			// 
			// fileBrowserControl1
			// 
			resources.ApplyResources(this.fileBrowserControl1, "fileBrowserControl1");
			this.tableLayoutPanelSimple1.SetColumnSpan(this.fileBrowserControl1, 2);
			this.fileBrowserControl1.DefaultExt = "";
			this.fileBrowserControl1.FileName = "\\";
			this.fileBrowserControl1.Filter = "";
			this.fileBrowserControl1.FilterIndex = 0;
			this.fileBrowserControl1.InitialDirectory = "";
			this.fileBrowserControl1.Name = "fileBrowserControl1";
			// 
			// FileBrowser
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.ButtonCancel;
			this.Controls.Add(this.tableLayoutPanelSimple1);
			this.Name = "FileBrowser";
			this.tableLayoutPanelSimple1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private TableLayoutPanelSimple tableLayoutPanelSimple1;
		private System.Windows.Forms.Button ButtonOK;
		private FileBrowserControl fileBrowserControl1;
		private System.Windows.Forms.Button ButtonCancel;
	}
}
