using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.Alarms.Domain
{
    /// <summary>
    /// Interface for filter and order conversion operations.
    /// </summary>
    public interface IFilterConverter
    {
        /// <summary>
        /// Converts filter of common framework types into filters of the domain model, with Odata syntax.
        /// </summary>
        /// <param name="conditions">The original filters.</param>
        /// <returns>A string representation of the filters.</returns>
        string ConvertFilter(Condition[] conditions);

        /// <summary>
        /// Converts order of common framework types into orders of the domain model, with a string representation.
        /// </summary>
        /// <param name="orders">The original orders.</param>
        /// <returns>A string representation of the orders.</returns>
        string ConvertOrder(OrderBy[] orders);
    }
}
