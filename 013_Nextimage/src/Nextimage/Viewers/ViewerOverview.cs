/*
 * Viewer holding two rectangle marker tools, each built on first read and bound to this viewer: a
 * red and yellow ant outline and a solid red one. Once created, it sets LeftClickCenterTool to -1
 * and turns on image auto-centering and AutoZoomExtents.
 */
using System.Drawing;
using AxCtxNextImageViewerLib;
using CtxNextImageViewerWrapper.Tools;
using System.ComponentModel;

namespace NEXTImage.Viewers
{
	[ToolboxItem(true)]
	public class ViewerOverview : Viewers.ViewerBase
	{
		private ToolRectangleAnts toolDetailMarker;
		public ToolRectangleAnts ToolDetailMarker
		{
			get
			{
				if (toolDetailMarker == null)
				{
					toolDetailMarker = new ToolRectangleAnts(this);
					// Colors are set only at construction, so colors a caller sets later persist.
					toolDetailMarker.SetColors(System.Drawing.Color.Red, System.Drawing.Color.Yellow);
				}
				return toolDetailMarker;
			}
		}

		private ToolRectangleSolid toolMainMarker;
		public ToolRectangleSolid ToolMainMarker
		{
			get
			{
				if (toolMainMarker == null)
				{
					toolMainMarker = new ToolRectangleSolid(this);
					toolMainMarker.Color = System.Drawing.Color.Red;
				}
				return toolMainMarker;
			}
		}



		#region Overrides

		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			this.LeftClickCenterTool = -1;
			this.AutoCenterImage = true;
			this.AutoZoomExtents = true;
		}

		#endregion
	}
}
