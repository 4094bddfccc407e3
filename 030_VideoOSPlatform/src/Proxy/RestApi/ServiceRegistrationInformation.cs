/*
 * Plain data holders for registered services: ConvertJsonToClass fills a ServiceInformation from
 * one reply entry, and RegisterService reads ServiceInformationEndpoint objects to build its
 * endpoints array.
 */
using System;
using System.Collections.Generic;

#pragma warning disable  1591
namespace VideoOS.Platform.Proxy.RestApi
{
    public class ServiceInformation
    {
        /// <summary>
        /// type holds the parsed serviceType and instance the parsed id; each stays Guid.Empty when
        /// the reply value does not parse.
        /// </summary>
        public Guid type { get; set; }
        public Guid instance { get; set; }
        public List<string> uris { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public bool trusted { get; set; }
        public bool enabled { get; set; }
        public List<ServiceInformationEndpoint> endpoints { get; set; }
        public string customData { get; set; }
        public int dataCollectorId { get; set; }
    }

    public class ServiceInformationEndpoint
    {
        public string uri { get; set; }
        public string authentication { get; set; }
        public string name { get; set; }
        public string description { get; set; }
    }
}
#pragma warning restore
