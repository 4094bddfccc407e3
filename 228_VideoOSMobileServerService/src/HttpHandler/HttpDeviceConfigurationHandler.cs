/*
 * Answers a device configuration request with a JSON object holding this server's service id and
 * its connection URIs. The response is marked no-cache so clients fetch it again on every request.
 */
using System;
using System.Collections.Generic;
using System.Net;
using VideoOS.Mobile.Http;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities.Json;
using VideoOS.Mobile.Server.Service.Configuration;

namespace VideoOS.Mobile.Server.Service.HttpHandler
{
    class HttpDeviceConfigurationHandler
    {
        readonly HttpJsonHandler<DeviceConfiguration> _handler = new HttpJsonHandler<DeviceConfiguration>();
        
        public Portable.Http.HttpStatuses Process(HttpListenerContext httpContext)
        {
            DeviceConfiguration deviceResponse = new DeviceConfiguration()
            {
                ServerId = InternalConfig.Config.ServerSettingsExt.Identification.ServiceId,
                ConnectionMethods = ServerAccessConfiguration.Instance.BuildUriList(false)
            };

            // The header is set before ProcessSimpleJson writes the body, since headers cannot
            // change once the response output has started.
            httpContext.Response.Headers[HttpResponseHeader.CacheControl] = "no-cache";
            return _handler.ProcessSimpleJson(httpContext, deviceResponse);
        }
    }

    /// <summary>
    /// JSON member names come from the JsonElement attributes, not from the property names.
    /// </summary>
    class DeviceConfiguration
    { 
        [JsonElement("ServerId")]
        public Guid ServerId { get; set; }

        [JsonElement("ConnectionMethods")]
        public List<ServerEndpoint> ConnectionMethods { get; set; }
    }
}
