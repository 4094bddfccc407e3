namespace VideoOS.Common.Integration.Threading.Internal
{
	/// <summary>
	/// Represents an interface that return the work item priority of the implementer.
	/// </summary>
	public interface IHasWorkItemPriority
	{
		/// <summary>
		/// Gets the work item result priority.
		/// </summary>
		WorkItemPriority WorkItemPriority
		{
			// Getter only, so this interface exposes the priority without allowing it to be set.
			get;
		}
	}
}
