/*
 * Cancels the current action-panel operation for the remote: Execute queues Cancel onto the main
 * form's UI thread with BeginInvoke and returns at once with an empty result and NotSet status, so
 * the reply does not wait for the cancel.
 */
using static IxnoRel.Settings.TaskTab;
using IxnoRel.StateMachine;
using CtxLog;
using System;
using WindowsForms = System.Windows.Forms;

namespace Nextimage.Remote.Commands
{
	class RemoteCancelCommand : RemoteCommand
	{
		public RemoteCancelCommand(INextimage.Pipes.CommandType type) : base(type) { }

		public NextimageForm MainForm { get; set; }
		public IxnoRel.StateMachine.RemoteHandler Remote { get; set; }
		public Visible Mode { get; set; }

		public override void Execute()
		{
			this.MainForm.BeginInvoke(new Action(() => this.ExecuteInGuiThread()));
			Result = "";
			this.CommandStatus = INextimage.Pipes.PipeCommandStatusType.NotSet;
		}

		private void ExecuteInGuiThread()
		{
			MainForm.ActionPanelHandler.ActionPanelViewModel.Cancel();
		}
	}
}
