using System;
using System.Data;
using VideoOS.Common.SharedTimeProfile;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Collection of Time Profile objects
    /// </summary>
    public class TimeProfiles : CollectionBase
    {
        /// <summary>
        /// Creates a collection of time profiles represented by the dataset, 
        /// indexed by unique Guid
        /// </summary>
        /// <param name="manager">instance of the ConfigurationManager that owns the dataset</param>
        public TimeProfiles(ConfigurationManager manager)
            : base(manager, manager.Dataset.TimeProfile)
        {
        }

        /// <summary>
        /// Get TimeProfile by id
        /// </summary>
        /// <param name="id">id of time profile</param>
        /// <returns>TimeProfile with that id, null if none</returns>
        public TimeProfile this[Guid id]
        {
            // Yields null when no item has that id, or when the item is not a TimeProfile.
            get { return base[id] as TimeProfile; }
        }

        /// <summary>
        /// Add a new set of time profiles
        /// </summary>
        /// <param name="timeProfileId">Id of Recording Schedule Id</param>
        /// <param name="name">Name of Recording Schedule</param>
        /// <param name="description">Description of Recording Schedule</param>
        /// <param name="definitionXml">XML data defining the schedule</param>
        /// <param name="timeProfileType">Type of schedule</param>
        /// <returns>an instance of the added TimeProfile</returns>
        public TimeProfile Add(Guid timeProfileId, string name, string description, string definitionXml, TimeProfileType timeProfileType)
        {
            DateTime now = DateTime.Now;
            // Arguments follow the row's column order. Type and id are stored as strings in the
            // same forms the TimeProfile setters write. One local timestamp fills both date
            // columns, so a new profile starts with them equal.
            return Add(_configurationManager.Dataset.TimeProfile.AddTimeProfileRow(name, description, timeProfileType.ToString(), timeProfileId.ToString(), definitionXml, now, now)) as TimeProfile;
        }

        protected override IConfigurationItem GetInstance(DataRow row)
        {
            // A row from another table becomes null here, and the resulting TimeProfile fails on
            // first use.
            return new TimeProfile(_configurationManager, row as ConfigurationDataSet.TimeProfileRow);
        }
    }
}
