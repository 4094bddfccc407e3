namespace VideoOS.Common.Integration.Threading
{
	/// <summary>
	/// Represents the method that is invoked whenever a WorkItemsGroup becomes idle.
	/// </summary>
	public delegate void WorkItemsGroupIdleHandler(IWorkItemsGroup workItemsGroup);
}
