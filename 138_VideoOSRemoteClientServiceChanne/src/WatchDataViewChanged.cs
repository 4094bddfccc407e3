using System.Collections.Generic;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
	/// <summary>
	/// Channel for watching contents of an 'ViewChanged' message
	/// </summary>
	public class WatchViewChanged : Watch
	{
		/// <summary>
		/// Channel for watching contents of an 'ViewChanged' message
		/// </summary>
		public WatchViewChanged() : base("ViewChanged",
			new WatchDataViewChanged("ViewChanged")) { }
		/// <summary>
		/// Information about and expressions for event data.
		/// </summary>
		public new WatchDataViewChanged Data { get { return (WatchDataViewChanged)base.Data; } }
	}

	/// <summary>
	/// Event data class for events
	/// </summary>
	public class WatchDataViewChanged : WatchData
	{
		/// <summary>
		/// Expressions of IDs.
		/// </summary>
		public ExpressionConfigIDList ConfigIDExpressions { get; private set; }
		/// <summary>
		/// Expressions of configuration change.
		/// </summary>
		public ExpressionConfigChangeList ConfigChangeExpressions { get; private set; }
		/// <summary>
		/// Expressions of view group ID.
		/// </summary>
		public ExpressionViewGroupIDList ViewGroupIDExpressions { get; private set; }

		/// <summary>
		/// Each of the three filter lists is created and given the shared HandleExpressionUpdated
		/// callback. Skipping the assignment for one list would let it change without this watch
		/// data being told.
		/// </summary>
		internal WatchDataViewChanged(string messageTypeName) : base(messageTypeName)
		{
			ConfigIDExpressions = new ExpressionConfigIDList();
			ConfigIDExpressions.ExpressionUpdated = HandleExpressionUpdated;
			ConfigChangeExpressions = new ExpressionConfigChangeList();
			ConfigChangeExpressions.ExpressionUpdated = HandleExpressionUpdated;
			ViewGroupIDExpressions = new ExpressionViewGroupIDList();
			ViewGroupIDExpressions.ExpressionUpdated = HandleExpressionUpdated;
		}
		/// <summary>
		/// Returns all the ExpressionLists associated with this message. 
		/// </summary>
		public override IEnumerable<ExpressionList> BaseExpressions
		{
			get
			{
				// Yields the lists in a fixed order: IDs, change kinds, then view group IDs. A new
				// list added to the constructor must also be yielded here, or callers of
				// BaseExpressions will not get it.
				yield return ConfigIDExpressions;
				yield return ConfigChangeExpressions;
				yield return ViewGroupIDExpressions;
			}
		}
	}
}
