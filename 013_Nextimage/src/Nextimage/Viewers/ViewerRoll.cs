/*
 * Viewer that fills its parent and raises ViewerTimerUpdate on every base timer update, before the
 * base update runs.
 */
using AxCtxNextImageViewerLib;
using CtxNextImageViewerWrapper.Tools;
using System.Runtime.CompilerServices;

namespace NEXTImage.Viewers
{
	public class ViewerRoll : Viewers.ViewerBase
	{
		public event System.EventHandler ViewerTimerUpdate;


		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			this.Dock = System.Windows.Forms.DockStyle.Fill;
		}

		protected override void ViewerTimerUpdateViewer()
		{
			// The local copy keeps an unsubscribe after the null check from causing a call on
			// null.
			System.EventHandler handler = ViewerTimerUpdate;
			if (handler != null)
			{
				handler(this, new System.EventArgs());
			}


			base.ViewerTimerUpdateViewer();
		}
	}
}
