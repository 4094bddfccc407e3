using System;
using System.Globalization;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// An object in hierarchy tree.
    /// </summary>
    [VideoOS.Management.Common.EntityNameAttribute("DRARIVELObject")]
    public class DRARIVELObject : VmoObjectGuidBased, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Creates a new instance of DRARIVELObject.
        /// </summary>
        /// <param name="drarivelObjectGroup">The parent DRARIVELObjectGroup.</param>
        /// <param name="id">The DRARIVELObject ID</param>
        /// <param name="kind">The DRARIVELObject kind.</param>
        /// <param name="subKind">The DRARIVELObject sub kind</param>
        /// <param name="pluginId">The plugin ID</param>
        /// <exception cref="ArgumentNullException">DRARIVELObjectGroup object is not specified</exception>
        /// <exception cref="ArgumentException">DRARIVELObject ID is guid.Empty / Kind is not valid for the group</exception>
        public DRARIVELObject(DRARIVELObjectGroup drarivelObjectGroup, Guid id, Guid kind, Guid subKind, Guid pluginId)
            : this(drarivelObjectGroup.Repositories)
        {
            if (drarivelObjectGroup == null)
            {
                throw new ArgumentNullException("drarivelObjectGroup");
            }
            if (id == Guid.Empty)
            {
                throw new ArgumentException("ID may not be guid empty", "id");
            }

            // A group whose Kind is Guid.Empty accepts objects of any kind. Any other group
            // accepts only its own kind. Example: a group of kind K rejects an object of kind L.
            if (!Equals(drarivelObjectGroup.Kind, Guid.Empty) && !Equals(drarivelObjectGroup.Kind, kind))
            {
                throw new ArgumentException("The kind is not valid for the group", "kind");
            }

            // Upper-cased with the invariant culture, as in DRARIVELAction. Kind, SubKind and PluginId
            // below keep Guid.ToString's lower-case form.
            SetPropertyValue<string>("Id", id.ToString().ToUpper(CultureInfo.InvariantCulture));
            // The parent link is the group's InternalId. ParentGroupId later parses it back as a
            // Guid.
            SetPropertyValue<string>("ParentServerGroupId", drarivelObjectGroup.InternalId);
            SetPropertyValue<string>("Kind", kind.ToString());
            SetPropertyValue<string>("SubKind", subKind.ToString());
            SetPropertyValue<string>("PluginId", pluginId.ToString());
        }

        /// <summary>
        /// Blank object with empty internal ID and collections, marked initialized. It reaches the
        /// server only through Create.
        /// </summary>
        internal DRARIVELObject(IVmoRepositories repositories)
            : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(),
                              repositories, true)
        {
        }

        internal DRARIVELObject(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations,
            IVmoRepositories repositories,bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {

        }

        /// <summary>
        /// Gets or sets the DRARIVELObject name.
        /// </summary>
        /// <value>
        /// The DRARIVELObject name.
        /// </value>
        public string Name
        {
            get
            {
                return GetPropertyValue<string>("Name");
            }
            set
            {
                SetPropertyValue<string>("Name", value);
            }
        }

        /// <summary>
        /// Gets or sets the DRARIVELObject kind.
        /// </summary>
        /// <value>
        /// Thh DRARIVELObject kind .
        /// </value>
        public Guid Kind
        {
            get
            {
                // new Guid throws ArgumentNullException for null and FormatException for text that
                // is not a GUID. The same applies to SubKind, PluginId and ParentGroupId.
                return new Guid(GetPropertyValue<string>("Kind"));
            }
            set
            {
                SetPropertyValue<string>("Kind", value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the DRARIVELObject sub kind .
        /// </summary>
        /// <value>
        /// The DRARIVELObject sub kind .
        /// </value>
        public Guid SubKind
        {
            get
            {
                return new Guid(GetPropertyValue<string>("SubKind"));
            }
            set
            {
                SetPropertyValue<string>("SubKind", value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the plugin id.
        /// </summary>
        /// <value>
        /// The  plugin id.
        /// </value>
        public Guid PluginId
        {
            get
            {
                return new Guid(GetPropertyValue<string>("PluginId"));
            }
            set
            {
                SetPropertyValue<string>("PluginId", value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the  customer data specific to the DRARIVELObject.
        /// </summary>
        /// <value>
        /// The custom data.
        /// </value>
        public string CustomData
        {
            get
            {
                return GetPropertyValue<string>("CustomData");
            }
            set
            {
                SetPropertyValue<string>("CustomData", value);
            }
        }

        /// <summary>
        /// Gets the created date, set by server when this instance is created.
        /// </summary>
        /// <value>
        /// The date it was created in the management server (UTC time).
        /// </value>
        public DateTime CreatedDate
        {
            get
            {
                return GetPropertyValue<DateTime>("CreatedDate");
            }
        }

        /// <summary>
        /// Gets when the server object was last modified, set by server when this instance is created.
        /// </summary>
        /// <value>
        /// The date it was last modified in the management server (UTC time).
        /// </value>
        public DateTime LastModified
        {
            get
            {
                return GetPropertyValue<DateTime>("LastModified");
            }
        }

        internal Guid ParentGroupId
        {
            get
            {
                // Parsed again on every read. A stored value that is not a GUID throws here and in
                // ParentDRARIVELObjectGroup.
                return new Guid(GetPropertyValue<string>("ParentServerGroupId"));
            }
        }

        /// <summary>
        /// Gets the parent DRARIVELObjectGroup object.
        /// </summary>
        /// <value>
        /// The parent DRARIVELObjectGroup object.
        /// </value>
        public DRARIVELObjectGroup ParentDRARIVELObjectGroup
        {
            get
            {
                // One fixed parent ID yields null instead of a group lookup. Guid.ToString gives
                // lower case, so the comparison must ignore case to match this upper-case text.
                if (string.Equals(ParentGroupId.ToString(), "ABF0C309-E9F6-41AF-AA1A-A48B45AA0683", StringComparison.OrdinalIgnoreCase))
                    return null;

                // Resolved by ID on each read. No group instance is cached on this object.
                return GetObjectById<DRARIVELObjectGroup>(ParentGroupId.ToString());
            }
        }

        /// <summary>
        /// Refreshes this instance of the DRARIVELObject.<br />
        /// If it has been changed on server, since the instance was created,
        /// any changes to properties on client side will be cleared.
        /// </summary>
        /// <exception cref="VmoException">DRARIVELObject has not been created on server</exception>
        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            // Only existence is checked, with no server version check.
            Repository.RefreshObject(InternalId, false, false);
        }

        /// <summary>
        /// Deletes this DRARIVELObject from the management server.
        /// </summary>
        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.DeleteObject(this);
        }

        /// <summary>
        /// Updates this instance of the DRARIVELObject to the management server.
        /// </summary>
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.UpdateObject(this);
        }

        /// <summary>
        /// Create this instance of the DRARIVELObject on the management server.
        /// </summary>
        public void Create()
        {
            // No existence guard, because this call creates the object on the server.
            Repository.CreateObject(this);
        }
    }
}
