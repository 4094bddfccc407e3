using System;
using System.Net;
using System.Net.NetworkInformation;
using VideoOS.Mobile.SDK.Portable.Server.Communication;
using portable = VideoOS.Mobile.SDK.Portable;
using VideoOS.Mobile.SDK.Portable.OnlineService;

namespace VideoOS.Mobile.SDK
{
    /// <summary>
    /// Class linking the configuration classes to the Environment class.
    /// </summary>
    public class Environment
    {
        #region Singleton implementation
        /// <summary>
        /// Get the singleton instance
        /// </summary>
        public static Environment Instance = new Environment();

        // Explicit static constructor to tell C# compiler
        // not to mark type as beforefieldinit
        static Environment()
        {
        }

        /// <summary>
        /// The constructor is private, so Instance is the only object and all settings below are
        /// shared process-wide.
        /// </summary>
        private Environment()
        {
        }

        /// <summary>
        /// Call this after setting up the required Environment settings like: Authenticate strategy, log strategy and 
        /// online strategy
        /// </summary>
        public void Initialize()
        {
            // The platform layer is initialized before the connection limit is raised, so this
            // method should run once at start-up after the strategies are configured.
            VideoOS.Mobile.Windows.Environment.Instance.Initialize();
            // The .NET Framework default allows only 2 concurrent connections per host outside
            // ASP.NET, so parallel requests to one server would queue; 100 lets many requests to
            // the same host run at once.
            System.Net.ServicePointManager.DefaultConnectionLimit = 100;
        }

        #endregion

        /// <summary>
        /// Initializes the communication alias.
        /// </summary>
        /// <param name="baseAlias">The base alias.</param>
        public void InitializeCommunicationAlias(string baseAlias)
        {
            portable.Server.Communication.Aliases.InitBaseAlias(baseAlias);
        }

        /// <summary>
        /// Initializes the absolute default links.
        /// </summary>
        /// <param name="appLink">The application link.</param>
        /// <param name="storeLink">The store link.</param>
        public void InitializeAbsDefaultLinks(string appLink, string storeLink)
        {
            // Both links are stored as given, without checks for null or empty.
            InvitationLinksDefaultValues.Instance.AppLink = appLink;
            InvitationLinksDefaultValues.Instance.StoreLink = storeLink;
        }

        /// <summary>
        /// Initializes the UPNP service description.
        /// </summary>
        /// <param name="serverName">Name of the server.</param>
        /// <param name="companyName">Name of the company.</param>
        public void InitializeMobileSeverUpnpServiceDescription(string serverName, string companyName)
        {
            // These values are stored statically, so a later call replaces the names for every
            // discovery announcement.
            VideoOS.Mobile.Portable.Upnp.MobileServiceDescription.MobileServerNameUpnpServiceDescription = serverName;
            VideoOS.Mobile.Portable.Upnp.MobileServiceDescription.CompanyShortNameUpnpServiceDescription = companyName;
        }

    }
}
