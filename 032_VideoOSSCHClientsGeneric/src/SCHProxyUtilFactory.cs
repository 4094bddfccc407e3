/*
 * Keeps one shared, process-wide registry of web-service proxy clients, keyed by each proxy's
 * concrete type. Create (for a GenericClient) or CreateOld (for a GenericClientOld's communication
 * settings) fills the registry with three proxies: message creation, message watching and
 * operation info. GetProxy looks a proxy up later by its type. The Reregister methods swap one
 * entry for a freshly built proxy of the same kind. Create or CreateOld must run before GetProxy,
 * and each registers through Dictionary.Add, so a second call that yields an already registered
 * type throws.
 */
using System;
using System.Collections.Generic;
using ServiceReference = VideoOS.SCH.Clients.Generic.Contracts.schMain;
#pragma warning disable 1591


namespace VideoOS.SCH.Clients.Generic
{
    /// <summary>
    /// Internal registry of individual proxy utility instances 
    /// This class maintains a dictionary of individual instances of registered classes in the format that   
    /// the key is the type, whereas the values are the instances of the classes
    /// 
    /// </summary>
    internal class SCHProxyUtilFactory
    {
        /// <summary>
        /// Static, so every caller in the process reads and replaces the same entries; the key is
        /// the proxy's runtime type, not the generic argument used to register it.
        /// </summary>
        static Dictionary <Type, ServiceReference.ISCHProxyClientBase > proxyList = new Dictionary<Type, ServiceReference.ISCHProxyClientBase>();

        /// <summary>
        /// Keys on GetType(), so a proxy registered through a base or interface type argument is
        /// still stored under its concrete class.
        /// </summary>
        internal static void RegisterClientProxy<T>(T proxyClientBase) where T : ServiceReference.ISCHProxyClientBase
        {
            // Add throws ArgumentException if that concrete type is already present; only the
            // Reregister methods can replace an entry.
            proxyList.Add(proxyClientBase.GetType(), proxyClientBase);
        }

        /// <summary>
        /// Builds the three proxies from the given client via ProxyUtil and adds each; an exception
        /// from any step leaves the earlier ones registered.
        /// </summary>
        public static void Create(GenericClient genericClient)
        {

            RegisterClientProxy(ProxyUtil.GetMessageCreatorManagerProxy(genericClient));
            RegisterClientProxy(ProxyUtil.GetMessageWatchManagerProxy(genericClient));
            RegisterClientProxy(ProxyUtil.GetOpInfoManagerProxy(genericClient));
        }

        /// <summary>
        /// Only the passed proxy's type is used, to pick which entry to rebuild; the instance
        /// itself is neither stored nor reused. The indexer assignment adds the entry if it is
        /// missing and replaces it if present.
        /// </summary>
        public static bool ReregisterClientProxy<T>(T proxyClientBase, GenericClient genericClient) where T : ServiceReference.ISCHProxyClientBase
        {
            // An `is` test, so a subclass of SCHMessageCreatorManagerProxy also lands here and is
            // stored under the base type key.
            if (proxyClientBase is SCHMessageCreatorManagerProxy)
            {
                proxyList[typeof(SCHMessageCreatorManagerProxy)] = ProxyUtil.GetMessageCreatorManagerProxy(genericClient);
                return true;
            }
            if (proxyClientBase is SCHMessageWatchManagerProxy)
            {
                proxyList[typeof(SCHMessageWatchManagerProxy)] = ProxyUtil.GetMessageWatchManagerProxy(genericClient);
                return true;
            }
            if (proxyClientBase is SCHOperationInfoManagerProxy)
            {
                proxyList[typeof(SCHOperationInfoManagerProxy)] = ProxyUtil.GetOpInfoManagerProxy(genericClient);
                return true;
            }
            // False means the proxy matched none of the three known kinds, and the registry is
            // left unchanged.
            return false;
        }

        /// <summary>
        /// Each proxy is built from the same four settings: the computed server base URL, user
        /// name, password and timeout in seconds. CalculateServerBaseUrl runs once per proxy.
        /// </summary>
        public static void CreateOld(Old.GenericClientOld genericClientOld)
        {
            RegisterClientProxy(ProxyUtilOld.GetMessageCreatorManagerProxy_Basic(genericClientOld.CommSettings.CalculateServerBaseUrl(),
                                                                                  genericClientOld.CommSettings.ConnectAsUserName,
                                                                                  genericClientOld.CommSettings.ConnectAsPassword,
                                                                                  genericClientOld.CommSettings.TimeoutInSeconds));

            RegisterClientProxy(ProxyUtilOld.GetOpInfoManagerProxy_Basic(genericClientOld.CommSettings.CalculateServerBaseUrl(),
                                                                                  genericClientOld.CommSettings.ConnectAsUserName,
                                                                                  genericClientOld.CommSettings.ConnectAsPassword,
                                                                                  genericClientOld.CommSettings.TimeoutInSeconds));

            RegisterClientProxy(ProxyUtilOld.GetMessageWatchManagerProxy_Basic(genericClientOld.CommSettings.CalculateServerBaseUrl(),
                                                                                  genericClientOld.CommSettings.ConnectAsUserName,
                                                                                  genericClientOld.CommSettings.ConnectAsPassword,
                                                                                  genericClientOld.CommSettings.TimeoutInSeconds));
        }

        /// <summary>
        /// Same contract as ReregisterClientProxy, but it matches the *Client proxy classes and
        /// rebuilds them from the old client's communication settings.
        /// </summary>
        public static bool ReregisterClientProxyOld<T>(T proxyClientBase, Old.GenericClientOld genericClientOld) where T : ServiceReference.ISCHProxyClientBase
        {
            if (proxyClientBase is SCHMessageCreatorManagerClient)
            {
                proxyList[typeof(SCHMessageCreatorManagerClient)] = ProxyUtilOld.GetMessageCreatorManagerProxy_Basic(genericClientOld.CommSettings.CalculateServerBaseUrl(),
                                                                                                                 genericClientOld.CommSettings.ConnectAsUserName,
                                                                                                                 genericClientOld.CommSettings.ConnectAsPassword,
                                                                                                                 genericClientOld.CommSettings.TimeoutInSeconds);
                return true;
            }
            if (proxyClientBase is SCHMessageWatchManagerClient)
            {
                proxyList[typeof(SCHMessageWatchManagerClient)] = ProxyUtilOld.GetMessageWatchManagerProxy_Basic(genericClientOld.CommSettings.CalculateServerBaseUrl(),
                                                                                                                 genericClientOld.CommSettings.ConnectAsUserName,
                                                                                                                 genericClientOld.CommSettings.ConnectAsPassword,
                                                                                                                 genericClientOld.CommSettings.TimeoutInSeconds);
                return true;
            }
            if (proxyClientBase is SCHOperationInfoManagerClient)
            {
                proxyList[typeof(SCHOperationInfoManagerClient)] = ProxyUtilOld.GetOpInfoManagerProxy_Basic(genericClientOld.CommSettings.CalculateServerBaseUrl(),
                                                                                                                 genericClientOld.CommSettings.ConnectAsUserName,
                                                                                                                 genericClientOld.CommSettings.ConnectAsPassword,
                                                                                                                 genericClientOld.CommSettings.TimeoutInSeconds);
                return true;
            }
            return false;
        }

        /// <summary>
        /// T must be the exact key type; asking by a base class or interface finds no entry.
        /// </summary>
        public static T GetProxy<T>() where T : ServiceReference.ISCHProxyClientBase
        {
            // The indexer throws KeyNotFoundException when T was never registered, for example if
            // Create has not run yet.
            return (T)proxyList[typeof(T)];
        }
    }
}
#pragma warning restore 1591
