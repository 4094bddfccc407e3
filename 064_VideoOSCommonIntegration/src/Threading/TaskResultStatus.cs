namespace VideoOS.Common.Integration.Threading
{
	/// <summary>
	/// Result status of an asynchronous task.
	/// </summary>
	public enum TaskResultStatus
	{
		/// <summary>
		/// Undefined.
		/// </summary>
		Undefined,
		/// <summary>
		/// The task succeeded.
		/// </summary>
		Succeeded,
		/// <summary>
		/// The task failed.
		/// </summary>
		Failed,
		/// <summary>
		/// The task was aborted.
		/// </summary>
		Aborted
	}
}
