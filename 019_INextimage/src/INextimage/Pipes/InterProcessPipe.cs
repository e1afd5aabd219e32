/*
 * Combines two PipePair channels, work and status, into one endpoint that sends commands and
 * raises one event for commands received on either. With the default base name the four pipes are
 * Nextimage_Work_Command, Nextimage_Work_Result, Nextimage_Status_Command and
 * Nextimage_Status_Result. RemoteGetInfo goes over the status pair and every other command over
 * the work pair, so status queries don't wait behind a running work command. A send waits until
 * the other process's listener connects.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace INextimage.Pipes
{
    public class InterProcessPipe : IInterProcessPipe
    {
        internal readonly PipePair workPipePair;
        internal readonly PipePair statusPipePair;

        public InterProcessPipe(string baseName = "Nextimage")
        {
            workPipePair = new PipePair($@"{baseName}_Work");
            statusPipePair = new PipePair($@"{baseName}_Status");

            // The sender passed on to subscribers is the PipePair, not this object.
            workPipePair.CommandReceived += (sender, e) => CommandReceived?.Invoke(sender, e);
            statusPipePair.CommandReceived += (sender, e) => CommandReceived?.Invoke(sender, e);
        }

        public event EventHandler<CommandEventArgs> CommandReceived;

        /// <summary>
        /// Static, so these locks are shared by every instance in the process, whatever its base
        /// name. Each lets only one exchange per channel run at a time, so concurrent sends don't
        /// open competing pipes or mix their reads and writes.
        /// </summary>
        static readonly SemaphoreSlim sendWorkSemaphore = new SemaphoreSlim(1, 1);
        static readonly SemaphoreSlim sendStatusSemaphore = new SemaphoreSlim(1, 1);

        public async Task<Tuple<PipeCommandStatusType, string>> SendCommandAsync(CommandType command, string data = "", CancellationToken cancellationToken = default)
        {
            if (command == CommandType.RemoteGetInfo) 
            {
                return await this.SendCommandAsync(command, data, sendStatusSemaphore, statusPipePair, cancellationToken);
            }

            return await this.SendCommandAsync(command, data, sendWorkSemaphore, workPipePair, cancellationToken);
        }

        async Task<Tuple<PipeCommandStatusType,string>> SendCommandAsync(CommandType command, string data, SemaphoreSlim semaphore, PipePair pipePair, CancellationToken cancellationToken)
        {
            // Set only after WaitAsync succeeds, so a send cancelled while waiting doesn't release
            // a slot it never took.
            bool hasSemaphore = false;
            try 
            {
                await semaphore.WaitAsync(cancellationToken);
                hasSemaphore = true;
                return await pipePair.SendCommandAsync(command, data, cancellationToken);
            }
            finally 
            {
                if (hasSemaphore)
                {
                    semaphore.Release();
                }   
            }
        }

        public Task ListenForCommandsAsync(CancellationToken cancellationToken = default(CancellationToken)) => Task.Run(async () =>
        {
            // Both listeners start before either is awaited, so the two channels serve commands
            // concurrently.
            var statusListening = statusPipePair.ListenForCommandsAsync(cancellationToken);
            var workListening = workPipePair.ListenForCommandsAsync(cancellationToken);

            try
            {
                // Exceptions, cancellation included, are swallowed here and below, so the returned
                // task completes only after both listeners have ended.
                await statusListening;
            }
            catch {}

            try
            {
                await workListening;
            }
            catch { }
        });
    }
}
