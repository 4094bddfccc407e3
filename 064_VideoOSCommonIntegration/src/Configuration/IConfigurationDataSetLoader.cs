/*
 * Declares lookups that each return a ConfigurationDataSet holding only the rows selected by the
 * given key: a Guid, an array of Guids, integer ids, a digest string or table names. Most lookups
 * come as a pair, one taking a single key and one taking an array of keys. The IsDynamicLoader
 * flag tells callers whether these lookups load on demand.
 */
using System;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Loads parts of the configuration on demand into a configuration manager's dataset; each
    /// method returns a dataset holding the rows asked for. A loader that is not dynamic
    /// (<see cref="NoDynamicLoadDatasetLoader"/>) only serves a dataset that is loaded in full.
    /// </summary>
    public interface IConfigurationDataSetLoader
    {
        /// <summary>
        /// True when this loader fetches parts on demand rather than serving the fully loaded case
        /// described above.
        /// </summary>
        bool IsDynamicLoader { get; }
        ConfigurationDataSet GetLicenseByLicenseId(Guid licenseId);
        ConfigurationDataSet GetLicensesByLicenseIds(Guid[] licenseIds);
        ConfigurationDataSet GetHardwareDefinitionByDigest(string digest);
        ConfigurationDataSet GetHardwareByRecorderId(Guid recorderId);
        ConfigurationDataSet GetHardwareByHardwareId(Guid hardwareId);
        ConfigurationDataSet GetHardwareByHardwareIds(Guid[] hardwareIds);
        /// <summary>
        /// Hosted hardware and hosting servers are keyed by int ids, unlike the Guid keys used
        /// elsewhere.
        /// </summary>
        ConfigurationDataSet GetHardwareByHostedHardwareId(int hostedHardwareId);
        ConfigurationDataSet GetHardwareByDeviceGroupId(Guid deviceGroupId);
        ConfigurationDataSet GetDevicesByHardwareId(Guid hardwareId);
        ConfigurationDataSet GetDevicesByRecorderId(Guid recorderId);
        ConfigurationDataSet GetDeviceByDeviceId(Guid deviceId);
        ConfigurationDataSet GetDevicesByDeviceIds(Guid[] deviceIds);
        ConfigurationDataSet GetDeviceTracksByDeviceIds(Guid[] deviceIds);
        ConfigurationDataSet GetDeviceGroupByDeviceGroupId(Guid deviceGroupId);
        ConfigurationDataSet GetDeviceGroupsByParentDeviceGroupId(Guid parentDeviceGroupId);
        ConfigurationDataSet GetDeviceGroupMembersByDeviceGroupId(Guid deviceGroupId);
        ConfigurationDataSet GetDeviceGroupMembersByDeviceId(Guid deviceId);
        /// <summary>
        /// Needs both a recorder plugin id and a device id; the plural form below keeps one plugin
        /// id across many devices.
        /// </summary>
        ConfigurationDataSet GetDeviceRecorderPlugin(Guid recorderPluginID, Guid deviceId);
        ConfigurationDataSet GetDeviceRecorderPlugins(Guid recorderPluginID, Guid[] deviceIds);
        ConfigurationDataSet GetDeviceRecorderPluginsByDeviceId(Guid deviceId);
        ConfigurationDataSet GetDevicePrivacyMaskByDeviceIds(Guid[] deviceIds);
        ConfigurationDataSet GetHostingServersByIds(int [] ids);
        ConfigurationDataSet GetHostedHardwareByIds(int[] ids);
        /// <summary>
        /// Selects whole tables by name instead of rows by key.
        /// </summary>
        ConfigurationDataSet GetConfigurationDataSetTables(string[] tableNames);

        /// <summary>
        /// Keyed by recorder id, like the hardware and device lookups by recorder.
        /// </summary>
        ConfigurationDataSet GetRecordingStorageDevicesByRecorderId(Guid recorderId);
    }
}
