/*
 * Implements the configuration dataset loader contract for a setup with no dynamic source. It
 * reports itself as not dynamic, and every lookup method throws NotSupportedException without
 * reading its arguments. Every member except GetRecordingStorageDevicesByRecorderId is an explicit
 * interface implementation, reachable only through an IConfigurationDataSetLoader reference. The
 * class holds no state, so any two instances behave the same.
 */
using System;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Specialization of the IConfigurationDataSetLoader class, which cannot do dynamic data loading, but only uses a preloaded configuration.xml file
    /// </summary>
    public sealed class NoDynamicLoadDatasetLoader : IConfigurationDataSetLoader
    {
        /// <summary>
        /// The only member that returns normally; a caller can read this false value to learn,
        /// before any lookup, that each Get method here throws.
        /// </summary>
        bool IConfigurationDataSetLoader.IsDynamicLoader
        {
            get { return false; }
        }

        /// <summary>
        /// The argument is ignored, so even Guid.Empty or an id present in the preloaded data still
        /// leads to NotSupportedException rather than a not-found result.
        /// </summary>
        ConfigurationDataSet IConfigurationDataSetLoader.GetLicenseByLicenseId(Guid licenseId)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        /// <summary>
        /// Array parameters are never inspected: a null or empty array raises
        /// NotSupportedException, not ArgumentNullException or an empty dataset.
        /// </summary>
        ConfigurationDataSet IConfigurationDataSetLoader.GetLicensesByLicenseIds(Guid[] licenseIds)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceTracksByDeviceIds(Guid[] deviceIds)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        /// <summary>
        /// The digest string is likewise unread; null, empty or any other text gives the same
        /// exception.
        /// </summary>
        ConfigurationDataSet IConfigurationDataSetLoader.GetHardwareDefinitionByDigest(string digest) 
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        ConfigurationDataSet IConfigurationDataSetLoader.GetHardwareByRecorderId(Guid recorderId)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        ConfigurationDataSet IConfigurationDataSetLoader.GetHardwareByHardwareId(Guid hardwareId)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        ConfigurationDataSet IConfigurationDataSetLoader.GetHardwareByHardwareIds(Guid[] hardwareIds)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        /// <summary>
        /// Integer-keyed lookups behave the same; the id gets no range check, so zero or negative
        /// values also reach the throw.
        /// </summary>
        ConfigurationDataSet IConfigurationDataSetLoader.GetHardwareByHostedHardwareId(int hostedHardwareId)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        ConfigurationDataSet IConfigurationDataSetLoader.GetHardwareByDeviceGroupId(Guid deviceGroupId)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        ConfigurationDataSet IConfigurationDataSetLoader.GetDevicesByHardwareId(Guid hardwareId)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        ConfigurationDataSet IConfigurationDataSetLoader.GetDevicesByRecorderId(Guid recorderId)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceByDeviceId(Guid deviceId)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        /// <summary>
        /// Every method uses the same message text, so the message alone does not tell which lookup
        /// was attempted; the stack trace shows the method.
        /// </summary>
        ConfigurationDataSet IConfigurationDataSetLoader.GetDevicesByDeviceIds(Guid[] deviceIds)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceGroupByDeviceGroupId(Guid deviceGroupId)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceGroupsByParentDeviceGroupId(Guid parentDeviceGroupId)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceGroupMembersByDeviceGroupId(Guid deviceGroupId)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceGroupMembersByDeviceId(Guid deviceId)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        /// <summary>
        /// Both the plugin id and the device id are unused, and no partial dataset is returned for
        /// either.
        /// </summary>
        ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceRecorderPlugin(Guid recorderPluginID, Guid deviceId)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceRecorderPlugins(Guid recorderPluginID, Guid[] deviceIds)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceRecorderPluginsByDeviceId(Guid deviceId)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        ConfigurationDataSet IConfigurationDataSetLoader.GetDevicePrivacyMaskByDeviceIds(Guid[] deviceIds)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        /// <summary>
        /// Hosting server ids come as an int array here, unlike the Guid arrays elsewhere, but the
        /// outcome is identical.
        /// </summary>
        ConfigurationDataSet IConfigurationDataSetLoader.GetHostingServersByIds(int [] ids)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        ConfigurationDataSet IConfigurationDataSetLoader.GetHostedHardwareByIds(int[] ids)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }

        /// <summary>
        /// Table names are not matched against anything; asking for no tables or for unknown tables
        /// still throws.
        /// </summary>
        ConfigurationDataSet IConfigurationDataSetLoader.GetConfigurationDataSetTables(string[] tableNames)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }
        /// <summary>
        /// Declared public and not explicit, so code holding a NoDynamicLoadDatasetLoader can call
        /// it without a cast; it throws the same exception with the same message.
        /// </summary>
        public ConfigurationDataSet GetRecordingStorageDevicesByRecorderId(Guid recorderId)
        {
            throw new NotSupportedException("ConfigurationDatasetLoader does not support dynamic loading.");
        }
    }
}
