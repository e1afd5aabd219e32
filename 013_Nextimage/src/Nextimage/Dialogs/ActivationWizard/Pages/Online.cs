/*
 * Validates a typed activation code as it changes, using PInvoke.ValidateData with groups of 4
 * over 20 characters. The box is tinted, and OK is enabled or disabled through evButtonHandler.
 * RunActivation hands the code to PInvoke.ManagedWorkThread3, whose callbacks are marshalled to
 * the UI thread before they update the progress text or raise events. _mKey comes from SetInfo and
 * is indexed by the color checks, so SetInfo must come first.
 */
using IxroRo;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Nextimage.Dialogs.ActivationWizard.Pages
{
	public class Online : UserControl
	{
		private const int Length = 20;
		private const int DashInterval = 4;
		/// <summary>
		/// 20 characters in groups of 4 leave room for 4 separators, and 20 + 4 = 24 is the only
		/// length that can turn the box green.
		/// </summary>
		private const int MaxCapacity = 24;
		private string _mKey;
		/// <summary>
		/// Set from the box's color on the first text change and used to undo pink or green.
		/// </summary>
		private Color? colorDefault;
		/// <summary>
		/// The field keeps the callback delegates referenced for as long as this page exists.
		/// </summary>
		private PInvoke.SAWCallbacks callbacks;
		private IContainer components;
		private TextBoxSimple textBoxIntro;
		private LabelSimple labelActivationCode;
		private TextBoxSimple textBoxActivationCode;
		private TextBoxSimple textBoxStartsWith;
		private TextBoxSimple textBoxHelp;
		private TextBoxSimple textBoxProgress;

		public event Online.NextStepHandler evNextStep;
		public event Online.ButtonHandler evButtonHandler;

		public Online()
		{
			this.InitializeComponent();
		}

		public void SetInfo(string mKey)
		{
			this.textBoxStartsWith.Text = this.textBoxStartsWith.Text.Replace("{0}", mKey);
			this._mKey = mKey;
		}

		public bool RunActivation()
		{
			this.callbacks = default(PInvoke.SAWCallbacks);
			this.callbacks.setMessageEventHandler = new PInvoke.SetMessageEventHandler(this.OnSetMessage);
			this.callbacks.enableButtonsEventHandler = new PInvoke.EnableButtonsEventHandler(this.OnEnableButtons);
			this.callbacks.nextStepEventHandler = new PInvoke.NextStepEventHandler(this.OnNextStep);
			// The code is copied into a new StringBuilder, and a result of 0 means success.
			return PInvoke.ManagedWorkThread3(new StringBuilder(this.textBoxActivationCode.Text), ref this.callbacks) == 0;
		}

		protected void SetMessageOut(string message, Color color)
		{
			this.textBoxProgress.Text = message;
			this.textBoxProgress.ForeColor = color;
			this.textBoxProgress.Refresh();
		}

		protected void OnSetMessage(StringBuilder message)
		{
			if (this.InvokeRequired)
			{
				// Progress text is always drawn in black.
				this.BeginInvoke(new Action(() => this.SetMessageOut(message.ToString(), Color.Black)));
				return;
			}
			this.SetMessageOut(message.ToString(), Color.Black);
		}

		protected void OnEnableButtons(bool cancel, bool ok)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Action(() => this.OnEnableButtons(cancel, ok)));
				return;
			}
			if (this.evButtonHandler != null)
			{
				this.evButtonHandler(cancel, ok);
			}
		}

		protected void OnNextStep(int next, int current)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Action(() => this.OnNextStep(next, current)));
				return;
			}
			if (this.evNextStep != null)
			{
				// Success is signalled only when next equals 2.
				this.evNextStep(next == 2);
			}
		}

		private void OnCodeChanged(object sender, EventArgs e)
		{
			if (!this.colorDefault.HasValue)
			{
				this.colorDefault = new Color?(this.textBoxActivationCode.BackColor);
			}
			// ValidateData may move the caret through iPos, and VerifyKey then restores it there.
			int iPos = this.textBoxActivationCode.SelectionStart;
			StringBuilder ActivationCode = new StringBuilder(this.textBoxActivationCode.Text, MaxCapacity);
			bool flag = this.VerifyKey(ActivationCode, ref iPos, true);
			Color color = this.colorDefault.Value;
			switch (ActivationCode.Length)
			{
				case 0:
					break;
				case 1:
					// At length 1 only the first character is compared, and case matters here.
					if (ActivationCode[0] != this._mKey[0])
					{
						color = Color.LightPink;
					}
					break;
				default:
					// Green requires full length and a passing check. The later prefix comparison,
					// which ignores case, can still override it with pink.
					if (ActivationCode.Length == MaxCapacity && flag)
					{
						color = Color.LightGreen;
					}
					if (!ActivationCode.ToString(0, 2).Equals(this._mKey, StringComparison.OrdinalIgnoreCase))
					{
						color = Color.LightPink;
					}
					break;
			}
			this.textBoxActivationCode.BackColor = color;
			// Cancel is always enabled, and OK mirrors the validation result.
			this.OnEnableButtons(true, flag);
		}

		private bool VerifyKey(StringBuilder ActivationCode, ref int iPos, bool adjustActivationCodeTextBox)
		{
			// The builder may come back altered. Its trimmed text is written back to the box, and
			// if it differs, TextChanged fires again and OnCodeChanged runs a second time.
			bool flag = PInvoke.ValidateData(ActivationCode, this._mKey, 20, 4, ref iPos);
			if (adjustActivationCodeTextBox)
			{
				this.textBoxActivationCode.Text = ActivationCode.ToString().TrimEnd(new char[1] { ' ' });
				this.textBoxActivationCode.Select(iPos, 0);
			}
			return flag;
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
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(Online));
			this.textBoxIntro = new TextBoxSimple();
			this.labelActivationCode = new LabelSimple();
			this.textBoxActivationCode = new TextBoxSimple();
			this.textBoxStartsWith = new TextBoxSimple();
			this.textBoxHelp = new TextBoxSimple();
			this.textBoxProgress = new TextBoxSimple();
			base.SuspendLayout();
			this.textBoxIntro.AcceptsReturn = true;
			componentResourceManager.ApplyResources(this.textBoxIntro, "textBoxIntro");
			this.textBoxIntro.BackColor = Color.FromArgb(43, 43, 43);
			this.textBoxIntro.BorderStyle = BorderStyle.None;
			this.textBoxIntro.ForeColor = Color.White;
			this.textBoxIntro.Name = "textBoxIntro";
			this.textBoxIntro.ReadOnly = true;
			this.textBoxIntro.TabStop = false;
			componentResourceManager.ApplyResources(this.labelActivationCode, "labelActivationCode");
			this.labelActivationCode.ForeColorDisabled = Color.FromArgb(195, 195, 195);
			this.labelActivationCode.Name = "labelActivationCode";
			componentResourceManager.ApplyResources(this.textBoxActivationCode, "textBoxActivationCode");
			this.textBoxActivationCode.BackColor = Color.FromArgb(43, 43, 43);
			this.textBoxActivationCode.BorderStyle = BorderStyle.FixedSingle;
			this.textBoxActivationCode.ForeColor = Color.White;
			this.textBoxActivationCode.Name = "textBoxActivationCode";
			this.textBoxActivationCode.TextChanged += new EventHandler(OnCodeChanged);
			this.textBoxStartsWith.AcceptsReturn = true;
			componentResourceManager.ApplyResources(this.textBoxStartsWith, "textBoxStartsWith");
			this.textBoxStartsWith.BackColor = Color.FromArgb(43, 43, 43);
			this.textBoxStartsWith.BorderStyle = BorderStyle.None;
			this.textBoxStartsWith.ForeColor = Color.White;
			this.textBoxStartsWith.Name = "textBoxStartsWith";
			this.textBoxStartsWith.ReadOnly = true;
			this.textBoxStartsWith.TabStop = false;
			this.textBoxHelp.AcceptsReturn = true;
			componentResourceManager.ApplyResources(this.textBoxHelp, "textBoxHelp");
			this.textBoxHelp.BackColor = Color.FromArgb(43, 43, 43);
			this.textBoxHelp.BorderStyle = BorderStyle.None;
			this.textBoxHelp.ForeColor = Color.White;
			this.textBoxHelp.Name = "textBoxHelp";
			this.textBoxHelp.ReadOnly = true;
			this.textBoxHelp.TabStop = false;
			componentResourceManager.ApplyResources(this.textBoxProgress, "textBoxProgress");
			this.textBoxProgress.BackColor = Color.FromArgb(43, 43, 43);
			this.textBoxProgress.BorderStyle = BorderStyle.FixedSingle;
			this.textBoxProgress.ForeColor = Color.White;
			this.textBoxProgress.Name = "textBoxProgress";
			this.textBoxProgress.ReadOnly = true;
			this.textBoxProgress.TabStop = false;
			componentResourceManager.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(43, 43, 43);
			base.Controls.Add(this.textBoxProgress);
			base.Controls.Add(this.textBoxHelp);
			base.Controls.Add(this.textBoxStartsWith);
			base.Controls.Add(this.textBoxActivationCode);
			base.Controls.Add(this.labelActivationCode);
			base.Controls.Add(this.textBoxIntro);
			this.ForeColor = Color.White;
			base.Name = "Online";
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		public delegate void ButtonHandler(bool cancel, bool ok);

		public delegate void NextStepHandler(bool Success);
	}
}
