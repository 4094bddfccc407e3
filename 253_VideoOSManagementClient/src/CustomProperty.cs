using System;
using VideoOS.Management.Client.Properties;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Nonpublic properties of camera, such as mac-address, module identifier, etc.
    /// </summary>
    public sealed class CustomProperty : NamedVmoObject, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// The data contract viewed as its concrete type; null if the contract held is of another
        /// type.
        /// </summary>
        private CustomPropertyInfo CustomPropertyInfoContract
        {
            get { return DataContract as CustomPropertyInfo; }
        }

        /// <summary>
        /// The object to which this instance of <see cref="CustomProperty"/> belongs to.
        /// </summary>
        public VmoObject Parent
        {
            get
            {
                // Checked before touching the parent collection, so a detached or invalid object
                // fails here rather than with a null reference.
                CheckObjectState();
                return ParentCollection.ParentInstance;
            }

            // Attaching goes through the base so the object joins the parent's custom property
            // collection.
            set { SetParent(value); }
        }

        /// <summary>
        /// Value referred to by the key held in <see cref="VmoObject.Name"/>.
        /// </summary>
        public string Value
        {
            get { return CustomPropertyInfoContract.Value; }
            set
            {
                // Recorded in the property bag first so the change is tracked for the next update,
                // then mirrored into the contract that is sent.
                Properties.SetValue("Value", value);
                CustomPropertyInfoContract.Value = value;
            }
        }

        /// <summary>
        /// Parameterless constructor; it sets no key, name or parent.
        /// </summary>
        public CustomProperty()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="CustomProperty"/> which can be created
        /// later data persist to database.
        /// </summary>
        /// <param name="parent">The instance the new object is attached to.</param>
        /// <param name="name">Name of the new instance of <see cref="CustomProperty"/>.</param>
        /// <param name="value">Value related to <paramref name="name"/>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="parent"/> or
        /// <paramref name="name"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="name"/> is the empty string
        /// ("").</exception>
        public CustomProperty(VmoObject parent, string name, string value)
        {
            // Validation comes first so a null or empty name throws before any state is assigned.
            ValidateName(name);

            // The key is the name, so two properties on one parent with the same name collide.
            Key = new NamedObjectKey(name);
            Name = name;
            // The parent must be set before the value, because setting the value writes through
            // the data contract and property bag prepared by attaching.
            Parent = parent;
            Value = value;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="CustomProperty"/> which is associated with the argument
        /// <paramref name="parentCollection"/> and identified by the parameter <paramref name="key"/>.
        /// </summary>
        /// <param name="parentCollection">The <see cref="CustomPropertyCollection"/> the new custom property is
        /// associated with</param>
        /// <param name="key">The unique identifier of the custom property.</param>
        /// <param name="state">State of the object in the object model</param>
        internal CustomProperty(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        /// <summary>
        /// Creates a new compound object record in the database.
        /// </summary>
        public void Create()
        {
            CreateInternal();
        }

        /// <summary>
        /// Persist changes made in the object model to the database.
        /// </summary>
        public void Update()
        {
            UpdateInternal();
        }

        /// <summary>
        /// Deletes this instance and its record from the database.
        /// </summary>
        public void Delete()
        {
            DeleteInternal();
        }

        #region VmoObject overrides

        /// <summary>
        /// Retrieves a new instance of the descendant's <see cref="IDataContract"/> object.
        /// </summary>
        /// <returns></returns>
        protected override INamedDataContract GetDataContractInstance()
        {
            return new CustomPropertyInfo();
        }

        /// <summary>
        /// Fetches the object data from the database.
        /// </summary>
        /// <returns><see langword="True"/> if object data was fetched, else <see langword="false"/>.</returns>
        /// <remarks>Data contract will be locked after this method returns.</remarks>
        protected override bool LoadVmoObject()
        {
            try
            {
                // The lookup uses the parent's object id plus this name; the pair identifies the
                // property on the server.
                return SetDataContract(GetProxy<ManagementServerClient>().GetCustomProperty(Parent.GetObjectId(), Name));
            }
            catch (CustomPropertyNotFoundException)
            {
                // A missing property is reported as "not loaded" instead of an error.
                return false;
            }
        }

        /// <summary>
        /// Stores a new instance of the derived class in the database.
        /// </summary>
        /// <exception cref="FailedVmoOperationException">Thrown when runtime exceptions occurs.</exception>
        /// <exception cref="VmoUnauthorizedException"><see langword="User"/> does not have privileges
        /// to perform this operation on the database.</exception>
        protected override void CreateVmoObject()
        {
            // Creation uses the same update call as an update, so the server upserts by name and
            // creating an existing name overwrites its value.
            GetProxy<ManagementServerClient>().UpdateCustomProperty(Parent.GetObjectId(), new[] {CustomPropertyInfoContract});
        }

        /// <summary>
        /// Stores the instance of this derived class to the database.
        /// </summary>
        /// <exception cref="FailedVmoOperationException">Thrown when runtime exceptions occurs.</exception>
        /// <exception cref="VmoUnauthorizedException"><see langword="User"/> does not have privileges
        /// to perform this operation on the database.</exception>
        protected override void UpdateVmoObject()
        {
            // Sends a one-element array; the service takes a batch per parent.
            GetProxy<ManagementServerClient>().UpdateCustomProperty(Parent.GetObjectId(), new[] {CustomPropertyInfoContract});
        }

        /// <summary>
        /// Deletes the instance of this derived class and its persisted data in the database.
        /// </summary>
        /// <exception cref="FailedVmoOperationException">Thrown when runtime exceptions occurs.</exception>
        /// <exception cref="VmoUnauthorizedException"><see langword="User"/> does not have privileges
        /// to perform this operation on the database.</exception>
        protected override void DeleteVmoObject()
        {
            // Deletion is by parent id and name, so it works even when the data contract was never
            // loaded.
            GetProxy<ManagementServerClient>().DeleteCustomProperty(Parent.GetObjectId(), Name);
        }

        #endregion
    }
}
