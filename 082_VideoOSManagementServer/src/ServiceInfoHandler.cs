/*
 * Plain data carriers for the service list: ServiceInfoHandler describes one service with its
 * addresses and endpoints, and ServiceEndpointHandler describes one endpoint.
 */
using System;

namespace VideoOS.Management.Server
{
    public class ServiceInfoHandler
    {
        public Guid type { get; set; }
        public Guid instance { get; set; }
        public string[] uri { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public bool trusted { get; set; }
        public bool enabled { get; set; }
        public ServiceEndpointHandler[] endpoints { get; set; }
        public string endpointdefinition { get; set; }
        public string customData { get; set; }
        /// <summary>
        /// Copied from the registered server's DataCollectorId; the Management Server entry never
        /// sets it, so it stays 0.
        /// </summary>
        public int dataCollectorId { get; set; }
    }

    public class ServiceEndpointHandler
    {
        public string uri { get; set; }
        public string authentication { get; set; }
        public string name { get; set; }
        public string description { get; set; }
    }
}
