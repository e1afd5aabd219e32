/*
 * Triggers Finish on the action panel from a remote request, queued on the GUI thread. Ok is
 * reported before the queued work runs. In any mode other than Copy the queued work returns
 * without effect, yet the status is still Ok.
 */
using System;
using static IxnoRel.Settings.TaskTab;
using IxnoRel.StateMachine;
using Galretia.SetupPanel.ActionPanel;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    internal class RemotePrintCommand : RemoteCommand
    {
        public RemotePrintCommand(CommandType type)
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
            if (Mode != Visible.Copy)
            {
                return;
            }
            // Turns batch mode off and back on when set mode and batch mode are both on, before
            // finishing.
            if (ActionPanelHandler.SetMode.Value && ActionPanelHandler.BatchMode.Value)
            {
                ActionPanelHandler.BatchMode.Value = false;
                ActionPanelHandler.BatchMode.Value = true;
            }
            MainForm.ActionPanelHandler.ActionPanelViewModel.Finish();
        }
    }
}
