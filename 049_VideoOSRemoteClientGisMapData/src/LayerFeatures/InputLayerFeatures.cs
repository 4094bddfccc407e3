/*
 * Carries the input title and background disk visibility flags between handlers and callers.
 */
using VideoOS.RemoteClient.Application.UI.SmartMap;

namespace VideoOS.RemoteClient.GisMapData.LayerFeatures
{
    internal sealed class InputLayerFeatures : ILayerFeatures
    {
        public bool IsInputTitleVisible;
        public bool IsInputBackgroundDiskVisible;
    }
}
