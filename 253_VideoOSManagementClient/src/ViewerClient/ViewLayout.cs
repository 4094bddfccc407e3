using System;
using System.Collections;
using System.Collections.Generic;
using VideoOS.Management.Client.Proxy;
using System.Drawing;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// Represents a Viewer Client layout.
    /// </summary>
    public sealed class ViewLayout : NamedVmoObject, ICustomProperties
    {
        private ViewLayoutItemCollection _viewLayoutItems;
        private CustomPropertyCollection _customProperties;

        private ViewLayoutInfo ViewLayoutInfoContract
        {
            get
            {
                return DataContract as ViewLayoutInfo;
            }
        }

        /// <summary>
        /// Gets or sets the parent view layout group.
        /// </summary>
        public ViewLayoutGroup Parent
        {
            get { CheckObjectState(); return ParentCollection.ParentInstance as ViewLayoutGroup; }
            set { SetParent(value); }
        }

        /// <summary>
        /// Gets or sets the unique identifier of the view layout.
        /// </summary>
        /// <value>The view layout identifier.</value>
        public Guid Id
        {
            get
            {
                // Ids not in GUID form, including null or empty, read as Guid.Empty rather than
                // throwing.
                if (StringExtensions.IsGuid(ViewLayoutInfoContract.Id))
                    return new Guid(ViewLayoutInfoContract.Id);
                return Guid.Empty;
            }
            // Stored upper-case, the same form used for the registry cache value names in
            // SiteConnector.
            internal set { ViewLayoutInfoContract.Id = value.ToString().ToUpper(); }
        }

        /// <summary>
        /// Gets the size of the view layout (number of rows x number of columns).
        /// </summary>
        /// <value>The size.</value>
        public Size Size
        {
            // Always throws; callers must not rely on layout dimensions from this object.
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets the definition XML of the viewers in the layout.
        /// </summary>
        /// <value>The definition XML.</value>
        public string DefinitionXml
        {
            get { return ViewLayoutInfoContract.DefinitionXml; }
            set 
            {
                // The property bag is updated before the contract so both carry the new XML.
                Properties.SetValue("DefinitionXml", value);
                ViewLayoutInfoContract.DefinitionXml = value;
            }
        }

        /// <summary>
        /// Gets the view layout items collection.
        /// </summary>
        /// <value>The view layout items.</value>
        public ViewLayoutItemCollection ViewLayoutItems
        {
            get
            {
                // Created on first access. The ViewLayoutItemCollection constructor always throws
                // NotSupportedException, so this getter throws too.
                if (_viewLayoutItems == null)
                    _viewLayoutItems = new ViewLayoutItemCollection(this);

                return _viewLayoutItems;
            }
        }

        /// <summary>
        /// Gets the custom properties collection.
        /// </summary>
        /// <value>Custom properties collection.</value>
        public CustomPropertyCollection CustomProperties
        {
            get
            {
                // Unlike ViewLayoutItems, this checks object state before handing out the
                // collection.
                CheckObjectState();
                if (_customProperties == null)
                    _customProperties = new CustomPropertyCollection(this);

                return _customProperties;
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ViewLayout"/> class.
        /// </summary>
        public ViewLayout()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewLayout"/> class.
        /// </summary>
        /// <param name="parent">The parent smart client.</param>
        /// <param name="name">The view layout name.</param>
        public ViewLayout(SmartClient parent, string name)
            : base()
        {
        }

        /// <summary>
        /// Used by ViewLayoutCollection when it materializes entries from server data.
        /// </summary>
        internal ViewLayout(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        protected override INamedDataContract GetDataContractInstance()
        {
            return new ViewLayoutInfo();                
        }

        protected override bool LoadVmoObject()
        {
            // Needs a parent group, since the query is keyed by the parent's object id plus this
            // layout's name.
            ViewerClientClient client = GetProxy<ViewerClientClient>();
            return SetDataContract(client.QueryViewLayout(Parent.GetObjectId(), Name)); 
        }

        /// <summary>
        /// Layouts are read-only here: create, update and delete all throw.
        /// </summary>
        protected override void CreateVmoObject()
        {
            throw new NotSupportedException();
        }

        protected override void UpdateVmoObject()
        {
            throw new NotSupportedException();
        }

        protected override void DeleteVmoObject()
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Represents a collection of view layouts.
    /// </summary>
    public sealed class ViewLayoutCollection : NamedVmoObjectCollectionBase<ViewLayout>
    {
        /// <summary>
        /// Gets the parent instance of the collection.
        /// </summary>
        /// <value>The parent instance.</value>
        public VmoObject Parent
        {
            get { return ParentInstance; }
        }

        /// <summary>
        /// Gets the <see cref="ViewLayout"/> at the specified index.
        /// </summary>
        public ViewLayout this[int index]
        {
            get { return GetObjectByIndex(index); }
        }

        /// <summary>
        /// Gets the <see cref="ViewLayout"/> with the specified unique ID.
        /// </summary>
        public ViewLayout this[Guid id]
        {
            // Lookup uses Guid.ToString(), which is lower-case, while Id stores upper-case text.
            get { return GetObjectById(id.ToString()); }
        }

        /// <summary>
        /// Gets the <see cref="ViewLayout"/> with the specified name.
        /// </summary>
        public ViewLayout this[string name]
        {
            get
            {
                // The message text is passed as the parameter name of the exception.
                if (name == null)
                    throw new ArgumentNullException("name cannot be null");
                return GetObjectByKey(new NamedObjectKey(name)); 
            }
        }
  
        internal ViewLayoutCollection(VmoObject parentInstance)
            : base(parentInstance)
        {
        }
 
        /// <summary>
        /// Adds a new view layout at the end of the collection.
        /// </summary>
        /// <param name="viewLayout">The view layout.</param>
        public void Add(ViewLayout viewLayout)
        {
            AddInternal(viewLayout);
        }
  
        /// <summary>
        /// Removes a view layout.
        /// </summary>
        /// <param name="viewLayout">The view layout.</param>
       public void Remove(ViewLayout viewLayout)
        {                        
            // Null is wrapped in FailedVmoOperationException so callers see the same exception
            // type as other removal failures.
            if (viewLayout == null)
                throw new FailedVmoOperationException(Properties.Resources.RemoveCollection, this,
                    new ArgumentNullException("viewLayout"));

            RemoveVmoObject(viewLayout.Key);
        }

        /// <summary>
        /// Removes a view layout with the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        public void Remove(string name)
        {
            RemoveVmoObject(new NamedObjectKey(name));
        }

        /// <summary>
        /// Copies the elements of the collection to an Array, starting at a particular index.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="index">The index.</param>
        public void CopyTo(ViewLayout[] array, int index)
        {
            ((ICollection)this).CopyTo((Array)array, index);
        }

        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            return new ViewLayout(this, key, state);
        }

        protected override IDataContract[] GetDataContractObjects()
        {
            // Layouts are listed for the parent object via its proxy, one query for the whole
            // collection.
            ViewerClientClient client = Parent.GetProxy<ViewerClientClient>();
            return client.QueryViewLayouts(Parent.GetObjectId());
        }
    }

    /// <summary>
    /// Every member throws NotSupportedException; only the parameterless construction path
    /// succeeds.
    /// </summary>
    public sealed class ViewLayoutItem : NamedVmoObject
    {
        public int Index
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public Point Location
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public Size Size
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public ViewLayoutItem()
            : base()
        {
        }

        public ViewLayoutItem(ViewLayout viewLayout, string name, Point location, Size size)
            : base()
        {
        }

        protected override INamedDataContract GetDataContractInstance()
        {
            throw new NotSupportedException();
        }

        protected override bool LoadVmoObject()
        {
            throw new NotSupportedException();
        }

        protected override void CreateVmoObject()
        {
            throw new NotSupportedException();
        }

        protected override void UpdateVmoObject()
        {
            throw new NotSupportedException();
        }

        protected override void DeleteVmoObject()
        {
            throw new NotSupportedException();
        }
    }

    public sealed class ViewLayoutItemCollection : NamedVmoObjectCollectionBase<ViewLayoutItem>
    {
        public ViewLayoutItem this[int index]
        {
            get { return GetObjectByIndex(index); }
        }

        public ViewLayoutItem this[string name]
        {
            get { return GetObjectByKey(new NamedObjectKey(name)); }
        }

        internal ViewLayoutItemCollection(VmoObject parentInstance)
            : base(parentInstance) 
        {
            // Always throws, so no instance of this collection can be created.
            throw new NotSupportedException();
        }

        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            throw new NotSupportedException();
        }

        protected override IDataContract[] GetDataContractObjects()
        {
            throw new NotSupportedException();
        }
    }

}
