/*
 * Supplies the display names for the private, shared and video wall view groups. The first two
 * come from the localized string resources and the third from the OEM resource controller's
 * singleton instance.
 */
namespace VideoOS.RemoteClient.Application.UI.Common
{
    public static class InternalResources
    {
        public static string PrivateViewGroupLocalizedName
        {
            get { return VideoOS.RemoteClient.Application.UI.Common.resources.Strings.ViewGroupPrivate; }
        }

        public static string SharedViewGroupLocalizedName
        {
            get { return VideoOS.RemoteClient.Application.UI.Common.resources.Strings.ViewGroupShared; }
        }

        public static string VideoWallGroupLocalizedName
        {
            get { return VideoOS.RemoteClient.Application.Controllers.OemResourceController.Instance.SmartWallName; }
        }
    }
}
