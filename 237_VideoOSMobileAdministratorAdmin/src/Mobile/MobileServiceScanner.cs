/*
 * Reads the mobile services registered under the mobile service type for the current site's
 * server, using the login credentials. It relates them to configuration items through each item's
 * ServerId property. The fetched list is used for lookups by instance id and to filter or test
 * services against items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.SDK.Portable.Server.Base;
using VideoOS.Mobile.SDK.Portable.Server.Registration;
using VideoOS.Platform;
using static VideoOS.Platform.Configuration;
using VideoOS.Platform.Util;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    internal class MobileServiceScanner
    {
        public static List<ServiceURIInfo> GetRegisteredServices()
        {
            Guid guidMobile = Constants.MobileServiceType;
            List<ServiceURIInfo> serviceURIMobile = ServiceUtil.GetRegisteredServiceUriInfo(guidMobile,
                EnvironmentManager.Instance.CurrentSite.ServerId, EnvironmentManager.Instance.LoginNetworkCredential);

            return serviceURIMobile;
        }

        /// <summary>
        /// Keeps only the services whose Instance matches no item's server id, in their original
        /// order. For example, with services A and B and one item whose ServerId is A, the result
        /// is [B].
        /// </summary>
        public static List<ServiceURIInfo> RemoveItems(List<ServiceURIInfo> services, List<Item> items)
        {
            List<ServiceURIInfo> serviceWithMobileServer = new List<ServiceURIInfo>();

            foreach (ServiceURIInfo uriInfo in services)
            {
                bool notLocated = true;
                foreach (Item item in items)
                {
                    if (uriInfo.Instance == GetServerId(item))
                    {
                        notLocated = false;
                        break;
                    }
                }

                if (notLocated)
                {
                    serviceWithMobileServer.Add(uriInfo);
                }
            }

            return serviceWithMobileServer;
        }

        /// <summary>
        /// Each call queries the registry again, while the two-argument overload reuses a list that
        /// was already fetched.
        /// </summary>
        public static ServiceURIInfo GetServiceInfo(Guid serviceId)
        {
            return GetServiceInfo(serviceId, GetRegisteredServices());
        }

        public static ServiceURIInfo GetServiceInfo(Guid serviceId, List<ServiceURIInfo> infos)
        {
            // List.Find returns the type's default value when no instance matches.
            ServiceURIInfo serviceInfo = infos.Find(x => x.Instance == serviceId);
            return serviceInfo;
        }

        /// <summary>
        /// A missing ServerId property, or one that is not a valid Guid, yields Guid.Empty instead
        /// of an exception.
        /// </summary>
        public static Guid GetServerId(Item item)
        {
            Guid serviceId = Guid.Empty;
            try
            {
                serviceId = new Guid(item.Properties["ServerId"]);
            }
            catch (Exception)
            {
            }

            return serviceId;
        }

        /// <summary>
        /// True when no registered service has this id, which includes an empty list.
        /// </summary>
        public static bool CheckItemForDelete(List<ServiceURIInfo> services, Guid serverId)
        {
            return services.All(serviceUriInfo => serviceUriInfo.Instance != serverId);
        }
    }
}
