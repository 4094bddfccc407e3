/*
 * Carries the microphone title and background disk visibility flags between handlers and callers.
 */
using VideoOS.RemoteClient.Application.UI.SmartMap;

namespace VideoOS.RemoteClient.GisMapData.LayerFeatures
{
    internal sealed class MicrophoneLayerFeatures : ILayerFeatures
    {
        public bool IsMicrophoneTitleVisible;
        public bool IsMicrophoneBackgroundDiskVisible;
    }
}
