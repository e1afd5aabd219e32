/*
 * Carries one request and reply exchange over two one-way named pipes derived from a base name.
 * The sender opens a server on the command pipe, writes the command name and its data, and closes
 * it. It then connects as a client to the result pipe to read back a status and an answer. The
 * listener does the mirror image, raises CommandReceived between the two halves and sends whatever
 * the handler left in the event args. Both sides must read and write these fields in exactly this
 * order.
 */
using System;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;

namespace INextimage.Pipes
{
    class PipePair
    {
        readonly string commandPipeName;
        readonly string resultPipeName;

        public PipePair(string baseName)
        {
            this.commandPipeName = $@"{baseName}_Command";
            this.resultPipeName = $@"{baseName}_Result";
        }

        public event EventHandler<CommandEventArgs> CommandReceived;

        public async Task<Tuple<PipeCommandStatusType, string>> SendCommandAsync(CommandType command, string data = "", CancellationToken cancellationToken = default)
        {
            using (var server = new NamedPipeServerStream(commandPipeName))
            {
                await server.WaitForConnectionAsync(cancellationToken);
                await server.WriteStringAsync(command.ToString(), cancellationToken);
                await server.WriteStringAsync(data, cancellationToken);
            }

            using (var client = new NamedPipeClientStream(resultPipeName))
            {
                await client.ConnectAsync(cancellationToken);
                // If the status text doesn't parse, status stays at the enum's default, Ok.
                Enum.TryParse(await client.ReadStringAsync(cancellationToken), out PipeCommandStatusType status);
                var answer = await client.ReadStringAsync(cancellationToken);

                return new Tuple<PipeCommandStatusType, string>(status, answer);
            }
        }

        public async Task ListenForCommandsAsync(CancellationToken cancellationToken = default)
        {
            // Each pass handles one full exchange; an exception from a pass ends the loop and
            // faults the returned task.
            while(!cancellationToken.IsCancellationRequested)
            {
                await this.ReceiveCommandAsync(cancellationToken);
            }
        }

        internal async Task ReceiveCommandAsync(CancellationToken cancellationToken = default)
        {
            var command = CommandType.Unknown;
            string data;
            using (var client = new NamedPipeClientStream(commandPipeName))
            {
                await client.ConnectAsync(cancellationToken);
                // Enum.Parse throws for a name this build doesn't know, so both processes need
                // matching CommandType names.
                command = (CommandType)Enum.Parse(typeof(CommandType), await client.ReadStringAsync(cancellationToken));
                data = await client.ReadStringAsync(cancellationToken);
            }

            // The reply server opens only after the command pipe is closed, matching the sender,
            // which connects to the result pipe after finishing its writes.
            using (var server = new NamedPipeServerStream(resultPipeName))
            {
                await server.WaitForConnectionAsync(cancellationToken);
                var args = new CommandEventArgs { Command = command, Data = data, Result = null };
                // Handlers run synchronously inside Invoke, so they must set Result and
                // CommandStatus before returning, because later changes are not sent. With no
                // handler the reply is Ok with a null result, which travels as length -1.
                if (!cancellationToken.IsCancellationRequested)
                {
                    this.CommandReceived?.Invoke(this, args);
                }

                await server.WriteStringAsync(args.CommandStatus.ToString(), cancellationToken);
                await server.WriteStringAsync(args.Result, cancellationToken);
            }
        }
    }
}
