using System;
using System.IO;
using VideoOS.Management.Common;
using System.Net;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Representation of a site
    /// </summary>
    [EntityName("Site")]
    public abstract class Site : VmoObjectGuidBased, ISite
    {
        /// <summary>
        /// Cached parse of the version property. It is filled on first read and then reused, and it
        /// is not cleared when properties are reloaded.
        /// </summary>
        private Version _version = null;
        /// <summary>
        /// Cached parse of the addresses property. PropertiesLoaded sets it back to null so that
        /// the next read parses the reloaded XML again.
        /// </summary>
        private ReadOnlyAddressCollection _addresses = null;

        /// <summary>
        /// Internal only, so sites are always built by the repository layer from server data. The
        /// arguments are passed straight to the base object.
        /// </summary>
        internal Site(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }

        #region Properties
        /// <summary>
        /// Returns the name of the site. You can set this properties value in a configuration update operation.
        /// In 2008 R3 and later versions, the length of a site name cannot exceed 40 characters. 
        /// This limitation comes from the Smart Client using the site name in the caption of the tabs of the applications main window.
        /// </summary>
        public string Name { get { return GetPropertyValue<string>(DataModelInformation.Site_PropertyNameName); } }
        /// <summary>
        /// Returns the description of the site. You can set this properties value in a configuration update operation.
        /// </summary>
        public string Description { get { return GetPropertyValue<string>(DataModelInformation.Site_PropertyNameDescription); } }
        /// <summary>
        /// Returns the DateTime when this site last time have been modified
        /// </summary>
        public DateTime LastModified { get { return GetPropertyValue<DateTime>(DataModelInformation.Site_PropertyNameLastModified); } }

        /// <summary>
        /// Returns the DateTime when the last time the site
        /// was last time itself successfully. This handshake is initiated by the site and is persitant meaning
        /// that even with a powered down site at the time the last_confirmed_handshake will be updated.
        /// </summary>
        public DateTime LastConfirmedHandshake { get { return GetPropertyValue<DateTime>(DataModelInformation.Site_PropertyNameLastStatusHandshake); } }

        /// <summary>
        /// Returns the Status of the last valid handshake.
        /// </summary>
        public ConnectionState ConnectionState { get { return GetPropertyValue<ConnectionState>(DataModelInformation.Site_PropertyNameConnectionState); } }

        /// <summary>
        /// Returns the management server version as a Version object
        /// </summary>
        public Version Version
        {
            get
            {
                // Parsed only once. After a successful parse, later changes to the underlying
                // property are not seen until this field is reset.
                if (_version == null)
                {
                    // TryParse fails on null or malformed text, such as a version string holding
                    // fewer than two numeric parts. When it fails, _version is left null and the
                    // next read tries again.
                    if (!Version.TryParse(GetPropertyValue<string>(DataModelInformation.Site_PropertyNameVersion), out _version))
                    {
                        // Throws rather than returning null, so callers get an exception instead
                        // of a missing version.
                        throw new InvalidOperationException("Unable to convert version information");
                    }
                }
                return _version;
            }
        }
        /// <summary>
        /// Return the site version as a ServerVersion object
        /// </summary>
        public ServerVersion SiteVersion
        {
            get
            {
                // Reading Version here either returns a parsed value or throws, so the null branch
                // below is reached only if a parse result could be null.
                if (Version != null)
                    return new ServerVersion(Version);
                return null;
            }
        }
        /// <summary>
        /// Gets the name of the windows service account on the site.
        /// </summary>
        public string ServiceAccount { get { return GetPropertyValue<string>(DataModelInformation.Site_PropertyNameServiceAccount); } }

        /// <summary>
        /// Returns the synchronization status of the site
        /// </summary>
        public int SynchronizationStatus { get { return GetPropertyValue<int>(DataModelInformation.Site_PropertyNameSynchronizationStatus); } }
        #endregion

        /// <summary>
        /// The Properties collection has been updated, do whatever is necessary
        /// </summary>
        protected override void PropertiesLoaded()
        {
            // Drops the cached address list so that it is rebuilt from the freshly loaded property
            // on its next read.
            if (_addresses != null)
                _addresses = null;
        }
        /// <summary>
        /// Returns a collection of port addresses the site listens to for incoming client communication.
        /// </summary>
        public ReadOnlyAddressCollection Addresses
        {
            get
            {
                // Built lazily on first access. An absent property gives an empty collection,
                // never null.
                if (_addresses == null)
                {
                    // The collection is assigned before it is filled, so if a URL fails to parse
                    // partway through, a partial list stays cached.
                    _addresses = new ReadOnlyAddressCollection();
                    if (GetPropertyValue<string>(DataModelInformation.Site_PropertyNameAddresses) != null)
                    {
                        // The property holds XML. Each entry carries a URL string and an address
                        // type.
                        foreach (VideoOS.Management.Common.ServerAddress addr in ServerAddresses.GetFromXml(GetPropertyValue<string>(DataModelInformation.Site_PropertyNameAddresses)))
                        {
                            // new Uri throws UriFormatException on a relative or malformed URL,
                            // and that exception reaches the caller of this getter.
                            ReadOnlyAddress ipadr = new ReadOnlyAddress(new Uri(addr.URL), (AddressType)addr.Type);
                            _addresses.Add(ipadr);
                        }
                    }
                }
                return _addresses;
            }
        }

        #region Permissions
        /// <summary>
        /// Lets the base permission code translate server action ids into site-specific permission
        /// sets.
        /// </summary>
        protected override PermissionSetBase PermissionSetFromActionId(string actionId)
        {
            return SitePermissionSet.CreateFromActionId(actionId);
        }
        /// <summary>
        /// Retrieve all permission entries for the specified site information object.
        /// </summary>
        /// <returns>Array of SitePermissionInfo containing permissions or null if there are no permissions</returns>
        /// <exception cref="ArgumentException">If there is a problem with the argument</exception>
        /// <exception cref="UnauthorizedAccessException">If access denied</exception>
        /// <exception cref="PathTooLongException">If some information cannot fit in the max url length</exception>
        /// <exception cref="WebException">If the webservice gets a fault from the requested resource</exception>
        /// <exception cref="VmoException">On other communication errors</exception>
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception>
        public SitePermissionInfo[] EnumPermissions()
        {
            return EnumPermissions<SitePermissionInfo>();
        }
        /// <summary>
        /// Retrieve all permission entries for the specified site information object.
        /// </summary>
        /// <param name="permissions">Specific permissions to enumerate</param>
        /// <returns>Array of SitePermissionInfo containing permissions or null if there are no permissions</returns>
        /// <exception cref="ArgumentException">If there is a problem with the argument</exception>
        /// <exception cref="UnauthorizedAccessException">If access denied</exception>
        /// <exception cref="PathTooLongException">If some information cannot fit in the max url length</exception>
        /// <exception cref="WebException">If the webservice gets a fault from the requested resource</exception>
        /// <exception cref="VmoException">On other communication errors</exception>
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception>
        public SitePermissionInfo[] EnumPermissions(SitePermissionSet permissions)
        {
            return EnumPermissions<SitePermissionInfo>(permissions);
        }
        /// <summary>
        /// Retrieve all permission entries for the specified site information object for this specified identity.
        /// </summary>
        /// <param name="identity">The identity for which to enumerate permissions</param>
        /// <returns>Array of SitePermissionInfo containing permissions or null if there are no permissions</returns>
        /// <exception cref="ArgumentException">If there is a problem with the argument</exception>
        /// <exception cref="UnauthorizedAccessException">If access denied</exception>
        /// <exception cref="PathTooLongException">If some information cannot fit in the max url length</exception>
        /// <exception cref="WebException">If the webservice gets a fault from the requested resource</exception>
        /// <exception cref="VmoException">On other communication errors</exception>
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception>
        public SitePermissionInfo[] EnumPermissions(string identity)
        {
            // With no explicit set given, it enumerates every permission that the connected server
            // version supports.
            return EnumPermissions<SitePermissionInfo>(identity, SitePermissionSet.SupportedPermissions(Repositories.ServerVersion));
        }
        /// <summary>
        /// Retrieve all permission entries for the specified site information object based on the specified criteria.
        /// </summary>
        /// <param name="identity">The identity for which to enumerate permissions</param>
        /// <param name="permissions">Specific permissions to enumerate</param>
        /// <returns>Array of SitePermissionInfo containing permissions or null if there are no permissions</returns>
        /// <exception cref="ArgumentException">If there is a problem with the argument</exception>
        /// <exception cref="UnauthorizedAccessException">If access denied</exception>
        /// <exception cref="PathTooLongException">If some information cannot fit in the max url length</exception>
        /// <exception cref="WebException">If the webservice gets a fault from the requested resource</exception>
        /// <exception cref="VmoException">On other communication errors</exception>
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception>
        public SitePermissionInfo[] EnumPermissions(string identity, SitePermissionSet permissions)
        {
            return EnumPermissions<SitePermissionInfo>(identity, permissions);
        }
        /// <summary>
        /// Calculate the effective permissions for a specific type of Site and identity against a specific set of site permissions
        /// </summary>
        /// <param name="identity">Identity for which the permissions has been given</param>
        /// <returns>The effective permissions (the subset of the requested permissions which the specified identity has)</returns>
        /// <exception cref="ArgumentException">If there is a problem with the argument</exception>
        /// <exception cref="UnauthorizedAccessException">If access denied</exception>
        /// <exception cref="ArgumentException">If the identity is not valid</exception>
        /// <exception cref="PathTooLongException">If some information cannot fit in the max url length</exception>
        /// <exception cref="WebException">If the webservice gets a fault from the requested resource</exception>
        /// <exception cref="VmoException">On other communication errors</exception>
        public SitePermissionSet EffectivePermissions(string identity)
        {
            // Defaults to every permission the connected server version supports, so the result
            // holds only permissions valid for that server.
            return EffectivePermissions(identity, SitePermissionSet.SupportedPermissions(Repositories.ServerVersion));
        }
        /// <summary>
        /// Calculate the effective permissions for a specific type of Site and identity against a specific set of site permissions
        /// </summary>
        /// <param name="identity">Identity for which the permissions has been given</param>
        /// <param name="permissions">Permissions which should be calculated.</param>
        /// <returns>The effective permissions (the subset of the requested permissions which the specified identity has)</returns>
        /// <exception cref="ArgumentException">If there is a problem with the argument</exception>
        /// <exception cref="UnauthorizedAccessException">If access denied</exception>
        /// <exception cref="ArgumentException">If the identity is not valid</exception>
        /// <exception cref="PathTooLongException">If some information cannot fit in the max url length</exception>
        /// <exception cref="WebException">If the webservice gets a fault from the requested resource</exception>
        /// <exception cref="VmoException">On other communication errors</exception>
        public SitePermissionSet EffectivePermissions(string identity, SitePermissionSet permissions)
        {
            return EffectivePermissions<SitePermissionSet>(identity, permissions);
        }
        /// <summary>
        /// Enable the specified permissions on this object for the specified identity.
        /// Note that the identity must be a combination of GroupBase and SID.
        /// </summary>
        /// <param name="permissions">The permissions to allow</param>
        /// <param name="identity">A single identity</param>
        /// <exception cref="ArgumentException">If there is a problem with the argument</exception>
        /// <exception cref="UnauthorizedAccessException">If access denied</exception>
        /// <exception cref="PathTooLongException">If some information cannot fit in the max url length</exception>
        /// <exception cref="WebException">If the webservice gets a fault from the requested resource</exception>
        /// <exception cref="VmoException">On other communication errors</exception>
        public void Allow(SitePermissionSet permissions, string identity)
        {
            // Wraps the single identity in an array and forwards it to the array overload. A null
            // identity becomes an array holding one null entry.
            Allow(permissions, new string[] { identity });
        }

        /// <summary>
        /// Enable the specified permissions on this object for the specified identities.
        /// Note that the identities must be a combination of GroupBase and SID.
        /// </summary>
        /// <param name="permissions">The permissions to allow</param>
        /// <param name="identities">A list of identities</param>
        /// <exception cref="ArgumentException">If there is a problem with the argument</exception>
        /// <exception cref="UnauthorizedAccessException">If access denied</exception>
        /// <exception cref="PathTooLongException">If some information cannot fit in the max url length</exception>
        /// <exception cref="WebException">If the webservice gets a fault from the requested resource</exception>
        /// <exception cref="VmoException">On other communication errors</exception>
        public void Allow(SitePermissionSet permissions, string[] identities)
        {
            // The permission checks and the server call are done in the base class.
            base.Allow(permissions, identities);
        }
        /// <summary>
        /// Remove allow for the specified permissions from this object for the specified identity.
        /// Note that the identity must be a combination of GroupBase and SID.
        /// </summary>
        /// <param name="permission">The permissions to deny</param>
        /// <param name="identity">Identity for which the permissions should be revoked.</param>
        /// <exception cref="ArgumentException">If there is a problem with the argument</exception>
        /// <exception cref="UnauthorizedAccessException">If access denied</exception>
        /// <exception cref="PathTooLongException">If some information cannot fit in the max url length</exception>
        /// <exception cref="WebException">If the webservice gets a fault from the requested resource</exception>
        /// <exception cref="VmoException">On other communication errors</exception>
        public void Deny(SitePermissionSet permission, string identity)
        {
            // Wraps the single identity in an array, the same way the single-identity Allow does.
            Deny(permission, new string[] { identity });
        }

        /// <summary>
        /// Remove allow for the specified permissions from this object for the specified identities.
        /// Note that the identities must be a combination of GroupBase and SID.
        /// </summary>
        /// <param name="permission">The permissions to deny</param>
        /// <param name="identities">Identities for which the permissions should be revoked.</param>
        /// <exception cref="ArgumentException">If there is a problem with the argument</exception>
        /// <exception cref="UnauthorizedAccessException">If access denied</exception>
        /// <exception cref="PathTooLongException">If some information cannot fit in the max url length</exception>
        /// <exception cref="WebException">If the webservice gets a fault from the requested resource</exception>
        /// <exception cref="VmoException">On other communication errors</exception>
        public void Deny(SitePermissionSet permission, string[] identities)
        {
            base.Deny(permission, identities);
        }
        /// <summary>
        /// Revoke effect of individual permissions from this object for the specified user.
        /// Note that the identity must be a combination of GroupBase and SID.
        /// </summary>
        /// <param name="permissions">The permissions to revoke</param>
        /// <param name="identity">Identity for which the permissions should be revoked.</param>
        /// <exception cref="ArgumentException">If there is a problem with the argument</exception>
        /// <exception cref="UnauthorizedAccessException">If access denied</exception>
        /// <exception cref="PathTooLongException">If some information cannot fit in the max url length</exception>
        /// <exception cref="WebException">If the webservice gets a fault from the requested resource</exception>
        /// <exception cref="VmoException">On other communication errors</exception>
        public void Revoke(SitePermissionSet permissions, string identity)
        {
            // Wraps the single identity in an array, the same way the single-identity Allow does.
            Revoke(permissions, new string[] { identity });
        }

        /// <summary>
        /// Revoke effect of individual permissions from this object for the specified user.
        /// Note that the identity must be a combination of GroupBase and SID.
        /// </summary>
        /// <param name="permissions">The permissions to revoke</param>
        /// <param name="identities">Identities for which the permissions should be revoked.</param>
        /// <exception cref="ArgumentException">If there is a problem with the argument</exception>
        /// <exception cref="UnauthorizedAccessException">If access denied</exception>
        /// <exception cref="PathTooLongException">If some information cannot fit in the max url length</exception>
        /// <exception cref="WebException">If the webservice gets a fault from the requested resource</exception>
        /// <exception cref="VmoException">On other communication errors</exception>
        public void Revoke(SitePermissionSet permissions, string[] identities)
        {
            base.Revoke(permissions, identities);
        }
        #endregion

        /// <summary>
        /// Updates the current custom properties.
        /// </summary>
        /// <exception cref="VmoException">If whole or parts of the call fails</exception> 
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception>
        public void UpdateCustomProperties()
        {
            // Guards against saving custom properties for an object that was never created or has
            // been deleted.
            ThrowIfNotCreatedOrDeleted();
            // Sends only the custom properties marked dirty, not the whole collection.
            Repositories.ServerCommunication.SaveCustomProperties(InternalId, CustomProperties.DirtyCustomPropertyArray());
            // Rebuilds the collection after saving, which clears the dirty state and gives the
            // next save a fresh baseline.
            CreateCustomPropertyCollection();
        }
    }
}
