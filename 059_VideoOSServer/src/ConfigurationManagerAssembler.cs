/*
 * Builds a SystemConfigurationDto from a recorder's configuration data loaded through the server.
 */
namespace VideoOS.Server
{
    using System;
    using Common.Integration.Communication;

    internal sealed class ConfigurationManagerAssembler
    {
        /// <summary>
        /// Both ids go to the server's data loader; server must not be null.
        /// </summary>
        public static SystemConfigurationDto CreateSystemConfigurationWithVersionDto(Guid recorderId, Guid recorderServiceId, Server server)
        {
            var configurationDataSet = server.Data.LoadConfigurationDataSetByRecorder(recorderId, recorderServiceId); // returns ConfigurationDataSet
            return new SystemConfigurationDto(configurationDataSet);
        }
    }
}
