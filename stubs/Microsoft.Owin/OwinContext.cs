// Stand-in for Microsoft.Owin: the OWIN context, request and response over the OWIN environment
// dictionary (keys as the OWIN specification names them), and the base class of middleware.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Threading.Tasks;

namespace Microsoft.Owin
{
    public interface IOwinContext
    {
        IDictionary<string, object> Environment { get; }

        IOwinRequest Request { get; }

        IOwinResponse Response { get; }
    }

    public interface IOwinRequest
    {
        string RemoteIpAddress { get; }

        string Method { get; }

        IDictionary<string, string[]> Headers { get; }

        IPrincipal User { get; set; }
    }

    public interface IOwinResponse
    {
        int StatusCode { get; set; }

        string ReasonPhrase { get; set; }

        IDictionary<string, string[]> Headers { get; }

        Stream Body { get; }
    }

    public class OwinContext : IOwinContext
    {
        public OwinContext(IDictionary<string, object> environment)
        {
            Environment = environment ?? throw new ArgumentNullException(nameof(environment));
            Request = new OwinRequest(environment);
            Response = new OwinResponse(environment);
        }

        public IDictionary<string, object> Environment { get; }

        public IOwinRequest Request { get; }

        public IOwinResponse Response { get; }
    }

    public class OwinRequest : IOwinRequest
    {
        private readonly IDictionary<string, object> _environment;

        public OwinRequest(IDictionary<string, object> environment)
        {
            _environment = environment ?? throw new ArgumentNullException(nameof(environment));
        }

        public string RemoteIpAddress => Get<string>("server.RemoteIpAddress");

        public string Method => Get<string>("owin.RequestMethod");

        public IDictionary<string, string[]> Headers => Get<IDictionary<string, string[]>>("owin.RequestHeaders");

        public IPrincipal User
        {
            get { return Get<IPrincipal>("server.User"); }
            set { _environment["server.User"] = value; }
        }

        private T Get<T>(string key) where T : class
        {
            return _environment.TryGetValue(key, out object value) ? value as T : null;
        }
    }

    public class OwinResponse : IOwinResponse
    {
        private readonly IDictionary<string, object> _environment;

        public OwinResponse(IDictionary<string, object> environment)
        {
            _environment = environment ?? throw new ArgumentNullException(nameof(environment));
        }

        public int StatusCode
        {
            get { return _environment.TryGetValue("owin.ResponseStatusCode", out object value) && value is int code ? code : 200; }
            set { _environment["owin.ResponseStatusCode"] = value; }
        }

        public string ReasonPhrase
        {
            get { return _environment.TryGetValue("owin.ResponseReasonPhrase", out object value) ? value as string : null; }
            set { _environment["owin.ResponseReasonPhrase"] = value; }
        }

        public IDictionary<string, string[]> Headers => (IDictionary<string, string[]>)_environment["owin.ResponseHeaders"];

        public Stream Body => (Stream)_environment["owin.ResponseBody"];
    }

    /// <summary>
    /// A step of the OWIN pipeline: it handles the request or hands it to <see cref="Next"/>.
    /// </summary>
    public abstract class OwinMiddleware
    {
        protected OwinMiddleware(OwinMiddleware next)
        {
            Next = next;
        }

        protected OwinMiddleware Next { get; set; }

        public abstract Task Invoke(IOwinContext context);
    }
}
