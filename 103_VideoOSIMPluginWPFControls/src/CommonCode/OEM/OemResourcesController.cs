/*
 * Singleton that supplies OEM branding: product names, version, help and privacy URLs and banner
 * images. Most properties read ManagementClient.OEM.OemResources.Instance only when the platform
 * environment is Smart Client, and otherwise return an empty string or null. Every get reads the
 * source again; nothing is cached. Manufacturer and IncidentManagerApplicationNameLong read the
 * OEM resources whatever the environment.
 */
using System.Drawing;

namespace VideoOS.IM.Plugin.WPFControls.CommonCode.OEM
{
    /// <summary>
    /// Gets OEM specific data like logos and product names
    /// </summary>
    public sealed class OemResourcesController : IOemResourcesController
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default thread-safe mode creates the single instance on the first
        /// read of Instance, even when several threads read it at once.
        /// </summary>
        private static readonly System.Lazy<OemResourcesController> _lazyInstance = new
                              System.Lazy<OemResourcesController>(() => new OemResourcesController());

        /// <summary>
        /// Private, so Instance is the only way to get an object.
        /// </summary>
        private OemResourcesController() { }

        /// <summary>
        /// Every caller receives the same object.
        /// </summary>
        public static OemResourcesController Instance => _lazyInstance.Value;

        /// <summary>
        /// IncidentManager product version
        /// </summary>
        public string ProductVersion => VideoOS.Platform.EnvironmentManager.Instance.EnvironmentType == VideoOS.Platform.EnvironmentType.SmartClient
             ? ManagementClient.OEM.OemResources.Instance.ProductVersion
             : string.Empty;

        /// <summary>
        /// Help link for the manager application; empty outside Smart Client.
        /// </summary>
        public string ManagerApplicationHelpUrl => VideoOS.Platform.EnvironmentManager.Instance.EnvironmentType == VideoOS.Platform.EnvironmentType.SmartClient
           ? ManagementClient.OEM.OemResources.Instance.ManagerApplicationHelpUrl
           : string.Empty;

        /// <summary>
        /// IncidentManager product name
        /// </summary>
        public string IncidentManagerApplicationName => VideoOS.Platform.EnvironmentManager.Instance.EnvironmentType == VideoOS.Platform.EnvironmentType.SmartClient
             ? ManagementClient.OEM.OemResources.Instance.IncidentManagerApplicationName
             : string.Empty;

        /// <summary>
        /// Smart Client product name
        /// </summary>
        public string SmartClientProductName => VideoOS.Platform.EnvironmentManager.Instance.EnvironmentType == VideoOS.Platform.EnvironmentType.SmartClient
              ? ManagementClient.OEM.OemResources.Instance.SmartClientProductName
              : string.Empty;

        /// <summary>
        /// Reads the same OEM field as SmartClientProductName, so both properties return equal
        /// values.
        /// </summary>
        public string ManagerApplicationName => VideoOS.Platform.EnvironmentManager.Instance.EnvironmentType == VideoOS.Platform.EnvironmentType.SmartClient
              ? ManagementClient.OEM.OemResources.Instance.SmartClientProductName
              : string.Empty;

        /// <summary>
        /// Privacy guide link; empty outside Smart Client.
        /// </summary>
        public string PrivacyGuideUrl => VideoOS.Platform.EnvironmentManager.Instance.EnvironmentType == VideoOS.Platform.EnvironmentType.SmartClient
              ? ManagementClient.OEM.OemResources.Instance.PrivacyGuideUrl
              : string.Empty;

        /// <summary>
        /// Defines Product Name without the Manufacturer
        /// </summary>
        public string ProductNameWithoutCompany => VideoOS.Platform.EnvironmentManager.Instance.EnvironmentType == VideoOS.Platform.EnvironmentType.SmartClient
            ? ManagementClient.OEM.OemResources.Instance.ProductNameWithoutCompany
            : string.Empty;

        /// <summary>
        /// Left banner image
        /// </summary>
        public Image BannerLeft => VideoOS.Platform.EnvironmentManager.Instance.EnvironmentType == VideoOS.Platform.EnvironmentType.SmartClient
             ? ManagementClient.OEM.OemResources.Instance.BannerLeft
            : null;

        /// <summary>
        /// Null outside Smart Client, so callers must check before drawing it.
        /// </summary>
        public Image BannerMiddle => VideoOS.Platform.EnvironmentManager.Instance.EnvironmentType == VideoOS.Platform.EnvironmentType.SmartClient
                        ? ManagementClient.OEM.OemResources.Instance.BannerMiddle
                                       : null;

        /// <summary>
        /// Same environment rule as the other banners: null unless running in Smart Client.
        /// </summary>
        public Image BannerRight => VideoOS.Platform.EnvironmentManager.Instance.EnvironmentType == VideoOS.Platform.EnvironmentType.SmartClient
                        ? ManagementClient.OEM.OemResources.Instance.BannerRight
                                       : null;

        /// <summary>
        /// Defines Company Name
        /// </summary>
        public string Manufacturer => ManagementClient.OEM.OemResources.Instance.Manufacturer;

        /// <summary>
        /// Defines Company Name with the Product Name e.g. Company X IncidentManager
        /// </summary>
        public string IncidentManagerApplicationNameLong => ManagementClient.OEM.OemResources.Instance.IncidentManagerApplicationNameLong;
    }
}
