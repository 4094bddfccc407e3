using System;

using VideoOS.Management.Common;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Group of recording servers in the VMS system
    /// </summary> 
    public sealed class RecordingServerGroup : GroupedVmoObject, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Both collections are created lazily and are not refreshed when created.
        /// </summary>
        private RecordingServerCollection _recordingServers;
        private RecordingServerGroupCollection _recordingServerGroups;

        internal override string GroupStructureName
        {
            // Must match RecordingServerGroupCollection.GroupStructureName.
            get {return "RECORDINGSERVER_GROUP";}
        }

        /// <summary>
        /// User defined description of the object
        /// </summary>
        public string Description
        {
            get { return ServerGroupInfoContract.Description; }
            set { ServerGroupInfoContract.Description = value; }
        }

        /// <summary>
        /// This date is the original value and not updated at save from client.
        /// </summary>
        public DateTime CreatedDate
        {
            get { return ServerGroupInfoContract.CreatedDate; }
        }

        /// <summary>
        /// This date is the original value and not updated at save from client.
        /// </summary>
        public DateTime LastModified
        {
            get { return ServerGroupInfoContract.LastModified; }
        }

        /// <summary>
        /// Collection of all the recording servers that are member in this group
        /// </summary>
        public RecordingServerCollection RecordingServers
        {
            get
            {
                if(_recordingServers == null)
                {
                    _recordingServers = new RecordingServerCollection(this);
                }
                return _recordingServers;
            }
        }

        /// <summary>
        /// Collection of all the recording server groups that are member in this group
        /// </summary>
        public RecordingServerGroupCollection RecordingServerGroups
        {
            get
            {
                if (_recordingServerGroups == null)
                {
                    _recordingServerGroups = new RecordingServerGroupCollection(this);
                }
                return _recordingServerGroups;
            }
        }

        /// <summary>
        /// Creates an empty recording server group.
        /// </summary>
        public RecordingServerGroup()
        {
        }

        /// <summary>
        /// Creates a new recording server group with a name under a parent.
        /// </summary>
        /// <param name="parent">Parent of the group</param>
        /// <param name="name">Name of the group</param>
        public RecordingServerGroup(VmoObject parent, string name)
        {
            // The name is validated before it becomes the key, so an invalid name throws before
            // any state is set.
            ValidateName(name);
            Key = new NamedObjectKey(name);
            Name = name;

            // Parent is set last, after the key and name are in place.
            Parent = parent;
        }

        /// <summary>
        /// Used by VmoObjectInstance internally
        /// </summary>
        /// <param name="parentCollection"></param>
        /// <param name="key"></param>
        /// <param name="state"></param>
        internal RecordingServerGroup(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state) : base(parentCollection, key, state)
        {

        }


        #region ICreatable Members

        /// <summary>
        /// Creates a new object
        /// 
        /// An object is only created on the server once.
        /// Calling create twice will result in an exception
        /// </summary>
        public void Create()
        {
            CreateInternal();
        }

        #endregion

        #region IUpdatable Members

        /// <summary>
        /// Updates a existing object
        /// 
        /// The object must be either locked explicitly or the VMS client only connection must be based
        /// on the standard login authorization
        /// </summary>
        public void Update()
        {
            // Unlike DeviceGroup, recording server groups support Update.
            UpdateInternal();
        }

        #endregion

        #region IDeletable Members

        /// <summary>
        /// Removes an existing object permanent
        /// </summary>
        public void Delete()
        {
            DeleteInternal();
        }

        #endregion

        #region IMoveable Members

        /// <summary>
        /// Moves an existing object to another location in the tree.
        /// 
        /// The Parent and Sortorder properties must be set to decribe the new
        /// target for the object.
        /// </summary>
        public void Move()
        {
            // Move is public, but the class does not declare IMoveable.
            MoveInternal();
        }

        #endregion
    }
}
