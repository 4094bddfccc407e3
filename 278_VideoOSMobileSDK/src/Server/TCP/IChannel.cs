/*
 * Command channel: sends CommunicationEntry objects and reports responses through OnResponse.
 */
using VideoOS.Mobile.MetaChannel;

namespace VideoOS.Mobile.SDK.Server.TCP
{
    internal interface IChannel
    {
        void SendCommandEntry(CommunicationEntry entry);
        Connection.OnReceivedResponse OnResponse { get; set; }
    }
}
