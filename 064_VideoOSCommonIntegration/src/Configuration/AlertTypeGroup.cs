using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Anchors all the AlertTypes added.
    /// </summary>
    public class AlertTypeGroup : GroupBase
    {

        /// <summary>
        /// Create an AlertTypeGroup object for the <see cref="ConfigurationManager"/> object.
        /// </summary>
        public AlertTypeGroup(ConfigurationManager configurationManager, DataRow row)
            : base(configurationManager, row, configurationManager.AlertTypeGroups, "IDAlertTypeGroup", "IDParentAlertTypeGroup")
        {
        }


        /// <summary>
        /// Derived class implementation of returning all AlertType objects.
        /// </summary>
        /// <param name="manager"></param>
        /// <returns></returns>
        protected override IConfigurationGroupMembers GetInstanceMembers(ConfigurationManager manager)
        {
            // Members are built fresh from the AlertTypeGroupMembers table on every call.
            return new AlertTypeGroupMembers(manager, this);
        }

        /// <summary>
        /// Derived class implementation of array of AlertType objects.
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        protected override IConfigurationItem[] GetArray(int count)
        {
            // The base fills this typed array, so its element type has to match AlertType.
            return new AlertType[count];
        }

        /// <summary>
        /// Derived class implementation of array of AlertTypeGroup objects.
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        protected override IConfigurationGroup[] GetGroupArray(int count)
        {
            // Element type must be AlertTypeGroup so that child groups can be stored in it.
            return new AlertTypeGroup[count];
        }

        /// <summary>
        /// Derived class implementation of generating an AlertTypeGroup.
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        protected override IConfigurationGroup GetGroupInstance(ConfigurationManager manager, DataRow row)
        {
            // Child groups use the same ID and parent column names as this group.
            return new AlertTypeGroup(manager, row);
        }

    }
}
