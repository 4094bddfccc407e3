using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.Remoting;
using System.ServiceModel;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.ConfigurationApi.ClientService
{
    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ConfigurationServiceClient : System.ServiceModel.ClientBase<VideoOS.ConfigurationApi.ClientService.IConfigurationService>, VideoOS.ConfigurationApi.ClientService.IConfigurationService
    {
        public ConfigurationServiceClient()
        {
        }

        public ConfigurationServiceClient(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
        }

        public ConfigurationServiceClient(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public ConfigurationServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public ConfigurationServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }
        
        public VideoOS.ConfigurationApi.ClientService.ConfigurationItem GetItem(string path)
        {
            return base.Channel.GetItem(path);
        }

        public VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] GetItems(string itemType)
        {
            return base.Channel.GetItems(itemType);
        }

        public VideoOS.ConfigurationApi.ClientService.ValidateResult SetItem(VideoOS.ConfigurationApi.ClientService.ConfigurationItem item)
        {
            return base.Channel.SetItem(item);
        }

        public bool HasChildItems(string path)
        {
            return base.Channel.HasChildItems(path);
        }

        public VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] GetChildItems(string path)
        {
            return base.Channel.GetChildItems(path);
        }

        public VideoOS.ConfigurationApi.ClientService.ConfigurationItem ConstructItem(string itemType, VideoOS.ConfigurationApi.ClientService.Property[] properties)
        {
            return base.Channel.ConstructItem(itemType, properties);
        }

        public VideoOS.ConfigurationApi.ClientService.ConfigurationItem ConstructChildItem(string itemType, string parentPath)
        {
            return base.Channel.ConstructChildItem(itemType, parentPath);
        }

        public VideoOS.ConfigurationApi.ClientService.ValidateResult ValidateItem(VideoOS.ConfigurationApi.ClientService.ConfigurationItem item)
        {
            return base.Channel.ValidateItem(item);
        }

        public void DeleteItem(string path)
        {
            base.Channel.DeleteItem(path);
        }

        public VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] GetDependantItems(string path)
        {
            return base.Channel.GetDependantItems(path);
        }

        public VideoOS.ConfigurationApi.ClientService.MethodInfo[] GetMethodInfos()
        {
            return base.Channel.GetMethodInfos();
        }

        public VideoOS.ConfigurationApi.ClientService.MethodInfo GetMethodInfo(string methodId)
        {
            return base.Channel.GetMethodInfo(methodId);
        }

        public VideoOS.ConfigurationApi.ClientService.ConfigurationItem InvokeMethod(VideoOS.ConfigurationApi.ClientService.ConfigurationItem item, string method)
        {
            return base.Channel.InvokeMethod(item, method);
        }

        public Dictionary<string, string> GetTranslations(string languageId)
        {
            return base.Channel.GetTranslations(languageId);
        }

        public ConfigurationItem[] GetChildItemsHierarchy(string path, string[] itemTypes, ItemFilter[] itemFilters)
        {
            return base.Channel.GetChildItemsHierarchy(path, itemTypes, itemFilters);
        }

        public ConfigurationItem[] QueryItems(ItemFilter itemFilter, int maxResult)
        {
            return base.Channel.QueryItems(itemFilter, maxResult);
        }
    }

    /// <summary>
    /// QueryItems provides the ability to search for items by filter.
    /// </summary>
    public class QueryItems
    {
        private ServerId _serverId;

        /// <summary>
        /// Initialize a new instance of the <see cref="T:VideoOS.ConfigurationApi.ClientService.QueryItems"/> class.
        /// </summary>
        /// <param name="serverId"><seealso cref="T:VideoOS.Platform.ServerId"/> to connect.</param>
        public QueryItems(ServerId serverId)
        {
            _serverId = serverId;
        }

        /// <summary>
        /// Query a collection of item from the server.
        /// </summary>
        /// <param name="itemFilter">Flexible item based search filter.</param><param name="maxResults">Max number of returned items.</param>
        /// <returns>Collection of retrieved items.</returns>
        public ReadOnlyCollection<IConfigurationItem> Query(ItemFilter itemFilter, int maxResults)
        {
            if (itemFilter == null)
                throw new ArgumentNullException(nameof(itemFilter));
            if (maxResults < 1)
                throw new ArgumentException("maxResults should be bigger than 0");
            IConfigurationClientDecorator configurationClient = ConfigurationApiUtil.GetConfiguration(_serverId).ConfigurationApiManager.GetConfigurationClient(_serverId, "ConfigAPI");
            List<IConfigurationItem> configurationItemList = new List<IConfigurationItem>();
            foreach (ConfigurationItem queryItem in configurationClient.QueryItems(itemFilter, maxResults))
            {
                string typeName = "VideoOS.Platform.ConfigurationItems." + queryItem.ItemType;
                ObjectHandle objectHandle = Activator.CreateInstanceFrom(
                    Assembly.GetExecutingAssembly().Location,
                    typeName,
                    false,
                    BindingFlags.CreateInstance | BindingFlags.Public | BindingFlags.Instance,
                    (Binder)null,
                    new object[2]
                    {
                        _serverId,
                        queryItem
                    },
                    null,
                    null);
                if (objectHandle != null)
                {
                    if (objectHandle.Unwrap() is IConfigurationItem configurationItem)
                        configurationItemList.Add(configurationItem);
                }
            }
            return configurationItemList.AsReadOnly();
        }
    }
}
