/*
 * Carries the access unit title and background disk visibility flags between handlers and callers.
 */
using VideoOS.RemoteClient.Application.UI.SmartMap;

namespace VideoOS.RemoteClient.GisMapData.LayerFeatures
{
    internal sealed class AccessUnitLayerFeatures : ILayerFeatures
    {
        public bool IsAccessUnitTitleVisible;
        public bool IsAccessUnitBackgroundDiskVisible;
    }
}
