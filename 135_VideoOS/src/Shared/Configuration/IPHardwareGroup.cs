using System.Data;

namespace VideoOS.Shared.Configuration
{
    /// <summary>
    /// IPHardwareGroup
    /// </summary>
    public class IPHardwareGroup : GroupBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="configurationManager"></param>
        /// <param name="row"></param>
        public IPHardwareGroup(ConfigurationManager configurationManager, DataRow row)
            : base(configurationManager, row, configurationManager.IPHardwareGroups, "IDHardwareGroup", "IDParentHardwareGroup")
        {
        }

        #region GroupBase members

        /// <summary>
        /// GetInstanceMembers
        /// </summary>
        /// <param name="manager"></param>
        /// <returns></returns>
        protected override IConfigurationGroupMembers GetInstanceMembers(ConfigurationManager manager)
        {
            // Members are resolved through this group and cached by the base on first access.
            return new IPHardwareGroupMembers(manager, this);
        }

        /// <summary>
        /// GetArray
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        protected override IConfigurationItem[] GetArray(int count)
        {
            // Typed arrays let callers cast the base results to IPHardware arrays.
            return new IPHardware[count];
        }
        /// <summary>
        /// GetGroupArray
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        protected override IConfigurationGroup[] GetGroupArray(int count)
        {
            return new IPHardwareGroup[count];
        }
        /// <summary>
        /// GetGroupInstance
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        protected override IConfigurationGroup GetGroupInstance(ConfigurationManager manager, DataRow row)
        {
            return new IPHardwareGroup(manager, row);
        }

        #endregion
    }
}
