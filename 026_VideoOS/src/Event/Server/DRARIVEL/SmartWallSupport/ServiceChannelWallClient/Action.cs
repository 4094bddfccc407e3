using System.Diagnostics.CodeAnalysis;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    /// <summary>
    /// The action performed on an item.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public enum Action
    {
        /// <summary>
        /// Unknown action.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// The item was added.
        /// </summary>
        Added = 1,
        /// <summary>
        /// The item was updated.
        /// </summary>
        Updated = 2,
        /// <summary>
        /// The item was deleted.
        /// </summary>
        Deleted = 3
    }
}
