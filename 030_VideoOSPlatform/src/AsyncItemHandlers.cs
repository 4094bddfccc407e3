using System.Collections.Generic;

namespace VideoOS.Platform
{
    /// <summary>
    /// Delegate called when an item has been fetched asynchronously.
    /// </summary>
    /// <param name="item">The item found.</param>
    /// <param name="callerReference">Reference given by the caller.</param>
    public delegate void AsyncItemHandler(Item item, object callerReference);

    /// <summary>
    /// Delegate called when a list of items has been fetched asynchronously.
    /// </summary>
    /// <param name="items">The items found.</param>
    /// <param name="callerReference">Reference given by the caller.</param>
    public delegate void AsyncItemsHandler(List<Item> items, object callerReference);

    /// <summary>
    /// Delegate called when an asynchronous item search has a result.
    /// </summary>
    /// <param name="items">The items found.</param>
    /// <param name="callerReference">Reference given by the caller.</param>
    /// <param name="result">The result of the search.</param>
    public delegate void AsyncItemsSearchHandler(List<Item> items, object callerReference, SearchResult result);
}
