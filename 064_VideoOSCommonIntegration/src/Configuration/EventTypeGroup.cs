using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Anchors all the EventTypes added.
    /// </summary>
    public class EventTypeGroup : GroupBase
    {

        /// <summary>
        /// Create an EventTypeGroup object for the <see cref="ConfigurationManager"/> object.
        /// </summary>
        public EventTypeGroup(ConfigurationManager configurationManager, DataRow row)
            : base(configurationManager, row, configurationManager.EventTypeGroups, "IDEventTypeGroup", "IDParentEventTypeGroup")
        {
        }


        /// <summary>
        /// Derived class implementation of returning all EventType objects.
        /// </summary>
        /// <param name="manager"></param>
        /// <returns></returns>
        protected override IConfigurationGroupMembers GetInstanceMembers(ConfigurationManager manager)
        {
            // Members are built fresh from the EventTypeGroupMembers table on every call.
            return new EventTypeGroupMembers(manager, this);
        }

        /// <summary>
        /// Derived class implementation of array of EventType objects.
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        protected override IConfigurationItem[] GetArray(int count)
        {
            // The base fills this typed array, so its element type has to match the items this
            // group holds.
            return new EventType[count];
        }

        /// <summary>
        /// Derived class implementation of array of EventTypeGroup objects.
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        protected override IConfigurationGroup[] GetGroupArray(int count)
        {
            // Element type must be EventTypeGroup so that child groups can be stored in it.
            return new EventTypeGroup[count];
        }

        /// <summary>
        /// Derived class implementation of generating an EventTypeGroup.
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        protected override IConfigurationGroup GetGroupInstance(ConfigurationManager manager, DataRow row)
        {
            // Child groups are built with the same constructor, so they register with the same
            // EventTypeGroups collection.
            return new EventTypeGroup(manager, row);
        }

    }
}
