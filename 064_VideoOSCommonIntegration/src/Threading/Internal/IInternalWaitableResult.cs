namespace VideoOS.Common.Integration.Threading.Internal
{
	/// <summary>
	/// Used by the SmartThreadPool to test if a waitable result implements the GetWorkItemResult() method.
	/// </summary>
	internal interface IInternalWaitableResult
	{
		/// <summary>
		/// Get the work item result
		/// </summary>
		/// <returns>The work item result</returns>
		IWorkItemResult GetWorkItemResult();
	}
}
