using System;
using System.Data;
using VideoOS.Common.SharedTimeProfile;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Class defining a single TimeProfile
    /// </summary>
    public class TimeProfile : IConfigurationItem, IConfigurationItemRow
    {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.TimeProfileRow _datarow;

        /// <summary>
        /// Create a TimeProfile from existing row in ConfigurationDataSet
        /// </summary>
        /// <param name="configurationManager">instance of the ConfigurationManager in charge</param>
        /// <param name="row">Row in ConfigurationDataSet</param>
        public TimeProfile(ConfigurationManager configurationManager, ConfigurationDataSet.TimeProfileRow row)
        {
            // Neither argument is checked. A null row fails only on the first property access.
            _configurationManager = configurationManager;
            _datarow = row;
        }

        /// <summary>
        /// Data row representing this object.  Can be used to access the data set into which this row was inserted.
        /// </summary>
        public DataRow DataRow
        {
            get { return _datarow; }
        }

        /// <summary>
        /// The Id identifying this configuration item on the system.
        /// </summary>
        public Guid ID
        {
            // Throws FormatException if the stored pkid is not a Guid string. The setter stores
            // the default hyphenated lowercase form.
            get { return new Guid(_datarow.pkid); }
            set { _datarow.pkid = value.ToString(); }
        }

        /// <summary>
        /// The name of the configuration item on the system.
        /// </summary>
        public string Name
        {
            get { return _datarow.name; }
            set { _datarow.name = value; }
        }

        /// <summary>
        /// The description of the TimeProfile.
        /// </summary>
        public string Description
        {
            get { return _datarow.description; }
            set { _datarow.description = value; }
        }

        /// <summary>
        /// The xml based definition data of the Time Profile.
        /// </summary>
        public string Definition
        {
            get { return _datarow.xml_data; }
            set { _datarow.xml_data = value; }
        }

        /// <summary>
        /// Get or set type of time profile with periodic definition.
        /// </summary>
        public TimeProfileType TimeProfileType
        {
            get
            {
                TimeProfileType type;
                // The converter's return value is ignored, so an unrecognised stored type yields
                // whatever the converter leaves in the out parameter.
                TimeProfileManager.ConvertTimeProfileType(_datarow.type, out type);
                return type;
            }
            // Stores the enum member name, which is the form the getter converts back.
            set { _datarow.type = value.ToString(); }
        }

        /// <summary>
        /// Display name
        /// </summary>
        public string DisplaySortKey
        {
            // Profiles sort by their name.
            get { return Name; }
        }
    }
}
