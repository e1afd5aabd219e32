/*
 * Contract for a two-way command channel: send a command and await its status and answer, or
 * listen and raise CommandReceived.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace INextimage.Pipes
{
    public interface IInterProcessPipe
    {
        event EventHandler<CommandEventArgs> CommandReceived;
        Task ListenForCommandsAsync(CancellationToken cancellationToken = default);
        Task<Tuple<PipeCommandStatusType,string>> SendCommandAsync(CommandType command, string data = "", CancellationToken cancellationToken = default);
    }
}
