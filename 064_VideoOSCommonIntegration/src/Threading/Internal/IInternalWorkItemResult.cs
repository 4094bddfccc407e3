namespace VideoOS.Common.Integration.Threading.Internal
{
	/// <summary>
	/// Used by the SmartThreadPool to test if a work item result supports events.
	/// </summary>
	internal interface IInternalWorkItemResult
	{
		/// <summary>
		/// An event to call when the job is started.
		/// </summary>
		event WorkItemStateCallback OnWorkItemStarted;

		/// <summary>
		/// An event to call after the job is completed and after the POST_EXECUTE callback returned.
		/// </summary>
		event WorkItemStateCallback OnWorkItemCompleted;
	}
}
