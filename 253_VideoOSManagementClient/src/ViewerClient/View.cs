using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using VideoOS.Management.Client.Proxy;
using System;
using System.Collections.ObjectModel;
using VideoOS.Management.Client.Properties;

namespace VideoOS.Management.Client.ViewerClient
{
    #region View

    /// <summary>
    /// A view.
    /// </summary>
    /// <remarks>
    /// NamedVmoObject is inherits:
    /// <para><see cref="INameable"/></para>
    /// <para><see cref="ICreatable"/></para>
    /// <para><see cref="IUpdatable"/></para>
    /// <para><see cref="IDeletable"/></para>
    /// </remarks>
    public class View : NamedVmoObject, ICreatable, IUpdatable, IDeletable, ICustomProperties
    {
        private ViewItemCollection _viewItems;
        private CustomPropertyCollection _customProperties;

        private VideoOS.Management.Client.Proxy.ViewInfo ViewInfoContract
        {
            get { return DataContract as VideoOS.Management.Client.Proxy.ViewInfo; }
        }

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>The parent.</value>
        public VmoObject Parent
        {
            get
            {
                CheckObjectState();
                // A view held by a monitor as its current view has no collection; its parent is
                // the SingletonParent, which is cast to Monitor.
                if (SingletonParent != null)
                    return SingletonParent as Monitor;
                // A collection-owned view returns the collection's parent, usually a ViewGroup.
                return ParentCollection.ParentInstance;
            }
            set
            {
                SetParent(value);
            }
        }


        /// <summary>
        /// Gets the id of the view
        /// </summary>
        /// <value>The id of the view.</value>
        public Guid Id
        {
            get
            {
                if (!ViewInfoContract.Id.IsGuid())
                    return Guid.Empty;
                else
                    return new Guid(ViewInfoContract.Id);
            }
            internal set
            {
                ViewInfoContract.Id = value.ToString().ToUpper();
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get
            {
                return ViewInfoContract.Description;
            }
            set
            {
                Properties.SetValue("Description", value);
                ViewInfoContract.Description = value;
            }
        }

        public string DefinitionXml
        {
            get
            {
                return ViewInfoContract.DefinitionXml;
            }
            set
            {
                Properties.SetValue("DefinitionXml", value);
                ViewInfoContract.DefinitionXml = value;
            }
        }

        public DateTime CreatedDate
        {
            get { return ViewInfoContract.CreatedDate; }
        }

        public DateTime LastModified
        {
            get { return ViewInfoContract.LastModified; }
        }

        public ViewItemCollection ViewItems
        {
            get
            {
                CheckObjectState();
                if (_viewItems == null)
                {
                    _viewItems = new ViewItemCollection(this);
                }
                return _viewItems;
            }
        }

        /// <summary>
        /// Custom properties
        /// </summary>
        public CustomPropertyCollection CustomProperties
        {
            get
            {
                CheckObjectState();
                if (_customProperties == null)
                {
                    _customProperties = new CustomPropertyCollection(this);
                }
                return _customProperties;
            }
        }
        /// <summary>
        /// Create a new view.
        /// </summary>
        public View() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="View"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">Name of view item.</param>
        public View(VmoObject parent, string name)
        {
            ValidateName(name);
            Key = new NamedObjectKey(name);
            Name = name;
            Parent = parent;
        }
         
        /// <summary>
        /// Initializes a new instance of the <see cref="View"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">Name of view item.</param>
        /// <param name="id">Id of view item.</param>
        public View(VmoObject parent, string name, Guid id)
            : this(parent, name)
        {
            // The caller's id goes into UserDefinedId; the server-assigned Id stays separate.
            ViewInfoContract.ViewOptions.UserDefinedId = id.ToString();
        }

        /// <summary>
        /// <para>Create a Read-Only VmoObject that is singleton in relation to a 'SingletonParent'. (the object is not in a collection) </para>
        /// <para>This Constructor must only be called by sub class of <see cref="VmoObject"/> in this library</para>
        /// </summary>
        internal View(VmoObject parent, ObjectKeyBase key, VmoObjectState state)
            : base(key, state)
        {
            // The management server is taken from the parent because no collection exists to
            // supply it; parent must not be null.
            SingletonParent = parent;
            SetManagementServerObject(parent.GetManagementServerObject());
        }

        /// <summary>
        /// <para>Create a object that is default a member in a collection.</para>
        /// <para>This Constructor must only be called by <see cref="VmoObject"/> in this library</para>
        /// </summary>
        internal View(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
			: base(parentCollection, key, state)
        {
        }


        /// <summary>
        /// Create view in Viewer.
        /// </summary>
        public void Create()
        {            
            // A duplicate name in the owning collection is rejected before any server call; a view
            // without a collection skips this check.
            if (ParentCollection != null && ParentCollection is ViewCollection)
            {
                if (((ViewCollection)ParentCollection).Contains(Key) == true)
                    throw new ViewCreationException(string.Format(Resources.ViewNameAlreadyExist, Name));
            }
            CreateInternal();
        }

        /// <summary>
        /// Update the view.
        /// </summary>
        public void Update()
        {
            UpdateInternal();
        }

        /// <summary>
        /// Delete the view.
        /// </summary>
        public void Delete()
        {
            DeleteInternal();
        }

        /// <summary>
        /// Replace all view items in the view.
        /// </summary>
        /// <param name="sourceViewId">Source view id.</param>
        public void ApplyView(Guid sourceViewId)
        {
            // The returned contract replaces local state, so pending local edits are discarded.
            SetDataContract(GetProxy<ViewerClientClient>().ApplyViewToView(sourceViewId.ToString(), ViewInfoContract.Id));
        }

        /// <summary>
        /// Clear the view for all view item.
        /// </summary>
        public void Clear()
        {
            SetDataContract(GetProxy<ViewerClientClient>().ClearView(ViewInfoContract.Id));
        }

        /// <summary>
        /// Enumerate all permissions.
        /// </summary>
        /// <returns>ViewPermissionInfo[]</returns>
        public ViewPermissionInfo[] EnumPermissions()
        {
            return EnumPermissions<ViewPermissionInfo>();
        }

        /// <summary>
        /// Enumerate specific permissions.
        /// </summary>
        /// <param name="permissions">A ViewPermissionSet specifying which permissions</param>
        /// <returns>ViewPermissionInfo[]</returns>
        public ViewPermissionInfo[] EnumPermissions(ViewPermissionSet permissions)
        {
            return EnumPermissions<ViewPermissionInfo>(permissions);
        }


        /// <summary>
        /// Enumerate permissions based on a identity.
        /// </summary>
        /// <param name="identity">the identity</param>
        /// <returns>ViewPermissionInfo</returns>
        public ViewPermissionInfo[] EnumPermissions(string identity)
        {
            return EnumPermissions<ViewPermissionInfo>(identity,
                                                         ViewPermissionSet.All);
        }


        /// <summary>
        /// Enumerate permissions based on a identity.
        /// </summary>
        /// <param name="identity">the identity</param>
        /// <param name="permissions">A ViewPermissionSet specifying which permissions</param>
        /// <returns>ViewPermissionInfo</returns>
        public ViewPermissionInfo[] EnumPermissions(string identity, ViewPermissionSet permissions)
        {
            return EnumPermissions<ViewPermissionInfo>(identity, permissions);
        }


        /// <summary>
        /// Get the effective permissions of the given identity.
        /// </summary>
        /// <param name="identity">An identity as retreived by the Identity Module</param>
        /// <returns>The effective ViewPermissionSet.</returns>
        public ViewPermissionSet EffectivePermissions(string identity)
        {
            return EffectivePermissions(identity, ViewPermissionSet.All);
        }

        /// <summary>
        /// Get the effective permissions of the given identity within a specific permission set.
        /// </summary>
        /// <param name="identity">An identity as retreived by the Identity Module</param>
        /// <param name="permissions">A ViewPermissionSet specifying which permissions to check for.</param>
        /// <returns>The effective ViewPermissionSet.</returns>
        /// <remarks>It is possible to check for multiple permissions at once.</remarks>
        public ViewPermissionSet EffectivePermissions(string identity, ViewPermissionSet permissions)
        {
            return EffectivePermissions<ViewPermissionSet>(identity, permissions);
        }

        /// <summary>
        /// Grant the given set of permissions.
        /// </summary>
        /// <param name="permissions">A ViewPermissionSet specifying which permissions to grant.</param>
        /// <param name="identity">An identity as given by the Identity module</param>
        /// <remarks>It is possible to grant multiple permissions at once.</remarks>
        /// <seealso cref="ViewPermissionSet"/>
        public void Allow(ViewPermissionSet permissions, string identity)
        {
            base.Allow(permissions, new string[] { identity});
        }

        public void Allow(ViewPermissionSet permissions, string[] identities)
        {
            base.Allow(permissions, identities);
        }

        /// <summary>
        /// Revoke the given permissions
        /// </summary>
        /// <param name="permissions">A ViewPermissionSet specifying which permissions to revoke.</param>
        /// <param name="identity">A string with the identity, Identity module can return the information as a string</param>
        /// <remarks>It is possible to revoke multiple rights at once</remarks>
        public void Revoke(ViewPermissionSet permissions, string identity)
        {
            base.Revoke(permissions, new string[] { identity });
        }

        public void Revoke(ViewPermissionSet permissions, string[] identities)
        {
            base.Revoke(permissions, identities);
        }

        /// <summary>
        /// Instantiates and returns a ViewInfo.
        /// </summary>
        protected override INamedDataContract GetDataContractInstance()
        {
            return new VideoOS.Management.Client.Proxy.ViewInfo();
        }

        // For Load/create/updae/delete
        protected override bool LoadVmoObject()
        {
            try
            {
                // A SimpleObjectKey, which singleton views get from Monitor.CurrentView, takes
                // precedence over the contract id and over a name lookup.
                SimpleObjectKey simpleKey = Key as SimpleObjectKey;
                if (simpleKey != null)
                    return SetDataContract(GetProxy<ViewerClientClient>().QueryViewById(simpleKey.Id));
                else if (!string.IsNullOrEmpty(ViewInfoContract.Id))
                    return SetDataContract(GetProxy<ViewerClientClient>().QueryViewById(ViewInfoContract.Id));
                else
                    return SetDataContract(GetProxy<ViewerClientClient>().QueryViewByName(Parent.GetObjectId(), Name));
            }
            catch (ViewNotFoundException)
            {
                return false;
            }
        }

        // For IVmo/ICreatable
        protected override void CreateVmoObject()
        {
            // View items are copied into fresh contracts, and each Position is renumbered from 0
            // in collection order.
            List<ViewItemInfo> viewItems = new List<ViewItemInfo>();
            // When ViewItems was never accessed, the view is created with an empty item array, not
            // null.
            if (_viewItems != null)
            {
                for (int i = 0; i < _viewItems.Count; i++)
                {
                    VideoOS.Management.Client.Proxy.ViewItemInfo viewItem = new VideoOS.Management.Client.Proxy.ViewItemInfo();
                    viewItem.Position = i;
                    viewItem.DefinitionXml = ((VideoOS.Management.Client.Proxy.ViewItemInfo)_viewItems[i].DataContract).DefinitionXml;
                    viewItem.ViewItemOptions.UserDefinedId = ((VideoOS.Management.Client.Proxy.ViewItemInfo)_viewItems[i].DataContract).ViewItemOptions.UserDefinedId;
                    List<CustomPropertyInfo> customProp = new List<CustomPropertyInfo>();

                    for (int index=0; index < _viewItems[i].CustomProperties.Count; index++)
					{
						CustomPropertyInfo cp = new CustomPropertyInfo();
						cp.Name = _viewItems[i].CustomProperties[index].Name;
						cp.Value = _viewItems[i].CustomProperties[index].Value;
						customProp.Add (cp);
					}
                    viewItem.CustomProperties = customProp.ToArray();
                    viewItems.Add(viewItem);
                }
            }
            // This overwrites any ViewItems already on the contract.
            ViewInfoContract.ViewItems = viewItems.ToArray();
            SetDataContract(GetProxy<ViewerClientClient>().CreateView(Parent.GetObjectId(), ViewInfoContract));
        }

        // For Update
        protected override void UpdateVmoObject()
        {
            SetDataContract(GetProxy<ViewerClientClient>().UpdateView(ViewInfoContract));
        }

        // For DeleetVmoObject
        protected override void DeleteVmoObject()
        {
            GetProxy<ViewerClientClient>().DeleteView(Id.ToString());
        }

        /// <summary>
        /// Gets the permission set from action id.
        /// </summary>
        /// <param name="actionId">The action id.</param>
        /// <returns>Permission set. Null if not know action id.</returns>
        protected override PermissionSetBase PermissionSetFromActionId(string actionId)
        {
            return ViewPermissionSet.CreateFromActionId(actionId);
        }
    }
    #endregion

    #region ViewCollection

    /// <summary>
    /// Collection of views.
    /// </summary>
    public sealed class ViewCollection : NamedVmoObjectCollectionBase<View>
    {
        /// <summary>
        /// Gets the parent ViewGroup.
        /// </summary>
        /// <value>The parent.</value>
        public ViewGroup Parent
        {
            get
            {
                return this.ParentInstance as ViewGroup;
            }
        }

        /// <summary>
        /// Gets the <see cref="VideoOS.Management.Client.ViewerClient.View"/> at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <value>The view at the specified index.</value>
        public View this[int index]
        {
            get { return GetObjectByIndex(index); }
        }

        /// <summary>
        /// Gets the <see cref="VideoOS.Management.Client.ViewerClient.View"/> with the specified id.
        /// </summary>
        public View this[Guid id]
        {
            get { return GetObjectById(id.ToString()); }
        }

        /// <summary>
        /// Gets the <see cref="VideoOS.Management.Client.ViewerClient.View"/> with the specified name.
        /// </summary>
        public View this[string name]
        {
            get
            {
                if (name == null)
                {
                    throw new ArgumentNullException("name cannot be null");
                }
                return GetObjectByKey(new NamedObjectKey(name));
            }
        }


        /// <summary>
        /// ViewCollection constructor
        /// </summary>
        internal ViewCollection(VmoObject parentInstance)
			: base(parentInstance)
        {
        }

        /// <summary>
        /// Add view to collection.
        /// </summary>
        /// <param name="view">The view to add.</param>
        public void Add(View view)
        {
            AddInternal(view);
        }

        /// <summary>
        /// Remove view from collection.
        /// </summary>
        /// <param name="view">The view to remove.</param>
        public void Remove(View view)
        {
            if (view == null)
            {
                throw new FailedVmoOperationException(Resources.RemoveCollection, this, new ArgumentNullException("view"));
            }
            RemoveVmoObject( view.Key);
        }

        /// <summary>
        /// Remove view from collection.
        /// </summary>
        /// <param name="name">Name of the view to remove</param>
        public void Remove(string name)
        {
            RemoveVmoObject(new NamedObjectKey(name));
        }

        /// <summary>
        /// Copies the views of the collection to an array, starting at the given index.
        /// </summary>
        public void CopyTo(View[] array, int index)
        {
            ((ICollection)this).CopyTo(array, index);
        }

        /// <summary>
        /// Creates a view instance for this collection.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="state">The state.</param>
        /// <returns></returns>
        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            return new View(this, key, state);
        }

        /// <summary>
        /// Queries the views of the parent view group.
        /// </summary>
        /// <returns></returns>
        protected override IDataContract[] GetDataContractObjects()
        {
            // Needs Parent to be a ViewGroup; when it is not, Parent is null here and this throws.
            return Parent.GetProxy<ViewerClientClient>().QueryViews(Parent.Id.ToString());
        }
    }

    #endregion
}
