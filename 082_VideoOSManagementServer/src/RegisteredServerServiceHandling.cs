/*
 * Registers services reported by other servers and builds the service list returned to clients:
 * one ServiceInfoHandler per registered server, plus one for the Management Server itself.
 * Incoming URIs must all be absolute and are stored as Original addresses. When the list is built,
 * the caller's address decides whether the request is external, first by a NAT check and then by
 * the configured local IP ranges, which can only turn an external request back into a local one.
 * That flag chooses which stored addresses are returned and which addresses endpoint URIs are
 * derived from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Management.Common;
using VideoOS.Utilities.Network;
using VideoOS.Vms.Utilities;
using SystemSettings = VideoOS.Vms.Utilities.SystemSettings;
using ServerAddress = VideoOS.Management.Common.ServerAddress;
using AuthenticationType = VideoOS.Management.Common.AuthenticationType;

namespace VideoOS.Management.Server
{
    static class RegisteredServerServiceHandling
    {
        /// <summary>
        /// Returns true once RegisteredServer.RegisterService has returned; a bad URI throws from
        /// GetAddresses before anything is registered.
        /// </summary>
        public static bool RegisterService(IGeminiRequestContext requestContext, Guid type, Guid serverId, string[] uri, string name, string description, string customData)
        {
            RegisteredServer.RegisterService(requestContext, type, serverId, GetAddresses(uri), name, description, customData);
            return true;
        }

        public static bool RegisterServiceWithEndpoints(IGeminiRequestContext requestContext, Guid type, Guid serverId, string[] uri, string name, string description,
            string customData,
            string endpointDefinition)
        {
            // Same as RegisterService, with endpointDefinition passed through unchanged.
            RegisteredServer.RegisterServiceWithEndpoints(requestContext, type, serverId, GetAddresses(uri), name, description, customData,
                endpointDefinition);
            return true;
        }

        public static bool SetServiceData(IGeminiRequestContext requestContext, Guid instance, string customData)
        {
            RegisteredServer.SetServiceData(requestContext, instance, customData);
            return true;
        }

        public static ServiceInfoHandler[] GetServices(IGeminiRequestContext requestContext, string locationIPAddress, bool includeDisabled)
        {
            var registeredServers = RegisteredServer.QueryAllRegisteredServers(requestContext, includeDisabled);
            var serviceInfos = new List<ServiceInfoHandler>();
            // IsNatRequest compares the caller's address with the server's local address;
            // GetIsExternalRequest may then reset the result to false for callers inside a
            // configured local range.
            var isExternalRequest = IPHelper.IsNatRequest(locationIPAddress, requestContext.LocalIPAddress);
            isExternalRequest = GetIsExternalRequest(requestContext, isExternalRequest, locationIPAddress);

            foreach (RegisteredServer server in registeredServers)
            {
                // Each registered server's own XML endpoint definitions are parsed, so endpoint
                // sets differ per server.
                EndpointDefinitionCollection endpoints = EndpointDefinitionCollection.GetFromXml(server.EndpointDefition);
                CreateServiceInfoObject(isExternalRequest, server, serviceInfos, endpoints);
            }

            // The Management Server entry is appended last, after all registered servers.
            CreateServiceInfoObject(requestContext, serviceInfos, isExternalRequest);

            return serviceInfos.ToArray();
        }

        private static ServerAddress[] GetAddresses(string[] uri)
        {
            var addresses = new ServerAddresses();
            // Every URI is checked before the array is returned, so one relative or malformed
            // entry fails the whole registration.
            foreach (string uriString in uri)
            {
                if (!Uri.TryCreate(uriString, UriKind.Absolute, out _))
                {
                    throw new UriFormatException("URI is not well formed or not absolute");
                }
                addresses.Add(new ServerAddress(uriString, ServerAddressType.Original));
            }

            return addresses.ToArray();
        }

        private static ServiceEndpointHandler CreateServiceEndpointObject(AuthenticationType authenticationMode, string name, string description, string uri)
        {            
            var serviceEndpointHandler = new ServiceEndpointHandler
            {
                authentication = authenticationMode.ToString(),
                name = name,
                description = description,
                uri = uri
            };
            return serviceEndpointHandler;
        }

        private static void CreateServiceInfoObject(IGeminiRequestContext requestContext,
            List<ServiceInfoHandler> serviceInfos, bool isExternalRequest)
        {
            var serviceHandler = new ServiceInfoHandler();

            var hh = ServerInformation.GetServerInformation(requestContext);
            EndpointDefinitionCollection endpoints;

            using (IManagementServerComponent component = requestContext.CreateManagementServerComponent())
            {
                // The Management Server's endpoint definitions come from the
                // ServerEndpointDefinitions system setting rather than from a registered record.
                endpoints = EndpointDefinitionCollection.GetFromXml(component.GetSystemSetting(SystemSettings.SettingList.ServerEndpointDefinitions));
            }
            
            serviceHandler.instance = new Guid(hh.Id);
            serviceHandler.type = VideoOS.Common.Services.ServiceTypes.ServiceType_CorporateService;
            serviceHandler.name = "Management Server";
            serviceHandler.description = hh.Description;
            serviceHandler.enabled = true;
            serviceHandler.endpointdefinition = EndpointDefinitionCollection.GetAsXml(endpoints);
            
            var addrs = new List<Uri>();
            foreach (ServerAddress addr in hh.Addresses)
            {
                // External callers get External addresses; local callers get both Original and
                // Internal addresses.
                if (isExternalRequest && addr.Type == ServerAddressType.External)
                {
                    addrs.Add(new Uri(addr.URL));

                }
                else if (!isExternalRequest &&
                         (addr.Type == ServerAddressType.Original ||
                                  addr.Type == ServerAddressType.Internal))
                {
                    addrs.Add(new Uri(addr.URL));

                }
            }

            // If no address matched the caller's side, all addresses are used, so a server with
            // any addresses never gets an empty list.
            if (addrs.Count == 0)
            {
                foreach (var addr in hh.Addresses)
                {
                    addrs.Add(new Uri(addr.URL));
                }
            }

            serviceHandler.uri = addrs.Select(f => f.ToString()).ToArray();
            serviceHandler.trusted = true;

            var serviceEndpoints = new List<ServiceEndpointHandler>();
            // Every address is combined with every definition, with no scheme check; for example,
            // 2 addresses and 3 definitions give 6 endpoints.
            foreach (var addr in addrs)
            {
                foreach (var definition in endpoints)
                {
                    var newUri = definition.GetEndpointUri(addr);
                    var serviceEndpoint = CreateServiceEndpointObject(definition.AuthenticationType, definition.Name, definition.Description, newUri);
                    serviceEndpoints.Add(serviceEndpoint);
                }
            }

            serviceHandler.endpoints = serviceEndpoints.ToArray();

            serviceInfos.Add(serviceHandler);
        }

        private static void CreateServiceInfoObject(bool isExternalRequest, RegisteredServer server, 
            List<ServiceInfoHandler> serviceInfos, EndpointDefinitionCollection endpoints)
        {
            var serviceHandler = new ServiceInfoHandler();
            serviceHandler.instance = server.IDServer;
            serviceHandler.type = server.Type;
            serviceHandler.name = server.Name;
            serviceHandler.description = server.Description;
            serviceHandler.enabled = server.Enabled;
            serviceHandler.endpointdefinition = server.EndpointDefition;
            serviceHandler.customData = server.CustomData;
            serviceHandler.dataCollectorId = server.DataCollectorId;

            var addrs = new List<string>();
            foreach (ServerAddress addr in server.Addresses)
            {
                if (isExternalRequest && addr.Type == ServerAddressType.External)
                {
                    addrs.Add(addr.URL);
                    continue;
                }

                // Unlike the Management Server entry, a local caller gets only Original addresses
                // here, not Internal ones.
                if (!isExternalRequest && addr.Type == ServerAddressType.Original)
                {
                    addrs.Add(addr.URL);
                    continue;
                }
            }

            if (addrs.Count == 0)
            {
                foreach (var addr in server.Addresses)
                {
                    addrs.Add(addr.URL);
                }
            }

            serviceHandler.uri = addrs.ToArray();

            var serviceEndpoints = new List<ServiceEndpointHandler>();
            foreach (var addr in addrs)
            {
                foreach (var definition in endpoints)
                {
                    var uri = new Uri(addr);
                    // An endpoint is built only when the definition's scheme matches the address
                    // scheme, ignoring case; an https address with one http and one https
                    // definition yields a single endpoint.
                    if (!string.Equals(definition.Scheme, uri.Scheme, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    var newUri = definition.GetEndpointUri(uri);
                    var serviceEndpoint = CreateServiceEndpointObject(definition.AuthenticationType, definition.Name, definition.Description, newUri);
                    serviceEndpoints.Add(serviceEndpoint);
                }
            }

            serviceHandler.endpoints = serviceEndpoints.ToArray();
            serviceHandler.trusted = server.Trusted;
            serviceInfos.Add(serviceHandler);
        }

        private static bool GetIsExternalRequest(IGeminiRequestContext requestContext, bool isExternalRequest, string locationIPAddress)
        {
            // Only a request already judged external is checked against the LocalIPRanges setting,
            // so this can change true to false but never false to true.
            if (isExternalRequest)
            {
                string localIPRanges;
                using (IManagementServerComponent component = requestContext.CreateManagementServerComponent())
                {
                    localIPRanges = component.GetSystemSetting(SystemSettings.SettingList.LocalIPRanges);
                }

                if (IPAddressDefinedAsLocal(locationIPAddress, localIPRanges))
                {
                    isExternalRequest = false;
                }
            }

            return isExternalRequest;
        }

        private static bool IPAddressDefinedAsLocal(string address, string localIPRanges)
        {
            var result = false;

            // Returns false when no ranges are configured or the address does not parse as an IP
            // address.
            if (!string.IsNullOrEmpty(localIPRanges) && System.Net.IPAddress.TryParse(address, out var nestedIpAddress))
            {
                var localIpRangeSettings = LocalIPRangeXmlFormatter.
                    FromXml(localIPRanges);

                foreach (var localIPRange in localIpRangeSettings.IPRanges.Values)
                {
                    // Ranges of another address family, such as IPv6 ranges for an IPv4 caller,
                    // are skipped.
                    if (localIPRange.RangeFrom.AddressFamily != nestedIpAddress.AddressFamily)
                    {
                        continue;
                    }

                    // The address counts as local when neither comparison, RangeFrom against the
                    // address or the address against RangeTo, returns 1. The loop keeps going
                    // after a match, which does not change the result.
                    if (IPHelper.IPAddressCompare(localIPRange.RangeFrom, nestedIpAddress) != 1 &&
                        IPHelper.IPAddressCompare(nestedIpAddress, localIPRange.RangeTo) != 1)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }
    }
}
