// Stand-in for Microsoft.Owin: the OWIN context and request over the OWIN environment dictionary
// (keys as the OWIN specification names them).
using System;
using System.Collections.Generic;

namespace Microsoft.Owin
{
    public interface IOwinContext
    {
        IDictionary<string, object> Environment { get; }

        IOwinRequest Request { get; }
    }

    public interface IOwinRequest
    {
        string RemoteIpAddress { get; }
    }

    public class OwinContext : IOwinContext
    {
        public OwinContext(IDictionary<string, object> environment)
        {
            Environment = environment ?? throw new ArgumentNullException(nameof(environment));
            Request = new OwinRequest(environment);
        }

        public IDictionary<string, object> Environment { get; }

        public IOwinRequest Request { get; }
    }

    public class OwinRequest : IOwinRequest
    {
        private readonly IDictionary<string, object> _environment;

        public OwinRequest(IDictionary<string, object> environment)
        {
            _environment = environment ?? throw new ArgumentNullException(nameof(environment));
        }

        public string RemoteIpAddress
        {
            get { return _environment.TryGetValue("server.RemoteIpAddress", out object value) ? value as string : null; }
        }
    }
}
