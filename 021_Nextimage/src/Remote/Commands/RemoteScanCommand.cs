/*
 * Starts a scan or copy from a remote request, queued on the GUI thread with Ok reported
 * immediately. There, the remote handler's state is first set from Mode and the current set-mode
 * flag, and only then is Start called. This ordering puts the state in place before the action
 * starts.
 */
using System;
using static IxnoRel.Settings.TaskTab;
using IxnoRel.StateMachine;
using Galretia.SetupPanel.ActionPanel;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public class RemoteScanCommand : RemoteCommand
    {
        public RemoteScanCommand(CommandType type)
            : base(type)
        {
        }

        public NextimageForm MainForm { get; set; }

        public RemoteHandler Remote { get; set; }

        public Visible Mode { get; set; }

        public IActionPanelHandler ActionPanelHandler { get; set; }

        public override void Execute()
        {
            MainForm.BeginInvoke(new Action(ExecuteInGuiThread));

            Result = "";
            CommandStatus = PipeCommandStatusType.Ok;
        }

        private void ExecuteInGuiThread()
        {
            Remote.SetCurrentState(RemoteCommandHelper.GetState(Mode), ActionPanelHandler.SetMode.Value);
            MainForm.ActionPanelHandler.ActionPanelViewModel.Start();
        }
    }
}
