/*
 * Wraps one row of the dataset's Rules table as a configuration item. Each property reads or
 * writes its column directly through the row, so edits reach the dataset at once and nothing is
 * cached in the object. The ID column holds GUID text: the getter parses it and the setter stores
 * value.ToString().
 */
using System;
using System.Data;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Contains information about Rule.
    /// </summary>
    public class Rule : IConfigurationItem, IConfigurationItemRow
    {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.RulesRow _datarow;

        /// <summary>
        /// Initializes a new instance of the Rule class.
        /// </summary>
        public Rule(ConfigurationManager configurationManager, ConfigurationDataSet.RulesRow row)
        {
            _configurationManager = configurationManager;
            _datarow = row;
        }

        /// <summary>
        /// Row data belonging to this configuration item.
        /// </summary>
        public DataRow DataRow
        {
            get
            {
                // The row is returned as the base DataRow type, so callers must cast it to
                // RulesRow to reach the typed columns.
                return _datarow;
            }
        }

        /// <summary>
        /// All IDs are GUIDs.
        /// </summary>
        public Guid ID
        {
            get
            {
                // new Guid(string) throws FormatException if IDRule is not valid GUID text, and
                // ArgumentNullException if it is null.
                return new Guid(_datarow.IDRule);
            }
            set
            {
                _datarow.IDRule = value.ToString();
            }
        }

        /// <summary>
        /// Name.
        /// </summary>
        public string Name
        {
            get
            {
                return _datarow.Name;
            }
            set
            {
                _datarow.Name = value;
            }
        }

        /// <summary>
        /// Description.
        /// </summary>
        public string Description
        {
            get
            {
                return _datarow.Description;
            }
            set
            {
                _datarow.Description = value;
            }
        }

        /// <summary>
        /// Definition as XML.
        /// </summary>
        public string DefinitionAsXml
        {
            get
            {
                // The definition is kept as raw XML text; nothing here parses or checks it.
                return _datarow.Definition;
            }
            set
            {
                _datarow.Definition = value;
            }
        }
        /// <summary>
        /// Enabled.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return _datarow.Enabled;
            }
            set
            {
                _datarow.Enabled = value;
            }
        }

        /// <summary>
        /// Priority.
        /// </summary>
        public int Priority
        {
            get
            {
                // Priority is stored exactly as given; no range is enforced here.
                return _datarow.Priority;
            }
            set
            {
                _datarow.Priority = value;
            }
        }

        /// <summary>
        /// Display sorting uses Name alone, so rules with equal names have no further order key.
        /// </summary>
        public string DisplaySortKey
        {
            get { return Name; }
        }
    }
}
