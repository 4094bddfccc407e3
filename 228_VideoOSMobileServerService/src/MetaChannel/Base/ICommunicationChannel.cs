using System.Net;
using ChannelTypes = VideoOS.Mobile.Portable.MetaChannel.ChannelTypes;

namespace VideoOS.Mobile.Server.Service.MetaChannel.Base
{
    /// <summary>
    /// A connection that commands come in on and responses go out on.
    /// </summary>
    public interface ICommunicationChannel
    {
        ICommunicationChannel CreateComChannel(string szChannelId);

        void DestroyCommChannel(string szChannelId);

        ChannelTypes ChannelType { get; }

        EndPoint ClientEndPoint { get; }

        EndPoint ClientRemotePoint { get; }
    }
}
