/*
 * Check box that paints itself flat: a box scaled to the font, with the text beside it. In touch
 * mode it sizes itself to its text, and a mouse-up that ends a touch scroll is dropped.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IxroRo.TouchSupport;

namespace IxroRo
{
	public class CheckBoxSimple : CheckBox
	{
		public CheckBoxSimple()
		{
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			FlatStyle = FlatStyle.Flat;
		}

		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			// A mouse-up ending a scroll gesture is swallowed so that scrolling never toggles the
			// box.
			if (TouchScrollSupporter.ScrollingNow)
				return;
			base.OnMouseUp(mevent);
		}

		public override bool AutoSize
		{
			// In touch mode AutoSize reads true whatever was set, so GetPreferredSize decides the
			// size.
			get { return AppMode.TouchMode || base.AutoSize; }
			set { base.AutoSize = value; }
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			if (!AppMode.TouchMode)
				return base.GetPreferredSize(proposedSize);
			// One font height tall, with one font height of extra width for the box at the left.
			return new Size(TextRenderer.MeasureText(Text, Font).Width + Font.Height, Font.Height);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			ButtonState state = ButtonState.Flat;
			if (CheckState == CheckState.Checked)
				state |= ButtonState.Checked;
			if (!Enabled)
				state |= ButtonState.Inactive;

			using (var brush = new SolidBrush(ColorHelper.GetNonTransparentBackColor(this, BackColor)))
				e.Graphics.FillRectangle(brush, ClientRectangle);

			// The box is one font height square but no taller than the control, and it is centred
			// vertically. Font height 16 in a 30-pixel control gives a 16-pixel box at top 7.
			int box = Math.Min(Font.Height, ClientSize.Height);
			int top = (ClientSize.Height - box) / 2;
			ControlPaint.DrawCheckBox(e.Graphics, 0, top, box, box, state);
			if (CheckState == CheckState.Indeterminate)
			{
				using (var brush = new SolidBrush(ForeColor))
					e.Graphics.FillRectangle(brush, 3, top + 3, box - 6, box - 6);
			}

			Rectangle rect = ClientRectangle;
			// The text starts 2 pixels right of the box and ends in an ellipsis when it does not
			// fit.
			rect.X = box + 2;
			rect.Width -= box + 2;
			TextRenderer.DrawText(e.Graphics, Text, Font, rect, Enabled ? ForeColor : GalretiaColors.ForeColorDisabled,
				TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
		}
	}
}
