using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Platform.Proxy.RestApi;

namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// Hands out a new serializer per configuration item, so no serializer state is shared between
    /// items.
    /// </summary>
    internal class RestSerializerFactory : IRestSerializerFactory
    {
        /// <summary>
        /// Gets the Json bases serializer
        /// </summary>
        /// <param name="item">The config item</param>
        /// <returns></returns>
        public IConfigurationItemSerializer GetRestSerializer(ConfigurationItem item)
        {
            // Each call creates a fresh instance bound to the given item.
            return new ConfigurationItemSerializer(item);
        }
    }
}
