using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represent an BasicOwnerInfo instance that can be used for authorization of records to a user.
    /// </summary>
    [EntityName("BasicOwnerInfo")]
    public class BasicOwnerInfo : VmoObjectGuidBased, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Gets or sets the name of the BasicUser that is the owner of a record.
        /// </summary>
        public string Name
        {
            get => GetPropertyValue<string>("Name");
            set => SetPropertyValue("Name", value);
        }

        /// <summary>
        /// Gets or sets the property name to use with VideoOS.CustomProvider.
        /// </summary>
        public string Property
        {
            get => GetPropertyValue<string>("Property");
            set => SetPropertyValue("Property", value);
        }

        /// <summary>
        /// Gets or sets the xml fragment of authorization information to use with VideoOS.CustomProvider.
        /// </summary>
        public string Order
        {
            get => GetPropertyValue<string>("Order");
            set => SetPropertyValue("Order", value);
        }

        /// <summary>
        /// This constructor wraps an object whose properties and relations have already been
        /// loaded.
        /// </summary>
        internal BasicOwnerInfo(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }

        /// <summary>
        /// Internal overload with no custom id. The server is left to assign the Id.
        /// </summary>
        internal BasicOwnerInfo(ManagementServer managementServer, string name, string property, string order)
                : this(managementServer.Repositories, name, property, order)
        {
        }

        /// <summary>
        /// Initializes a new instance of the BasicOwnerInfo class.
        /// </summary>
        /// <param name="managementServer">The ManagementServer instance to attach to.</param>
        /// <param name="id">The custom id for the instance.</param>
        /// <param name="name">The name of the BasicUser that is the owner of a record.</param>
        /// <param name="property">The property name to use with VideoOS.CustomProvider.</param>
        /// <param name="order">The xml fragment of authorization information to use with VideoOS.CustomProvider.</param>
        public BasicOwnerInfo(ManagementServer managementServer, Guid id, string name, string property, string order)
                : this(managementServer.Repositories, id, name, property, order)
        {
        }

        /// <summary>
        /// A custom id must not be Guid.Empty. It is written as the Id property before Create,
        /// after the chained constructor has run all of its checks.
        /// </summary>
        internal BasicOwnerInfo(IVmoRepositories repositories, Guid id, string name, string property, string order)
            : this(repositories, name, property, order)
        {
            if (id == Guid.Empty)
            {
                throw new ArgumentException("The parameter cannot be an empty guid", nameof(id));
            }

            // The Guid is stored as its string form, so the Id property holds text and not a Guid
            // value.
            SetPropertyValue("Id", id.ToString());
        }

        /// <summary>
        /// Builds a new, not yet created owner record. The version check runs before any argument
        /// is validated.
        /// </summary>
        internal BasicOwnerInfo(IVmoRepositories repositories, string name, string property, string order)
            : this(String.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
        {
            ThrowIfCheckVersionFail(ServerVersions.v6_0);

            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            // Order is checked for null before property, so when both are null the exception names
            // order.
            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }

            // Property must not be null, but unlike Name and Order an empty string is allowed.
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            // After the null checks above, this test can only fail on an empty string.
            // Whitespace-only values still pass.
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Property argument is empty", nameof(name));
            }

            if (String.IsNullOrEmpty(order))
            {
                throw new ArgumentException("Property argument is empty", nameof(order));
            }

            // These are set only after every check has passed, so a thrown exception never leaves
            // a half-filled instance for the caller.
            SetPropertyValue("Name", name);
            SetPropertyValue("Property", property);
            SetPropertyValue("Order", order);
        }

        /// <summary>
        /// Refresh cached data, reloads all properties on this instance.
        /// </summary>
        public void Refresh()
        {
            // Unlike AudioMessage, the v6_0 version check is also repeated on every call to an
            // existing object.
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v6_0);
            Repository.RefreshObject(InternalId, false, false);
        }

        /// <summary>
        /// Creates an instance of the BasicOwnerInfo on VMS.
        /// </summary>
        public void Create()
        {
            // Don't run ThrowIfNotCreatedOrDeleted as this is Create
            ThrowIfCheckVersionFail(ServerVersions.v6_0);
            Repository.CreateObject(this);
        }

        /// <summary>
        /// Updates the current instance of the BasicOwnerInfo on VMS.
        /// </summary>
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v6_0);
            Repository.UpdateObject(this);
        }

        /// <summary>
        /// Deletes the current instance of the BasicOwnerInfo on VMS.
        /// </summary>
        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();
            ThrowIfCheckVersionFail(ServerVersions.v6_0);
            Repository.DeleteObject(this);
        }
    }

    /// <summary>
    /// A collection of <see cref="BasicOwnerInfo"/> instances.
    /// </summary>
    public sealed class BasicOwnerInfoCollection : VmoObjectGuidBasedCollection<BasicOwnerInfo>
    {
        internal BasicOwnerInfoCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base(loadMethod.Invoke, parent, isInitialized)
        {
        }
    }
}
