using System;
using VideoOS.Shared;


namespace VideoOS.Shared.Scheduling
{
	/// <summary>
	/// Contains information about a planned task.
	/// </summary>
	public class TaskInfo
	{
		/// <summary>
		/// Id of the task
		/// </summary>
		public System.Guid TaskId;
		/// <summary>
		/// Task or null if sleep command
		/// </summary>
		public ISchedulable Task;
		/// <summary>
		/// Time the latest task was started
		/// </summary>
		public System.DateTime TimeStamp;

		/// <summary>
		/// Initialize a new instance of TaskInfo
		/// </summary>
		/// <param name="taskId">Id of the task</param>
		/// <param name="task">Task or null if sleep command</param>
		/// <param name="timeStamp">Time the latest task was started</param>
		public TaskInfo(System.Guid taskId, ISchedulable task, System.DateTime timeStamp)
		{
			// Fields are public and mutable; callers may change them after construction.
			TaskId = taskId;
			Task = task;
			TimeStamp = timeStamp;
		}
	}
}
