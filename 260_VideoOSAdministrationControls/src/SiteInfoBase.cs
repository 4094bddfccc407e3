using System;
using Infragistics.Win;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Information of sites and servers
    /// </summary>
    public class SiteInfoBase
    {
        /// <summary>
        /// Get or set the site id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Name of site
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The tree node's site tree state.
        /// </summary>
        public SiteTreeState State { get; set; }

        /// <summary>
        /// The parent ID
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// Last confirmed handshake.
        /// </summary>
        public DateTime LastConfirmedHandshake { get; set; }

        /// <summary>
        /// Shows if the site is top node
        /// </summary>
        public bool IsTopNode { get; set; }

        /// <summary>
        /// Indicates whether the user is allowed to log on with his/her credentials. Does not apply to the top node.
        /// </summary>
        public bool UserCanLogOnWithHomeSiteCredentials { get; set; }

        /// <summary>
        /// Last modified
        /// </summary>
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Server version
        /// </summary>
        public ServerVersion ServerVersion { get; set; }

        /// <summary>
        /// Service account
        /// </summary>
        public string ServiceAccount { get; set; }

        /// <summary>
        /// Synchronization status
        /// </summary>
        public int SynchronizationStatus { get; set; }

        /// <summary>
        /// List of server addresses
        /// </summary>
        public AddressCollection ServerAddresses { get; private set; }

        /// <summary>
        /// Creates an instance of <see cref="SiteInfoBase"/>
        /// </summary>
        public SiteInfoBase()
        {
            // ServerAddresses is never null once any public constructor has run.
            ServerAddresses = new AddressCollection();
        }

        /// <summary>
        /// Creates an instance of <see cref="SiteInfoBase"/>
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="lastConfirmedHandshake">The last confirmed handshake.</param>
        /// <param name="version">The server version.</param>
        /// <param name="serviceAccount">The service account.</param>
        /// <param name="synchronizationStatus">The synchronization status.</param>
        /// <param name="serverAddresses">List of server address</param>
        /// <param name="state">The site tree node state.</param>
        /// <param name="parentId">The Id of the parent.</param>
        /// <param name="lastModified">The last modified.</param>
        public SiteInfoBase(string id, string name, DateTime lastConfirmedHandshake, DateTime lastModified,
            SiteTreeState state, string parentId, ServerVersion version, string serviceAccount, int synchronizationStatus, ReadOnlyAddressCollection serverAddresses)
            : this(id,name, lastConfirmedHandshake, lastModified, state, parentId, version,serviceAccount, synchronizationStatus)
        {
            // The chained private constructor has already assigned the simple properties before
            // this check can throw.
            if (serverAddresses == null)
            {
                throw new ArgumentNullException(nameof(serverAddresses));
            }

            // Each read-only entry is rebuilt as a new Address from its ServerUrl and AddressType.
            // The result is an AddressCollection that this instance owns and can change. An empty
            // input gives an empty collection.
            ServerAddresses = new AddressCollection();
            foreach (var readOnlyAddress in serverAddresses)
            {
                ServerAddresses.Add(new Address(readOnlyAddress.ServerUrl, readOnlyAddress.AddressType));
            }
        }

        /// <summary>
        /// Creates an instance of <see cref="SiteInfoBase"/>
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="lastConfirmedHandshake">The last confirmed handshake.</param>
        /// <param name="version">The server version.</param>
        /// <param name="serviceAccount">The service account.</param>
        /// <param name="synchronizationStatus">The synchronization status.</param>
        /// <param name="serverAddresses">List of server address</param>
        /// <param name="state">The site tree node state.</param>
        /// <param name="parentId">The id of the parent.</param>
        /// <param name="lastModified">The last modified.</param>
        public SiteInfoBase(string id, string name, DateTime lastConfirmedHandshake, DateTime lastModified,
            SiteTreeState state, string parentId, ServerVersion version,string serviceAccount, int synchronizationStatus,AddressCollection serverAddresses) 
            : this(id, name, lastConfirmedHandshake, lastModified, state, parentId, version, serviceAccount, synchronizationStatus)
        {
            if (serverAddresses == null)
            {
                throw new ArgumentNullException(nameof(serverAddresses));
            }

            // The collection is cloned, so later adds or removes on the caller's collection do not
            // reach this instance.
            ServerAddresses = serverAddresses.Clone();
        }

        /// <summary>
        /// Creates an instance of <see cref="SiteInfoBase"/>
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="lastConfirmedHandshake">The last confirmed handshake.</param>
        /// <param name="version">The server version.</param>
        /// <param name="serviceAccount">The service account.</param>
        /// <param name="synchronizationStatus">The synchronization status.</param>
        /// <param name="state">The site tree node state.</param>
        /// <param name="parentId">The id of the parent.</param>
        /// <param name="lastModified">The last modified.</param>
        private SiteInfoBase(string id, string name, DateTime lastConfirmedHandshake, DateTime lastModified,
            SiteTreeState state, string parentId, ServerVersion version, string serviceAccount,int synchronizationStatus)
        {
            // This constructor leaves ServerAddresses unset. Each public constructor that chains
            // here assigns it afterwards, which keeps the never-null rule.
            Id = id;
            Name = name;
            LastConfirmedHandshake = lastConfirmedHandshake;
            LastModified = lastModified;
            State = state;
            ParentId = parentId;
            // Every site starts as a non-top node. The caller sets IsTopNode for the top node
            // after construction.
            IsTopNode = false;
            UserCanLogOnWithHomeSiteCredentials = true;
            ServerVersion = version;
            ServiceAccount = serviceAccount;
            SynchronizationStatus = synchronizationStatus;
        }

        public static SiteInfoBase Clone(SiteInfoBase siteInfoBase)
        {
            // A null input gives a null result instead of an exception.
            if(siteInfoBase == null)
                return null;
            // This goes through the AddressCollection overload, so the clone gets its own copy of
            // the address list. The result is always a plain SiteInfoBase, so members of a derived
            // type such as SiteInfo (Description, ToolTip, SiteBase) are not carried over.
            SiteInfoBase clone = new SiteInfoBase(siteInfoBase.Id, siteInfoBase.Name, siteInfoBase.LastConfirmedHandshake, siteInfoBase.LastModified, siteInfoBase.State, siteInfoBase.ParentId, siteInfoBase.ServerVersion, siteInfoBase.ServiceAccount, siteInfoBase.SynchronizationStatus, siteInfoBase.ServerAddresses);
            // These two flags are not constructor parameters. Without these lines the clone would
            // fall back to false and true whatever the source held.
            clone.IsTopNode = siteInfoBase.IsTopNode;
            clone.UserCanLogOnWithHomeSiteCredentials = siteInfoBase.UserCanLogOnWithHomeSiteCredentials;
            return clone;
        }

    }
}
