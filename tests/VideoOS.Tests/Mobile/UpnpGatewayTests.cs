/*
 * Exercises the WANIPConnection client. GetServiceUrl finds the service's control URL in a
 * gateway's device description and resolves it against the description's own URL.
 * WanIPConnectionService sends its actions through an ISoapClientFactory. Router is both the
 * factory and the client: it serializes each action with the serializer the service hands it,
 * records the text, and answers with an envelope chosen by action name that the same serializer
 * reads back.
 */
using System;
using System.Collections.Generic;
using System.Net;
using VideoOS.Mobile.Upnp.WANIPConnectionService;
using Xunit;

namespace VideoOS.Tests.Mobile
{
    /// <summary>
    /// The mobile server's port forwarding on the router: the WANIPConnection service found in the gateway's
    /// device description, its actions written as SOAP envelopes and the router's answers (results or UPnP
    /// faults) read back.
    /// </summary>
    public class UpnpGatewayTests
    {
        /// <summary>
        /// A minimal device description: an InternetGatewayDevice that lists one WANIPConnection:1
        /// service with a relative control URL.
        /// </summary>
        private const string GatewayDescription =
            "<?xml version=\"1.0\"?><root xmlns=\"urn:schemas-upnp-org:device-1-0\"><device>" +
            "<deviceType>urn:schemas-upnp-org:device:InternetGatewayDevice:1</deviceType><serviceList><service>" +
            "<serviceType>urn:schemas-upnp-org:service:WANIPConnection:1</serviceType><controlURL>/ctl/IPConn</controlURL>" +
            "</service></serviceList></device></root>";

        /// <summary>The router side: the envelopes it was sent and the answer it gives to each action.</summary>
        private class Router : ISoapClientFactory, ISoapClient
        {
            /// <summary>
            /// Set by Create and used by SendCommand, so the service must call Create before it
            /// sends any action.
            /// </summary>
            private SoapMessageSerializer _serializer;
            public readonly List<string> Received = new List<string>();
            /// <summary>
            /// Maps an action name to the raw envelope returned for it. It must be set before any
            /// action is sent.
            /// </summary>
            public Func<string, string> Answer;

            public ISoapClient Create(string serviceNamespace, string serviceUrl, SoapMessageSerializer serializer)
            {
                _serializer = serializer;
                return this;
            }

            /// <summary>
            /// Records the request serialized for the action, then deserializes the answer as that
            /// action's response type. A fault envelope goes through Deserialize in the same way,
            /// so the serializer and the service decide how a fault becomes a failure.
            /// </summary>
            public TResponse SendCommand<TRequest, TResponse>(TRequest request, string actionName) where TResponse : new()
            {
                Received.Add(_serializer.Serialize(request, actionName));
                return _serializer.Deserialize<TResponse>(Answer(actionName), actionName);
            }

            /// <summary>
            /// Actions without a typed response use object as the response type. This overload
            /// returns true whenever the send and deserialization complete.
            /// </summary>
            public bool SendCommand<TRequest>(TRequest request, string actionName)
            {
                SendCommand<TRequest, object>(request, actionName);
                return true;
            }
        }

        private static string Envelope(string body) =>
            "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>" + body + "</s:Body></s:Envelope>";

        /// <summary>
        /// Wraps the arguments in an element named after the action plus "Response", in the service
        /// namespace. For example, GetExternalIPAddress gives u:GetExternalIPAddressResponse.
        /// </summary>
        private static string Response(string action, string arguments) =>
            Envelope($"<u:{action}Response xmlns:u=\"{WanIPConnectionService.WanIPConnectionNamespace}\">{arguments}</u:{action}Response>");

        /// <summary>
        /// A SOAP fault carrying UPnP error 718, ConflictInMappingEntry. The failure test gives it
        /// as the answer to every action.
        /// </summary>
        private static readonly string Fault = Envelope(
            "<s:Fault><faultcode>s:Client</faultcode><faultstring>UPnPError</faultstring><detail>" +
            "<UPnPError xmlns=\"urn:schemas-upnp-org:control-1-0\"><errorCode>718</errorCode>" +
            "<errorDescription>ConflictInMappingEntry</errorDescription></UPnPError></detail></s:Fault>");

        /// <summary>
        /// Maps external port 8081 to the same internal port on a LAN client. Only the protocol
        /// varies between tests.
        /// </summary>
        private static AddPortMapping Mapping(string protocol) => new AddPortMapping
        {
            NewExternalPort = 8081, NewProtocol = protocol, NewInternalPort = 8081, NewInternalClient = "192.168.1.20",
            NewEnabled = true, NewPortMappingDescription = "Mobile server"
        };

        [Fact]
        public void Gateway_ForwardsThePortAndTellsItsExternalAddress()
        {
            // The relative control URL keeps the description URL's scheme, host and port and
            // replaces its path.
            var url = WanIPConnectionService.GetServiceUrl(GatewayDescription, new Uri("http://192.168.1.1:5000/rootDesc.xml"));
            // Only GetExternalIPAddress returns an argument; every other action gets an empty
            // response element.
            var router = new Router
            {
                Answer = action => action == "GetExternalIPAddress"
                    ? Response(action, "<NewExternalIPAddress>203.0.113.7</NewExternalIPAddress>")
                    : Response(action, string.Empty)
            };
            var service = new WanIPConnectionService(url, router, new WANIPSanitizer());

            Assert.Equal("http://192.168.1.1:5000/ctl/IPConn", url);
            Assert.True(service.AddPortMapping(Mapping("TCP")));
            Assert.True(service.GetExternalIP(out var address));
            Assert.Equal(IPAddress.Parse("203.0.113.7"), address);
            // The request puts an empty NewRemoteHost first, then the external port and the
            // protocol, in that order.
            Assert.Contains("<u:AddPortMapping xmlns:u=\"urn:schemas-upnp-org:service:WANIPConnection:1\"><NewRemoteHost></NewRemoteHost>" +
                            "<NewExternalPort>8081</NewExternalPort><NewProtocol>TCP</NewProtocol>", router.Received[0]);
            // The boolean NewEnabled is written as 1.
            Assert.Contains("<NewEnabled>1</NewEnabled>", router.Received[0]);
        }

        [Fact]
        public void RouterFaultsAndInvalidMappings_AreReportedAsFailures()
        {
            var router = new Router { Answer = action => Fault };
            var service = new WanIPConnectionService("http://192.168.1.1:5000/ctl/IPConn", router, new WANIPSanitizer());

            Assert.False(service.AddPortMapping(Mapping("TCP")));
            Assert.False(service.GetExternalIP(out var address));
            // On failure the out address is IPAddress.Any.
            Assert.Equal(IPAddress.Any, address);
            // A faulting router yields an empty mapping list rather than an exception.
            Assert.Empty(service.GetAllGenericPortMappings());

            // A protocol the gateway does not map is refused before anything is sent.
            var sent = router.Received.Count;
            Assert.False(service.AddPortMapping(Mapping("ICMP")));
            Assert.Equal(sent, router.Received.Count);
        }

        [Fact]
        public void DescriptionOfAnotherDevice_HasNoPortForwardingService()
        {
            // Changing only the device type makes GetServiceUrl return null, so it checks the
            // device type and not just the service list.
            var printer = GatewayDescription.Replace("InternetGatewayDevice", "Printer");

            Assert.Null(WanIPConnectionService.GetServiceUrl(printer, new Uri("http://192.168.1.9/desc.xml")));
        }
    }
}
