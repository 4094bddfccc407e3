/*
 * Maps a named object onto a server group record held in a ServerGroupInfo contract, and loads,
 * creates, updates and deletes it through the management server proxy. Subclasses supply
 * GroupStructureName, which selects the kind of group when one is created. Each call that gets a
 * contract back from the server stores it with SetDataContract. Move is not supported.
 */
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Base class for hierarchal grouping for reports that can contain other grouped Vmo objects
    /// </summary>
    public abstract class GroupedVmoObject : NamedVmoObject
    {
        /// <summary>
        /// Structure name passed to CreateServerGroup; ReportGroup returns "REPORT_GROUP".
        /// </summary>
        internal abstract string GroupStructureName { get; }

        /// <summary>
        /// Gets the server group data contract of this object
        /// </summary>
        protected ServerGroupInfo ServerGroupInfoContract
        {
            // Null when the current contract is not a ServerGroupInfo.
            get { return DataContract as ServerGroupInfo; }
        }

        /// <summary>
        /// Gets or sets the parent for this grouped vmo object
        /// </summary>
        public VmoObject Parent
        {
            get
            {
                CheckObjectState();
                return ParentCollection.ParentInstance;
            }
            set { SetParent(value); }
        }

        /// <summary>
        /// Gets the id of the grouped vmo object
        /// </summary>
        public System.Guid Id
        {
            get 
            {
                // A stored id that is not a GUID string, such as an empty one, yields Guid.Empty
                // instead of throwing.
                if (!ServerGroupInfoContract.Id.IsGuid())
                    return System.Guid.Empty;
                return new System.Guid(ServerGroupInfoContract.Id);
            } 
            internal set { ServerGroupInfoContract.Id = value.ToString().ToUpper(); }  //need to be upper case for engine findings
        }

        protected internal GroupedVmoObject()
        {

        }
        internal GroupedVmoObject(ObjectKeyBase key, VmoObjectState state) : base(key, state)
        { }

        internal GroupedVmoObject(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        protected void MoveInternal()
        {
            // Always throws, so Move on any subclass fails.
            throw new System.NotSupportedException();
        }

        protected override INamedDataContract GetDataContractInstance()
        {
            return new ServerGroupInfo();
        }

        protected override bool LoadVmoObject()
        {
            try
            {
                // Looks up by id when one is stored; otherwise, as for a group built only with a
                // name, falls back to parent id plus name.
                if (!string.IsNullOrEmpty(ServerGroupInfoContract.Id))
                    return SetDataContract(GetProxy<ManagementServerClient>().QueryServerGroupById(Parent.GetObjectId(), ServerGroupInfoContract.Id));

                return SetDataContract(GetProxy<ManagementServerClient>().QueryServerGroupByName(Parent.GetObjectId(), Name));
            }
            catch (ServerGroupNotFoundException)
            {
                // A missing group is reported as false rather than as an exception.
                return false;
            }
        }

        protected override void CreateVmoObject()
        {
            // The parent id is copied in first so the server attaches the new group under it; the
            // returned contract carries the id the server assigns.
            ServerGroupInfoContract.ParentId = Parent.GetObjectId();
            SetDataContract(GetProxy<ManagementServerClient>().CreateServerGroup(ServerGroupInfoContract, GroupStructureName));
        }

        protected override void UpdateVmoObject()
        {
            SetDataContract(GetProxy<ManagementServerClient>().UpdateServerGroup(ServerGroupInfoContract));
        }

        protected override void DeleteVmoObject()
        {
            // Only the id is sent, so the contract must already hold the server id from a load or
            // create.
            GetProxy<ManagementServerClient>().DeleteServerGroup(ServerGroupInfoContract.Id);
        }

        protected override PermissionSetBase PermissionSetFromActionId(string actionId)
        {
            return (ServerGroupPermissionSet)ServerGroupPermissionSet.CreateFromActionId(actionId);
        }
    }
}
