using System;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.Export
{
    /// <summary>
    /// Finds an item (a camera) by its id and kind, for a given user's view of the configuration.
    /// </summary>
    public delegate Item ItemRetriever(Guid itemId, Guid itemType);
}
