using System.Windows.Forms;

namespace IxroRo
{
	/// <summary>
	/// Double-buffered split container that leaves the splitter without focus cues.
	/// </summary>
	public class SplitContainerSimple : SplitContainer
	{
		public SplitContainerSimple()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			TabStop = false;
		}
	}
}
