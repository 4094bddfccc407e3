/*
 * Presents one row of the patrolling profiles table as a configuration item, reading and writing
 * the row's columns directly. The profile and device identifiers are stored as text in the row and
 * converted to and from Guid on each access. The definition passes through as raw XML text, and
 * the name serves as the sort key.
 */
using System;
using System.Data;

using VideoOS.Shared;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
    /// <summary>
    /// Class that represent a patrolling profile.
    /// </summary>
    public class PatrollingProfile : ICollectionSort, IConfigurationItemRow, IConfigurationItem
    {
        ConfigurationManager _configurationManager;
        ConfigurationDataSet.PatrollingProfilesRow _dataRow;

        /// <summary>
        /// Creates a new instance of PatrollingProfile.
        /// </summary>
        /// <param name="configurationManager">The manager that owns this object.</param>
        /// <param name="row">The underlying datarow.</param>
        public PatrollingProfile(ConfigurationManager configurationManager, ConfigurationDataSet.PatrollingProfilesRow row)
        {
            _configurationManager = configurationManager;
            _dataRow = row;
        }

        #region IConfigurationItemRow Members

        /// <summary>
        /// The underlying dataset row.
        /// </summary>
        public DataRow DataRow
        {
            // Returns the typed row as a plain DataRow, as IConfigurationItemRow requires.
            get { return _dataRow; }
        }

        #endregion

        #region IConfigurationItem Members

        /// <summary>
        /// The ID of this object.
        /// </summary>
        public Guid ID
        {
            // Parses the stored text on every read and throws FormatException if it is not a valid
            // Guid. The setter writes Guid.ToString(), the default hyphenated form.
            get { return new Guid(_dataRow.IDPatrollingProfile); }
            set { _dataRow.IDPatrollingProfile = value.ToString(); }
        }

        /// <summary>
        /// The ID of the device holding this object.
        /// </summary>
        public Guid IDDevice
        {
            // Uses the same text storage and parsing as ID.
            get { return new Guid(_dataRow.IDDevice); }
            set { _dataRow.IDDevice = value.ToString(); }
        }

        /// <summary>
        /// The users name of this object.
        /// </summary>
        public string Name
        {
            get { return _dataRow.Name; }
            set { _dataRow.Name = value; }
        }

        /// <summary>
        /// The description of this object.
        /// </summary>
        public string Description
        {
            get { return _dataRow.Description; }
            set { _dataRow.Description = value; }
        }

        /// <summary>
        /// The definition of the patroling profile as an xml string.
        /// </summary>
        public string DefinitionAsXml
        {
            // Stores the text exactly as given, with no parsing or validation here.
            get { return _dataRow.Definition; }
            set { _dataRow.Definition = value; }
        }

        #endregion

        #region ICollectionSort Members

        /// <summary>
        /// The key that this object should be sorted by.
        /// </summary>
        public string DisplaySortKey
        {
            // CollectionSortComparer uses this key, so profiles sort by Name.
            get { return Name; }
        }

        #endregion
    }
}
