/*
 * Checks an XML settings string for one device id and answers with a bool.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    interface IDeviceSettingsProxy
    {
        bool Validate(IGeminiRequestContext requestContext, string deviceId, string xmlSettings);
    }
}
