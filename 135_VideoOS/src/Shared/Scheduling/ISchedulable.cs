/*
 * Lets a scheduler call back an object with a task Guid.
 */
using System;

namespace VideoOS.Shared.Scheduling
{
	public interface ISchedulable
	{
		void ProcessTask(Guid TaskId);
	}
}
