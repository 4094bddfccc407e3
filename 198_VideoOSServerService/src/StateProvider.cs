using System.Collections.Specialized;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using VideoOS.Common.Integration.ServiceController;

namespace VideoOS.Server.Service
{
    /// <summary>
    /// StateProvider provides remoting services for the tray contoller. The central 
    /// objct it provides is the one implementing the IServiceState interface. The 
    /// tray controller gets live and continous state information from this interface.
    /// </summary>
    public class StateProvider
    {
        private int _port;
        private RemotingServiceObject _serviceObject;
        private TcpServerChannel _tc;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="state">Server state to be exposed</param>
        /// <param name="port">Remoting server port</param>
        public StateProvider(IServiceState state, int port)
        {
            _port = port;
            _serviceObject = new RemotingServiceObject(state);
            ListDictionary properties = new ListDictionary();
            properties.Add("name", "VideoOS.Server.Service.StateProvider");
            properties.Add("port", _port);
#if !MIPPLUS_QUICKFIX
            properties.Add("rejectRemoteRequests", "true");
#endif
            properties.Add("suppressChannelData", "true");
            _tc = new TcpServerChannel(properties, new BinaryServerFormatterSinkProvider());
            ChannelServices.RegisterChannel(_tc, false);
            RemotingServices.Marshal(_serviceObject, "ServerService.rem");
        }

        /// <summary>
        /// Stops listening for state requests
        /// </summary>
        public void Stop()
        {
            if (_tc != null)
            {
                _tc.StopListening(null);
                ChannelServices.UnregisterChannel(_tc);
            }
        }
    }
}
