/*
 * Wraps one ViewGroupData row and gives typed read/write access to its columns. The two GUID
 * columns are held as strings and converted on every get and set. Every setter writes straight
 * into the row, so edits take effect in the owning data set with no separate save step on this
 * object. One constructor takes a configuration manager and the other does not.
 */
using System;
using System.Data;

using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
    /// <summary>
    /// ViewGroupData
    /// </summary>
    public class ViewGroupData
    {
        /// <summary>
        /// Left null by the single-argument constructor; none of the members shown here reads it.
        /// </summary>
        private ConfigurationManager _configurationManager;

        ConfigurationDataSet.ViewGroupDataRow _datarow;
        /// <summary>
        /// DataRow property
        /// </summary>
        public ConfigurationDataSet.ViewGroupDataRow DataRow { get { return _datarow; } }

        /// <summary>
        /// IDViewGroup property
        /// </summary>
        public Guid IDViewGroup
        {
            // The string must be in a GUID format the Guid constructor accepts, or the getter
            // throws.
            get { return new Guid(_datarow.IDViewGroup); }
            set { _datarow.IDViewGroup = value.ToString(); }
        }

        /// <summary>
        /// IDViewGroupType property
        /// </summary>
        public Guid IDViewGroupType
        {
            // Converted the same way as IDViewGroup; the setter stores the default Guid string
            // form.
            get { return new Guid(_datarow.IDViewGroupType); }
            set { _datarow.IDViewGroupType = value.ToString(); }
        }

        /// <summary>
        /// DataVersion property
        /// </summary>
        public int DataVersion
        {
            // DataVersion and XmlVersion are plain integers taken straight from the row, with no
            // check or conversion.
            get { return _datarow.DataVersion; }
            set { _datarow.DataVersion = value; }
        }

        /// <summary>
        /// XmlVersion property
        /// </summary>
        public int XmlVersion
        {
            get { return _datarow.XmlVersion; }
            set { _datarow.XmlVersion = value; }
        }

        /// <summary>
        /// GroupDataXml property
        /// </summary>
        public string GroupDataXml
        {
            get { return _datarow.GroupDataXml; }
            set { _datarow.GroupDataXml = value; }
        }

        /// <summary>
        /// ModifiedDate property
        /// </summary>
        public DateTime ModifiedDate
        {
            // The DateTime is passed through unchanged, with no conversion between local time and
            // UTC.
            get { return _datarow.ModifiedDate; }
            set { _datarow.ModifiedDate = value; }
        }

        /// <summary>
        /// ModifiedUser property
        /// </summary>
        public string ModifiedUser
        {
            get { return _datarow.ModifiedUser; }
            set { _datarow.ModifiedUser = value; }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="row">Data row</param>
        public ViewGroupData(ConfigurationDataSet.ViewGroupDataRow row)
        {
            // Set to null explicitly so that code can tell a row-only instance from one built with
            // a manager.
            _configurationManager = null;
            _datarow = row;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">Configuration Manager object</param>
        /// <param name="row">Data row</param>
        public ViewGroupData(ConfigurationManager manager, ConfigurationDataSet.ViewGroupDataRow row)
        {
            _configurationManager = manager;
            _datarow = row;
        }
    }
}
