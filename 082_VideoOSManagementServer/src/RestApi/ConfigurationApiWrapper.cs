/*
 * Forwards item-type lookups to the static configuration object dispatcher through an instance
 * interface.
 */
using VideoOS.Management.Server.ConfigurationApi;

namespace VideoOS.Management.Server.RestApi
{
    internal class ConfigurationApiWrapper : IConfigurationApiWrapper
    {
        public IConfigurationApiSupport GetObject(string itemType)
        {
            // Returns the dispatcher's result for this item type unchanged.
            return ConfigurationApiObjectDispatcher.GetObject(itemType);
        }
    }
}
