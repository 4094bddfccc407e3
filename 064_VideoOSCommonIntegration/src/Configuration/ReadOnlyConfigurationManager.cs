namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// This manager (derived from ConfigurationManager) uses a empty DataSet, that will be loaded "on demand".
    /// There will not be any updating of the DataSet on subsequent calls of "Flush".
    /// </summary>
    public class ReadOnlyConfigurationManager : ConfigurationManager
    {
        /// <param name="configurationDataSetLoader"></param>
        public ReadOnlyConfigurationManager(IConfigurationDataSetLoader configurationDataSetLoader)
            : base(new ConfigurationDataSet(), configurationDataSetLoader)
        {
        }
    }
}
