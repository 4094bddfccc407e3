/*
 * Typed handle to a queued work item, used to wait for and read its result, cancel it, and read
 * its state, priority and completion flags.
 */
using System;
using System.Threading;

namespace VideoOS.Common.Integration.Threading
{
	public interface IWorkItemResult<TResult> : IWaitableResult
	{
		/// <summary>
		/// These overloads vary the wait limit (milliseconds or TimeSpan), the exitContext flag and
		/// an optional cancel WaitHandle.
		/// </summary>
		TResult GetResult();
		TResult GetResult(int millisecondsTimeout, bool exitContext);
		TResult GetResult(TimeSpan timeout, bool exitContext);
		TResult GetResult(int millisecondsTimeout, bool exitContext, WaitHandle cancelWaitHandle);
		TResult GetResult(TimeSpan timeout, bool exitContext, WaitHandle cancelWaitHandle);

		/// <summary>
		/// Same five shapes as above, each also returning an Exception through the out parameter.
		/// </summary>
		TResult GetResult(out Exception exception);
		TResult GetResult(int millisecondsTimeout, bool exitContext, out Exception exception);
		TResult GetResult(TimeSpan timeout, bool exitContext, out Exception exception);
		TResult GetResult(int millisecondsTimeout, bool exitContext, WaitHandle cancelWaitHandle, out Exception exception);
		TResult GetResult(TimeSpan timeout, bool exitContext, WaitHandle cancelWaitHandle, out Exception exception);

		bool IsCompleted { get; }

		bool IsCanceled { get; }

		object State { get; }

		/// <summary>
		/// The second overload adds the abortExecution choice.
		/// </summary>
		bool Cancel();
		bool Cancel(bool abortExecution);

		WorkItemPriority WorkItemPriority { get; }

		TResult Result { get; }

		object Exception { get; }
	}
}
