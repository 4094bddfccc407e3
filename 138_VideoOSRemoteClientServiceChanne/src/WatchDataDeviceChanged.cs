using System.Collections.Generic;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
	/// <summary>
	/// Watch for configuration changed on devices.
	/// </summary>
	public class WatchDataDeviceChanged : WatchData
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
		/// Expression on DeviceType.
		/// </summary>
		public ExpressionDeviceTypeList DeviceTypeExpressions { get; private set; }

		/// <summary>
		/// Every filter list created here gets the same HandleExpressionUpdated callback, so an
		/// edit to any of them is reported through this watch data. A list added without that
		/// assignment would change silently.
		/// </summary>
		internal WatchDataDeviceChanged(string messageName) : base(messageName)
		{
			ConfigIDExpressions = new ExpressionConfigIDList();
			ConfigIDExpressions.ExpressionUpdated = HandleExpressionUpdated;
			ConfigChangeExpressions = new ExpressionConfigChangeList();
			ConfigChangeExpressions.ExpressionUpdated = HandleExpressionUpdated;
			DeviceTypeExpressions = new ExpressionDeviceTypeList();
			DeviceTypeExpressions.ExpressionUpdated = HandleExpressionUpdated;
		}

		/// <summary>
		/// Returns all the ExpressionLists associated with this message.  
		/// </summary>
		public override IEnumerable<ExpressionList> BaseExpressions
		{
			// The iterator runs anew on each enumeration and yields the current property values in
			// this fixed order: IDs, change kinds, device types.
			get
			{
				// Each list created in the constructor has to be yielded here as well; a list left
				// out of this getter is not returned to callers of BaseExpressions.
				yield return ConfigIDExpressions;
				yield return ConfigChangeExpressions;
				yield return DeviceTypeExpressions;
			}
		}
	}
}
