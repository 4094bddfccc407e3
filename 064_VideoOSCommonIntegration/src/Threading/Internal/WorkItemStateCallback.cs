namespace VideoOS.Common.Integration.Threading.Internal
{
	/// <summary>
	/// Represents the method that is invoked when the state of a work item changes.
	/// </summary>
	internal delegate void WorkItemStateCallback(WorkItem workItem);
}
