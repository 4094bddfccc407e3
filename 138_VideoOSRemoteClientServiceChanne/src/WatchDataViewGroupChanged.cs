using System.Collections.Generic;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
	/// <summary>
	/// Channel for watching contents of an 'ViewGroupChanged' message
	/// </summary>
	public class WatchViewGroupChanged : Watch
	{
		/// <summary>
		/// Channel for watching contents of an 'ViewGroupChanged' message
		/// </summary>
		public WatchViewGroupChanged() : base("ViewGroupChanged", 
			new WatchDataViewGroupChanged("ViewGroupChanged")) { }
		/// <summary>
		/// Information about and expressions for event data.
		/// </summary>
		public new WatchDataViewGroupChanged Data { get { return (WatchDataViewGroupChanged)base.Data; } }
	}

	/// <summary>
	/// Event data class for events
	/// </summary>
	public class WatchDataViewGroupChanged : WatchData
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
		/// Expressions of parent group ID.
		/// </summary>
		public ExpressionParentGroupIDList ParentGroupIDExpressions { get; private set; }

		/// <summary>
		/// Same setup as the other watch data classes, but the third list filters on parent group
		/// ID. Each list must get HandleExpressionUpdated, or edits to it go unreported.
		/// </summary>
		internal WatchDataViewGroupChanged(string messageTypeName) : base(messageTypeName)
		{
			ConfigIDExpressions = new ExpressionConfigIDList();
			ConfigIDExpressions.ExpressionUpdated = HandleExpressionUpdated;
			ConfigChangeExpressions = new ExpressionConfigChangeList();
			ConfigChangeExpressions.ExpressionUpdated = HandleExpressionUpdated;
			ParentGroupIDExpressions = new ExpressionParentGroupIDList();
			ParentGroupIDExpressions.ExpressionUpdated = HandleExpressionUpdated;
		}
		/// <summary>
		/// Returns all the ExpressionLists associated with this message. 
		/// </summary>
		public override IEnumerable<ExpressionList> BaseExpressions
		{
			get
			{
				// Order is IDs, change kinds, parent group IDs. Any list created in the
				// constructor has to appear here too, since this getter is how callers of
				// BaseExpressions reach the lists.
				yield return ConfigIDExpressions;
				yield return ConfigChangeExpressions;
				yield return ParentGroupIDExpressions;
			}
		}
	}
}
