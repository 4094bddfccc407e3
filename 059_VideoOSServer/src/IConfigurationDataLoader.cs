/*
 * Declares the read side of configuration access. Each member takes one identifier, an array of
 * identifiers, a digest or a list of table names, and returns a ConfigurationDataSet holding the
 * matching data rather than single objects. Most lookups are keyed by Guid, while hosted hardware
 * and hosting servers are keyed by int.
 */
using System;

using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Server
{
    public interface IConfigurationDataLoader
    {
        ConfigurationDataSet LoadLicenseByLicenseId(Guid licenseId);
        ConfigurationDataSet LoadLicensesByLicenseIds(Guid[] licenseIds);
        /// <summary>
        /// Selects whole tables by name rather than rows by key.
        /// </summary>
        ConfigurationDataSet LoadConfigurationDataSetTables(string[] tableNames);
        ConfigurationDataSet LoadDeviceByDeviceId(Guid deviceId);
        ConfigurationDataSet LoadDeviceGroupByDeviceGroupId(Guid deviceGroupId);
        ConfigurationDataSet LoadDeviceGroupMembersByDeviceGroupId(Guid deviceGroupId);
        ConfigurationDataSet LoadDeviceGroupMembersByDeviceId(Guid deviceId);
        ConfigurationDataSet LoadDeviceGroupsByParentDeviceGroupId(Guid parentDeviceGroupId);
        /// <summary>
        /// Pairs one plugin id with one device. The plural form below pairs the same kind of plugin
        /// id with many devices.
        /// </summary>
        ConfigurationDataSet LoadDeviceRecorderPlugin(Guid recorderPluginID, Guid deviceId);
        ConfigurationDataSet LoadDeviceRecorderPlugins(Guid recorderPluginID, Guid[] deviceIds);
        ConfigurationDataSet LoadDeviceRecorderPluginsByDeviceId(Guid deviceId);
        ConfigurationDataSet LoadDevicePrivacyMaskByDeviceIds(Guid[] deviceIds);
        ConfigurationDataSet LoadDeviceTracksByDeviceIds(Guid[] deviceIds);
        ConfigurationDataSet LoadDevicesByDeviceIds(Guid[] deviceIds);
        ConfigurationDataSet LoadDevicesByHardwareId(Guid hardwareId);
        ConfigurationDataSet LoadDevicesByRecorderId(Guid recorderId);

        ConfigurationDataSet LoadHardwareByDeviceGroupId(Guid deviceGroupId);
        ConfigurationDataSet LoadHardwareByHardwareId(Guid hardwareId);
        ConfigurationDataSet LoadHardwareByHardwareIds(Guid[] hardwareIds);
        /// <summary>
        /// Hosted hardware is keyed by int, unlike the Guid keys used by the other hardware
        /// lookups.
        /// </summary>
        ConfigurationDataSet LoadHardwareByHostedHardwareId(int hostedHardwareId);
        ConfigurationDataSet LoadHardwareByRecorderId(Guid recorderId);
        ConfigurationDataSet LoadHardwareDefinitionByDigest(string digest);
        ConfigurationDataSet LoadHostedHardwareByIds(int[] ids);
        ConfigurationDataSet LoadHostingServersByIds(int[] ids);

        ConfigurationDataSet LoadRecordingStorageDevicesByRecorderId(Guid recorderId);
    }
}
