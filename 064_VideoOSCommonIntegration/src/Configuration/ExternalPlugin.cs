using System;

namespace VideoOS.Common.Integration.Configuration
{
    #region ExternalPlugin
    /// <summary>
    /// Represents a single ExternalPlugin
    /// </summary>
    public class ExternalPlugin
    {
        /// <summary>
        /// Wraps an ExternalPluginsRow; the properties read and write the row directly.
        /// </summary>
        ConfigurationManager _configurationManager;
        ConfigurationDataSet.ExternalPluginsRow _datarow;

        public ExternalPlugin(ConfigurationManager configurationManager, ConfigurationDataSet.ExternalPluginsRow row)
        {
            _configurationManager = configurationManager;
            _datarow = row;
        }

        public ConfigurationDataSet.ExternalPluginsRow DataRow
        {
            get { return _datarow; }
        }

        public Guid PluginID
        {
            // PluginID is kept as a string; a malformed value makes this getter throw.
            get { return new Guid(_datarow.PluginID); }
            set { _datarow.PluginID = value.ToString(); }
        }

        public string PluginType
        {
            get { return _datarow.PluginType; }
            set { _datarow.PluginType = value; }
        }

        public string Data
        {
            get { return _datarow.Data; }
            set { _datarow.Data = value; }
        }
    }
    #endregion
}
