/*
 * Looks up the service endpoints registered for a given service type on the current site, using
 * the logged-in credential. It also filters those results against configuration items by matching
 * each service's Instance to the item's ServerId property. Every lookup passes through one static
 * throttle, so the platform's service cache is flushed at most once per five-second window across
 * all callers.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using static VideoOS.Platform.Configuration;
using VideoOS.Platform.Util;
using System.Linq;

namespace VideoOS.Mobile.Management
{
    public class ServiceScanner
    {
        static DateTime _lastFlushDateTimeUtc = DateTime.MinValue;
        static readonly TimeSpan _flushTimeout = TimeSpan.FromSeconds(5d);

        /// <summary>
        /// Retrieves a list of services registered in the specific server role
        /// </summary>
        /// <param name="serviceType">refer to identifications like ServerService.MobileServerGuid</param>
        /// <returns></returns>
        public static List<ServiceURIInfo> GetRegisteredServices(Guid serviceType)
        {
            // Flushing first lets a lookup made five or more seconds after the last flush see
            // fresh registrations instead of cached ones.
            FlushCache();

            List<ServiceURIInfo> serviceUriInfos = ServiceUtil.GetRegisteredServiceUriInfo(serviceType,
                EnvironmentManager.Instance.CurrentSite.ServerId, EnvironmentManager.Instance.LoginNetworkCredential);

            return serviceUriInfos;
        }

        private static void FlushCache()
        {
            // The first call only starts the clock and does not flush. Example: calls at 0s, 3s
            // and 6s flush only at 6s, which also restarts the window.
            if (DateTime.MinValue == _lastFlushDateTimeUtc)
            {
                _lastFlushDateTimeUtc = DateTime.UtcNow;
            }

            if (DateTime.UtcNow - _lastFlushDateTimeUtc >= _flushTimeout)
            {
                ServiceUtil.FlushCache();
                _lastFlushDateTimeUtc = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Builds a new list in input order and drops every service whose Instance equals the
        /// ServerId of any item. The input list is left unchanged.
        /// </summary>
        public static List<ServiceURIInfo> RemoveItems(List<ServiceURIInfo> services, List<Item> items)
        {
            List<ServiceURIInfo> newServices = new List<ServiceURIInfo>();

            foreach (var serviceUriInfo in services)
            {
                bool add = true;

                foreach (var item in items)
                {
                    // instance equals to serverId
                    if (serviceUriInfo.Instance == GetServerId(item))
                    {
                        add = false;
                        break;
                    }
                }

                if (add)
                {
                    // puts back those are not in the config list
                    newServices.Add(serviceUriInfo);
                }
            }

            return newServices;
        }

        public static ServiceURIInfo GetServiceInfo(Guid serviceId, Guid serviceType)
        {
            return GetServiceInfo(serviceId, GetRegisteredServices(serviceType));
        }
        
        public static ServiceURIInfo GetServiceInfo(Guid serviceId, List<ServiceURIInfo> infos)
        {
            // Returns the first service with a matching Instance, or null when none matches.
            return infos.Find(x => x.Instance == serviceId);
        }
        
        /// <summary>
        /// Returns Guid.Empty if not found
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static Guid GetServerId(Item item)
        {
            Guid result = Guid.Empty;
            // A missing ServerId property or a value that is not a valid GUID throws here and
            // leaves Guid.Empty as the result.
            try 
            {
                result = new Guid(item.Properties["ServerId"]);
            }catch(Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Check if serverId is part of selected ServiceURIInfo objects
        /// </summary>
        /// <param name="services"></param>
        /// <param name="serverId"></param>
        /// <returns></returns>
        public static bool CheckItemForDelete(List<ServiceURIInfo> services, Guid serverId)
        {
            // True when no service has this Instance, meaning the server is not among the
            // services. An empty list gives true.
            return services.All(serviceUriInfo => serviceUriInfo.Instance != serverId);
        }
    }
}
