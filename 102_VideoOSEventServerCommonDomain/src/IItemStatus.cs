using System;
using VideoOS.EventServer.Common.Domain.Items;

namespace VideoOS.EventServer.Common.Domain
{
    /// <summary>
    /// Interface for the ItemStatus class - should inherit IDisposable
    /// </summary>
    public interface IItemStatus : IDisposable
    {
        /// <summary>
        /// Get a specific Item by Id
        /// </summary>
        /// <param name="itemId">The id of the Item</param>
        /// <returns>An Item, if exist</returns>
        IBaseItem GetItem(Guid itemId);

        /// <summary>
        /// Get a specific Item by Id
        /// </summary>
        /// <param name="itemId">The id of the Item as a string</param>
        /// <returns>An Item, if exist</returns>
        IBaseItem GetItem(string itemId);
    }
}
