/*
 * Passes Data to Remote.DeleteScan on the main form's GUI thread. Ok and an empty result are
 * reported as soon as the call is queued, so the status says nothing about the deletion itself.
 */
using System;
using IxnoRel.StateMachine;
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    internal class RemoteDeleteCommand : RemoteCommand
    {
        public RemoteDeleteCommand(CommandType type)
            : base(type)
        {
        }

        public NextimageForm MainForm { get; set; }

        public RemoteHandler Remote { get; set; }

        public override void Execute()
        {
            MainForm.BeginInvoke(new Action(ExecuteInGuiThread));

            Result = "";
            CommandStatus = PipeCommandStatusType.Ok;
        }

        private void ExecuteInGuiThread()
        {
            Remote.DeleteScan(Data);
        }
    }
}
