using System.Windows.Forms;

namespace IxroRo
{
	/// <summary>
	/// Double-buffered panel that also paints a transparent background.
	/// </summary>
	public class PanelSimple : Panel
	{
		public PanelSimple()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}
	}
}
