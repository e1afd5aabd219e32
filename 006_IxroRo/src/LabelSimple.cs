/*
 * Draws the label normally while it is enabled. While it is disabled, it draws the text itself
 * with TextRenderer in the ForeColorDisabled colour and keeps the label's alignment, padding, word
 * wrap, ellipsis and mnemonic settings.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxroRo
{
	/// <summary>
	/// Label that draws its text in ForeColorDisabled while disabled, instead of the system's
	/// engraved grey.
	/// </summary>
	public class LabelSimple : Label
	{
		private Color foreColorDisabled = GalretiaColors.ForeColorDisabled;

		public LabelSimple()
		{
			// UserPaint sends all drawing through OnPaint, so the disabled branch replaces the
			// system's grey text; ResizeRedraw repaints wrapped text after a resize.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		public Color ForeColorDisabled
		{
			get { return foreColorDisabled; }
			set
			{
				foreColorDisabled = value;
				// Repaints so a new colour shows at once while the label is disabled.
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (Enabled)
			{
				base.OnPaint(e);
				return;
			}

			TextFormatFlags flags = ControlHelper.ContentAlignmentToTextFormatFlags(TextAlign) | TextFormatFlags.WordBreak;
			if (AutoEllipsis)
				flags |= TextFormatFlags.EndEllipsis;
			if (!UseMnemonic)
				flags |= TextFormatFlags.NoPrefix;

			// The text area is the client area less Padding; for example, 100x20 with padding 2 on
			// each side gives 96x16 at (2,2).
			Rectangle rect = new Rectangle(Padding.Left, Padding.Top, ClientSize.Width - Padding.Horizontal, ClientSize.Height - Padding.Vertical);
			TextRenderer.DrawText(e.Graphics, Text, Font, rect, foreColorDisabled, flags);
		}
	}
}
