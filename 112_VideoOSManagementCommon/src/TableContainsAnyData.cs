namespace VideoOS.Management.Common
{
    /// <summary>
    /// Enum used in the state, the StorageInformationConfiguration, to show whether a server has some tables with some
    /// data in it. It can be used by the clients to see when deleting configuration is allowed for a specific server or not.
    /// </summary>
    public enum TableContainsAnyData
    {
        /// <summary>
        /// When the state is not there or the state is in bad shape (the server is offline, etc) the value is Unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The database contains data (used space is bigger than 0), when there are storages on the server.
        /// </summary>
        ContainsData = 1,

        /// <summary>
        /// The database don't contains data (used space is 0), no storages on the server or the state is in good
        /// shape (the server is online, etc) and says that the database don't contains any data.
        /// </summary>
        DoesNotContainData = 2,
    }
}
