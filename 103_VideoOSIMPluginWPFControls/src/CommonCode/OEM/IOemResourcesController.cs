/*
 * Contract for branding resources: product and application names, version, manufacturer, help and
 * privacy URLs, and the left, middle and right banner images. Every member carries NotNull, so
 * implementations are expected to return a value for each.
 */
using VideoOS.IM.Plugin.Service.Properties;

using Image = System.Drawing.Image;

namespace VideoOS.IM.Plugin.WPFControls.CommonCode.OEM
{
    internal interface IOemResourcesController
    {
        [NotNull]
        string ProductVersion { get; }

        [NotNull]
        string ManagerApplicationHelpUrl { get; }

        [NotNull]
        string Manufacturer { get; }

        [NotNull]
        string IncidentManagerApplicationNameLong { get; }

        [NotNull]
        string IncidentManagerApplicationName { get; }

        [NotNull]
        string SmartClientProductName { get; }

        [NotNull]
        string ManagerApplicationName { get; }

        [NotNull]
        string PrivacyGuideUrl { get; }

        [NotNull]
        string ProductNameWithoutCompany { get; }

        [NotNull]
        Image BannerLeft { get; }

        [NotNull]
        Image BannerMiddle { get; }

        [NotNull]
        Image BannerRight { get; }
    }
}
