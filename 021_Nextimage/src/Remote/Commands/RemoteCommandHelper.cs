using System.Windows.Forms;
using IxnoRel.StateMachine;
using static IxnoRel.StateMachine.RemoteHandler;
using static IxnoRel.Settings.TaskTab;

namespace Nextimage.Remote.Commands
{
	public static class RemoteCommandHelper
	{
		/// <summary>
		/// Copy maps to its own state; every other tab counts as Scan.
		/// </summary>
		public static RemoteHandler.StateType GetState(IxnoRel.Settings.TaskTab.Visible mode)
		{
			switch (mode)
			{
				case IxnoRel.Settings.TaskTab.Visible.Copy:
					return StateType.Copy;
				default:
					return StateType.Scan;
			}
		}
		
	}
}
