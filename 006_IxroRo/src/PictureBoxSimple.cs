using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IxroRo
{
	/// <summary>
	/// Picture box that scales its image with the chosen interpolation.
	/// </summary>
	public class PictureBoxSimple : PictureBox
	{
		private InterpolationMode interpolation = InterpolationMode.Default;

		[DefaultValue(InterpolationMode.Default)]
		public InterpolationMode Interpolation
		{
			get { return interpolation; }
			set
			{
				interpolation = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			pe.Graphics.InterpolationMode = interpolation;
			base.OnPaint(pe);
		}
	}
}
