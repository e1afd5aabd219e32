/*
 * Sends one command and its data over the inter-process pipe and stores the returned status and
 * result on the command itself. Execute blocks the calling thread on the task until the pipe
 * replies.
 */
using INextimage.Pipes;
using INextimage.Status;

namespace ScannerWebRemoteControl.Utilities {
    public class PipeCommand : INextimage.Pipes.CommandEventArgs {
        public IInterProcessPipe Pipe { get; set; }
        public PipeCommandFactory Factory { get; set; }

        public virtual PipeCommandStatusType DoExecute() {
            Execute();
            return CommandStatus;
        }

        protected virtual void Execute() {
            var task = Pipe.SendCommandAsync(Command, Data);
            CommandStatus = task.Result.Item1;
            Result = task.Result.Item2;
        }
    }
}
