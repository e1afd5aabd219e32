/*
 * A radio button that paints itself: it fills its background, draws the standard radio glyph as a
 * Font.Height square at the top-left corner, and writes the text to the right of it. When
 * AppMode.TouchMode is set, it reports AutoSize as true, sizes itself to the text plus one glyph
 * width, and skips base background painting. A mouse release is ignored while
 * TouchScrollSupporter.ScrollingNow is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using IxroRo.TouchSupport;

namespace IxroRo
{
	public class RadioButtonSimple : RadioButton
	{
		private System.ComponentModel.IContainer components;

		public RadioButtonSimple()
		{
			InitializeComponent();

			// UserPaint with AllPaintingInWmPaint sends all drawing through OnPaint, double
			// buffering avoids flicker, and ResizeRedraw repaints on every size change.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			// Returning early keeps the base handler from treating the end of a scroll gesture as
			// a click on this button.
			if (TouchScrollSupporter.ScrollingNow)
				return;
			base.OnMouseUp(mevent);
		}

		public override bool AutoSize
		{
			get { return AppMode.TouchMode || base.AutoSize; }
			set { base.AutoSize = value; }
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			if (!AppMode.TouchMode)
				return base.GetPreferredSize(proposedSize);
			// Width is the measured text plus Font.Height for the glyph. For example, 60 px of
			// text in a 15 px font gives 75 x 15.
			return new Size(TextRenderer.MeasureText(Text, Font).Width + Font.Height, Font.Height);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			ButtonState state = Checked ? ButtonState.Checked : ButtonState.Normal;
			if (!Enabled)
			{
				state |= ButtonState.Inactive;
			}

			using (var brush = new SolidBrush(ColorHelper.GetNonTransparentBackColor(this, BackColor)))
				e.Graphics.FillRectangle(brush, ClientRectangle);

			ControlPaint.DrawRadioButton(e.Graphics, 0, 0, Font.Height, Font.Height, state);

			// Ampersands are removed because DrawString would show them literally instead of as
			// mnemonic markers.
			string text = Text.Replace("&", "");
			Rectangle rect = ClientRectangle;
			rect.X = Font.Height + 2;
			using (var brush = new SolidBrush(this.ForeColor))
				e.Graphics.DrawString(text, Font, brush, rect);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (!AppMode.TouchMode)
				base.OnPaintBackground(e);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			// The foreground colour is recomputed from the new Enabled state and the current
			// BackColor.
			ForeColor = GalretiaColors.GetForeColor(Enabled, BackColor);
		}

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
			this.SuspendLayout();
			this.FlatStyle = FlatStyle.Flat;
			this.ResumeLayout(false);
		}
	}
}
