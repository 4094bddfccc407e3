using System;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Site information
    /// </summary>
    public class SiteInfo : SiteInfoBase, IInfoTreeToolTip
    {
        /// <summary>
        /// Description of the site
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Friendly tool tip for the site.
        /// </summary>
        public string ToolTip { get; set; }

        /// <summary>
        /// Site in string format.  Name [url].
        /// </summary>
        public string BasicSiteInformation { get; set; }

        /// <summary>
        /// Site object.
        /// </summary>
        public ISite SiteBase { get; set; }

        /// <summary>
        /// Status of the Management server.
        /// </summary>
        public ManagementServiceStatus ManagementServerStatus { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SiteInfo"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        /// <param name="lastConfirmedHandshake">The last confirmed handshake.</param>
        /// <param name="lastModified">The last modified.</param>
        /// <param name="serverAddresses">The address.</param>
        /// <param name="state">The state.</param>
        /// <param name="siteBase">The site client.</param>
        /// <param name="parentId">The parent id.</param>
        /// <param name="version">The version.</param>
        /// <param name="serviceAccount">The service account.</param>
        /// <param name="synchronizationStatus">The synchronization status.</param>
        /// <param name="basicSiteInformation">Basic Site info as Name (URL)</param>
        public SiteInfo(string id, string name, string description, DateTime lastConfirmedHandshake, DateTime lastModified,
            ReadOnlyAddressCollection serverAddresses, SiteTreeState state, ISite siteBase, string parentId,
            ServerVersion version, string serviceAccount, int synchronizationStatus, string basicSiteInformation) 
                : base(id, name, lastConfirmedHandshake, lastModified, state, parentId, version, serviceAccount, synchronizationStatus, serverAddresses)
        {
            // ManagementServerStatus and ToolTip are not set here, so they keep their defaults
            // until a caller assigns them.
            Description = description;
            SiteBase = siteBase;
            BasicSiteInformation = basicSiteInformation;
        }

        /// <summary>
        /// Same as the constructor above, but takes a mutable AddressCollection. The base
        /// constructor clones it, so later changes to the caller's collection do not show up in
        /// this site.
        /// </summary>
        public SiteInfo(string id, string name, string description, DateTime lastConfirmedHandshake,
            DateTime lastModified, AddressCollection serverAddresses, SiteTreeState state, ISite siteBase,
            string parentId, ServerVersion version, string serviceAccount, int synchronizationStatus, string basicSiteInformation)
            : base(id, name, lastConfirmedHandshake, lastModified, state, parentId, version, serviceAccount, synchronizationStatus, serverAddresses)
        {
            Description = description;
            SiteBase = siteBase;
            BasicSiteInformation = basicSiteInformation;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SiteInfo"/> class.
        /// </summary>
        /// <param name="childSite">The <see cref="ChildSite"/>.</param>
        /// <exception cref="ArgumentNullException">If childSite is null.</exception>
        public SiteInfo(ChildSite childSite)
        {
            // Checked first so that no property is assigned from a null child site.
            if (childSite == null)
            {
                throw new ArgumentNullException(nameof(childSite));
            }

            // An empty string rather than null, so consumers of this site can read it without a
            // null check.
            BasicSiteInformation = string.Empty;
            Description = childSite.Description;
            // Id is kept in string form, matching the id parameter of the other constructors.
            Id = childSite.Id.ToString();
            Name = childSite.Name;
            LastConfirmedHandshake = childSite.LastConfirmedHandshake;
            LastModified = childSite.LastModified;
            // A child site carries no management server status, so it starts as Unknown.
            ManagementServerStatus = ManagementServiceStatus.Unknown;
            // This constructor runs the parameterless base constructor. ServerAddresses is
            // therefore an empty collection, and State and IsTopNode keep their default values.
            ParentId = childSite.ParentSiteId;
            ServerVersion = childSite.ServerVersion;
            ServiceAccount = childSite.ServiceAccount;
            SynchronizationStatus = childSite.SynchronizationStatus;
            // Set to true, matching the default given by the other constructors.
            UserCanLogOnWithHomeSiteCredentials = true;
        }
    }

}
