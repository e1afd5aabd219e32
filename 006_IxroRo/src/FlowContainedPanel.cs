/*
 * Borderless, marginless wrap panel whose Text is shown and localizable in the designer, plus an
 * AllowPanel flag that starts true.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace IxroRo
{
	public class FlowContainedPanel : WrapPanel
	{
		[Browsable(true), Localizable(true)] // Override to add these attributes
		public override string Text {
			get { return base.Text; }
			set { base.Text = value; }
		}
		
		public bool AllowPanel { get; set; }

		public FlowContainedPanel()
		{
			this.Margin = new Padding(0);
			this.BorderThickness = 0;
			AllowPanel = true;
		}
	}
}
