/*
 * Hosts CommunicationService as a net.tcp WCF endpoint on this machine. The port is derived from
 * the first registered URI of the MAP service on the current server. The constructor builds the
 * host but does not open it. The caller calls Open, polls IsOpen to detect a closed or faulted
 * host, calls FlushInactiveEndPoints periodically, and finally calls Close.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.Platform.Messaging.Internal;

namespace VideoOS.Platform.Messaging.Internal
{
    using ServiceModel = System.ServiceModel;

    internal class CommunicationWebService
    {
        private ServiceModel.ServiceHost _serviceHost;
        private int _port = 22333;

        internal CommunicationWebService()
        {
            // Looked up by the MAP service id and this server's id; an empty result, or a first
            // entry with no URIs, throws, which the caller treats as a failed open.
            var info = Configuration.Instance.GetRegisteredServiceUriInfo(Configuration.MAPServiceId, Configuration.Instance.ServerFQID.ServerId);
            
            if (info.Count == 0 || info[0].UriArray.Count == 0)
                throw new DRARIVELException("Event server not found in registered services");

            var serviceInfo = info[0];
            if (serviceInfo.UriArray.Count > 0)
            {
                // Example: a first URI with port 22331 gives 22333; a port of 0 falls back to
                // 22333.
                _port = new Uri(serviceInfo.UriArray[0]).Port;
                if (_port == 0)
                    _port = 22333;
                else
                    _port += 2; //allow for http, then 1 higher (communication), then 2 higher (here)
            }
            string url = @"net.tcp://" + Environment.MachineName + String.Format(@":{0}/CommunicationService", _port);
            EnvironmentManager.Instance.Log(false, "CommunicationService:URL", url);
            Uri addr = new Uri(url);

            _serviceHost = new ServiceModel.ServiceHost(typeof(CommunicationService), addr);
            // Unsecured streamed binding with its size limits raised to Int32.MaxValue so large
            // messages are not rejected, and with up to 1010 connections.
            ServiceModel.NetTcpBinding binding = new ServiceModel.NetTcpBinding();
            binding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
            binding.TransactionFlow = false;
            binding.TransactionProtocol = ServiceModel.TransactionProtocol.Default;
            binding.TransferMode = ServiceModel.TransferMode.Streamed;
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.MaxBufferSize = Int32.MaxValue;
            binding.MaxBufferPoolSize = Int32.MaxValue;
            binding.Security.Mode = ServiceModel.SecurityMode.None;
            binding.MaxConnections = 1010;
            _serviceHost.AddServiceEndpoint(typeof(ICommunicationService), binding, addr);

            ServiceModel.ServiceBehaviorAttribute newSessionBehavior;
            newSessionBehavior = _serviceHost.Description.Behaviors.Find<ServiceModel.ServiceBehaviorAttribute>();
            if (newSessionBehavior == null)
                newSessionBehavior = new ServiceModel.ServiceBehaviorAttribute();
            // One service object serves all calls and the calls may run concurrently, so
            // CommunicationService is entered by several threads at once.
            newSessionBehavior.InstanceContextMode = ServiceModel.InstanceContextMode.Single;
            newSessionBehavior.ConcurrencyMode = ServiceModel.ConcurrencyMode.Multiple;
        }

        internal void Open()
        {
            if (_serviceHost != null)
            {
                _serviceHost.Open();
                // 1,000,000 ticks of 100 ns each is 100 ms; the wait polls every 5 ms and ends
                // early once the state leaves Opening.
                long end = DateTime.Now.Ticks + 1000000;
                while (DateTime.Now.Ticks < end && _serviceHost.State == ServiceModel.CommunicationState.Opening)
                    System.Threading.Thread.Sleep(5);
            }
        }

        internal bool IsOpen
        {
            get { return (_serviceHost != null) && (_serviceHost.State == ServiceModel.CommunicationState.Opened); }
        }

        internal void FlushInactiveEndPoints()
        {
            CommunicationService.FlushInactiveEndPoints();
        }

        internal ICommunicationService Instance
        {
            // Null when the host holds no singleton object, or when that object does not implement
            // the interface.
            get { return _serviceHost.SingletonInstance as ICommunicationService; }
        }

        internal void Close()
        {
            try
            {
                if (_serviceHost != null)
                {
                    // Close on a faulted WCF object throws, so a faulted host is aborted instead;
                    // any other error is only reported, so callers can drop the object afterwards.
                    if (_serviceHost.State == ServiceModel.CommunicationState.Faulted)
                        _serviceHost.Abort();
                    else
                        _serviceHost.Close();
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler("WebService: Error stopping service: ", e);
            }
        }
    }
}
