using System;
using VideoOS.Mobile.Management;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    /// <summary>
    /// Both values are read through the delegates on every access, so each read reflects the
    /// providers' current result.
    /// </summary>
    public class ServerParams : IServerParams
    {
        private readonly Func<Guid> _serverIdProvider;
        private readonly Func<ConnectionType> _connTypeProvider;

        public ServerParams(Func<Guid> serverIdProvider, Func<ConnectionType> connTypeProvider)
        {
            _serverIdProvider = serverIdProvider;
            _connTypeProvider = connTypeProvider;
        }
        public Guid ServerId
        {
            get { return _serverIdProvider.Invoke(); }
        }

        public ConnectionType ConnectionType
        {
            get { return _connTypeProvider.Invoke(); }
        }
    }
}
