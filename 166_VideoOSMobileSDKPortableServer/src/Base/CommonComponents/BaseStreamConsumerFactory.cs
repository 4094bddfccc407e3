/*
 * Holds the connection, video stream callback and stream alias that derived factories share. The
 * values are set once in the constructor and reach subclasses only through protected getters.
 */
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Base.StreamHandling;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommonComponents
{
    internal class BaseStreamConsumerFactory
    {
        /// <summary>
        /// These fields are readonly, so a factory stays tied to the same connection, callback and
        /// alias for its whole life. Nothing here checks them for null.
        /// </summary>
        protected readonly IConnection _iConnection;
        protected readonly IOnVideoStream _onVideoStream;
        protected readonly string _streamAlias;

        internal BaseStreamConsumerFactory(IConnection iConnection, IOnVideoStream onVideoStream, string streamAlias)
        {
            _iConnection = iConnection;
            _onVideoStream = onVideoStream;
            _streamAlias = streamAlias;
        }

        protected IConnection IConnection
        {
            get { return _iConnection; }
        }

        protected IOnVideoStream OnVideoStream
        {
            get { return _onVideoStream; }
        }

        protected string StreamAlias
        {
            get { return _streamAlias; }
        }
    }
}
