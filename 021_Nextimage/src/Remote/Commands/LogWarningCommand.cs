using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    /// <summary>
    /// Writes the text the web remote sends (Data) to the program's log as a warning.
    /// </summary>
    public class LogWarningCommand : RemoteCommand
    {
        public LogWarningCommand(CommandType type)
            : base(type)
        {
        }

        public override void Execute()
        {
            CtxLog.Log.Warning(Data);
            CommandStatus = PipeCommandStatusType.Ok;
        }
    }
}
