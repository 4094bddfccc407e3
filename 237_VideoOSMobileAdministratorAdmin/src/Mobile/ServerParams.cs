using System;
using VideoOS.Mobile.Management;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    /// <summary>
    /// The server id is read through the delegate on every access, so each read reflects the
    /// provider's current result.
    /// </summary>
    public class ServerParams : IServerParams
    {
        private readonly Func<Guid> _serverIdProvider;

        public ServerParams(Func<Guid> serverIdProvider)
        {
            _serverIdProvider = serverIdProvider;
        }
        public Guid ServerId
        {
            get { return _serverIdProvider.Invoke(); }
        }
    }
}
