using IxroRo;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Nextimage.Dialogs.ActivationWizard.Pages
{
	/// <summary>
	/// Wizard page shown after a successful activation; it starts the scanner reboot through the
	/// activation library, which enables the wizard buttons through evButtonHandler.
	/// </summary>
	public class Ok : UserControl
	{
		private IContainer components;
		private LabelSimple labelHeader;
		private PInvoke.EnableButtonsEventHandler enableButtonsEventHandler;
		public delegate void ButtonHandler(bool cancel, bool ok);
		public event ButtonHandler evButtonHandler;

		public Ok()
		{
			this.InitializeComponent();
		}

		public bool RebootScanner()
		{
			// Kept in a field so the delegate stays reachable while native code may call it.
			this.enableButtonsEventHandler = this.OnEnableButtons;
			return PInvoke.ManagedWorkThread9(this.enableButtonsEventHandler) != 0;
		}

		protected void OnEnableButtons(bool cancel, bool ok)
		{
			if (InvokeRequired)
			{
				this.BeginInvoke(new System.Action(() =>
				{
					OnEnableButtons(cancel, ok);
				}));
			}
			else
			{
				if (evButtonHandler != null)
					evButtonHandler(cancel, ok);
			}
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
			this.labelHeader = new LabelSimple();
			base.SuspendLayout();
			this.labelHeader.Dock = DockStyle.Top;
			this.labelHeader.ForeColorDisabled = Color.FromArgb(195, 195, 195);
			this.labelHeader.Name = "labelHeader";
			this.labelHeader.Text = Nextimage.Properties.Resources.KeyValidateErrorActivateSuccessText;
			base.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(43, 43, 43);
			base.Controls.Add(this.labelHeader);
			this.ForeColor = Color.White;
			base.Name = "Ok";
			base.ResumeLayout(false);
		}
	}
}
