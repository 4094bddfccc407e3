using System.Linq;
using Domain = VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.Event.Server.WebService.Alarm
{
    /// <summary>
    /// The alarm contract's search groups and orders as the common domain's (102), which the event line
    /// search filter takes: the same data contracts, and enums of the same values.
    /// </summary>
    internal static class SearchContractExtensions
    {
        internal static Domain.SearchGroup ToDomain(this SearchGroup group)
        {
            return group == null ? null : new Domain.SearchGroup
            {
                SearchElements = group.SearchElements?.Select(e => new Domain.SearchElement { SearchTarget = e.SearchTarget, SearchOperator = (Domain.SearchOperator)e.SearchOperator, SearchValue = e.SearchValue }).ToArray(),
                SearchGroups = group.SearchGroups?.Select(g => g.ToDomain()).ToArray(),
                GroupOperator = (Domain.LogicalOperator)group.GroupOperator
            };
        }

        internal static Domain.SearchOrders ToDomain(this SearchOrders orders)
        {
            return orders == null ? null : new Domain.SearchOrders
            {
                Orders = orders.Orders?.Select(o => new Domain.SearchOrder { Target = o.Target, Direction = (Domain.Direction)o.Direction }).ToArray()
            };
        }
    }
}
