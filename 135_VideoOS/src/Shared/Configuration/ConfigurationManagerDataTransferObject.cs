using System;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
    /// <summary>
    /// Configuration Manager data transfer object
    /// </summary>
    [Serializable]
    public class ConfigurationManagerDataTransferObject
    {
        private Version _version;
        private ConfigurationDataSet _ds;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ds"></param>
        public ConfigurationManagerDataTransferObject(ConfigurationDataSet ds)
        {
            _version = new Version(1, 0, 0, 0);
            _ds = ds;
        }

        /// <summary>
        /// DataSet property
        /// </summary>
        public ConfigurationDataSet DataSet { get { return _ds; } }

        /// <summary>
        /// Version property
        /// </summary>
        public Version Version { get { return _version; } }
    }
}
