using System;
using System.Threading;
using System.Threading.Tasks;

namespace Nextimage.ExtensionMethods
{
    /// <summary>
    /// Provides common and often used <see cref="Task"/> extensions for easier management
    /// </summary>
    public static class TaskExtensions
    {
        /// <summary>
        /// Enables to cancel waiting for this task
        /// </summary>
        public static async Task<T> WithCancellation<T>(this Task<T> task, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<bool>();

            // The registration is disposed when the wait ends, so a later cancel does not touch
            // this completion source.
            using (cancellationToken.Register(state => ((TaskCompletionSource<bool>)state).TrySetResult(true), tcs))
            {
                // Only waiting stops on cancellation; the task itself keeps running and its result
                // or fault is ignored.
                if (task != await Task.WhenAny(task, tcs.Task))
                {
                    throw new OperationCanceledException(cancellationToken);
                }
            }

            // The task has completed here, so Result does not block; a faulted task throws an
            // AggregateException from it.
            return task.Result;
        }
    }
}
