using System;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Server
{
	/// <summary>
	/// Server task support.
	/// </summary>
	internal interface ITaskHandling
	{
		/// <summary>
		/// Gets the pending tasks.
		/// </summary>
		/// <param name="serviceId">The service id.</param>
        /// <param name="sequenceNumber">Get tasks added since sequenceNumber, used to improve speed.</param>
		/// <returns>An array of server tasks.</returns>
		ServerTaskDto[] GetPendingTasks(Guid serviceId, long sequenceNumber);

		/// <summary>
		/// Removes the task.
		/// </summary>
		/// <param name="taskId">The task id.</param>
		void RemoveTask(long taskId);
	}
}
