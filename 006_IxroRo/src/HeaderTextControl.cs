using System.Windows.Forms;

namespace IxroRo
{
	/// <summary>
	/// Caption of a FlowHeaderPanel. It sizes itself to its text and can take the focus, so Enter
	/// pressed on it reaches the panel through KeyPress.
	/// </summary>
	public class HeaderTextControl : LabelSimple
	{
		public HeaderTextControl()
		{
			SetStyle(ControlStyles.Selectable, true);
			AutoSize = true;
		}
	}
}
