using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace VideoOS.RemoteClient.GisMapData.resources
{
    /// <summary>
    /// The microphone icon pairs, and the icon that stands for the other state of a microphone icon.
    /// </summary>
    public interface IMicrophoneIconStateProvider
    {
        Lazy<HashSet<IMicrophoneIconState>> MicrophoneIconStates { get; }

        Lazy<IDictionary<Guid, ImageSource>> MutedMicrophoneIcons { get; }

        IEnumerable<Guid> MutedMicrophoneIconsId { get; }

        IEnumerable<Guid> UnmutedMicrophoneIconsId { get; }

        Guid GetMutedMicrophoneIconId(Guid unmutedMicrophoneIconId);

        Guid GetUnmutedMicrophoneIconId(Guid mutedMicrophoneIconId);
    }
}
