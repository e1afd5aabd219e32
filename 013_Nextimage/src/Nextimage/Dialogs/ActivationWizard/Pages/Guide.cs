/*
 * Shows the guide page of the activation wizard. The serial is inserted into the header text
 * loaded from resources, and the hardware ID appears in a read-only box.
 */
using IxroRo;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Nextimage.Dialogs.ActivationWizard.Pages
{
	public class Guide : UserControl
	{
		private IContainer components;
		private LabelSimple labelHeader;
		private TextBoxSimple textBoxLine1;
		private TextBoxSimple textBoxLine4;
		private TextBoxSimple textBoxLine3;
		private TextBoxSimple textBoxLine2;
		private TextBoxSimple textBoxHWID;

		public Guide()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Only the first call finds the {0} placeholder, so later calls leave the serial unchanged
		/// but still replace the hardware ID.
		/// </summary>
		public void SetInfo(string serial, string HWID)
		{
			this.labelHeader.Text = this.labelHeader.Text.Replace("{0}", serial);
			this.textBoxHWID.Text = HWID;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(Guide));
			this.labelHeader = new LabelSimple();
			this.textBoxLine1 = new TextBoxSimple();
			this.textBoxLine4 = new TextBoxSimple();
			this.textBoxLine3 = new TextBoxSimple();
			this.textBoxLine2 = new TextBoxSimple();
			this.textBoxHWID = new TextBoxSimple();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.labelHeader, "labelHeader");
			this.labelHeader.ForeColorDisabled = Color.FromArgb(195, 195, 195);
			this.labelHeader.Name = "labelHeader";
			this.textBoxLine1.BackColor = Color.FromArgb(43, 43, 43);
			this.textBoxLine1.BorderStyle = BorderStyle.None;
			this.textBoxLine1.ForeColor = Color.White;
			componentResourceManager.ApplyResources(this.textBoxLine1, "textBoxLine1");
			this.textBoxLine1.Name = "textBoxLine1";
			this.textBoxLine1.ReadOnly = true;
			this.textBoxLine4.BackColor = Color.FromArgb(43, 43, 43);
			this.textBoxLine4.BorderStyle = BorderStyle.None;
			this.textBoxLine4.ForeColor = Color.White;
			componentResourceManager.ApplyResources(this.textBoxLine4, "textBoxLine4");
			this.textBoxLine4.Name = "textBoxLine4";
			this.textBoxLine4.ReadOnly = true;
			this.textBoxLine3.BackColor = Color.FromArgb(43, 43, 43);
			this.textBoxLine3.BorderStyle = BorderStyle.None;
			this.textBoxLine3.ForeColor = Color.White;
			componentResourceManager.ApplyResources(this.textBoxLine3, "textBoxLine3");
			this.textBoxLine3.Name = "textBoxLine3";
			this.textBoxLine3.ReadOnly = true;
			this.textBoxLine2.BackColor = Color.FromArgb(43, 43, 43);
			this.textBoxLine2.BorderStyle = BorderStyle.None;
			this.textBoxLine2.ForeColor = Color.White;
			componentResourceManager.ApplyResources(this.textBoxLine2, "textBoxLine2");
			this.textBoxLine2.Name = "textBoxLine2";
			this.textBoxLine2.ReadOnly = true;
			this.textBoxHWID.BackColor = Color.FromArgb(43, 43, 43);
			this.textBoxHWID.BorderStyle = BorderStyle.None;
			this.textBoxHWID.ForeColor = Color.White;
			componentResourceManager.ApplyResources(this.textBoxHWID, "textBoxHWID");
			this.textBoxHWID.Name = "textBoxHWID";
			this.textBoxHWID.ReadOnly = true;
			componentResourceManager.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(43, 43, 43);
			base.Controls.Add(this.textBoxHWID);
			base.Controls.Add(this.textBoxLine2);
			base.Controls.Add(this.textBoxLine3);
			base.Controls.Add(this.textBoxLine4);
			base.Controls.Add(this.textBoxLine1);
			base.Controls.Add(this.labelHeader);
			this.ForeColor = Color.White;
			base.Name = "Guide";
			base.ResumeLayout(false);
			base.PerformLayout();
		}

	}
}
