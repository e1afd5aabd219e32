/*
 * Lets the user type an activation code and re-checks it through PInvoke.ValidateData on every
 * text change. The box is tinted pink or green, and evButtonHandler reports whether OK may be
 * enabled. RunActivation passes the code to PInvoke.ManagedWorkThread5 with three callbacks, and
 * each callback is marshalled onto the UI thread with BeginInvoke when needed. SetInfo has to run
 * before any typing, because the color checks index _aCode.
 */
using IxroRo;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Nextimage.Dialogs.ActivationWizard.Pages
{
	public class Manual : UserControl
	{
		private const int Length = 36;
		private const int DashInterval = 6;
		/// <summary>
		/// With 36 characters and a break every 6, there is room for 5 separators, and 36 + 5 = 41
		/// is the length at which a valid code turns green.
		/// </summary>
		private const int MaxCapacity = 41;
		private string _aCode;
		/// <summary>
		/// Captured on the first OnCodeChanged, so the box can later return to its own color after
		/// being tinted.
		/// </summary>
		private Color? colorDefault;
		/// <summary>
		/// Held in a field so the three delegates stay referenced by this page after RunActivation
		/// returns.
		/// </summary>
		private PInvoke.SAWCallbacks callbacks;
		private IContainer components;
		private TextBoxSimple textBoxIntro;
		private LabelSimple labelActivationCode;
		private TextBoxSimple textBoxActivationCode;
		private TextBoxSimple textBoxStartsWith;
		private TextBoxSimple textBoxProgress;

		public event Manual.NextStepHandler evNextStep;
		public event Manual.ButtonHandler evButtonHandler;

		public Manual()
		{
			this.InitializeComponent();
		}

		public void SetInfo(string aCode)
		{
			this.textBoxStartsWith.Text = this.textBoxStartsWith.Text.Replace("{0}", aCode);
			this._aCode = aCode;
		}

		/// <summary>
		/// Sends a copy of the typed text and reports true only when the call returns 0.
		/// </summary>
		public bool RunActivation()
		{
			this.callbacks = default(PInvoke.SAWCallbacks);
			this.callbacks.setMessageEventHandler = new PInvoke.SetMessageEventHandler(this.OnSetMessage);
			this.callbacks.enableButtonsEventHandler = new PInvoke.EnableButtonsEventHandler(this.OnEnableButtons);
			this.callbacks.nextStepEventHandler = new PInvoke.NextStepEventHandler(this.OnNextStep);
			return PInvoke.ManagedWorkThread5(new StringBuilder(this.textBoxActivationCode.Text), ref this.callbacks) == 0;
		}

		/// <summary>
		/// Moves the caret to the end, then re-runs OnCodeChanged with null arguments, which it
		/// never reads, to redo the check, the tint and the button state.
		/// </summary>
		public void RefreshActivationCode()
		{
			this.textBoxActivationCode.Focus();
			int textLength = this.textBoxActivationCode.TextLength;
			this.textBoxActivationCode.Select(textLength, 0);
			this.OnCodeChanged(null, null);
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
				// True only when next is 9, and current is ignored.
				this.evNextStep(next == 9);
			}
		}

		private void OnCodeChanged(object sender, EventArgs e)
		{
			if (!this.colorDefault.HasValue)
			{
				this.colorDefault = new Color?(this.textBoxActivationCode.BackColor);
			}
			// The caret position is passed by ref so ValidateData can move it. VerifyKey then puts
			// the caret back at that position.
			int iPos = this.textBoxActivationCode.SelectionStart;
			StringBuilder ActivationCode = new StringBuilder(this.textBoxActivationCode.Text, MaxCapacity);
			bool flag = this.VerifyKey(ActivationCode, ref iPos, true);
			Color color = this.colorDefault.Value;
			switch (ActivationCode.Length)
			{
				case 0:
					break;
				// A single character is compared case-sensitively with the first prefix character
				// only.
				case 1:
					if (ActivationCode[0] != this._aCode[0])
					{
						color = Color.LightPink;
					}
					break;
				// The prefix test runs after the green test, so if the first two characters don't
				// match, ignoring case, the box turns pink even when it is full length and valid.
				default:
					if (ActivationCode.Length == MaxCapacity && flag)
					{
						color = Color.LightGreen;
					}
					if (!ActivationCode.ToString(0, 2).Equals(this._aCode, StringComparison.OrdinalIgnoreCase))
					{
						color = Color.LightPink;
					}
					break;
			}
			this.textBoxActivationCode.BackColor = color;
			this.OnEnableButtons(true, flag);
		}

		private bool VerifyKey(StringBuilder ActivationCode, ref int iPos, bool adjustActivationCodeTextBox)
		{
			// The literals 36 and 6 equal Length and DashInterval. The text box receives whatever
			// the builder holds afterwards, minus trailing spaces, and writing text that differs
			// raises TextChanged and re-enters OnCodeChanged.
			bool flag = PInvoke.ValidateData(ActivationCode, this._aCode, 36, 6, ref iPos);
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
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(Manual));
			this.textBoxIntro = new TextBoxSimple();
			this.labelActivationCode = new LabelSimple();
			this.textBoxActivationCode = new TextBoxSimple();
			this.textBoxStartsWith = new TextBoxSimple();
			this.textBoxProgress = new TextBoxSimple();
			base.SuspendLayout();
			this.textBoxIntro.AcceptsReturn = true;
			componentResourceManager.ApplyResources(this.textBoxIntro, "textBoxIntro");
			this.textBoxIntro.BackColor = Color.FromArgb(43, 43, 43);
			this.textBoxIntro.BorderStyle = BorderStyle.FixedSingle;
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
			this.textBoxStartsWith.BorderStyle = BorderStyle.FixedSingle;
			this.textBoxStartsWith.ForeColor = Color.White;
			this.textBoxStartsWith.Name = "textBoxStartsWith";
			this.textBoxStartsWith.ReadOnly = true;
			this.textBoxStartsWith.TabStop = false;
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
			base.Controls.Add(this.textBoxStartsWith);
			base.Controls.Add(this.textBoxActivationCode);
			base.Controls.Add(this.labelActivationCode);
			base.Controls.Add(this.textBoxIntro);
			this.ForeColor = Color.White;
			base.Name = "Manual";
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		public delegate void ButtonHandler(bool cancel, bool ok);

		public delegate void NextStepHandler(bool Success);
	}
}
