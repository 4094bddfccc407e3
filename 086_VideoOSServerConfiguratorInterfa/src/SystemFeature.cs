/*
 * The system role a SystemConfigurationElement concerns, with None as the zero value.
 */
namespace VideoOS.ServerConfigurator.Interfaces
{
    public enum SystemFeature
    {
        None,
        IsManagementServer,
        // Another name of IsManagementServer.
        ManagementServer = IsManagementServer,
        Logging,
        MobileServer
    }
}
