using System;
using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.Common.RestApi.Dto
{
    /// <summary>
    /// Helper class that allow convertion from <see cref="OrderOperatorCriteria"/> to <see cref="Order"/>.
    /// </summary>
    public class OrderOperatorCriteriaToOrderMapper
    {
        /// <summary>
        /// Converts from <see cref="OrderOperatorCriteria" /> to <see cref="Order" />.
        /// </summary>
        /// <param name="order">converts to <see cref="Order"/>.</param>
        public static Order ConvertToOrder(OrderOperatorCriteria order)
        {
            // Only Asc and Desc are mapped. Any other value, such as an undefined cast integer,
            // throws ArgumentException.
            switch (order)
            {
                case OrderOperatorCriteria.Asc:
                    return Order.Ascending;
                case OrderOperatorCriteria.Desc:
                    return Order.Descending;
                default:
                    throw new ArgumentException($"Invalid argument {order}");
            }
        }
    }
}
