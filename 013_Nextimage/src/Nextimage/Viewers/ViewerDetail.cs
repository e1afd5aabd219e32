/*
 * Viewer that builds its color picker tool on first read and, once created, fills its parent, sets
 * LeftClickCenterTool to -1, auto-centers the image and sets zoom to 1.
 */
using AxCtxNextImageViewerLib;
using CtxNextImageViewerWrapper.Tools;
using System.ComponentModel;

namespace NEXTImage.Viewers
{
	[ToolboxItem(true)]
	public class ViewerDetail : Viewers.ViewerBase
	{
		#region SearchTool Properties
		private ToolRectangleColorPicker toolColorPicker;
		public ToolRectangleColorPicker ToolColorPicker
		{
			get
			{
				// Later reads reuse this same tool instance.
				if (toolColorPicker == null)
				{
					toolColorPicker = new ToolRectangleColorPicker(this);
				}
				return toolColorPicker;
			}
		}
		#endregion

		#region Overrides

		protected override void OnCreateControl()
		{
			base.OnCreateControl();


			this.Dock = System.Windows.Forms.DockStyle.Fill;

			this.LeftClickCenterTool = -1;
			this.AutoCenterImage = true;
			this.Zoom = 1;
		}

		#endregion
	}
}
