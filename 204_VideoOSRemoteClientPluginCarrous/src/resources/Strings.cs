using System.Globalization;
using System.Resources;

namespace VideoOS.RemoteClient.Plugin.Carrousel.resources
{
    /// <summary>
    /// The carousel's strings, from the "VideoOS.RemoteClient.Plugin.Carrousel.resources.Strings" resource
    /// (resources/Strings.resx).
    /// </summary>
    internal static class Strings
    {
        private static ResourceManager _resourceManager;

        internal static CultureInfo Culture { get; set; }

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (_resourceManager == null)
                {
                    _resourceManager = new ResourceManager("VideoOS.RemoteClient.Plugin.Carrousel.resources.Strings", typeof(Strings).Assembly);
                }
                return _resourceManager;
            }
        }

        internal static string SystemControlTreeNodeText => ResourceManager.GetString("SystemControlTreeNodeText", Culture);

        internal static string ToolbarItemCarouselPauseTitle => ResourceManager.GetString("ToolbarItemCarouselPauseTitle", Culture);

        internal static string ToolbarItemCarouselPauseTooltip => ResourceManager.GetString("ToolbarItemCarouselPauseTooltip", Culture);

        internal static string ToolbarItemCarouselNextTitle => ResourceManager.GetString("ToolbarItemCarouselNextTitle", Culture);

        internal static string ToolbarItemCarouselNextTooltip => ResourceManager.GetString("ToolbarItemCarouselNextTooltip", Culture);

        internal static string ToolbarItemCarouselPrevTitle => ResourceManager.GetString("ToolbarItemCarouselPrevTitle", Culture);

        internal static string ToolbarItemCarouselPrevTooltip => ResourceManager.GetString("ToolbarItemCarouselPrevTooltip", Culture);

        internal static string NoCarrouselCameras => ResourceManager.GetString("NoCarrouselCameras", Culture);

        internal static string CameraNotAvailable => ResourceManager.GetString("CameraNotAvailable", Culture);

        internal static string LiveNotAllowed => ResourceManager.GetString("LiveNotAllowed", Culture);

        internal static string CarrouselOnlyActiveInLiveMode => ResourceManager.GetString("CarrouselOnlyActiveInLiveMode", Culture);

        internal static string FailedToCopyImageFromImageViewerText => ResourceManager.GetString("FailedToCopyImageFromImageViewerText", Culture);

        internal static string FailedToCopyImageFromImageViewerTitle => ResourceManager.GetString("FailedToCopyImageFromImageViewerTitle", Culture);

        internal static string PointAndClickModeUseDefault => ResourceManager.GetString("PointAndClickModeUseDefault", Culture);

        internal static string PointAndClickModeClickToCenter => ResourceManager.GetString("PointAndClickModeClickToCenter", Culture);

        internal static string PointAndClickModeVirtualJoystick => ResourceManager.GetString("PointAndClickModeVirtualJoystick", Culture);
    }
}
