/*
 * Hosts CommunicationService as a WCF service over net.tcp on the local machine. The constructor
 * derives the port from the event server's registered service address and builds the host, binding
 * and endpoint. Open starts the host, IsOpen reports whether it reached the Opened state, and
 * Close shuts it down. The manager loop discards an instance and builds a new one whenever IsOpen
 * is false.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.Platform;

namespace VideoOS.Event.Server.DRARIVEL.CommunicationService
{
    using Configuration = VideoOS.Platform.Configuration;
    using ServiceHost = System.ServiceModel.ServiceHost;
    /// <summary>
    /// This server WCF webservice is responisble for the message communication facility.
    ///
    /// Each Smart Client and Event Server process (that is either a plugin or VideoOS.Event plugins
    /// register apply for the message communicaton facility by using the
    /// VideoOS.Platform.Messaging class.
    /// These message endpoint instances use this webservice (client calls this webservice).
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification="Legacy code")]
    class CommunicationWebService
    {
        private ServiceHost _serviceHost;
        private int _port = 22333;

        internal CommunicationWebService()
        {
            System.Collections.Generic.List <Configuration.ServiceURIInfo> uriInfos = Configuration.Instance.GetRegisteredServiceUriInfo(Configuration.MAPServiceId, Configuration.Instance.ServerFQID.ServerId);
            // Throws when no URI is registered for this server; the manager's creation catch
            // reports this and retries ten seconds later.
            if (uriInfos.Count == 0 || uriInfos[0].UriArray.Count == 0)
            {
                throw new DRARIVELException("Event server not found in registered services");
            }
            Configuration.ServiceURIInfo evs = uriInfos[0];
            if (evs.UriArray.Count > 0)
            {
                // Uses the port two above the registered one. For example, a registered address on
                // port 22331 gives 22333, and an explicit port 0 falls back to 22333.
                _port = new Uri(evs.UriArray[0]).Port;
                if (_port == 0)
                {
                    _port = 22333;
                }
                else
                {
                    _port += 2;
                }
            }
            // The host part is the local machine name, and the culture-invariant format keeps the
            // port digits free of group separators.
            string url = "net.tcp://" + System.Environment.MachineName + string.Format(System.Globalization.CultureInfo.InvariantCulture, ":{0}/CommunicationService", _port);
            EnvironmentManager.Instance.Log(false, "CommunicationService:URL", url);

            Uri webServiceUri = new Uri(url);

            _serviceHost = new ServiceHost(typeof(CommunicationService), new Uri[] { webServiceUri });

            NetTcpBinding binding = new NetTcpBinding();
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            binding.TransactionFlow = false;
            binding.TransactionProtocol = TransactionProtocol.Default;
            // Streamed transfer plus the maximum size and string quotas let large message bodies
            // through without the default limits rejecting them.
            binding.TransferMode = TransferMode.Streamed;
            binding.MaxReceivedMessageSize = Int32.MaxValue;
            binding.MaxBufferSize = Int32.MaxValue;
            binding.MaxBufferPoolSize = Int32.MaxValue;
            binding.Security.Mode = SecurityMode.None;
            binding.MaxConnections = 1010;

            _serviceHost.AddServiceEndpoint(typeof(ICommunicationService), binding, webServiceUri);

            ServiceBehaviorAttribute serviceBehavior = _serviceHost.Description.Behaviors.Find<ServiceBehaviorAttribute>();
            if (serviceBehavior == null)
            {
                serviceBehavior = new ServiceBehaviorAttribute();
            }
            // When the description carries a ServiceBehaviorAttribute, Single makes one service
            // object handle every call and Multiple lets calls run on it concurrently.
            // CommunicationService therefore has to guard its own shared state.
            serviceBehavior.InstanceContextMode = InstanceContextMode.Single;
            serviceBehavior.ConcurrencyMode = ConcurrencyMode.Multiple;
        }

        internal void Open()
        {
            if (_serviceHost != null)
            {
                _serviceHost.Open();
                // DateTime ticks are 100 ns, so 1,000,000 ticks is 0.1 s. The loop waits at most
                // that long for the host to leave Opening, polling every 5 ms.
                long timeLimit = DateTime.Now.Ticks + 1000000;      // 0.1 sec
                while ((DateTime.Now.Ticks < timeLimit) && (_serviceHost.State == CommunicationState.Opening))
                {
                    System.Threading.Thread.Sleep(5);
                }
            }
        }
        internal bool IsOpen
        {
            get { return _serviceHost != null && _serviceHost.State == CommunicationState.Opened; }
        }

        internal static void FlushInactiveEndPoints()
        {
            // Static pass-through, so the manager can flush endpoints without holding an instance.
            CommunicationService.FlushInactiveEndPoints();
        }

        internal ICommunicationService Instance
        {
            get { return _serviceHost.SingletonInstance as ICommunicationService; }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="Legacy code")]
        internal void Close()
        {
            try
            {
                if (_serviceHost != null)
                {
                    // A faulted host cannot close gracefully, so it is aborted. Any error is
                    // logged and swallowed so the manager loop keeps running.
                    if (_serviceHost.State == CommunicationState.Faulted)
                    {
                        _serviceHost.Abort();
                    }
                    else
                    {
                        _serviceHost.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("WebService: Error stopping service: ", ex);
            }
        }
    }
}
