using System;
using System.Data;

using static VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet;

namespace VideoOS.Shared.Configuration
{
    /// <summary>
    /// A collection of groups for EventTypes (i.e. a hierarchy for how events are displayed in the client's Rules window).
    /// </summary>
    public class EventTypeGroups :  GroupsBase
    {
        public EventTypeGroups(ConfigurationManager manager) : base(manager, manager.Dataset.EventTypeGroups)
        {
        }
        protected override IConfigurationItem GetInstance(ConfigurationManager manager, DataRow row)
        {
            // The cast yields null for any other row type, which the EventTypeGroup constructor
            // then receives.
            return new EventTypeGroup(manager, row as EventTypeGroupsRow);
        }

        /// <summary>
        /// Adds a new group to the collection and the underlying datastore.
        /// </summary>
        /// <param name="ID">The unique ID for the new group object.</param>
        /// <param name="name"></param>
        /// <param name="parent">The group's parent object</param>
        /// <returns></returns>
        public EventTypeGroup Add(Guid ID, string name, EventTypeGroup parent, string description, bool builtIn, bool autoInsertNew, bool isUserControlled)
        {
            // A null parent stores a null parent ID, making the group top level.
            string idparent = parent == null ? null : parent.ID.ToString();
            // Creates the row with the current UTC time as its modified stamp, then wraps and
            // registers it; a duplicate ID throws on the dictionary add.
            VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.EventTypeGroupsRow dr = _manager.Dataset.EventTypeGroups.AddEventTypeGroupsRow(System.DateTime.UtcNow, ID.ToString(), idparent, name, description, builtIn, autoInsertNew, isUserControlled);
            EventTypeGroup newObject = new EventTypeGroup(_manager, dr);
            this.Dictionary.Add(newObject.ID, newObject);
            return newObject;
        }

        /// <summary>
        /// Gets an EventTypeGroup instance based on it's GUID
        /// </summary>
        /// <value></value>
        public new EventTypeGroup this[Guid ID] 
        {
            // Returns null for a missing ID or a group that is not an EventTypeGroup.
            get { return base[ID] as EventTypeGroup; }
        }
    }
}
