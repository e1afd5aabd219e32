/*
 * Asks a yes/no question and exposes the answer as ParticipateInProgram, which reads the Yes radio
 * button and, when set, checks either Yes or No. Yes starts out checked. OK, or Enter through
 * AcceptButton, closes with DialogResult.OK. Cancel, or Escape through CancelButton, closes with
 * Cancel through the button's own DialogResult. ControlBox is off, so the title bar offers no
 * close box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxroRo;

namespace Nextimage.Dialogs
{
	public class CustomerImprovementProgramDialog : Form
	{
		#region Fields

		private IContainer components;
		private Label label2;
		private RadioButtonSimple RadioButtonYes;
		private RadioButtonSimple RadioButtonNo;
		private Button ButtonOK;
		private Button ButtonCancel;
		private TableLayoutPanel tableLayoutPanel1;

		#endregion Fields

		#region Constructor

		public CustomerImprovementProgramDialog()
		{
			InitializeComponent();
		}

		#endregion Constructor

		#region Properties

		public bool ParticipateInProgram
		{
			get { return RadioButtonYes.Checked; }
			set
			{
				if (value)
					RadioButtonYes.Checked = true;
				else
					RadioButtonNo.Checked = true;
			}
		}

		#endregion Properties

		#region EventHandlers

		private void ButtonOK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		#endregion EventHandlers

		#region Designer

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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CustomerImprovementProgramDialog));
			label2 = new Label();
			RadioButtonYes = new RadioButtonSimple();
			RadioButtonNo = new RadioButtonSimple();
			ButtonOK = new Button();
			ButtonCancel = new Button();
			tableLayoutPanel1 = new TableLayoutPanel();
			tableLayoutPanel1.SuspendLayout();
			SuspendLayout();

			resources.ApplyResources(label2, "label2");
			tableLayoutPanel1.SetColumnSpan(label2, 2);
			label2.Name = "label2";

			RadioButtonYes.Checked = true;
			tableLayoutPanel1.SetColumnSpan(RadioButtonYes, 2);
			resources.ApplyResources(RadioButtonYes, "RadioButtonYes");
			RadioButtonYes.Name = "RadioButtonYes";
			RadioButtonYes.TabStop = true;
			RadioButtonYes.UseVisualStyleBackColor = true;

			tableLayoutPanel1.SetColumnSpan(RadioButtonNo, 2);
			resources.ApplyResources(RadioButtonNo, "RadioButtonNo");
			RadioButtonNo.Name = "RadioButtonNo";
			RadioButtonNo.UseVisualStyleBackColor = true;

			resources.ApplyResources(ButtonOK, "ButtonOK");
			ButtonOK.BackColor = Color.DimGray;
			ButtonOK.FlatAppearance.BorderSize = 0;
			ButtonOK.FlatAppearance.MouseDownBackColor = Color.DarkGray;
			ButtonOK.FlatAppearance.MouseOverBackColor = Color.DimGray;
			ButtonOK.Name = "ButtonOK";
			ButtonOK.UseVisualStyleBackColor = false;
			ButtonOK.Click += new EventHandler(ButtonOK_Click);

			resources.ApplyResources(ButtonCancel, "ButtonCancel");
			ButtonCancel.BackColor = Color.DimGray;
			ButtonCancel.DialogResult = DialogResult.Cancel;
			ButtonCancel.FlatAppearance.BorderSize = 0;
			ButtonCancel.FlatAppearance.MouseDownBackColor = Color.DarkGray;
			ButtonCancel.FlatAppearance.MouseOverBackColor = Color.DimGray;
			ButtonCancel.Name = "ButtonCancel";
			ButtonCancel.UseVisualStyleBackColor = false;

			resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
			tableLayoutPanel1.Controls.Add(RadioButtonYes, 0, 1);
			tableLayoutPanel1.Controls.Add(RadioButtonNo, 0, 2);
			tableLayoutPanel1.Controls.Add(label2, 0, 0);
			tableLayoutPanel1.Name = "tableLayoutPanel1";

			AcceptButton = ButtonOK;
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.FromArgb(43, 43, 43);
			CancelButton = ButtonCancel;
			ControlBox = false;
			Controls.Add(tableLayoutPanel1);
			Controls.Add(ButtonOK);
			Controls.Add(ButtonCancel);
			ForeColor = Color.White;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "CustomerImprovementProgramDialog";
			ShowInTaskbar = false;
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion Designer
	}
}
