/*
 * Declares loaders that each return a ConfigurationManagerDataTransferObject holding raw
 * configuration data picked by one key or by an array of keys. Most keys are Guid ids of licenses,
 * hardware, devices, device groups or recorders. Hardware definitions use a string digest, and
 * hosting servers and hosted hardware use Int32 ids. Single-key and array forms exist side by
 * side, and the array forms still return a single result object.
 */
using System;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.Client
{
    public interface IRawConfigurationDataLoader
    {
        ConfigurationManagerDataTransferObject LoadLicenseByLicenseId(Guid licenseId);

        ConfigurationManagerDataTransferObject LoadLicensesByLicenseIds(Guid[] licenseId);

        ConfigurationManagerDataTransferObject LoadHardwareDefinitionByDigest(string digest);

        ConfigurationManagerDataTransferObject LoadHardwareByRecorderId(Guid recorderId);

        ConfigurationManagerDataTransferObject LoadHardwareByHardwareId(Guid hardwareId);
        
        ConfigurationManagerDataTransferObject LoadHardwareByHardwareIds(Guid[] hardwareIds);

        /// <summary>
        /// Looks up hardware by the Int32 id of its hosted hardware entry, not by a Guid.
        /// </summary>
        ConfigurationManagerDataTransferObject LoadHardwareByHostedHardwareId(Int32 hostedHardwareId);

        ConfigurationManagerDataTransferObject LoadHardwareByDeviceGroupId(Guid deviceGroupId);
        
        ConfigurationManagerDataTransferObject LoadDevicesByHardwareId(Guid hardwareId);

        ConfigurationManagerDataTransferObject LoadDevicesByRecorderId(Guid recorderId);

        ConfigurationManagerDataTransferObject LoadDeviceByDeviceId(Guid deviceId);

        ConfigurationManagerDataTransferObject LoadDevicesByDeviceIds(Guid[] deviceIds);

        ConfigurationManagerDataTransferObject LoadDeviceGroupByDeviceGroupId(Guid deviceGroupId);

        ConfigurationManagerDataTransferObject LoadDeviceGroupsByParentDeviceGroupId(Guid parentDeviceGroupId);

        ConfigurationManagerDataTransferObject LoadDeviceGroupMembersByDeviceGroupId(Guid deviceGroupId);

        ConfigurationManagerDataTransferObject LoadDeviceGroupMembersByDeviceId(Guid deviceId);

        /// <summary>
        /// Needs both the plugin id and the device id; LoadDeviceRecorderPlugins keeps one plugin
        /// id but takes many device ids.
        /// </summary>
        ConfigurationManagerDataTransferObject LoadDeviceRecorderPlugin(Guid recorderPluginID, Guid deviceId);

        ConfigurationManagerDataTransferObject LoadDeviceRecorderPlugins(Guid recorderPluginID, Guid[] deviceIds);

        ConfigurationManagerDataTransferObject LoadDeviceRecorderPluginsByDeviceId(Guid deviceId);

        ConfigurationManagerDataTransferObject LoadDevicePrivacyMaskByDeviceIds(Guid[] deviceIds);

        ConfigurationManagerDataTransferObject LoadDeviceTracksByDeviceIds(Guid[] deviceIds);

        ConfigurationManagerDataTransferObject LoadHostingServersByIds(Int32[] ids);
        
        ConfigurationManagerDataTransferObject LoadHostedHardwareByIds(Int32[] ids);

        /// <summary>
        /// Picks whole tables by name rather than items by id.
        /// </summary>
        ConfigurationManagerDataTransferObject LoadConfigurationDataSetTables(string[] tableNames);
    }
}
