/*
 * Lets a caller stop waiting for a task when a cancellation token fires, while the task itself
 * keeps running.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Transact.Common.Utilities
{
	/// <summary>
	/// Task Extensions: https://stackoverflow.com/questions/4238345/asynchronously-wait-for-task-to-complete-with-timeout
	/// </summary>
	public static class TaskExtensions
	{
		/// <param name="task">The task.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		public static async Task<T> WithCancellation<T>(this Task<T> task, CancellationToken cancellationToken)
		{
			// Completes only when the token is cancelled; its bool result is never read.
			var tcs = new TaskCompletionSource<bool>();

			// If the token is already cancelled, Register runs the callback at once; disposing the
			// registration after the wait detaches the callback.
			using (cancellationToken.Register(s => ((TaskCompletionSource<bool>)s).TrySetResult(true), tcs))
			{
				// WhenAny returns whichever task finished first; if that is not the original task,
				// cancellation won.
				if (task != await Task.WhenAny(task, tcs.Task))
				{
					// Observes any later fault of the task that is no longer awaited, so its
					// exception is not left unobserved.
					task.ContinueWith(t => ObserveExceptions(t), TaskContinuationOptions.OnlyOnFaulted);
					throw new OperationCanceledException(cancellationToken);
				}
			}

			// The task has finished by now, so awaiting it passes on its result, fault or
			// cancellation.
			return await task;
		}

		private static void ObserveExceptions<T>(Task<T> task)
		{
			task.Exception?.Handle(_ => true);
		}
	}
}
