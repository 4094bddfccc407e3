using System.Collections.Generic;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
	/// <summary>
	/// Channel for watching contents of an 'ViewItemChanged' message
	/// </summary>
	public class WatchViewItemChanged : Watch
	{
		/// <summary>
		/// Channel for watching contents of an 'ViewItemChanged' message
		/// </summary>
		public WatchViewItemChanged() : base("ViewItemChanged", 
			new WatchDataViewItemChanged("ViewItemChanged")) { }
		/// <summary>
		/// Information about and expressions for event data.
		/// </summary>
		public new WatchDataViewItemChanged Data { get { return (WatchDataViewItemChanged)base.Data; } }
	}

	/// <summary>
	/// Event data class for events
	/// </summary>
	public class WatchDataViewItemChanged : WatchData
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
		/// Expressions of view ID.
		/// </summary>
		public ExpressionViewIDList ViewIDExpressions { get; private set; }

		/// <summary>
		/// The third list filters on view ID. All three lists share the one HandleExpressionUpdated
		/// callback, so a change in any of them is reported the same way.
		/// </summary>
		internal WatchDataViewItemChanged(string messageTypeName) : base(messageTypeName)
		{
			ConfigIDExpressions = new ExpressionConfigIDList();
			ConfigIDExpressions.ExpressionUpdated = HandleExpressionUpdated;
			ConfigChangeExpressions = new ExpressionConfigChangeList();
			ConfigChangeExpressions.ExpressionUpdated = HandleExpressionUpdated;
			ViewIDExpressions = new ExpressionViewIDList();
			ViewIDExpressions.ExpressionUpdated = HandleExpressionUpdated;
		}
		/// <summary>
		/// Returns all the ExpressionLists associated with this message. 
		/// </summary>
		public override IEnumerable<ExpressionList> BaseExpressions
		{
			get 
			{
				// Yields IDs, change kinds and view IDs in that order. A list added in the
				// constructor but not here is left out of BaseExpressions.
				yield return ConfigIDExpressions;
				yield return ConfigChangeExpressions;
				yield return ViewIDExpressions;
			}
		}
	}
}
