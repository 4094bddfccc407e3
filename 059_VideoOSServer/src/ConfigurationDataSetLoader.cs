/*
 * Exposes configuration lookups through the IConfigurationDataSetLoader interface by handing each
 * request to the IConfigurationDataLoader supplied at construction. Every Get method passes its
 * arguments unchanged to the matching Load method and returns that result as is, so filtering,
 * empty results and errors all come from the wrapped loader. The wrapped loader is the only state
 * and is never replaced after construction. Calls can come in any order.
 */
namespace VideoOS.Server
{
    using System;
    using Utilities.Database;
    using Common.Integration.Configuration;

    /// <summary>
    /// Adapter between the two loader interfaces: it holds no cache and no logic of its own beyond
    /// the constant IsDynamicLoader answer.
    /// </summary>
    internal class ConfigurationDataSetLoader : IConfigurationDataSetLoader
    {
        /// <summary>
        /// Set once by the constructor and read by every Get method.
        /// </summary>
        private IConfigurationDataLoader configurationDataLoader;

        /// <summary>
        /// The argument is not checked, so a null loader surfaces only when a Get method runs, as a
        /// NullReferenceException.
        /// </summary>
        public ConfigurationDataSetLoader(IConfigurationDataLoader loader)
        {
            configurationDataLoader = loader;
        }

        #region IConfigurationDataSetLoader Members

        /// <summary>
        /// Fixed to true for every instance, whatever the wrapped loader is.
        /// </summary>
        public bool IsDynamicLoader
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Single-id and array-id lookups are separate calls on the wrapped loader; an empty or
        /// null id array is passed through as given.
        /// </summary>
        public ConfigurationDataSet GetLicenseByLicenseId(Guid licenseId)
        {
            return configurationDataLoader.LoadLicenseByLicenseId(licenseId);
        }

        public ConfigurationDataSet GetLicensesByLicenseIds(Guid[] licenseIds)
        {
            return configurationDataLoader.LoadLicensesByLicenseIds(licenseIds);
        }

        public ConfigurationDataSet GetHardwareDefinitionByDigest(string digest)
        {
            return configurationDataLoader.LoadHardwareDefinitionByDigest(digest);
        }

        public ConfigurationDataSet GetHardwareByRecorderId(Guid recorderId)
        {
            return configurationDataLoader.LoadHardwareByRecorderId(recorderId);
        }

        public ConfigurationDataSet GetHardwareByHardwareId(Guid hardwareId)
        {
            return configurationDataLoader.LoadHardwareByHardwareId(hardwareId);
        }

        /// <summary>
        /// Like the other array overloads, this forwards the same array reference, so the wrapped
        /// loader sees any changes the caller makes to it.
        /// </summary>
        public ConfigurationDataSet GetHardwareByHardwareIds(Guid[] hardwareIds)
        {
            return configurationDataLoader.LoadHardwareByHardwareIds(hardwareIds);
        }

        /// <summary>
        /// Hosted hardware and hosting servers are keyed by int ids, not Guids, unlike most lookups
        /// here.
        /// </summary>
        public ConfigurationDataSet GetHardwareByHostedHardwareId(int hostedHardwareId)
        {
            return configurationDataLoader.LoadHardwareByHostedHardwareId(hostedHardwareId);
        }

        public ConfigurationDataSet GetHardwareByDeviceGroupId(Guid deviceGroupId)
        {
            return configurationDataLoader.LoadHardwareByDeviceGroupId(deviceGroupId);
        }

        public ConfigurationDataSet GetDevicesByHardwareId(Guid hardwareId)
        {
            return configurationDataLoader.LoadDevicesByHardwareId(hardwareId);
        }

        public ConfigurationDataSet GetDevicesByRecorderId(Guid recorderId)
        {
            return configurationDataLoader.LoadDevicesByRecorderId(recorderId);
        }

        public ConfigurationDataSet GetDeviceByDeviceId(Guid deviceId)
        {
            return configurationDataLoader.LoadDeviceByDeviceId(deviceId);
        }

        public ConfigurationDataSet GetDevicesByDeviceIds(Guid[] deviceIds)
        {
            return configurationDataLoader.LoadDevicesByDeviceIds(deviceIds);
        }

        public ConfigurationDataSet GetDeviceGroupByDeviceGroupId(Guid deviceGroupId)
        {
            return configurationDataLoader.LoadDeviceGroupByDeviceGroupId(deviceGroupId);
        }

        public ConfigurationDataSet GetDeviceGroupsByParentDeviceGroupId(Guid parentDeviceGroupId)
        {
            return configurationDataLoader.LoadDeviceGroupsByParentDeviceGroupId(parentDeviceGroupId);
        }

        public ConfigurationDataSet GetDeviceGroupMembersByDeviceGroupId(Guid deviceGroupId)
        {
            return configurationDataLoader.LoadDeviceGroupMembersByDeviceGroupId(deviceGroupId);
        }

        public ConfigurationDataSet GetDeviceGroupMembersByDeviceId(Guid deviceId)
        {
            return configurationDataLoader.LoadDeviceGroupMembersByDeviceId(deviceId);
        }

        /// <summary>
        /// Needs both the plugin id and the device id; the arguments keep their order.
        /// </summary>
        public ConfigurationDataSet GetDeviceRecorderPlugin(Guid recorderPluginID, Guid deviceId)
        {
            return configurationDataLoader.LoadDeviceRecorderPlugin(recorderPluginID, deviceId);
        }

        /// <summary>
        /// One plugin id is paired with many device ids in a single call.
        /// </summary>
        public ConfigurationDataSet GetDeviceRecorderPlugins(Guid recorderPluginID, Guid[] deviceIds)
        {
            return configurationDataLoader.LoadDeviceRecorderPlugins(recorderPluginID, deviceIds);
        }

        public ConfigurationDataSet GetDeviceRecorderPluginsByDeviceId(Guid deviceId)
        {
            return configurationDataLoader.LoadDeviceRecorderPluginsByDeviceId(deviceId);
        }

        public ConfigurationDataSet GetDevicePrivacyMaskByDeviceIds(Guid[] deviceIds)
        {
            return configurationDataLoader.LoadDevicePrivacyMaskByDeviceIds(deviceIds);
        }

        public ConfigurationDataSet GetDeviceTracksByDeviceIds(Guid[] deviceIds)
        {
            return configurationDataLoader.LoadDeviceTracksByDeviceIds(deviceIds);
        }

        /// <summary>
        /// Selects tables by name, so the name strings must match what the wrapped loader expects.
        /// </summary>
        public ConfigurationDataSet GetConfigurationDataSetTables(string[] tableNames)
        {
            return configurationDataLoader.LoadConfigurationDataSetTables(tableNames);
        }
        
        public ConfigurationDataSet GetHostingServersByIds(int[] ids)
        {
            return configurationDataLoader.LoadHostingServersByIds(ids);
        }
        
        public ConfigurationDataSet GetHostedHardwareByIds(int[] ids)
        {
            return configurationDataLoader.LoadHostedHardwareByIds(ids);
        }
        
        public ConfigurationDataSet GetRecordingStorageDevicesByRecorderId(Guid recorderId)
        {
            return configurationDataLoader.LoadRecordingStorageDevicesByRecorderId(recorderId);
        }

        #endregion IConfigurationDataSetLoader Members
    }
}
