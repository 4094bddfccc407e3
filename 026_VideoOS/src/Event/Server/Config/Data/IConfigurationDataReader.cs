namespace VideoOS.Event.Server.Config.Data
{
    /// <summary>
    /// Configuration data cache presenting configuration settings as data for the parties interested, using
    /// talbles as source for the data.
    /// </summary>
    public interface IConfigurationDataReader
    {
        /// <summary>
        /// Retrieve the next set of configuraiton data.
        /// </summary>
        ConfigurationData NextConfigurationData { get; }
        /// <summary>
        /// Close is true if there is no more data. After this is true no more data
        /// </summary>
        bool Close { get; set; }
    }
}
