/*
 * Checks the Scheduler. A due task runs on its own and receives its id, a cancelled task never
 * runs, and a delay longer than the thread pool's longest wait is still accepted.
 */
using System;
using System.Threading;
using VideoOS.Common.Interfaces.Scheduler;
using VideoOS.Vms.Utilities.Scheduler;
using Xunit;

namespace VideoOS.Tests.VmsUtilities
{
	public class SchedulerTests
	{
		/// <summary>
		/// Stores the id it was run with and sets Ran, so the test can block until the scheduler
		/// calls it.
		/// </summary>
		private class RecordingTask : ISchedulable
		{
			public readonly ManualResetEventSlim Ran = new ManualResetEventSlim();
			public Guid RanWithId = Guid.Empty;

			public void ProcessTask(Guid TaskId)
			{
				RanWithId = TaskId;
				Ran.Set();
			}
		}

		[Fact]
		public void DueTaskRunsWithItsIdAndCancelledTaskDoesNot()
		{
			using (var scheduler = new Scheduler())
			{
				var cancelled = new RecordingTask();
				var due = new RecordingTask();
				// The cancelled task is due first, so cancelling it moves the wait on to the later one.
				Guid cancelledId = scheduler.ScheduleTask(cancelled, TimeSpan.FromMilliseconds(100));
				Guid dueId = scheduler.ScheduleTask(due, 200L);

				// CancelTask returns the cancelled task, and only the other task stays scheduled.
				Assert.Same(cancelled, scheduler.CancelTask(cancelledId));
				Assert.Single(scheduler.GetAllScheduledTasks());

				// Waits up to ten seconds for the due task, then 300 more milliseconds to show
				// that the cancelled one stays silent.
				Assert.True(due.Ran.Wait(TimeSpan.FromSeconds(10)));
				Assert.Equal(dueId, due.RanWithId);
				Assert.False(cancelled.Ran.Wait(300));
				// Once a task has run, FindTask no longer finds it.
				Assert.Null(scheduler.FindTask(dueId));
			}
		}

		[Fact]
		public void TaskDueLaterThanTheLongestPoolWaitIsScheduled()
		{
			using (var scheduler = new Scheduler())
			{
				// The pool waits at most Int32.MaxValue ms, about 24.8 days.
				Guid id = scheduler.ScheduleTask(new RecordingTask(), TimeSpan.FromDays(30));

				Assert.NotNull(scheduler.FindTask(id));
			}
		}
	}
}
