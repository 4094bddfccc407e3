using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represent an BasicUser instance that can be used to provide basic user authorization
    /// using the VideoOS.CustomProvider componnet.
    /// </summary>
    [EntityName("BasicUser")]
    public class BasicUser : VmoObjectGuidBased, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Initializes a new instance of the BasicUser class.
        /// </summary>
        /// <param name="managementServer">The ManagementServer instance to attach to.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        public BasicUser(
            ManagementServer managementServer,
            string userName,
            string password)
            : this(managementServer.Repositories, userName, password)
        {
        }

        /// <summary>
        /// Initializes a new instance of the BasicUser class.
        /// </summary>
        /// <param name="managementServer">The ManagementServer instance to attach to.</param>
        /// <param name="customId">The custom id to assign to the BasicUser.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        public BasicUser(
            ManagementServer managementServer,
            Guid customId,
            string userName,
            string password)
            : this(managementServer.Repositories, customId, userName, password)
        {
        }

        /// <summary>
        /// A custom id must not be Guid.Empty. The chained constructor has already checked the name
        /// and password.
        /// </summary>
        internal BasicUser(
            IVmoRepositories repositories,
            Guid customId,
            string userName,
            string password)
            : this(repositories, userName, password)
        {
            if (customId == Guid.Empty)
            {
                throw new ArgumentException("The parameter cannot be an empty guid", nameof(customId));
            }

            // The Id is stored as the Guid's string form before Create sends it.
            SetPropertyValue("Id", customId.ToString());
        }

        /// <summary>
        /// Builds a new, not yet created user. The version check comes first, then the null checks,
        /// then the empty-string checks.
        /// </summary>
        internal BasicUser(
            IVmoRepositories repositories,
            string userName,
            string password)
            : this(String.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
        {
            ThrowIfCheckVersionFail(ServerVersions.v6_0);

            if (userName == null)
            {
                throw new ArgumentNullException(nameof(userName));
            }

            if (password == null)
            {
                throw new ArgumentNullException(nameof(password));
            }

            // Only zero length is rejected here. A user name or password made of whitespace is
            // accepted, unlike in ChangePassword.
            if (userName.Length == 0)
            {
                throw new ArgumentException("Password argument is empty", nameof(userName));
            }

            if (password.Length == 0)
            {
                throw new ArgumentException("Password argument is empty", nameof(password));
            }

            SetPropertyValue("Name", userName);
            SetPropertyValue("Password", password);
            // New users are allowed to change their password unless the caller clears this before
            // Create.
            SetPropertyValue("CanChangePassword", true);
        }

        /// <summary>
        /// This constructor wraps a user that already exists and has loaded properties.
        /// </summary>
        internal BasicUser(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }

        /// <summary>
        /// Gets the user name for this BasicUser.
        /// </summary>
        public string UserName => GetPropertyValue<string>("Name");

        /// <summary>
        /// Gets a value indicating the Domain Account name for this user (to use with VideoOS.UserAccess.ArchiveAccess).
        /// </summary>
        public string DomainAccountName => String.Format(CultureInfo.InvariantCulture, "[BASIC]\\{0}", UserName);

        /// <summary>
        /// Gets or sets the description for this BasicUser.
        /// </summary>
        public string Description
        {
            get => GetPropertyValue<string>("Description");
            set => SetPropertyValue("Description", value);
        }

        /// <summary>
        /// Gets the timestamp when the BasicUser was last modified.
        /// </summary>
        public DateTime LastModified => GetPropertyValue<DateTime>("LastModified");

        /// <summary>
        /// Gets the timestamp when the BasicUser was first created.
        /// </summary>
        public DateTime CreatedDate => GetPropertyValue<DateTime>("CreatedDate");

        /// <summary>
        /// Gets the Sid for this BasicUser.
        /// </summary>
        public string Sid => GetPropertyValue<string>("Sid");

        /// <summary>
        /// Gets or sets a value indicating whether to allow the user to change the password.
        /// </summary>
        public bool CanChangePassword
        {
            get => GetPropertyValue<bool>("CanChangePassword");
            set => SetPropertyValue("CanChangePassword", value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to force a password change.
        /// </summary>
        public bool ForcePasswordChange
        {
            get => GetPropertyValue<bool>("ForcePasswordChange");
            set => SetPropertyValue("ForcePasswordChange", value);
        }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        public BasicUserStatus Status
        {
            // A read of Status refreshes the whole object from the server first, unless the object
            // is not created yet or has unsent local edits, which the refresh would discard.
            get
            {
                if (IsCreated && !IsDirty)
                {
                    Refresh();
                }
                return GetPropertyValue<BasicUserStatus>("Status");
            }
            set => SetPropertyValue("Status", value);
        }

        /// <summary>
        /// Gets a datatype indicating if the user is locked out and the DateTime until the user is locked.
        /// </summary>
        public DateTime? LockoutEnd => GetPropertyValue<DateTime?>("LockoutEnd");

        /// <summary>
        /// Gets a value indicating if the user is an external user (to use with VideoOS.Basic claim provider).
        /// </summary>
        public bool IsExternal => GetPropertyValue<bool>("IsExternal");

        /// <summary>
        /// Refresh cached data, reloads all properties on this instance.
        /// </summary>
        public void Refresh()
        {
            // Refresh reloads every property from the server, which replaces local changes.
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v6_0);
            Repository.RefreshObject(InternalId, false, false);
        }

        /// <summary>
        /// Creates an instance of the BasicUser on VMS.
        /// </summary>
        public void Create()
        {
            // Don't run ThrowIfNotCreatedOrDeleted as this is Create
            ThrowIfCheckVersionFail(ServerVersions.v6_0);
            Repository.CreateObject(this);
        }

        /// <summary>
        /// Updates the current instance of the BasicUser on VMS.
        /// </summary>
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v6_0);
            // The password is never sent from here. ChangePassword is the only path that changes
            // it after creation.
            Repository.UpdateObject(this);
        }

        /// <summary>
        /// Deletes the current instance of the BasicUser on VMS.
        /// </summary>
        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v6_0);
            Repository.DeleteObject(this);
        }

        /// <summary>
        /// Changes the password for the BasicUser.
        /// </summary>
        /// <param name="newPassword">The new password.</param>
        public void ChangePassword(string newPassword)
        {
            // The user must exist on the server, and the new password must not be null, empty or
            // whitespace.
            ThrowIfNotCreatedOrDeleted();

            if (newPassword == null)
            {
                throw new ArgumentNullException(nameof(newPassword));
            }

            if (String.IsNullOrWhiteSpace(newPassword))
            {
                throw new ArgumentException("Password cannot be empty", nameof(newPassword));
            }

            // Can't use update due to that the password cannot be read client side
            ThrowIfCheckVersionFail(ServerVersions.v6_0);
            // The password goes straight to the server. No local property is changed and no Update
            // is needed.
            Repositories.ServerCommunication.BasicUserChangePassword(InternalId, newPassword);
        }

        /// <summary>
        /// Gets the claims for this user. ("Sid" entry will be the same as the <see cref="Sid"/> propery.)
        /// </summary>
        /// <returns>The claims.</returns>
        public Claim[] QueryUserClaims()
        {
            // This needs the v21_2 server version, which is higher than the v6_0 needed by the
            // rest of this class.
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v21_2);
            var args = new VmoPropertyCollection();
            args.Add("Id", InternalId);

            VMOWebserviceObject[] response = Repositories.ServerCommunication.Execute("QueryUserClaims", args);

            var res = new List<Claim>();
            // Each element of the response becomes one Claim, built from its provider, name and
            // value. An empty response gives an empty array.
            foreach (var claimElement in response)
            {
                res.Add(new Claim(claimElement.Properties.GetPropertyValue<string>("ClaimProvider"), claimElement.Properties.GetPropertyValue<string>("ClaimName"), claimElement.Properties.GetPropertyValue<string>("ClaimValue")));
            }

            return res.ToArray();
        }

        /// <summary>
        /// Gets a boolean value indicating if custom properties are supported.
        /// </summary>
        public override bool IsCustomPropertiesSupported => false;
    }

    /// <summary>
    /// A collection of <see cref="BasicUser"/> instances.
    /// </summary>
    public class BasicUserCollection : VmoObjectGuidBasedCollection<BasicUser>
    {
        internal BasicUserCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base(loadMethod.Invoke, parent, isInitialized)
        {
        }
    }
}
