/*
 * Wraps an alarm filter as fetch-session data and supplies Copy, which builds a new AlarmFilter
 * with fresh Condition and OrderBy objects, so replacing arrays or fields on the copy leaves the
 * source filter as it was. AlarmFetchSessionOldServer depends on this before it rewrites the
 * copy's conditions.
 */
namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// <remarks>Copied from old server AlarmFetchJob</remarks>
    /// <remarks>Internal usage only within the AlarmCacheController, do not use elsewhere</remarks>
    /// </summary>
    public class AlarmFetchSessionData : FetchSessionData<VideoOS.Platform.Proxy.Alarm.AlarmFilter>
    {
        /// <summary>
        /// The filter goes to the base class, which exposes it as Filter;
        /// AlarmFetchSessionOldServer reads it from there when it makes its copy.
        /// </summary>
        public AlarmFetchSessionData(VideoOS.Platform.Proxy.Alarm.AlarmFilter filter) : base(filter)
        {
        }

        /// <summary>
        /// Copy Filter data to FetchSessionData
        /// Used to ensure correct data in filter of a fetch session
        /// </summary>
        /// <returns></returns>
        public override VideoOS.Platform.Proxy.Alarm.AlarmFilter Copy(VideoOS.Platform.Proxy.Alarm.AlarmFilter filter)
        {
            VideoOS.Platform.Proxy.Alarm.AlarmFilter copyAlarmFilter = new VideoOS.Platform.Proxy.Alarm.AlarmFilter();
            // ExtensionData is assigned directly rather than rebuilt.
            copyAlarmFilter.ExtensionData = filter.ExtensionData;

            // A null Conditions array is not turned into an empty one, so the copy's Conditions
            // keeps the new filter's default.
            if (filter.Conditions != null)
            {
                VideoOS.Platform.Proxy.Alarm.Condition[] newConditionArray = new VideoOS.Platform.Proxy.Alarm.Condition[filter.Conditions.Length];

                // Each condition is rebuilt field by field at the same index, so count and order
                // match the source; for example, two source conditions give a two-element array of
                // new objects.
                for (int i = 0; i < filter.Conditions.Length; i++)
                {
                    var newCondition = new VideoOS.Platform.Proxy.Alarm.Condition();
                    newCondition.Operator = filter.Conditions[i].Operator;
                    newCondition.Target = filter.Conditions[i].Target;

                    // Value is assigned directly, so the copy holds the same value as the source
                    // condition.
                    newCondition.Value = filter.Conditions[i].Value;
                    newCondition.ExtensionData = filter.Conditions[i].ExtensionData;
                    newConditionArray[i] = newCondition;
                }

                copyAlarmFilter.Conditions = newConditionArray;
            }
            // Orders are copied the same way, and a null Orders array is likewise left unset.
            if (filter.Orders != null)
            {
                VideoOS.Platform.Proxy.Alarm.OrderBy[] newOrdersArray = new VideoOS.Platform.Proxy.Alarm.OrderBy[filter.Orders.Length];
                for (int i = 0; i < filter.Orders.Length; i++)
                {
                    var newOrder = new VideoOS.Platform.Proxy.Alarm.OrderBy();
                    newOrder.Order = filter.Orders[i].Order;
                    newOrder.Target = filter.Orders[i].Target;
                    newOrder.ExtensionData = filter.Orders[i].ExtensionData;
                    newOrdersArray[i] = newOrder;

                }
                copyAlarmFilter.Orders = newOrdersArray;
            }

            return copyAlarmFilter;
        }
    }
}
