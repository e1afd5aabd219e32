/*
 * Cancels the open set on a remote request. Execute refuses with WrongState when no set is open.
 * Otherwise it queues the work on the form's GUI thread and reports Ok before that work runs, so
 * the set can change state in between.
 */
using System;
using IxnoRel.StateMachine;
using Galretia.SetupPanel;
using Galretia.SetupPanel.ActionPanel;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    internal class RemoteDeleteSetCommand : RemoteCommand
    {
        public RemoteDeleteSetCommand(CommandType type)
            : base(type)
        {
        }

        public NextimageForm MainForm { get; set; }

        public IActionPanelHandler ActionPanelHandler { get; set; }

        public SetHandler SetHandler { get; set; }

        public RemoteHandler Remote { get; set; }

        public override void Execute()
        {
            // The check runs on the calling thread; Result is left untouched on this path.
            if (!SetHandler.IsOpen)
            {
                CommandStatus = PipeCommandStatusType.WrongState;
                return;
            }
            MainForm.BeginInvoke(new Action(ExecuteInGuiThread));

            Result = "";
            CommandStatus = PipeCommandStatusType.Ok;
        }

        private void ExecuteInGuiThread()
        {
            // With both set mode and batch mode on, batch mode is turned off and back on,
            // producing two value changes while it ends up on. The same sequence precedes Finish
            // in RemotePrintCommand.
            if (ActionPanelHandler.SetMode.Value && ActionPanelHandler.BatchMode.Value)
            {
                ActionPanelHandler.BatchMode.Value = false;
                ActionPanelHandler.BatchMode.Value = true;
            }
            ActionPanelHandler.Cancel();
            // After the cancel the remote session ends (None, its thumbnails removed) with the
            // set flag true; the next remote scan starts a new one.
            Remote.SetCurrentState(RemoteHandler.StateType.None, true);
        }
    }
}
