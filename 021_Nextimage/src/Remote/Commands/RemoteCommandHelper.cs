using System.Windows.Forms;
using IxnoRel.StateMachine;
using static IxnoRel.StateMachine.RemoteHandler;
using static IxnoRel.Settings.TaskTab;

namespace Nextimage.Remote.Commands
{
	public static class RemoteCommandHelper
	{
		/// <summary>
		/// Copy and Set map to their own states; every other tab counts as Preview.
		/// </summary>
		public static RemoteHandler.StateType GetState(IxnoRel.Settings.TaskTab.Visible mode)
		{
			switch (mode)
			{
				case IxnoRel.Settings.TaskTab.Visible.Copy:
					return StateType.Copy;
				case IxnoRel.Settings.TaskTab.Visible.Set:
					return StateType.Set;
				default:
					return StateType.Preview;
			}
		}
		
	}
}
