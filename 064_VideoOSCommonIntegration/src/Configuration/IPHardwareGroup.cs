using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Anchors all the IPHardwares added.
    /// </summary>
    public class IPHardwareGroup : GroupBase
    {

        /// <summary>
        /// Create a IPHardwareGroup object for the <see cref="ConfigurationManager"/> object.
        /// </summary>
        public IPHardwareGroup(ConfigurationManager configurationManager, DataRow row)
            : base(configurationManager, row, configurationManager.IPHardwareGroups, "IDHardwareGroup", "IDParentHardwareGroup")
        {
        }


        /// <summary>
        /// Derived class implementation of returning all IPHardware objects.
        /// </summary>
        /// <param name="manager"></param>
        /// <returns></returns>
        protected override IConfigurationGroupMembers GetInstanceMembers(ConfigurationManager manager)
        {
            // Members are built fresh from the HardwareGroupMembers table on every call.
            return new IPHardwareGroupMembers(manager, this);
        }

        /// <summary>
        /// Derived class implementation of array of IPHardware objects.
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        protected override IConfigurationItem[] GetArray(int count)
        {
            // The base fills this typed array, so its element type has to match IPHardware.
            return new IPHardware[count];
        }

        /// <summary>
        /// Derived class implementation of array of IPHardwareGroup objects.
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        protected override IConfigurationGroup[] GetGroupArray(int count)
        {
            // Element type must be IPHardwareGroup so that child groups can be stored in it.
            return new IPHardwareGroup[count];
        }

        /// <summary>
        /// Derived class implementation of generating an IPHardwareGroup.
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        protected override IConfigurationGroup GetGroupInstance(ConfigurationManager manager, DataRow row)
        {
            // Child groups use the same ID and parent column names as this group.
            return new IPHardwareGroup(manager, row);
        }

    }
}
