/*
 * Command type that passes its ConfigurationManagerDataTransferObject straight to
 * UpdateConfigurationManagerCommand and adds no state, so only its type sets it apart.
 */
namespace VideoOS.Common.Integration.Command
{
    [System.Serializable]
    public class UpdateConfigurationManagerCommandSuppressAuditLogging : UpdateConfigurationManagerCommand
    {
        public UpdateConfigurationManagerCommandSuppressAuditLogging(VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject configurationManagerDto) : base(configurationManagerDto) {}
    }
}
