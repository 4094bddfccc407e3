/*
 * Builds ServerId instances through four overloads that all end in the first one. Overloads
 * without a scheme use the HTTP scheme, and overloads without a user context take it from the
 * configured server FQID, so those two require Configuration.Instance to hold a server.
 */
namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    using System;

    using VideoOS.Platform;

    internal static class ServerIdFactory
    {
        /// <summary>
        /// Sets the user context on the new ServerId after construction, through an object
        /// initializer.
        /// </summary>
        public static ServerId Create(string type, string scheme, string host, int port, Guid id, UserContext userContext)
        {
            return new ServerId(type, scheme, host, port, id)
            {
                UserContext = userContext
            };
        }

        public static ServerId Create(string type, string host, int port, Guid id, UserContext userContext)
        {
            return Create(type, Uri.UriSchemeHttp, host, port, id, userContext);
        }

        public static ServerId Create(string type, string scheme, string host, int port, Guid id)
        {
            return Create(type, scheme, host, port, id, Configuration.Instance.ServerFQID.ServerId.UserContext);
        }

        public static ServerId Create(string type, string host, int port, Guid id)
        {
            return Create(type, Uri.UriSchemeHttp, host, port, id, Configuration.Instance.ServerFQID.ServerId.UserContext);
        }
    }
}
