using VideoOS.Mobile.MetaChannel;

namespace VideoOS.Mobile.Server.Service.MetaChannel
{
    /// <summary>
    /// Takes the commands of a channel, and learns when the channel is gone.
    /// </summary>
    internal interface IInputConsumer
    {
        void OnNewMessage(CommunicationEntry tCommEntry, string szChannelId, IInputResponse iResponse);

        void OnCommChannelDestruction(string szChannelId);
    }

    /// <summary>
    /// A listener that makes channels and hands their commands to its consumer.
    /// </summary>
    internal interface IInputPlugin
    {
        IInputConsumer InputConsumer { get; set; }
    }
}
