using System;
using System.Collections.Generic;
using VideoOS.Management.VmoClient;

namespace VideoOS.Server
{
	/// <summary>
	/// Provides methods to initialize, start and monitor completion of a set of asynchronous tasks.
	/// </summary>
	internal interface IAsyncTaskMonitor
	{
		/// <summary>
		/// Occurs when all tasks completed.
		/// </summary>
		event EventHandler TasksCompleted;

		/// <summary>
		/// Occurs when the monitor timeout has elapsed before all tasks completed.
		/// </summary>
		event EventHandler TimeoutElapsed;

		/// <summary>
		/// Occurs when a task completed. It gets triggered once for each completed task.
		/// </summary>
		event EventHandler<IAsyncTask> TaskCompleted;

		/// <summary>
		/// Gets a value indicating whether the monitor has been started.
		/// </summary>
		bool Started { get; }

		/// <summary>
		/// Gets a value indicating whether the monitor has been initialized.
		/// </summary>
		bool Initialized { get; }

		/// <summary>
		/// Gets a value indicating whether the monitor has finished.
		/// </summary>
		bool Finished { get; }

		/// <summary>
		/// Gets or sets a custom state object added to the completion event arguments.
		/// </summary>
		object ContextState { get; set; }

		/// <summary>
		/// Asynchronously starts the monitor.
		/// </summary>
		/// <param name="timeout">Maximum time to wait for all tasks to complete before timing out, or <see cref="TimeSpan.Zero"/> to wait indefinitely.</param>
		void Start(TimeSpan timeout);

		/// <summary>
		/// Initializes the monitor. Tasks cannot be initialized twice.
		/// </summary>
		/// <param name="tasks">The tasks to monitor.</param>
		void Initialize(IEnumerable<IAsyncTask> tasks);
	}
}
