using System.Collections.Generic;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
	/// <summary>
	/// Class for watching a generic message, and accessing data within it.
	/// </summary>
	public class WatchGeneric : Watch
	{
		/// <summary>
		/// Class for watching a generic message, and accessing data within it.
		/// </summary>
		public WatchGeneric(string messageTypeName) : 
			base(messageTypeName, new WatchDataGeneric(messageTypeName))
		{

		}
		/// <summary>
		/// Information about and expressions for message data.
		/// </summary>
		public WatchDataGeneric Data { get { return (WatchDataGeneric)base.Data; } }
	}

	/// <summary>
	/// Generic message data class.
	/// </summary>
	public class WatchDataGeneric : WatchData
	{
		/// <summary>
		/// Expressions on string with data in the message.
		/// </summary>
		public ExpressionStringList Expressions { get; private set; }

		/// <summary>
		/// The single string filter list is wired to HandleExpressionUpdated before the object is
		/// returned, so edits to it are reported from the start.
		/// </summary>
		internal WatchDataGeneric(string messageTypeName) : base(messageTypeName)
		{
			Expressions = new ExpressionStringList();
			Expressions.ExpressionUpdated = HandleExpressionUpdated;
		}
		/// <summary>
		/// Returns all the ExpressionLists associated with this message. 
		/// </summary>
		public override IEnumerable<ExpressionList> BaseExpressions
		{
			get
			{
				// This is the only list this message type exposes, so BaseExpressions always
				// yields exactly one list.
				yield return Expressions;
			}
		}
	}

}
