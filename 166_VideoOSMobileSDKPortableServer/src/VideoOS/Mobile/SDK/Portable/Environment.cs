using System.Net;
using VideoOS.Mobile.SDK.Portable.OnlineService;
using VideoOS.Mobile.SDK.Portable.Server.Communication;
using VideoOS.Mobile.Portable.Upnp;

namespace VideoOS.Mobile.SDK.Portable
{
    /// <summary>
    /// Process-wide singleton holding SDK setup calls; each Initialize method writes shared static
    /// state, so values set here affect every connection made afterwards.
    /// </summary>
    public class Environment
    {
        private const int MaxConnectionLimit = 100;

        public static Environment Instance = new Environment();

        /// <summary>
        /// Private constructor,
        /// initialization must be done by Initialize method.
        /// </summary>
        private Environment() { }

        /// <summary>
        /// Initialize default SDK environment.
        /// </summary>
        public void Initialize()
        {
            // Uses the fixed limit of 100 simultaneous connections; call InitializeConnectionLimit
            // instead to choose another value.
            InitializeConnectionLimit(MaxConnectionLimit);
        }

        /// <summary>
        /// Initialize with custom connection limit.
        /// This value may be tuned to set maximal number of cameras watched at one - it is used for video requests.
        /// </summary>
        /// <param name="maxConnectionLimit">A maximal number of simultaneous connections.</param>
        public void InitializeConnectionLimit(int maxConnectionLimit)
        {
            // ServicePointManager.DefaultConnectionLimit is process-wide and applies to service
            // points created after this call, so set it before the first request to a server.
            ServicePointManager.DefaultConnectionLimit = maxConnectionLimit;
        }

        /// <summary>
        /// Use to set custom base communication alias.
        /// </summary>
        /// <param name="baseAlias">new base command alias</param>
        public void InitializeCommunicationAlias(string baseAlias)
        {
            // Changes the base alias used for command addresses across the SDK, so it should be
            // set before any channel is created.
            Aliases.InitBaseAlias(baseAlias);
        }
        /// <summary>
        /// Use this method to overwrite the default app store and app links for the online service invitation feature.
        /// </summary>
        public void InitializeAbsDefaultLinks(string appLink, string storeLink)
        {
            // Both links are overwritten together on the shared instance; a null argument replaces
            // the default rather than keeping it.
            InvitationLinksDefaultValues.Instance.AppLink = appLink;
            InvitationLinksDefaultValues.Instance.StoreLink = storeLink;
        }
        /// <summary>
        /// Use this method to overwrite default Mobile Server UPnP Service Description values. 
        /// Should only be used where the above mentioned values are required to be different from the defaults.
        /// </summary>
        /// <param name="serverName">Customer-provided Mobile Server UPnP Service Description server name</param>
        /// <param name="companyName">Customer-provided Mobile Server UPnP Service Description company name</param>
        public void InitializeMobileSeverUpnpServiceDescription(string serverName, string companyName)
        {
            // These static values are also what the mobile server scanner matches against, so
            // change them before scanning starts.
            MobileServiceDescription.MobileServerNameUpnpServiceDescription = serverName;
            MobileServiceDescription.CompanyShortNameUpnpServiceDescription = companyName;
        }
    }
}
