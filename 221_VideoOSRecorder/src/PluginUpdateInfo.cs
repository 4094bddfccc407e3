using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Common;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Contains a plugin's restrictions with respect the to Database update.
    /// Exist as a sub-container in the DeviceUpdateInfo.
    /// </summary>
    public class PluginUpdateInfo
    {
        /// <summary>
        /// Device Id.
        /// </summary>
        public System.Guid DeviceId { get; private set; }

        /// <summary>
        /// Plugin Id.
        /// </summary>
        public System.Guid PluginId { get; private set; }

        /// <summary>
        /// Copy of the master dataset at time of synchronization. This is essentially 
        /// a copy of the database at time of synchronization and for that reason the
        /// copy and the database values are synchornized unless restrictions are put
        /// on the copy before the attemt to update the database.
        /// </summary>
        public VideoOS.Common.Integration.Configuration.ConfigurationDataSet ConfigurationDataSetCopy { get; set; }

        /// <summary>
        /// Plugin to be updated in the database. Attached to the ConfigurationDataSetCopy field dataset.
        /// </summary>
        public ConfigurationDataSet.RecorderPluginDeviceRow PluginRow {get; set;}

       /// <summary>
        /// Initialization.
       /// </summary>
       /// <param name="deviceId">Device identifier</param>
       /// <param name="pluginId">Plugin identifier</param>
        public PluginUpdateInfo(System.Guid deviceId, System.Guid pluginId)
        {
            // Only the ids are fixed; ConfigurationDataSetCopy and PluginRow stay null until the
            // caller sets them, and PluginRow should belong to that copy.
            PluginId = pluginId;
            DeviceId = deviceId;
        }
    }
}
