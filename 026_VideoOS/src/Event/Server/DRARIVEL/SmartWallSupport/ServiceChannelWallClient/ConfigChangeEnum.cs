using VideoOS.SCH.Clients.SmartClient;
namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    /// <summary>
    /// The kind of configuration change.
    /// </summary>
    public enum ConfigChangeEnum
    {
        /// <summary>
        /// Configuration was added.
        /// </summary>
        Added = 0,
        /// <summary>
        /// Configuration was deleted.
        /// </summary>
        Deleted = 1,
        /// <summary>
        /// Configuration was updated.
        /// </summary>
        Updated = 2
    }
}
