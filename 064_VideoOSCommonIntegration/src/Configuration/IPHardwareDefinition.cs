using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// IP hardware definition
    /// </summary>
    public class IPHardwareDefinition : IConfigurationItemRow
    {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.HardwareDefinitionRow _datarow;

        /// <summary>
        /// Exposes the typed row through the untyped interface.
        /// </summary>
        DataRow IConfigurationItemRow.DataRow
        {
            get { return DataRow; }
        }

        /// <summary>
        /// The data row for the IPHardwareDefinition item
        /// </summary>
        public ConfigurationDataSet.HardwareDefinitionRow DataRow
        {
            get { return _datarow; }
        }

        /// <summary>
        /// C18n digest
        /// </summary>
        public string C18NDigest
        {
            get { return _datarow.C18NDigest; }
        }

        /// <summary>
        /// The constructor for the IPHardwareDefinition
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="row"></param>
        public IPHardwareDefinition(ConfigurationManager manager, ConfigurationDataSet.HardwareDefinitionRow row)
        {
            _configurationManager = manager;
            _datarow = row;
        }

        /// <summary>
        /// Hardware definition
        /// </summary>
        internal string Definition
        {
            get { return _datarow.Definition; }
        }

        /// <summary>
        /// Key used for sorting compatible IP Hardware definition when showing them in manual device scanning
        /// </summary>
        public string DisplaySortKey
        {
            // Sorting uses the digest itself, so definitions order by C18NDigest.
            get { return C18NDigest; }
        }
    }

}
