/*
 * A data channel that can report its UserConnection.
 */
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    public interface ITraceableDataChannel : IDataChannel
    {
        UserConnection GetUserConnection();
    }
}
