using System;
using System.Globalization;
using System.Linq;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Collection of LoginProviders.
    /// </summary>
    public class LoginProviderCollection : VmoObjectGuidBasedCollection<LoginProvider>
    {
        internal LoginProviderCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base(loadMethod.Invoke, parent, isInitialized)
        {
        }
    }

    /// <summary>
    /// The ProviderLogin of the ManagementServer.
    /// </summary>
    [Common.EntityName("LoginProvider")]
    public class LoginProvider : VmoObjectGuidBased, ICreatable, IUpdatable, IDeletable
    {
        private ScopesCollection _scopes;

        /// <summary>
        /// Create new LoginProvider (not persisted yet), with the specified settings.
        /// </summary>
        /// <param name="managementServer">ManagementServer under which the LoginProvider should be created.</param>
        /// <param name="name">Name of the LoginProvider.</param>
        /// <param name="clientId">The Client-Id.</param>
        /// <param name="clientSecret">The Client-Secret. Default null.</param>
        /// <param name="callbackPath">The Callback-Path part of the Redirect Url. Default null.</param>
        /// <param name="authority">The OpenID authority. Default null.</param>
        /// <param name="userNameClaimType">The User-Name-Claim-Type. Default null.</param>
        public LoginProvider(ManagementServer managementServer, string name, string clientId, string clientSecret,
            string callbackPath, string authority, string userNameClaimType)
            : this(managementServer?.Repositories, name, clientId, clientSecret, callbackPath, authority, userNameClaimType)
        { }

        internal LoginProvider(IVmoRepositories repositories, string name, string clientId, string clientSecret, string callbackPath,
            string authority, string userNameClaimType)
            : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
        {
            // The version check runs before any property is set, so against an older server no
            // half-built provider is produced.
            ThrowIfCheckVersionFail(ServerVersions.v22_1);

            // Every argument is required to be non-null here, although the public constructor's
            // documentation speaks of null defaults.
            Name = name ?? throw new ArgumentNullException(nameof(name));
            ClientId = clientId ?? throw new ArgumentNullException(nameof(clientId));
            ClientSecret = clientSecret ?? throw new ArgumentNullException(nameof(clientSecret));
            CallbackPath = callbackPath ?? throw new ArgumentNullException(nameof(callbackPath));
            Authority = authority ?? throw new ArgumentNullException(nameof(authority));
            UserNameClaimType = userNameClaimType ?? throw new ArgumentNullException(nameof(userNameClaimType));

            PromptForLogin = true;
            Enabled = true;

            // The empty Scopes collection must exist before Scopes or ScopesCollectionChanged read
            // it.
            ObjectProperties.SetNestedPropertyCollection("Scopes", new VmoPropertyCollection());
        }

        internal LoginProvider(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // Claims are loaded lazily from the server; a provider that is not persisted yet has
            // no Id for them to hang under.
            Claims = new RegisteredClaimCollection(LoadClaims, this, false);
        }

        private RegisteredClaim[] LoadClaims(bool refreshCachedObjects)
        {
            // Loading claims needs v21_2, an older version than the v22_1 required by the create,
            // update, delete and refresh calls.
            ThrowIfCheckVersionFail(ServerVersions.v21_2);
            return Repositories.GetObjectsByParentId<LoginProvider, RegisteredClaim>(Id, refreshCachedObjects);
        }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue("Name", value); }
        }

        /// <summary>
        /// Gets or sets the Client-Id.
        /// </summary>
        public string ClientId
        {
            get { return GetPropertyValue<string>("ClientId"); }
            set { SetPropertyValue("ClientId", value); }
        }

        /// <summary>
        /// Sets the Client-Secret.
        /// </summary>
        public string ClientSecret
        {
            // Write-only: the secret is never read back; use ClientSecretHasValue to learn whether
            // one is stored.
            set { SetPropertyValue("ClientSecret", value); }
        }

        /// <summary>
        /// Gets if Client-Secret has a value.
        /// </summary>
        public bool ClientSecretHasValue
        {
            get { return GetPropertyValue<bool>("ClientSecretHasValue"); }
        }

        /// <summary>
        /// Gets or sets the path part of the Postlogin-Redirect-Url and the Logout-Redirect-Url.
        /// </summary>
        public string CallbackPath
        {
            get { return GetPropertyValue<string>("CallbackPath"); }
            set { SetPropertyValue("CallbackPath", value); }
        }

        /// <summary>
        /// Gets or sets the authority. The base URI of the OpenID Provider.
        /// </summary>
        public string Authority
        {
            get { return GetPropertyValue<string>("Authority"); }
            set { SetPropertyValue("Authority", value); }
        }

        /// <summary>
        /// Gets or sets the User-Name-Claim-Type. E.g. "name", "email".
        /// </summary>
        public string UserNameClaimType
        {
            get { return GetPropertyValue<string>("UserNameClaimType"); }
            set { SetPropertyValue("UserNameClaimType", value); }
        }

        /// <summary>
        /// Gets the collection of Scopes.
        /// </summary>
        public ScopesCollection Scopes
        {
            get
            {
                if (_scopes == null)
                {
                    // The scopes are copied into a ScopesCollection; its edits are written back
                    // through ScopesCollectionChanged.
                    var scopes = ObjectProperties.GetNestedPropertyCollection("Scopes").Select(p => p.Value as string).ToList();
                    _scopes = new ScopesCollection(scopes);
                    _scopes.CollectionChanged += ScopesCollectionChanged;
                }
                return _scopes;
            }
        }
        /// <summary>
        /// Gets the collection of Registered-Claims.
        /// </summary>
        public RegisteredClaimCollection Claims { get; }

        /// <summary>
        /// Gets or sets the Prompt-For-Login-Flag. "Prompt for login" if true.
        /// </summary>
        public bool PromptForLogin
        {
            get { return GetPropertyValue<bool>("PromptForLogin"); }
            set { SetPropertyValue("PromptForLogin", value); }
        }

        /// <summary>
        /// Gets or sets the Enabled-Flag. True if Enabled.
        /// </summary>
        public bool Enabled
        {
            get { return GetPropertyValue<bool>("Enabled"); }
            set { SetPropertyValue("Enabled", value); }
        }

        /// <summary>
        /// Refresh the object
        /// </summary>
        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v22_1);
            Repository.RefreshObject(InternalId);
        }

        /// <summary>
        /// Create the object
        /// </summary>
        public void Create()
        {
            ThrowIfCheckVersionFail(ServerVersions.v22_1);
            Repository.CreateObject(this);
        }

        /// <summary>
        /// Update the object
        /// </summary>
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v22_1);
            Repository.UpdateObject(this);
        }

        /// <summary>
        /// Delete the object
        /// </summary>
        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v22_1);
            Repository.DeleteObject(this);
        }

        /// <inheritdoc />
        public override bool IsCustomPropertiesSupported => false;

        /// <inheritdoc />
        protected override void PropertiesLoaded()
        {
            base.PropertiesLoaded();
            // Properties has changed. Clean cached items. They will be read again on next request.
            if (_scopes != null)
            {
                // The handler is detached so that a ScopesCollection still held by a caller no
                // longer writes into the reloaded properties.
                _scopes.CollectionChanged -= ScopesCollectionChanged;
                _scopes = null;
            }
        }

        /// <summary>
        /// OnCollectionChanged event handler.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event args.</param>
        private void ScopesCollectionChanged(object sender, EventArgs e)
        {
            var scopes = ObjectProperties.GetNestedPropertyCollection("Scopes");
            // The nested collection is rebuilt from scratch with keys "0", "1", ...; for example
            // scopes [openid, email] become 0=openid, 1=email.
            scopes.Clear();
            int i = 0;
            foreach (string item in _scopes)
            {
                scopes.Add((i++).ToString(CultureInfo.InvariantCulture), item);
            }
        }
    }
}
