using System;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents a trusted Issuer of Security Tokens (like JWTs).
    /// </summary>
    [VideoOS.Management.Common.EntityName("TrustedIssuer")]
    public class TrustedIssuer : VmoObjectIntBased, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// The issuer (e.g. https://login.microsoftonline.com/{tenantid}/v2.0)
        /// </summary>
        public string Issuer
        {
            get { return GetPropertyValue<string>("Issuer"); }
            set { SetPropertyValue("Issuer", value); }
        }

        /// <summary>
        /// The URL of the issuer (the used until of OpenID Well-Known-Configuration discovery endpoint).
        /// </summary>
        public Uri Address
        {
            // Throws when no address is stored or the stored text is not an absolute URI.
            get { return new Uri(GetPropertyValue<string>("Address")); }
            set { SetPropertyValue("Address", value != null ? value.ToString() : null); }
        }

        /// <summary>
        /// Create new TrustedIssuer (not persisted yet), with the specified settings.
        /// </summary>
        /// <param name="managementServer">ManagementServer under which the TrustedIssuer should be created.</param>
        /// <param name="issuer">The issuer (e.g. https://login.microsoftonline.com/{tenantid}/v2.0)</param>
        /// <param name="address">The URL of the issuer (the used until of OpenID Well-Known-Configuration discovery endpoint).</param>
        public TrustedIssuer(ManagementServer managementServer, string issuer, Uri address)
            : this(managementServer?.Repositories, issuer, address)
        {}

        internal TrustedIssuer(IVmoRepositories repositories, string issuer, Uri address)
            : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
        {
            // Both arguments are required to be non-null, so Address is never stored as null
            // through this constructor.
            Issuer = issuer ?? throw new ArgumentNullException(nameof(issuer));
            Address = address ?? throw new ArgumentNullException(nameof(address));
        }

        internal TrustedIssuer(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // Every instance, new or loaded from the server, requires v23_3; on an older server
            // construction itself throws.
            ThrowIfCheckVersionFail(ServerVersions.v23_3);
        }

        /// <summary>
        /// Create the object
        /// </summary>
        public void Create()
        {
            ThrowIfCheckVersionFail(ServerVersions.v23_3);
            Repository.CreateObject(this);
        }

        /// <summary>
        /// Update the object
        /// </summary>
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v23_3);
            Repository.UpdateObject(this);
        }

        /// <summary>
        /// Delete the object
        /// </summary>
        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v23_3);
            Repository.DeleteObject(this);
        }

        /// <summary>
        /// Refresh the object
        /// </summary>
        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v23_3);
            Repository.RefreshObject(InternalId);
        }

        /// <inheritdoc />
        public override bool IsCustomPropertiesSupported => false;
    }

    /// <summary>
    /// Collection of <see cref="TrustedIssuer"/>s.
    /// </summary>
    public class TrustedIssuerCollection : VmoObjectIntBasedCollection<TrustedIssuer>
    {
        internal TrustedIssuerCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base(loadMethod.Invoke, parent, isInitialized)
        {}
    }
}
