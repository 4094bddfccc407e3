using VideoOS.Mobile.Portable.MetaChannel;

namespace VideoOS.Mobile.MetaChannel
{
    /// <summary>
    /// The channel that a command came in on: its kind, and where the responses to the command go.
    /// </summary>
    public interface IInputResponse
    {
        ChannelTypes ChannelType { get; }

        ComChannelDelegates.OnEntryResponse OnResponse { get; }
    }

    /// <summary>
    /// The input channel that an input entry came in on (ComChannelDelegates.OnCommunicationEntryInput).
    /// </summary>
    public interface IInputChannelResponse
    {
    }
}
