/*
 * Carries the output title and background disk visibility flags between handlers and callers.
 */
using VideoOS.RemoteClient.Application.UI.SmartMap;

namespace VideoOS.RemoteClient.GisMapData.LayerFeatures
{
    internal sealed class OutputLayerFeatures : ILayerFeatures
    {
        public bool IsOutputTitleVisible;
        public bool IsOutputBackgroundDiskVisible;
    }
}
