using System;
using System.Globalization;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Represents a basic user.
    /// </summary>
    public sealed class BasicUser : SimpleVmoObject, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Held only on the client until Create sends it; it is never read back from the server.
        /// </summary>
        string _password;

        /// <summary>
        /// Null whenever the contract is not a BasicUserInfo, and every accessor below would then
        /// throw.
        /// </summary>
        private BasicUserInfo BasicUserInfoContract { get { return DataContract as BasicUserInfo; } }

        /// <summary>
        /// Gets or sets the parent of the basic user.
        /// </summary>
        /// <value>The parent corresponding to the managementserver.</value>
        public ManagementServer Parent
        {
            get
            {
                CheckObjectState();
                // Checks the object state first, then returns null when the owning collection's
                // parent is not a ManagementServer.
                return ParentCollection.ParentInstance as ManagementServer;
            }
            set
            {
                SetParent(value);
            }
        }

        /// <summary>
        /// Gets the sid of the basic user.
        /// The sid will be empty if it is a windows user.
        /// </summary>
        public string Sid
        {
            get { return BasicUserInfoContract.Sid; }
        }

        /// <summary>
        /// Gets or sets the name of the basic user.
        /// </summary>
        /// <value>The name of the basic user.</value>
        public string Name
        {
            // Hides the inherited Name and works on the contract only, so this Name never touches
            // the base key.
            get { return BasicUserInfoContract.Name; }
            set { BasicUserInfoContract.Name = value; }
        }

        /// <summary>
        /// Gets or sets the description of the basic user.
        /// </summary>
        /// <value>The description of the basic user.</value>
        public string Description
        {
            get { return BasicUserInfoContract.Description; }
            set { BasicUserInfoContract.Description = value; }
        }

        /// <summary>
        /// Gets or sets if the password can be changed. 
        /// </summary>
        /// <value>True if the password can be changed.</value>
        public bool CanChangePassword
        {
            get { return BasicUserInfoContract.CanChangePassword; }
            set { BasicUserInfoContract.CanChangePassword = value; }
        }

        /// <summary>
        /// Gets the date when the basic user was created.
        /// <remarks> The time will be expressed in UTC format on the DataContract instance that is chached locally in the SDK Client</remarks>
        /// </summary>
        /// <value>The created date as a read-only property.</value>
        public DateTime CreatedDate
        {
            get { return BasicUserInfoContract.CreatedDate; }
        }

        /// <summary>
        /// Gets the last modified date.
        /// <remarks> The time will be expressed in UTC format on the DataContract instance that is chached locally in the SDK Client</remarks>
        /// </summary>
        /// <value>The last modified date.</value>
        public DateTime LastModified
        {
            get { return BasicUserInfoContract.LastModified; }
        }

        /// <summary>
        /// Creates a new basic user with specified settings.<br />
        /// </summary>
        /// <param name="managementServer">The management server of the basic user.</param>
        /// <param name="id">The id of the basic user.</param>
        /// <param name="name">The name of the basic user.</param>
        /// <param name="password">The password of the basic user.</param>
        /// <returns>A new basic user instance.</returns>
        public BasicUser(ManagementServer managementServer, Guid id, string name, string password)
        {
            _password = password;
            // The key is built with current-culture upper-casing, unlike the plain ToUpper in the
            // base Id setter.
            Key = new SimpleObjectKey(id.ToString().ToUpper(System.Globalization.CultureInfo.CurrentCulture));
            // Name must be set before SetParent so the contract already holds it when the object
            // joins the server.
            Name = name;
            SetParent(managementServer);
        }

        /// <summary>
        /// Called by Management Server internally when an already instantiated
        /// BasicUser object needs to be populated.
        /// </summary>
        /// <param name="parentCollection"></param>
        /// <param name="key"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        internal BasicUser(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        /// <summary>
        /// Saves the created basic user to the server.
        /// </summary>
        public void Create()
        {
            CreateInternal();
        }

        /// <summary>
        /// Updates the modified basic user data to the server.
        /// </summary>
        public void Update()
        {
            UpdateInternal();
        }

        /// <summary>
        /// Deletes the basic user from the server.
        /// </summary>
        public void Delete()
        {
            DeleteInternal();
        }

        /// <summary>
        /// Gets the data contract instance.
        /// </summary>
        /// <returns></returns>
        protected override ISimpleDataContract GetDataContractInstance()
        {
            return new BasicUserInfo();
        }

        /// <summary>
        /// Method defines how to load the VMO data from the Server.
        /// While the default implementation may be used - a VmoObject may in rare cases need to implement its own.  For example - to derive the correct object from
        /// a common base class. (See Devices)
        /// </summary>
        /// <returns></returns>
        protected override bool LoadVmoObject()
        {
            // The lookup uses the key id, so the key has to be set before loading.
            return SetDataContract(this.GetProxy<ManagementServerClient>().QueryBasicUserById(((SimpleObjectKey)Key).Id));
        }

        /// <summary>
        /// Creates a new object on the server corresponding to this VmoObject.
        /// </summary>
        protected override void CreateVmoObject()
        {
            // The server's returned contract replaces the local one; a null return keeps the
            // current contract.
            SetDataContract(this.GetProxy<ManagementServerClient>().CreateBasicUser(((SimpleObjectKey)Key).Id, Name, _password, Description, CanChangePassword));
        }

        /// <summary>
        /// Updates the corresponding object on the server corresponding to this VmoObject with a new DataContract contract.
        /// </summary>
        protected override void UpdateVmoObject()
        {
            // The password is not part of an update; ChangePassword is the only way to change it
            // afterwards.
            SetDataContract(this.GetProxy<ManagementServerClient>().UpdateBasicUser(((SimpleObjectKey)Key).Id, Name, Description, CanChangePassword));
        }

        /// <summary>
        /// Deletes the corresponding object on the server corresponding to this VmoObject.
        /// </summary>
        protected override void DeleteVmoObject()
        {
            this.GetProxy<ManagementServerClient>().DeleteBasicUser(((SimpleObjectKey)Key).Id);
        }

        /// <summary>
        /// Changes the password of a basic user.
        /// </summary>
        /// <param name="newPassword">The new password.</param>
        public void ChangePassword(string newPassword)
        {
            // Goes straight to the server without changing the object state or the stored
            // _password.
            this.GetProxy<ManagementServerClient>().ChangePasswordBasicUser(((SimpleObjectKey)Key).Id, newPassword);
        }
    }
}
