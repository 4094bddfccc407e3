/*
 * Picks an IConfigurationItemSerializer for the given ConfigurationItem.
 */
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.RestApi
{
    interface IRestSerializerFactory
    {
        IConfigurationItemSerializer GetRestSerializer(ConfigurationItem item);
    }
}
