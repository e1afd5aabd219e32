/*
 * Serves as the base for remote pipe commands. The constructor records the command type, and the
 * default Execute reports WrongState with a fixed result unless overridden.
 */
using INextimage.Pipes;

namespace Nextimage.Remote.Commands
{
    public abstract class RemoteCommand : CommandEventArgs
    {
        protected RemoteCommand(CommandType type)
        {
            Command = type;
        }

        public virtual void Execute()
        {
            CommandStatus = PipeCommandStatusType.WrongState;
            Result = "Nothing done";
        }
    }
}
