using System.Collections.Generic;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes;

/// <summary>
/// This item can be used by AudioContentType to initialize NotifyListenersSync
/// </summary>
public interface IRelatedToAudioDevices
{
    /// <summary>
    /// Related lists every device; the Active lists below hold only the enabled ones.
    /// </summary>
    IReadOnlyCollection<Microphone> RelatedMicrophones { get; }
    IReadOnlyCollection<Speaker> RelatedSpeakers { get; }

    /// <summary>
    /// Should return enabled microphones 
    /// </summary>
    IReadOnlyCollection<Microphone> ActiveRelatedMicrophones { get; }

    /// <summary>
    /// Should return enabled speakers
    /// </summary>
    IReadOnlyCollection<Speaker> ActiveRelatedSpeakers { get; }
}
