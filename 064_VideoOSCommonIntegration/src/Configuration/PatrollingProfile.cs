using System;
using System.Data;

namespace VideoOS.Common.Integration.Configuration {
    /// <summary>
    /// Wraps a patrolling profile row, which is linked to a device and stores its definition as
    /// XML.
    /// </summary>
    public class PatrollingProfile: IConfigurationItem, IConfigurationItemRow {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.PatrollingProfilesRow _dataRow;

        public PatrollingProfile(ConfigurationManager configurationManager, ConfigurationDataSet.PatrollingProfilesRow row) {
            _configurationManager = configurationManager;
            _dataRow = row;
        }

        /// <summary>
        /// Get the underlying datarow
        /// </summary>
        public DataRow DataRow
        {
            get { return _dataRow; }
        }

        /// <summary>
        /// Gets or sets the unique patrollingprofile identifier
        /// </summary>
        public Guid ID
        {
            // The IDs are stored as strings, so a malformed value throws when it is read.
            get { return new Guid(_dataRow.IDPatrollingProfile); }
            set { _dataRow.IDPatrollingProfile = value.ToString(); }
        }

        /// <summary>
        /// Gets or sets the unique device identifier
        /// </summary>
        public Guid IDDevice {
            get { return new Guid(_dataRow.IDDevice); }
            set { _dataRow.IDDevice = value.ToString(); }
        }

        /// <summary>
        /// Gets or sets the name
        /// </summary>
        public string Name {
            get { return _dataRow.Name; }
            set { _dataRow.Name = value; }
        }

        /// <summary>
        /// Gets or sets the description
        /// </summary>
        public string Description {
            get { return _dataRow.Description; }
            set { _dataRow.Description = value; }
        }

        /// <summary>
        /// Gets or sets the definition
        /// </summary>
        public string DefinitionAsXml {
            // The XML is passed through as stored; it is not checked here.
            get { return _dataRow.Definition; }
            set { _dataRow.Definition = value; }
        }

        /// <summary>
        /// The value which the patrolling profile should base its sorting on.
        /// </summary>
        public string DisplaySortKey {
            get { return Name; }
        }
    }
}
