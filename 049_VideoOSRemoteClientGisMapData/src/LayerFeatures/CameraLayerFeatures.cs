/*
 * Carries the camera title and background disk visibility flags between handlers and callers.
 */
using VideoOS.RemoteClient.Application.UI.SmartMap;

namespace VideoOS.RemoteClient.GisMapData.LayerFeatures
{
    internal sealed class CameraLayerFeatures : ILayerFeatures
    {
        public bool IsCameraTitleVisible;
        public bool IsCameraBackgroundDiskVisible;
    }
}
