using System.Windows.Forms;
using IxroRo.TouchSupport;

namespace IxroRo
{
	/// <summary>
	/// Text box of the styled control set: flat, without border, and deaf to clicks that end a
	/// touch scroll.
	/// </summary>
	public class TextBoxSimple : TextBox
	{
		public TextBoxSimple()
		{
			BorderStyle = BorderStyle.None;
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			if (TouchScrollSupporter.ScrollingNow)
				return;
			base.OnMouseClick(e);
		}
	}
}
