// Stand-in for Owin's IAppBuilder and Katana's pipeline builder: middleware registered with Use
// (an OwinMiddleware type and its further constructor arguments) is chained in order of
// registration; a request that no middleware answers gets 404.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Owin;

namespace Owin
{
    public interface IAppBuilder
    {
        IAppBuilder Use(object middleware, params object[] args);
    }
}

namespace Microsoft.Owin.Builder
{
    public class AppBuilder : global::Owin.IAppBuilder
    {
        private readonly List<Func<OwinMiddleware, OwinMiddleware>> _middleware = new List<Func<OwinMiddleware, OwinMiddleware>>();

        public global::Owin.IAppBuilder Use(object middleware, params object[] args)
        {
            switch (middleware)
            {
                case Type type when typeof(OwinMiddleware).IsAssignableFrom(type):
                    _middleware.Add(next => (OwinMiddleware)Activator.CreateInstance(type, new object[] { next }.Concat(args ?? new object[0]).ToArray()));
                    break;
                case Func<OwinMiddleware, OwinMiddleware> factory:
                    _middleware.Add(factory);
                    break;
                default:
                    throw new NotSupportedException("Middleware of type " + middleware?.GetType() + " is not supported.");
            }
            return this;
        }

        /// <summary>
        /// The first step of the pipeline.
        /// </summary>
        public OwinMiddleware Build()
        {
            OwinMiddleware next = new NotFoundMiddleware();
            for (int i = _middleware.Count - 1; i >= 0; i--)
            {
                next = _middleware[i](next);
            }
            return next;
        }

        private sealed class NotFoundMiddleware : OwinMiddleware
        {
            public NotFoundMiddleware() : base(null)
            {
            }

            public override Task Invoke(IOwinContext context)
            {
                context.Response.StatusCode = 404;
                return Task.FromResult(0);
            }
        }
    }
}
