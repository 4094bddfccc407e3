using System;
using System.Diagnostics;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Collection of RegisteredClaims.
    /// </summary>
    public class RegisteredClaimCollection : VmoObjectIntBasedCollection<RegisteredClaim>
    {
        internal RegisteredClaimCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base(loadMethod.Invoke, parent, isInitialized)
        {
        }
    }

    /// <summary>
    /// RegisteredClaim object.
    /// </summary>
    [DebuggerDisplay("RegisteredClaim, {LoginProviderId} : {Name}")]
    [VideoOS.Management.Common.EntityNameAttribute("RegisteredClaim")]
    public class RegisteredClaim : VmoObjectIntBased, ICreatable, IUpdatable, IDeletable
    {
        internal RegisteredClaim(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }

        /// <summary>
        /// Create new RegisteredClaim (not persisted yet), with the specified settings.
        /// </summary>
        /// <param name="loginProvider">LoginProvider under which the RegisteredClaim should be created.</param>
        /// <param name="name">The claim type.</param>
        /// <param name="displayName">The text to display.</param>
        /// <param name="caseSensitive">The case-sensitive-flag of the claim type.</param>
        public RegisteredClaim(LoginProvider loginProvider, string name, string displayName, bool caseSensitive)
            : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), loginProvider?.Repositories, true)
        {
            // The check comes after the base constructor, which has already been given null
            // repositories when loginProvider is null.
            if (loginProvider == null)
                throw new ArgumentNullException(nameof(loginProvider));
            // The parent link is stored as text so that GetObjectById can resolve it for the
            // LoginProvider property.
            LoginProviderId = loginProvider.Id.ToString();
            Name = name;
            DisplayName = displayName;
            CaseSensitive = caseSensitive;
        }

        /// <summary>
        /// Gets or Sets the claim type.
        /// </summary>
        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue("Name", value); }
        }

        /// <summary>
        /// Gets or Sets the text to display
        /// </summary>
        public string DisplayName
        {
            get { return GetPropertyValue<string>("DisplayName"); }
            set { SetPropertyValue("DisplayName", value); }
        }

        /// <summary>
        /// Gets and Sets the Case-Sensitive-Flag. True if is Case-Sensitive.
        /// </summary>
        public bool CaseSensitive
        {
            get { return GetPropertyValue<bool>("CaseSensitive"); }
            // Case sensitivity can be set only at construction.
            private set { SetPropertyValue("CaseSensitive", value); }
        }

        public string LoginProviderId
        {
            get { return GetPropertyValue<string>("LoginProviderId"); }
            private set { SetPropertyValue("LoginProviderId", value); }
        }

        /// <summary>
        /// Refresh the object
        /// </summary>
        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.RefreshObject(InternalId);
        }

        /// <summary>
        /// Create the object
        /// </summary>
        public void Create()
        {
            Repository.CreateObject(this);
        }

        /// <summary>
        /// Update the object
        /// </summary>
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.UpdateObject(this);
        }

        /// <summary>
        /// Delete the object
        /// </summary>
        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.DeleteObject(this);
        }

        /// <summary>
        /// Returns the LoginProvider.
        /// </summary>
        public LoginProvider LoginProvider
        {
            get { return GetObjectById<LoginProvider>(LoginProviderId); }
        }
    }
}
