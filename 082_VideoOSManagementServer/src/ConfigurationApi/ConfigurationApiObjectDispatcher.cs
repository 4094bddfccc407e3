using System;
using System.Collections.Concurrent;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Finds the Configuration API object that serves an item type: the class that names the item
    /// type as its entity name "ConfigAPI" + item type ([EntityName("ConfigAPISite")] serves Site).
    /// One object per class, kept for the life of the process.
    /// </summary>
    internal static class ConfigurationApiObjectDispatcher
    {
        private const string EntityNamePrefix = "ConfigAPI";

        private static readonly Lazy<EntityNameAttributeHandler> EntityNames = new Lazy<EntityNameAttributeHandler>(() =>
        {
            var handler = new EntityNameAttributeHandler();
            handler.ScanAssembly(typeof(ConfigurationApiObjectDispatcher).Assembly);
            return handler;
        });

        private static readonly ConcurrentDictionary<Type, IConfigurationApiSupport> Objects = new ConcurrentDictionary<Type, IConfigurationApiSupport>();

        public static IConfigurationApiSupport GetObject(string itemType)
        {
            if (itemType == null)
                throw new ArgumentNullException(nameof(itemType));

            Type type = EntityNames.Value.GetEntityClassType(EntityNamePrefix + itemType);
            if (type == null || !typeof(IConfigurationApiSupport).IsAssignableFrom(type))
                throw new ConfigurationFaultException.PathNotFoundException("Item type not supported : " + itemType);

            return Objects.GetOrAdd(type, t => (IConfigurationApiSupport)Activator.CreateInstance(t, true));
        }
    }
}
