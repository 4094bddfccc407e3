using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Actually stored in the configuration
    /// </summary>
    public sealed class Bookmark :
        SimpleVmoObject, ICreatable, IUpdatable, IDeletable
    {
        #region private properties

        /// <summary>
        /// Gets the data contract object.
        /// </summary>
        private BookmarkInfo BookmarkInfoContract
        {
            // Returns null when the contract is not a BookmarkInfo, and the properties below then
            // throw NullReferenceException.
            get { return DataContract as BookmarkInfo; }
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets the parent of this VMO entity class.
        /// </summary>
        public ManagementServer Parent
        {
            get
            {
                // Checked first, so an invalid object fails before the parent collection is read.
                CheckObjectState();
                // Returns null when the collection's parent is not a ManagementServer; the setter
                // accepts only a ManagementServer.
                return (ParentCollection.ParentInstance as ManagementServer);
            }

            set { SetParent(value); }
        }

        /// <summary>
        /// Gets or sets the device id of this bookmark.
        /// </summary>
        public Guid DeviceId
        {
            get
            {
                // Throws when the stored device id is null or not a GUID.
                return new Guid(BookmarkInfoContract.DeviceId);
            }
            set
            {
                // Stored in upper case to match the form used by bookmark and device keys across
                // this library.
                BookmarkInfoContract.DeviceId = value.ToString().ToUpper();
            }
        }

        /// <summary>
        /// Gets or sets the reference of this bookmark.
        /// </summary>
        public string Reference
        {
            get
            {
                return BookmarkInfoContract.Reference;
            }
            set
            {
                BookmarkInfoContract.Reference = value;
            }
        }

        /// <summary>
        /// Gets the user of this bookmark (the user that added this bookmark).
        /// </summary>
        public string User
        {
            get
            {
                // Read-only here; the value comes from the server and is not changed by the
                // client.
                return BookmarkInfoContract.User;
            }
        }

        /// <summary>
        /// Gets or sets the header on this bookmark.
        /// </summary>
        public string Header
        {
            get
            {
                return BookmarkInfoContract.Header;
            }
            set
            {
                BookmarkInfoContract.Header = value;
            }
        }

        /// <summary>
        /// Gets or sets the description on this bookmark.
        /// </summary>
        public string Description
        {
            get
            {
                return BookmarkInfoContract.Description;
            }
            set
            {
                BookmarkInfoContract.Description = value;
            }
        }

        /// <summary>
        /// Gets or sets the begin time of this bookmark.
        /// </summary>
        public DateTime TimeBegin
        {
            get
            {
                return BookmarkInfoContract.TimeBegin;
            }
            set
            {
                BookmarkInfoContract.TimeBegin = value;
            }
        }

        /// <summary>
        /// Gets or sets the triggered time of this bookmark.
        /// </summary>
        public DateTime TimeTrigged
        {
            get
            {
                return BookmarkInfoContract.TimeTrigged;
            }
            set
            {
                BookmarkInfoContract.TimeTrigged = value;
            }
        }

        /// <summary>
        /// Gets or sets the end time of this bookmark.
        /// </summary>
        public DateTime TimeEnd
        {
            get
            {
                return BookmarkInfoContract.TimeEnd;
            }
            set
            {
                BookmarkInfoContract.TimeEnd = value;
            }
        }

        #endregion

        /// <summary>
        /// Public constructor of this VMO class.
        /// </summary>
        public Bookmark()
        {
        }

        /// <summary>
        /// Constructor for a bookmark with a default key, attached to the given management server.
        /// </summary>
        public Bookmark(ManagementServer managementServer)
        {
            // Every bookmark made with this constructor shares this fixed placeholder key until
            // creation sets the real data. The ToString and ToUpper calls leave the value as it
            // is.
            Key = new SimpleObjectKey("00000000-0000-0000-0000-000000000001".ToString().ToUpper());

            // Must run after Key is set, so the bookmark joins the server with its placeholder
            // key.
            SetParent(managementServer);
        }


        /// <summary>
        /// Does not create a VMO object instance based on a saved config item from the services table, but use the prefilled DataContract object directly.
        /// </summary>
        /// <param name="bookmarkInfo">Data info (data contract) from web service.</param>
        internal Bookmark(BookmarkInfo bookmarkInfo)
        {
            // Parsing and re-formatting makes the key upper-case "D" whatever format the server
            // used; a malformed id throws FormatException.
            Key = new SimpleObjectKey(new Guid(bookmarkInfo.Id).ToString().ToUpper());
            SetDataContract(bookmarkInfo);
        }

        /// <summary>
        /// The constructor will be called with a key as argument and later - during member access - it will read its data from the data contract (loaded on demand from the services table).
        /// </summary>
        /// <param name="parentCollection">Parent collection (contract)</param>
        /// <param name="key">Key (id).</param>
        /// <param name="state">State of the VMO object.</param>
        internal Bookmark(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        /// <summary>
        /// Applies any changes made to this VMO object, if it is part of a collection. 
        /// If the VMO object is not part of a collection, calling this method is ignored. 
        /// </summary>
        public void Create()
        {
            CreateInternal();
        }

        /// <summary>
        /// Applies any changes made to this VMO object. 
        /// </summary>
        public void Update()
        {
            UpdateInternal();
        }

        /// <summary>
        /// Deletes the VMO object from the collection it belongs to, and marks it as 
        /// a new VMO object (eventually to be added to the services table).
        /// </summary>
        public void Delete()
        {
            DeleteInternal();
        }

        /// <summary>
        /// Returns a contract instance specific for this VMO object.
        /// (Used by the SimpleVmoObject when NewDataContract is called.)
        /// </summary>
        protected override ISimpleDataContract GetDataContractInstance()
        {
            return new BookmarkInfo();
        }

        /// <summary>
        /// Loads the VmoObject.
        /// </summary>
        /// <returns></returns>
        protected override bool LoadVmoObject()
        {
            // Upper-cased to match how ids are sent to the service elsewhere in this class.
            return SetDataContract(GetProxy<DeviceClient>().QueryBookmark(Id.ToString().ToUpper()));
        }

        /// <summary>
        /// Creates the VmoObject.
        /// </summary>
        protected override void CreateVmoObject()
        {
            // The server's reply replaces the local contract, so server-set fields such as Id and
            // User become visible after creation.
            SetDataContract(GetProxy<DeviceClient>().CreateBookmark(BookmarkInfoContract));
        }

        /// <summary>
        /// Updates the VmoObject.
        /// </summary>
        protected override void UpdateVmoObject()
        {
            // The returned contract replaces the local one, so any values the server changes show
            // up locally.
            SetDataContract(GetProxy<DeviceClient>().UpdateBookmark(BookmarkInfoContract));
        }

        /// <summary>
        /// Deletes the VmoObject.
        /// </summary>
        protected override void DeleteVmoObject()
        {
            // Deletes by Id without upper-casing, unlike LoadVmoObject.
            GetProxy<DeviceClient>().DeleteBookmark(Id.ToString());
        }

        /// <summary>
        /// Method to create a new record (and references to that record).
        /// </summary>
        /// <param name="deviceId">The device id that the bookmark and the reference reference.</param>
        /// <param name="realTime">Live or playback mode.</param>
        /// <returns>A BookmarkReference</returns>
        public BookmarkReference CreateNewReference(Guid deviceId, bool realTime)
        {
            // Only asks the server for a reference; nothing is stored on this bookmark. Use the
            // returned Reference to set the Reference property.
            return new BookmarkReference(GetProxy<DeviceClient>().QueryBookmarkReference(deviceId.ToString(), realTime));
        }

        /// <summary>
        /// Bookmarks on a device is deleted from the database.
        /// </summary>
        /// <param name="deviceId">The device id that should be bookmarked.</param>
        public void DeleteBookmarksByDevice(Guid deviceId)
        {
            // Works on the whole device, not on this bookmark instance; any local bookmark object
            // stays unchanged.
            GetProxy<DeviceClient>().DeleteBookmarksByDevice(deviceId.ToString());
        }

        /// <summary>
        /// Bookmarks on a device that is older than the given time is deleted from the database.
        /// </summary>
        /// <param name="deviceId">The device id that should be bookmarked.</param>
        /// <param name="time">Time of the earliest bookmark that should be remaining.</param>
        public void DeleteBookmarksByDeviceBeforeTime(Guid deviceId, DateTime time)
        {
            // Bookmarks older than time are removed and the one at time is kept, following the
            // parameter description.
            GetProxy<DeviceClient>().DeleteBookmarksByDeviceBeforeTime(deviceId.ToString(), time);
        }
    }

    /// <summary>
    /// A reference is made pointing to a device and a record.
    /// </summary>
    public sealed class BookmarkReference
    {
        internal BookmarkReference(BookmarkReferenceInfo bookmarkReferenceInfo)
        {
            // A copy is taken of both values, so the reference does not change if the source
            // contract changes.
            Reference = bookmarkReferenceInfo.Reference;
            Time = bookmarkReferenceInfo.Time;
        }

        /// <summary>
        /// Reference pointer into the database.
        /// </summary>
        public string Reference { get; private set; }

        /// <summary>
        /// Time for creation of this reference.
        /// </summary>
        public DateTime Time { get; private set; }
    }

    /// <summary>
    /// Collection of Bookmark entities.
    /// </summary>
    public sealed class BookmarkCollection : SimpleVmoObjectCollectionBase<Bookmark>
    {
        /// <summary>
        /// Parent of bookmarks.
        /// </summary>
        public VmoObject Parent
        {
            get { return ParentInstance; }
        }

        /// <summary>
        /// Get Bookmark by index.
        /// </summary>
        public new Bookmark this[int index]
        {
            get { return GetObjectByIndex(index); }
        }

        /// <summary>
        /// Get Bookmark by Id.
        /// </summary>
        public Bookmark this[Guid id]
        {
            // The key comes from the lower-case GUID string, while bookmark keys are built in
            // upper case.
            get { return GetObjectByKey(new SimpleObjectKey(id.ToString())); }
        }

        /// <summary>
        /// Constructor for BookmarkCollection.
        /// </summary>
        /// <param name="parentInstance">Parent instance.</param>
        internal BookmarkCollection(VmoObject parentInstance)
            : base(parentInstance)
        {
        }

        /// <summary>
        /// Inherited instance method.
        /// </summary>
        /// <param name="key">Object key.</param>
        /// <param name="state">Object state.</param>
        /// <returns>New Bookmark object.</returns>
        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            return new Bookmark(this, key, state);
        }

        /// <summary>
        /// Inherited instance method.
        /// </summary>
        /// <returns>Bookmark data contract objects.</returns>
        protected override IDataContract[] GetDataContractObjects()
        {
            // Every bookmark is returned, with no filtering by parent or device.
            return Parent.GetProxy<DeviceClient>().QueryBookmarks();
        }

        private string[] ConvertDeviceTypeArrayToStringArray(DeviceType[] deviceTypes)
        {
            var result = new List<string>();
            foreach (DeviceType t in deviceTypes)
            {
                // Device types not listed are skipped without an error, so an unmapped type only
                // narrows the filter. A null array throws.
                switch (t)
                {
                    case DeviceType.Camera:
                        result.Add("Camera");
                        break;
                    case DeviceType.Microphone:
                        // The service names audio devices AudioInput and AudioOutput, not
                        // Microphone and Speaker.
                        result.Add("AudioInput");
                        break;
                    case DeviceType.Speaker:
                        result.Add("AudioOutput");
                        break;
                }

            }

            return result.ToArray();
        }
        /// <summary>
        /// Query bookmarks with the given search criteria.
        /// </summary>
        /// <param name="centerTime">Return maximum X bookchmarks earlier than this time and maximum X later than it. Set to DateTime.MaxValue to include the latest bookmark (but not more than X).</param>
        /// <param name="timeLimit">Limit resulting bookmarks to those registered on the server later than this time.</param>
        /// <param name="countLimit">Limit resulting bookmarks to X earlier than specified time. Limit resulting bookmarks to X later than specified time.</param>
        /// <param name="deviceTypes">Specify the kind of devices for the returned bookmarks</param>
        /// <param name="optDeviceIds">Optional: Limit the result bookmarks to these device Ids.</param>
        /// <param name="optUsers">Optional: Limit the result bookmark to these users (note - the user name is stored in the bookmark record, so it will not change if the user is deleted or renamed).</param>
        /// <param name="optSearchStr">Optional: Search string for looking in Name and Description (case insensitive).</param>
        /// <param name="optFromBookmarkId">Optional: Id for bookmark used as center for earlier and later bookmarks.</param>
        /// <returns>Set of bookmarks based on the search criteria.</returns>
        public Bookmark[] QueryBookmarksSearch(DateTime centerTime, DateTime timeLimit, int countLimit, DeviceType[] deviceTypes, string[] optDeviceIds, string[] optUsers, string optSearchStr, string optFromBookmarkId)
        {
            // The results come back as detached Bookmark objects that are not members of this
            // collection.
            BookmarkInfo[] bookmarkInfos = Parent.GetProxy<DeviceClient>().QueryBookmarksSearch(centerTime, timeLimit, countLimit, ConvertDeviceTypeArrayToStringArray(deviceTypes), optDeviceIds, optUsers, optSearchStr, optFromBookmarkId);
            var result = new List<Bookmark>();
            foreach (var bookmarkInfo in bookmarkInfos)
            {
                // Each bookmark is built directly from its contract, and the server is not asked
                // again for it.
                result.Add(new Bookmark(bookmarkInfo));
            }

            return result.ToArray();
        }
    }
}
