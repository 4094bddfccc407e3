using System;

namespace VideoOS.RemoteClient.GisMapData.resources
{
    /// <summary>
    /// A pair of microphone icons: the one shown while the microphone is muted and the one while it is not.
    /// </summary>
    public interface IMicrophoneIconState
    {
        Guid MutedIconId { get; }

        Guid UnmutedIconId { get; }
    }
}
