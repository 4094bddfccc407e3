using System;
using VideoOS;
using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Client.Properties;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// Object that can be used for addition, deletion and modification of another object of type ViewItem.
    /// No actual operations take place against the Management Server for this object until you call Create (for new objects),
    /// Update (for existing objects) or Delete (for existing objects).
    /// The VmoObjectState will be NotLoaded initially for existing objects, and New for new objects.
    /// The VmoObjectState will change after successful calls to Create, Update and Delete.
    /// </summary>
    public partial class ViewItem : NumberedVmoObject, IUpdatable, ICustomProperties
    {
        private CustomPropertyCollection _customProperties;

        /// <summary>
        /// Yields null if the base holds another contract type.
        /// </summary>
        private ViewItemInfo ViewItemInfoContract
        {
            get { return DataContract as ViewItemInfo; }
        }

        /// <summary>
        /// The parent of this object.
        /// </summary>
        public View Parent
        {
            get
            {
                CheckObjectState();
                return ParentCollection.ParentInstance as View;
            }
            set
            {
                SetParent(value);
            }
        }

        /// <summary>
        /// The unique id of this object.
        /// </summary>
        public Guid Id
        {
            get
            {
                // A non-GUID Id reads as Guid.Empty.
                if (!ViewItemInfoContract.Id.IsGuid())
                    return Guid.Empty;
                return new Guid(ViewItemInfoContract.Id);
            }
            internal set
            {
                ViewItemInfoContract.Id = value.ToString().ToUpper();
            }
        }

        /// <summary>
        /// The xml definition of this object.
        /// </summary>
        public string DefinitionXml
        {
            get { return ViewItemInfoContract.DefinitionXml; }
            set
            {
                // The XML is stored as it is, and this class does not check whether it is well
                // formed.
                Properties.SetValue("DefinitionXml", value);
                ViewItemInfoContract.DefinitionXml = value;
            }
        }

        /// <summary>
        /// The custom properties of this object.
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
        /// Initializes a new instance of the ViewItem class.
        /// </summary>
        public ViewItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ViewItem class.
        /// </summary>
        /// <param name="parent">The parent object for this object.</param>
        /// <param name="position">The position of this object.</param>
        public ViewItem(View parent, int position)
        {
            // The position is validated before it becomes the numbered key.
            ValidatePosition(position);

            Key = new NumberedObjectKey(position);

            Position = position;
            // The parent is set last, after the key exists, so the item is filed by position.
            Parent = parent;
        }

        /// <summary>
        /// Initializes a new instance of the ViewItem class.
        /// </summary>
        /// <param name="parent">The parent object for this object.</param>
        /// <param name="position">The position of this object.</param>
        /// <param name="id">The guaranteed unique id for this object.</param>
        public ViewItem(View parent, int position, Guid id) : this(parent, position)
        {
            // The caller's id is stored as UserDefinedId, and Id stays empty until the server's
            // copy arrives.
            ViewItemInfoContract.ViewItemOptions.UserDefinedId = id.ToString();
        }

        internal ViewItem(GenericCollectionBase parentCollection,
                                    ObjectKeyBase key,
                                    VmoObjectState state)
                                    : base(parentCollection, key, state)
        {
            // The state is always "NotLoaded" when constructed internally
        }

        /// <summary>
        /// Changes the id of an existing ViewItem based on the Id that this particular ViewItem object currently have.
        /// </summary>
        /// <param name="newId">The new Id.</param>
        public void ChangeId(Guid newId)
        {
            // The server is renamed first and the local Id only afterwards, so a failed call
            // leaves the local Id unchanged. Both sides use the upper case form.
            GetProxy<ViewerClientClient>().ChangeViewItemId(ViewItemInfoContract.Id, newId.ToString().ToUpper());
            ViewItemInfoContract.Id = newId.ToString().ToUpper();
        }

        /// <summary>
        /// Update an existing ViewItem based on the values of this particular ViewItem object.
        /// </summary>
        public void Update()
        {
            UpdateInternal();
        }

        /// <summary>
        /// Clears an existing ViewItem.
        /// </summary>
        public void Clear()
        {
            // The server's cleared contract replaces the local one, so the local fields match the
            // server.
            SetDataContract(GetProxy<ViewerClientClient>().ClearViewItem(ViewItemInfoContract.Id));
        }

        protected override INumberedDataContract GetDataContractInstance()
        {
            return new ViewItemInfo();
        }

        protected override bool LoadVmoObject()
        {
            try
            {
                // Items can only be loaded by Id. Without an Id, NotSupportedException is thrown,
                // since it is not a ViewNotFoundException that would be caught below.
                if (!string.IsNullOrEmpty(ViewItemInfoContract.Id))
                    return SetDataContract(GetProxy<ViewerClientClient>().QueryViewItem(ViewItemInfoContract.Id));
                throw new NotSupportedException();
            }
            catch (ViewNotFoundException)
            {
                // A missing view on the server becomes false, meaning not found.
                return false;
            }
        }

        protected override void UpdateVmoObject()
        {
            // The server's returned contract replaces the local one.
            SetDataContract(GetProxy<ViewerClientClient>().UpdateViewItem(ViewItemInfoContract));
        }

        protected override void CreateVmoObject()
        {
            throw new NotSupportedException();
        }

        protected override void DeleteVmoObject()
        {
            throw new NotSupportedException();
        }
    }
}
