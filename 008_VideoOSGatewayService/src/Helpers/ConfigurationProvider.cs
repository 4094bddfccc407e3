/*
 * Reads gateway settings from application configuration once, in the constructor. The management
 * server address comes from the reverse-proxy cluster entry, and the WebRTC ICE server list comes
 * from a configured list, with a single STUN address as fallback. Both properties keep those
 * values after the constructor returns.
 */
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.WebRTC.DataModel;
using VideoOS.WebRTC.Helpers;

namespace VideoOS.GatewayService.Helpers
{
    public class ConfigurationProvider : WebRTC.Helpers.IConfigurationProvider
    {
        private IConfiguration _configuration;

        public Uri ManagementServerUri { get; private set; }

        public IEnumerable<IceServer> ConfigurationIceCandidateServers { get; private set; }

        public ConfigurationProvider(IConfiguration configuration)
        {
            _configuration = configuration;

            // The Uri constructor throws if this key is missing or is not an absolute URI, so
            // construction fails instead of leaving the property null.
            ManagementServerUri = new Uri(_configuration.GetValue<string>("ReverseProxy:Clusters:managementserver:Destinations:hostname:Address"));

            ConfigurationIceCandidateServers = ReadConfigurationIceCandidateServers(_configuration);
        }

        private static List<IceServer> ReadConfigurationIceCandidateServers(IConfiguration configuration)
        {
            List<IceServer> iceCandidateServer;
            var iceServers = configuration.GetSection("WebRTC:iceServers").Get<List<iceServer>>();
            if (null != iceServers)
            {
                iceCandidateServer = iceServers.Select(cs => new IceServer(cs.url)).ToList();
            }
            else
            {
                iceCandidateServer = new List<IceServer>();
            }

            // The STUN address is used only when the list section is absent or empty; an empty or
            // missing STUN value leaves the result as an empty list, never null.
            if (!iceCandidateServer.Any())
            {
                var stun = configuration.GetValue<string>("WebRTC:STUN:Hostname:Address");
                if (!string.IsNullOrEmpty(stun))
                    iceCandidateServer.Add(new IceServer(stun));
            }

            return iceCandidateServer;
        }

        /// <summary>
        /// Binding target for each entry under WebRTC:iceServers; only its url value is read.
        /// </summary>
        private class iceServer
        {
            public string url { get; set; }
        }
    }
}
