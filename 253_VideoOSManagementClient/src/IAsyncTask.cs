using System;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Interface for asynchronous operations
    /// </summary>
	public interface IAsyncTask
	{
        /// <summary>
        /// Gets the target - e.g. recording storage.
        /// </summary>
		Guid Target{get;}

        /// <summary>
        /// Gets the percent completed.
        /// </summary>
		int PercentCompleted{get;}

        /// <summary>
        /// Gets the name.
        /// </summary>
		string Name{get;}

        /// <summary>
        /// Gets the name of the entity.
        /// </summary>
		string EntityName{get;}
	}
}
