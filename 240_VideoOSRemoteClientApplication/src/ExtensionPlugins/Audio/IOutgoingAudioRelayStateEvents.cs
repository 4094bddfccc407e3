using System;
using VideoOS.RemoteClient.Application.Controllers.AudioController;

namespace VideoOS.RemoteClient.Application.ExtensionPlugins.Audio
{
    /// <summary>
    /// The events of an outgoing audio relay beyond those of VideoOS.UI.Common.Controllers.IOutgoingAudioRelay: the
    /// speakers it talks to changed, and its connection state changed. <see cref="OutgoingAudioRelayProxy"/> forwards
    /// them when the relay that its factory makes (the outgoing audio plug-in's) raises them.
    /// </summary>
    public interface IOutgoingAudioRelayStateEvents
    {
        event EventHandler ActiveSpeakersChanged;

        event EventHandler<OutgoingAudioConnectionStateEventArgs> ConnectionStateChanged;
    }
}
