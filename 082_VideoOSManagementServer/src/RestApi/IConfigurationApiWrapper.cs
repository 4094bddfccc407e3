/*
 * Hands back the IConfigurationApiSupport object for a given item type string.
 */
using VideoOS.Management.Server.ConfigurationApi;

namespace VideoOS.Management.Server.RestApi
{
    interface IConfigurationApiWrapper
    {
        IConfigurationApiSupport GetObject(string itemType);
    }
}
