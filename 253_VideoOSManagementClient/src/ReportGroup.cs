using System.Linq;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Represents a report group on a Management Server
    /// </summary>
    public sealed class ReportGroup : GroupedVmoObject, ICreatable, IUpdatable, IDeletable, ICustomProperties
    {
        private CustomPropertyCollection _customProperties;
        private ReportCollection _reports;

        /// <summary>
        /// Gets or sets a text with information about the report group
        /// </summary>
        public string Description
        {
            get { return ServerGroupInfoContract.Description; }
            set { ServerGroupInfoContract.Description = value; }
        }

        /// <summary>
        /// Gets the date and time for when the report group was created
        /// </summary>
        public System.DateTime CreatedDate
        {
            get { return ServerGroupInfoContract.CreatedDate; }
        }

        /// <summary>
        /// Gets when the report group was last modified.
        /// </summary>
        public System.DateTime LastModified
        {
            get { return ServerGroupInfoContract.LastModified; }
        }

        /// <summary>
        /// Gets the custom property collection of the report group
        /// </summary>
        public CustomPropertyCollection CustomProperties
        {
            get
            {
                CheckObjectState();

                if (_customProperties == null)
                    _customProperties = new CustomPropertyCollection(this);

                return _customProperties;
            }
        }

        /// <summary>
        /// Gets a collection of reports for this report group
        /// </summary>
        public ReportCollection Reports
        {
            get
            {
                CheckObjectState();

                if (_reports == null)
                    _reports = new ReportCollection(this);

                return _reports;
            }
        }

        /// <summary>
        /// Constructor for a new report group.
        /// This method must be called before the object is added to the report group collection.
        /// </summary>
        public ReportGroup()
        {
        }

        /// <summary>
        /// Constructor for a new report group.
        /// This method must be called before the object is added to the report group collection.
        /// </summary>
        /// <param name="parent">Parent object of the report group</param>
        /// <param name="name">Name of the report group</param>
        public ReportGroup(VmoObject parent, string name)
        {
            // The name is validated first. The key and name are set before the parent is attached.
            ValidateName(name);
            Key = new NamedObjectKey(name);
            Name = name;
            Parent = parent;
        }

        internal ReportGroup(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        /// <summary>
        /// Reloads the information for this object from the underlying content store/engine. This will replace any modifications made since the last refresh.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            // The cached reports are dropped so the next access rebuilds them against the
            // refreshed group.
            _reports = null;
        }

        /// <summary>
        /// Create a new object with the underlying content store/engine
        /// </summary>
        public void Create()
        {
            // Unlike reports, groups persist through the non-2 internal methods, which reach the
            // server-group overrides in GroupedVmoObject.
            CreateInternal();
        }

        /// <summary>
        /// Update the object with the underlying content store/engine
        /// </summary>
        public void Update()
        {
            UpdateInternal();
        }

        /// <summary>
        /// Delete the object from the underlying content store/engine
        /// </summary>
        public void Delete()
        {
            DeleteInternal();
        }

        /// <summary>
        /// Move the object in the underlying content store/engine
        /// </summary>
        public void Move()
        {
            MoveInternal();
        }


        #region GroupedVmoObject implementation

        internal override string GroupStructureName
        {
            // This structure name picks the server-group kind used when creating and querying
            // report groups.
            get { return "REPORT_GROUP"; }
        }

        #endregion
    }
}
