/*
 * Hosts the LPR plugin command service over WCF with two endpoints that share one PluginCommand
 * instance: a WS-HTTP binding at the base address and a basic HTTP binding at the same address
 * with 2 appended. The constructor picks token validation by server type, builds the host and adds
 * metadata and throttling behaviours. Open starts listening and logs rather than throws on
 * failure; Close and Dispose shut the host down.
 */
using System;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using VideoOS.EventServer.Authentication;
using VideoOS.LPR.Common.WCF;
using VideoOS.LPR.Common.WCF.Server;
using VideoOS.LPR.Plugin.PlateLists;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.WebService
{
    public class PluginWebService : IDisposable
    {
        private System.ServiceModel.ServiceHost _pluginCommandService;
        private readonly TokenValidation _tokenValidation;

        public PluginWebService(DBLicensePlateLists licensePlateLists, ServerCommandClientManager commandClientManager)
        {
            // A server type of exactly XPE uses TokenValidationEx; any other type uses
            // VmoTokenValidation with the login credential.
            var uri = EnvironmentManager.Instance.CurrentSite.ServerId.Uri;
            if (EnvironmentManager.Instance.CurrentSite.ServerId.ServerType == "XPE")
            {
                _tokenValidation = new TokenValidationEx(uri);
            }
            else
            {
                _tokenValidation = new VmoTokenValidation(EnvironmentManager.Instance.LoginNetworkCredential, uri);
            }

            // Giving ServiceHost an object instead of a type makes every call run on this one
            // PluginCommand.
            var pluginCommand = new PluginCommand(licensePlateLists, commandClientManager, _tokenValidation);
            // Built from the machine name and the configured port under /LPR/PluginCommand; the
            // second address appends 2 to that path, giving /LPR/PluginCommand2.
            var baseAddress = new Uri(string.Format(CultureInfo.InvariantCulture, "http://{0}:{1}/LPR/PluginCommand", Environment.MachineName, WebServiceSettings.PluginWebServicePort));
            var baseAddress2 = new Uri(baseAddress.AbsoluteUri + "2");
            _pluginCommandService = new System.ServiceModel.ServiceHost(pluginCommand, baseAddress);

            var binding = WebServiceSettings.CreateServerWSHttpBinding();
            var endpoint = _pluginCommandService.AddServiceEndpoint(typeof(IPluginCommand), binding, baseAddress);
            // Split endpoint address and endpoint identity (spn) as described here: https://msdn.microsoft.com/en-us/library/ee460521(v=vs.110).aspx#endpointified
            // When endpoint address is constructed entirely in the svc file allocation of the service may generate two instances
            endpoint.Address = new EndpointAddress(baseAddress, new SpnEndpointIdentity("LPRPluginCommand"), new AddressHeader[] { });

            var binding2 = WebServiceSettings.CreateServerBasicHttpBinding();
            var endpoint2 = _pluginCommandService.AddServiceEndpoint(typeof(IPluginCommand), binding2, baseAddress2);
            // Split endpoint address and endpoint identity (spn) as described here: https://msdn.microsoft.com/en-us/library/ee460521(v=vs.110).aspx#endpointified
            // When endpoint address is constructed entirely in the svc file allocation of the service may generate two instances
            endpoint2.Address = new EndpointAddress(baseAddress2, new SpnEndpointIdentity("LPRPluginCommand"), new AddressHeader[] { });


            //Configure metadata - enable HTTP GET metadata fetching (SvcUtil)
            var smb = new ServiceMetadataBehavior
            {
                HttpGetEnabled = true,
            };
            // HttpGetEnabled lets clients fetch the service metadata with a plain HTTP GET.
            _pluginCommandService.Description.Behaviors.Add(smb);

            // With ConcurrentConnections at 10, at most 10 calls and 10 sessions run at once and
            // up to 20 instance contexts may exist.
            var throttlingBehavior = new ServiceThrottlingBehavior()
            {
                MaxConcurrentCalls = WebServiceSettings.ConcurrentConnections,
                MaxConcurrentSessions = WebServiceSettings.ConcurrentConnections,
                MaxConcurrentInstances = (WebServiceSettings.ConcurrentConnections * 2)
            };
            _pluginCommandService.Description.Behaviors.Add(throttlingBehavior);

            // Runs after both endpoints are added, so it reaches each of them in the endpoint
            // collection.
            WebServiceSettings.SetMaxItemsInObjectGraph(_pluginCommandService.Description.Endpoints);
        }

        /// <summary>
        /// Failures are logged and swallowed, so the caller gets no exception; the host is then not
        /// Opened and Close does nothing.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Open()
        {
            try
            {
                _pluginCommandService.Open();
                EnvironmentManager.Instance.Log(false, "LPRPluginWebService", "LPR plugin web service started.");
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(true, "LPRPluginWebService", "Error starting LPR plugin web service: " + e.Message);
            }
        }

        /// <summary>
        /// Only an Opened host is closed here, and a close error is logged rather than thrown.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Close()
        {
            if ((_pluginCommandService.State == CommunicationState.Opened))
            {
                try
                {
                    _pluginCommandService.Close();
                }
                catch (Exception e)
                {
                    EnvironmentManager.Instance.Log(true, "LPRPluginWebService", "Error closing LPR plugin web service: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Standard dispose pattern; no finalizer runs afterwards.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Host cleanup happens only on the Dispose() path.
            if (disposing)
            {
                // A faulted host cannot be closed, so it is aborted instead; any other state is closed.
                if (_pluginCommandService.State == CommunicationState.Faulted)
                {
                    _pluginCommandService.Abort();
                }
                else
                {
                    _pluginCommandService.Close();
                }
            }
        }
    }
}
