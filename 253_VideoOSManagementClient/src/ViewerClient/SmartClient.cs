/*
 * Acts as a root container under a ManagementServer that owns no server data of its own and only
 * hands out child collections. The constructor stores the parent and copies its management-server
 * object, and each collection property then builds its collection on first access with this object
 * as the collection's parent. Every override that would load, create, update, delete or accept a
 * data contract throws NotSupportedException, as does key initialization, so instances must come
 * in through the internal constructor with a ready key.
 */
using System;
using System.Security.Permissions;
using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Client.Properties;


namespace VideoOS.Management.Client.ViewerClient
{
    #region SmartClient
    /// <summary>
    /// This class defines the lowest level object.
    /// </summary>
    public sealed class SmartClient : VmoObject
    {
        /// <summary>
        /// Assigned once in the constructor and returned as is by Parent, because this object is
        /// built with its ManagementServer rather than through a parent collection.
        /// </summary>
        private ManagementServer _parent;
        private VideoWallCollection _videoWalls;
        private ViewGroupCollection _viewGroups;
        private ViewLayoutGroupCollection _viewLayoutGroups;
		private CustomPropertyCollection _customProperties;


        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>The parent.</value>
        public ManagementServer Parent
        {
            get { return _parent; }
        }

        private string Id
        {
            // Precondition: Key must be a SimpleObjectKey; any other key type makes this cast
            // throw InvalidCastException.
            get { return ((SimpleObjectKey)Key).Id; }
        }

        public VideoWallCollection VideoWalls
        {
            get
            {
                // Built on first access and reused afterwards; passing this makes the collection
                // treat this client as its parent instance.
                if (_videoWalls == null)
                {
                    _videoWalls = new VideoWallCollection(this);
                }
                return _videoWalls;
            }
        }


        public ViewGroupCollection ViewGroups
        {
            get
            {
                if (_viewGroups == null)
                {
                    _viewGroups = new ViewGroupCollection(this);
                }
                return _viewGroups;
            }
        }


        public ViewLayoutGroupCollection ViewLayoutGroups
        {
            get
            {
                if (_viewLayoutGroups == null)
                {
                    _viewLayoutGroups = new ViewLayoutGroupCollection(this);
                }
                return _viewLayoutGroups;
            }
        }

        /// <summary>
        /// Access to CustomPropertyCollection.
        /// </summary>
        public CustomPropertyCollection CustomProperties
		{
			get
			{
				// Unlike the three collection getters above, this one checks the object state
				// before creating or returning the collection.
				CheckObjectState();
				if (_customProperties == null)
				{
					_customProperties = new CustomPropertyCollection(this);
				}
				return _customProperties;
			}
		}


        /// <summary>
        /// Do not use directly, use the constructor exposed by ManagementServer
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="key"></param>
        /// <param name="state"></param>
		internal SmartClient(ManagementServer parent, ObjectKeyBase key, VmoObjectState state)
			: base(key, state)
        {
            _parent = parent;
			Key = key;
			// Shares the parent's management-server object, so this client and the collections
			// built on it use the same one as the ManagementServer.
			SetManagementServerObject(parent.GetManagementServerObject());
        }

        internal override void InitializeObjectKey()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported for this object.
        /// </summary>
        /// <param name="dataContract"></param>
        /// <returns></returns>
        /// <exception cref="NotSupportedException">Always thrown.</exception>
        internal override bool SetDataContract(IDataContract dataContract)
        {
            // Throwing here means no server data is ever attached, which is why the loading and
            // change overrides below throw as well.
            throw new NotSupportedException();
        }


        // For Load/create/updae/delete
        protected override bool LoadVmoObject()
        {
            throw new NotSupportedException();
        }

        // For IVmo/ICreatable
        protected override void CreateVmoObject()
        {
            throw new NotSupportedException();
        }

        // For Update
        protected override void UpdateVmoObject()
        {
            throw new NotSupportedException();
        }

        // For DeleetVmoObject
        protected override void DeleteVmoObject()
        {
            throw new NotSupportedException();
        }
    }
    #endregion
}
