/*
 * Picks the plain or secured HTTP stream for a connection from its channel type.
 */
using System;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.HTTP
{
    class HttpStreamFactory
    {
        internal static HttpStream CreateStream(IConnection connection, IRequestStreamResponse response, string alias)
        {
            var endPoint = connection as IConnectionEndPoint;

            // A connection that is not an IConnectionEndPoint gives a null channel type, which
            // matches no case and, like any other type, ends in NotImplementedException.
            switch (endPoint?.ChannelType)
            {
                case ChannelTypes.Http:
                    return new HttpStream(response, alias, endPoint);
                case ChannelTypes.Https:
                    return new HttpSecureStream(response, alias, endPoint);
            }

            throw new NotImplementedException("HttpStreamFactory.CreateStream - stream channel type not implemented");
        }
    }
}
