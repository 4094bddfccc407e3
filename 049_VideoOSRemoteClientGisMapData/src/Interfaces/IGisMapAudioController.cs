using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.ServerAPI;
using MicrophoneState = VideoOS.RemoteClient.GisMapData.Common.DeviceStates.Microphones.MicrophoneState;

namespace VideoOS.RemoteClient.GisMapData.Interfaces;

/// <summary>
/// Controls listening and muting for microphones on the map, and tells subscribers about muted and
/// unmuted states.
/// </summary>
public interface IGisMapAudioController
{
    /// <summary>
    /// Unmutes all microphones on the item.
    /// </summary>
    void UnmuteAllMicrophones();

    /// <summary>
    /// Listens to a microphone.
    /// </summary>
    /// <param name="microphone">The microphone to listen to.</param>
    void ListenToMicrophone([NotNull]Microphone microphone);

    /// <summary>
    /// Mutes a microphone.
    /// </summary>
    /// <param name="microphone">The microphone to mute.</param>
    void MuteMicrophone([NotNull]Microphone microphone);

    /// <summary>
    /// Sets the state of both Microphone devices and its corresponding map item counterpart to the specified state.
    /// </summary>
    /// <param name="microphone">The microphone device to update</param>
    /// <param name="microphoneState">The state to set.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task ToggleMicrophoneStateAsync([NotNull]Microphone microphone, MicrophoneState microphoneState);

    /// <summary>
    /// Sends a notification that the specified microphone has updated its state to muted, so that any interested parties
    /// can respond.
    /// </summary>
    /// <param name="microphoneIds">The microphone device id received along with this notification.</param>
    Task RaiseUpdateMutedMicrophonesAsync([NotNull]IReadOnlyCollection<Guid> microphoneIds);

    /// <summary>
    /// Sends a notification that the specified microphone has updated its state to unmuted, so that any interested parties
    /// can respond.
    /// </summary>
    /// <param name="microphoneIds">The microphone device id received along with this notification.</param>
    Task RaiseUpdateUnmutedMicrophonesAsync([NotNull]IReadOnlyCollection<Guid> microphoneIds);

    /// <summary>
    /// Retrieves the list of all active microphones from the active map.
    /// </summary>
    /// <returns>A list of microphone devices that have been placed on the active map.</returns>
    IReadOnlyCollection<Microphone> GetGisMapActiveMicrophones();
    /// <summary>
    /// Raised by RaiseUpdateMutedMicrophonesAsync with the ids it was given; the sibling event is
    /// raised by the unmuted variant.
    /// </summary>
    event EventHandler<Common.EventsArgs.UpdateMicrophonesEventArgs> OnUpdateMutedMicrophonesRaised;
    event EventHandler<Common.EventsArgs.UpdateMicrophonesEventArgs> OnUpdateUnmutedMicrophonesRaised;
    bool IsSoundOn { get; }
}
