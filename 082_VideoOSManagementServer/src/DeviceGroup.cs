using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Management.Common;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Management.Server.Messaging;
using VideoOS.Management.ServiceContracts;
using System.Globalization;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    // +++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    /// <summary>
    /// DeviceGroup - represents information about a group of devices.
    /// </summary>
    public sealed class DeviceGroup
    { 
        /// <summary>
        /// Identifies the group; every change event below reports it as the id of the changed
        /// object.
        /// </summary>
        internal string Id { get; set; }
        internal string ParentGroupId { get; set; }
        internal string Name { get; set; }
        internal string Description { get; set; }
        /// <summary>
        /// Selects, through DeviceTypeRelation.Relations, the group type reported in
        /// configuration-changed events after a create, update, delete or membership change.
        /// </summary>
        internal DeviceType DeviceType { get; set; }
        internal bool BuiltIn { get; set; }
        
        internal DateTime LastModified { get; set; }
        internal string RelationIds { get;  set; }

        // ---------------------------------------------------------------------------------------
        internal static DeviceGroup QueryDeviceGroupById(IGeminiRequestContext requestContext, string id, DeviceType deviceType = DeviceType.None)
        {
            // CheckObjectId takes id by ref, so the value it leaves in id is what the query
            // receives.
            Validation.CheckObjectId(ref id, "id", false);
            using (IDeviceGroupComponent changeControl = requestContext.CreateDeviceGroupComponent())
            {
                // Callers holding GENERIC_READ get the unfiltered lookup. Anyone else is not
                // refused but routed to the NonAdmin query, which also takes deviceType (None
                // unless the caller passes one).
                if (requestContext.GetSecurityManagerService().HasApplicationPermission(requestContext, "GENERIC_READ"))
                {
                    return changeControl.QueryDeviceGroup(id);
                }
                return changeControl.QueryDeviceGroupNonAdmin(id, deviceType);
            }
        }

        internal static bool DeviceGroupExists(IGeminiRequestContext requestContext, string id)
        {
            // Unlike QueryDeviceGroupById, this method demands GENERIC_READ outright, and the
            // permission is checked before the id is validated.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            Validation.CheckObjectId(ref id, "id", false);
            using (IDeviceGroupComponent changeControl = requestContext.CreateDeviceGroupComponent())
            {
                // Existence is judged only by whether the full lookup returns a non-null group.
                return changeControl.QueryDeviceGroup(id)!=null;
            }
        }

        // ---------------------------------------------------------------------------------------
        internal static DeviceGroup[] QueryDeviceGroups(IGeminiRequestContext requestContext, string[] ids)
        {
            // The permission check is the only difference from QueryDeviceGroupsNoSecurity, which
            // does the validation and the query.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            return QueryDeviceGroupsNoSecurity(requestContext, ids);
        }
        
        internal static DeviceGroup[] QueryDeviceGroupsNoSecurity(IGeminiRequestContext requestContext, string[] ids)
        {
            List<String> cleanIds = new List<string>();
            // A foreach iteration variable cannot be passed by ref, so each id is copied into a
            // local, checked, and the checked value collected. The first invalid id stops the
            // whole call and is reported under the name "ids"; an empty array reaches the
            // component as an empty array.
            foreach (string checkId in ids)
            {
                string id = checkId;
                Validation.CheckObjectId(ref id, "ids", false);
                cleanIds.Add(id);
            }

            using (IDeviceGroupComponent changeControl = requestContext.CreateDeviceGroupComponent())
            {
                return changeControl.QueryDeviceGroups(cleanIds.ToArray());
            }
        }

        /// <summary>
        /// This overload selects by device type and performs neither a permission check nor any
        /// validation.
        /// </summary>
        internal static DeviceGroup[] QueryDeviceGroupsNoSecurity(IGeminiRequestContext requestContext, DeviceType deviceType)
        {
            using (IDeviceGroupComponent changeControl = requestContext.CreateDeviceGroupComponent())
            {
                return changeControl.QueryDeviceGroups(deviceType);
            }
        }
        
        // ---------------------------------------------------------------------------------------
        internal static string[] QueryDeviceGroupIds(IGeminiRequestContext requestContext, string parentGroupId, DeviceType deviceType)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");

            using (IDeviceGroupComponent changeControl = requestContext.CreateDeviceGroupComponent())
            {
                // The component is created before parentGroupId is validated, so an invalid id
                // still opens and then disposes one component.
                Validation.CheckObjectId(ref parentGroupId, "parentGroupId", false);
                return changeControl.QueryDeviceGroupIds(parentGroupId, deviceType);
            }
        }
        
        // ---------------------------------------------------------------------------------------
        internal static List<Tuple<Guid, Guid>> QueryDeviceGroupParentAndGroupIdsNonAdmin(IGeminiRequestContext requestContext, string parentGroupId, DeviceType deviceType)
        {
            using (IDeviceGroupComponent component = requestContext.CreateDeviceGroupComponent())
            {
                // parentGroupId and deviceType go straight to the component with no permission
                // check and no id validation; each tuple holds two Guids exactly as the component
                // returns them.
                return component.QueryDeviceGroupParentAndGroupIdsNonAdmin(parentGroupId, deviceType);
            }
        }

        // ---------------------------------------------------------------------------------------
        internal static void UpdateDeviceGroupValidation(IGeminiRequestContext requestContext, string id, string name, string description)
        {
            // Used by UpdateDeviceGroup; it only checks and never writes. Name is checked here
            // with the flag true, but CreateDeviceGroup passes false.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            Validation.CheckObjectId(id, "Id", false);
            Validation.CheckName(name, "Name", true);
            // CheckDescription can change only this method's own copy of description, so
            // UpdateDeviceGroup still passes its original description to the component.
            Validation.CheckDescription(ref description, "Description", true);
        }

        internal static DeviceGroup CreateDeviceGroup(IGeminiRequestContext requestContext, string id, string parentId, DeviceType deviceType, string name, string description)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            // Neither id nor parentId is passed by ref, so these checks cannot rewrite them.
            // parentId is checked with the flag true, while id gets false.
            Validation.CheckObjectId(id, "id", false);
            Validation.CheckObjectId(parentId, "parentId", true);
            Validation.CheckName(name, "name", false);
            Validation.CheckDescription(ref description, "description", true);

            DeviceGroup deviceGroup;
            using (IDeviceGroupComponent changeControl = requestContext.CreateDeviceGroupComponent())
            {
                // The group is read back from the same component right after creation, so the
                // caller gets the stored state and the event below has a name and device type to
                // report.
                changeControl.CreateDeviceGroup(id, parentId, deviceType, name, description);
                deviceGroup = changeControl.QueryDeviceGroup(id);
            }

            // Notification and the event come after the component is disposed, so they run only if
            // the create and read-back did not throw.
            Integration.TryNotifyServerAsync();
            // The first relation whose DeviceType equals the group's supplies the GroupType
            // carried by the Added event.
            var relation = DeviceTypeRelation.Relations.FirstOrDefault(r => r.DeviceType == deviceGroup.DeviceType);
            Management.Server.Integration.FireConfigurationChanged(requestContext, relation.GroupType, deviceGroup.Id, EventAction.Added, deviceGroup.Name);
            
            return deviceGroup;
        }

        internal static void DeleteDeviceGroup(IGeminiRequestContext requestContext, string id)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            Validation.CheckObjectId(id, "id", false);

            DeviceGroup deviceGroup;
            using (IDeviceGroupComponent changeControl = requestContext.CreateDeviceGroupComponent())
            {
                // The group is read before it is deleted, because afterwards it no longer exists
                // and the Deleted event still needs its name and device type.
                deviceGroup = changeControl.QueryDeviceGroup(id);
                changeControl.DeleteDeviceGroup(id);
            }
  
            Integration.TryNotifyServerAsync();
            var relation = DeviceTypeRelation.Relations.FirstOrDefault(r => r.DeviceType == deviceGroup.DeviceType);
            Management.Server.Integration.FireConfigurationChanged(requestContext, relation.GroupType, deviceGroup.Id, EventAction.Deleted, deviceGroup.Name);
        }

        internal static DeviceGroup UpdateDeviceGroup(IGeminiRequestContext requestContext, string id, string name, string description)
        {
            // All permission and argument checks run before any component is created.
            UpdateDeviceGroupValidation(requestContext, id, name, description);
            DeviceGroup deviceGroup;
            using (IDeviceGroupComponent changeControl = requestContext.CreateDeviceGroupComponent())
            {
                // The update and the read-back share one component; the returned group is the
                // stored state after the update.
                changeControl.UpdateDeviceGroup(id, name, description);
                deviceGroup = changeControl.QueryDeviceGroup(id);
            }

            Integration.TryNotifyServerAsync();
            var relation = DeviceTypeRelation.Relations.FirstOrDefault(r => r.DeviceType == deviceGroup.DeviceType);
            // Fired with EventAction.Updated; the membership changes below report the same action
            // for the group.
            Management.Server.Integration.FireConfigurationChanged(requestContext, relation.GroupType, deviceGroup.Id, EventAction.Updated, deviceGroup.Name);

            return deviceGroup;
        }

        internal static void AddDeviceGroupMembers(IGeminiRequestContext requestContext, string deviceGroupId, string[] deviceIds)
        {
            // GENERIC_WRITE is checked on entry and again after validation. The group id is
            // checked by ref, and deviceIds is checked as a whole array with both flags false.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            Validation.CheckObjectId(ref deviceGroupId, "deviceGroupId", false);
            Validation.CheckObjectIdArray(deviceIds, "deviceIds", false, false);

            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            DeviceGroup deviceGroup = null;
            using (IDeviceGroupComponent changeControl = requestContext.CreateDeviceGroupComponent())
            {
                // The group is read before members are added so its device type and name are
                // available for the event, which reports the group, not the individual devices.
                deviceGroup = changeControl.QueryDeviceGroup(deviceGroupId);
                changeControl.AddDeviceGroupMembers(deviceGroupId, deviceIds);
            }

            Management.Server.Integration.TryNotifyServerAsync();
            var relation = DeviceTypeRelation.Relations.FirstOrDefault(r => r.DeviceType == deviceGroup.DeviceType);
            Management.Server.Integration.FireConfigurationChanged(requestContext, relation.GroupType, deviceGroup.Id, EventAction.Updated, deviceGroup.Name);
        }

        internal static void RemoveDeviceGroupMembers(IGeminiRequestContext requestContext, string deviceGroupId, string[] deviceIds)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
            
            // The steps mirror AddDeviceGroupMembers exactly; only the component call differs.
            Validation.CheckObjectId(ref deviceGroupId, "deviceGroupId", false);
            Validation.CheckObjectIdArray(deviceIds, "deviceIds", false, false);

            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            DeviceGroup deviceGroup = null;
            using (IDeviceGroupComponent changeControl = requestContext.CreateDeviceGroupComponent())
            {
                // The group is read before removal for the same reason as in
                // AddDeviceGroupMembers: the event needs its device type and name.
                deviceGroup = changeControl.QueryDeviceGroup(deviceGroupId);
                changeControl.RemoveDeviceGroupMembers(deviceGroupId, deviceIds);
            }

            Management.Server.Integration.TryNotifyServerAsync();
            var relation = DeviceTypeRelation.Relations.FirstOrDefault(r => r.DeviceType == deviceGroup.DeviceType);
            Management.Server.Integration.FireConfigurationChanged(requestContext, relation.GroupType, deviceGroup.Id, EventAction.Updated, deviceGroup.Name);
        }
    }

    // +++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    /// <summary>
    /// Device group creation exceptions
    /// </summary>
    [Serializable]
    public class DeviceGroupCreationParentNotFoundException : AdministrationSubsystemException
    {
        /// <summary>
        /// The SQL error code for this exception
        /// </summary>
        public const int SqlErrorCode = 60106;

        ///<inheritdoc/>
        protected override int ErrorCodeDefault { get { return DeviceGroupCreationParentNotFoundException.SqlErrorCode; } }

        ///<inheritdoc/>
        public DeviceGroupCreationParentNotFoundException()
            : base(VmoResources.VMO60106)
        {
        }

        ///<inheritdoc/>
        [SqlError(SqlErrorCode)]
        public DeviceGroupCreationParentNotFoundException(DatabaseException ex, VideoOS.Utilities.Database.DatabaseError databaseError)
            : this()
        {
        }
    }

    // +++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    /// <summary>
    /// Device group creation exceptions
    /// </summary>
    [Serializable]
    public class DeviceGroupCreationReadOnlyParentException : AdministrationSubsystemException
    {
        /// <summary>
        /// The SQL error code for this exception
        /// </summary>
        public const int SqlErrorCode = 60107;

        ///<inheritdoc/>
        protected override int ErrorCodeDefault { get { return DeviceGroupCreationReadOnlyParentException.SqlErrorCode; } }

        ///<inheritdoc/>
        public DeviceGroupCreationReadOnlyParentException()
            : base(VmoResources.VMO60107)
        {
        }

        ///<inheritdoc/>
        [SqlError(SqlErrorCode)]
        public DeviceGroupCreationReadOnlyParentException(DatabaseException ex, VideoOS.Utilities.Database.DatabaseError databaseError)
            : this()
        {
        }
    }

    // +++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    /// <summary>
    /// Exception for device group creation when there is a duplicate device group name.
    /// </summary>
    [Serializable]
    public class DeviceGroupCreationNameAlreadyExistException : AdministrationSubsystemException
    {
        ///<inheritdoc/>
        protected override int ErrorCodeDefault { get { return 60108; } }

        /// <param name="ex"></param>
        /// <param name="databaseError"></param>
        [SqlError(60108)]
        [SqlError(60159)]
        public DeviceGroupCreationNameAlreadyExistException(DatabaseException ex, DatabaseError databaseError)
            : this(DatabaseErrorExtensions.FormatMessage(databaseError), ex)
        {
            // The chained constructor, and with it FormatMessage, runs before this body, so this
            // null check happens only after the message has already been built from databaseError.
            if (databaseError == null)
                throw new ArgumentNullException("databaseError");

            // Two database numbers, 60108 and 60159, map to this class, so ErrorCode takes the
            // actual number rather than the fixed ErrorCodeDefault.
            ErrorCode = databaseError.Number;
            // Message parameters are attached only for 60108; a 60159 error carries just the
            // formatted message.
            if (databaseError.Number == 60108)
            {
                // The new name and the existing parent group's name are read from the database
                // error by the field names "Name" and "GroupName" and stored under keys 0 and 1.
                string newName = DatabaseErrorExtensions.ExtractString(databaseError, "Name");
                string existingParentGroupName = DatabaseErrorExtensions.ExtractString(databaseError, "GroupName");
                MessageParameters.Add(0, new MessageParameter(0, "NewName", newName));
                MessageParameters.Add(1, new MessageParameter(1, "ExistingParentGroupName", existingParentGroupName));
            }
        }

        ///<inheritdoc/>
        public DeviceGroupCreationNameAlreadyExistException() : base() { }

        ///<inheritdoc/>
        public DeviceGroupCreationNameAlreadyExistException(string message) : base(message) { }

        ///<inheritdoc/>
        public DeviceGroupCreationNameAlreadyExistException(string message, Exception inner) : base(message, inner) { }

        ///<inheritdoc/>
        protected DeviceGroupCreationNameAlreadyExistException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    // +++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    /// <summary>
    /// Device Group Update exceptions
    /// </summary>
    [Serializable]
    public class DeviceGroupUpdateGroupNotFoundException : AdministrationSubsystemException
    {
        /// <summary>
        /// The SQL error code for this exception
        /// </summary>
        public const int SqlErrorCode = 60109;

        ///<inheritdoc/>
        protected override int ErrorCodeDefault { get { return DeviceGroupUpdateGroupNotFoundException.SqlErrorCode; } }

        ///<inheritdoc/>
        public DeviceGroupUpdateGroupNotFoundException()
            : base(VmoResources.VMO60109)
        {
        }

        ///<inheritdoc/>
        [SqlError(SqlErrorCode)]
        public DeviceGroupUpdateGroupNotFoundException(DatabaseException ex, VideoOS.Utilities.Database.DatabaseError databaseError)
            : this()
        {
        }
    }

    // +++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    /// <summary>
    /// Device Group Update exceptions
    /// </summary>
    [Serializable]
    public class DeviceGroupUpdateReadOnlyException : AdministrationSubsystemException
    {
        /// <summary>
        /// The SQL error code for this exception
        /// </summary>
        public const int SqlErrorCode = 60110;

        ///<inheritdoc/>
        protected override int ErrorCodeDefault { get { return DeviceGroupUpdateReadOnlyException.SqlErrorCode; } }
        ///<inheritdoc/>
        public DeviceGroupUpdateReadOnlyException()
            : base(VmoResources.VMO60110)
        {
        }

        ///<inheritdoc/>
        [SqlError(SqlErrorCode)]
        public DeviceGroupUpdateReadOnlyException(DatabaseException ex, VideoOS.Utilities.Database.DatabaseError databaseError)
            : this()
        {
        }
    }

    // +++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    /// <summary>
    /// Exception used when the database records a name-conflict
    /// </summary>
    [Serializable]
    public class DeviceGroupUpdateNameAlreadyExistException : AdministrationSubsystemException
    {
        /// <summary>
        /// The SQL error code for this exception
        /// </summary>
        public const int SqlErrorCode = 60111;

        ///<inheritdoc/>
        protected override int ErrorCodeDefault { get { return DeviceGroupUpdateNameAlreadyExistException.SqlErrorCode; } }

        ///<inheritdoc/>
        public DeviceGroupUpdateNameAlreadyExistException(string newName, string existingParentGroupName) 
            : base(DeviceGroupUpdateNameAlreadyExistException.FormatMessage(newName, existingParentGroupName))
        {
            // The same two values that formatted the message are also stored as the parameters
            // NewName and ExistingParentGroupName under keys 0 and 1, as in the create-time name
            // conflict exception.
            MessageParameters.Add(0, new MessageParameter(0, "NewName", newName));
            MessageParameters.Add(1, new MessageParameter(1, "ExistingParentGroupName", existingParentGroupName));
        }

        ///<inheritdoc/>
        [SqlError(SqlErrorCode)]
        public DeviceGroupUpdateNameAlreadyExistException(DatabaseException ex, VideoOS.Utilities.Database.DatabaseError databaseError)
            : this(DatabaseErrorExtensions.ExtractString(databaseError, "Name"), DatabaseErrorExtensions.ExtractString(databaseError, "GroupName"))
        {
        }

        /// <summary>
        /// Fills the VMO60111 resource text using invariant culture, with newName as argument 0 and
        /// existingParentGroupName as argument 1. It is static because the base constructor call
        /// that uses it cannot reach instance members.
        /// </summary>
        private static string FormatMessage(string newName, string existingParentGroupName)
        {
            return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60111, newName, existingParentGroupName);
        }
    }

    // +++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    /// <summary>
    /// Device group not found exceptions
    /// </summary>
    [Serializable]
    public class DeviceGroupNotFoundException : AdministrationSubsystemException
    {
        ///<inheritdoc/>
        protected override int ErrorCodeDefault { get { return 61015; } }

        ///<inheritdoc/>
        public DeviceGroupNotFoundException()
            : base(VmoResources.VMO61015)
        {
        }
    }

    // +++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    /// <summary>
    /// Device Group Delete exceptions
    /// </summary>
    [Serializable]
    public class DeviceGroupDeleteGroupNotFoundException : AdministrationSubsystemException
    {
        ///<inheritdoc/>
        protected override int ErrorCodeDefault { get { return 60185; } }

        /// <param name="ex"></param>
        /// <param name="databaseError"></param>
        [SqlError(60185)]
        public DeviceGroupDeleteGroupNotFoundException(DatabaseException ex, DatabaseError databaseError)
            : this(DatabaseErrorExtensions.FormatMessage(databaseError), ex)
        {
            // As in the other database-error constructors, this check runs after the chained
            // constructor has already formatted databaseError.
            if (databaseError == null)
                throw new ArgumentNullException("databaseError");

            // ErrorCode is taken from the database error's own number, which can differ from
            // ErrorCodeDefault (60185) if this constructor is called directly with another error.
            ErrorCode = databaseError.Number;
        }

        ///<inheritdoc/>
        public DeviceGroupDeleteGroupNotFoundException() : base() { }

        ///<inheritdoc/>
        public DeviceGroupDeleteGroupNotFoundException(string message) : base(message) { }

        ///<inheritdoc/>
        public DeviceGroupDeleteGroupNotFoundException(string message, Exception inner) : base(message, inner) { }

        ///<inheritdoc/>
        protected DeviceGroupDeleteGroupNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    // +++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    /// <summary>
    /// Device Group Delete exceptions
    /// </summary>
    [Serializable]
    public class DeviceGroupDeleteGroupReadOnlyException : AdministrationSubsystemException
    {
        ///<inheritdoc/>
        protected override int ErrorCodeDefault { get { return 60186; } }

        /// <param name="ex"></param>
        /// <param name="databaseError"></param>
        [SqlError(60186)]
        public DeviceGroupDeleteGroupReadOnlyException(DatabaseException ex, DatabaseError databaseError)
            : this(DatabaseErrorExtensions.FormatMessage(databaseError), ex)
        {
            // A null databaseError ends construction with an ArgumentNullException that names the
            // parameter.
            if (databaseError == null)
                throw new ArgumentNullException("databaseError");

            // ErrorCodeDefault returns 60186 regardless; ErrorCode here is set from the number the
            // database error carries.
            ErrorCode = databaseError.Number;
        }

        ///<inheritdoc/>
        public DeviceGroupDeleteGroupReadOnlyException() : base() { }

        ///<inheritdoc/>
        public DeviceGroupDeleteGroupReadOnlyException(string message) : base(message) { }

        ///<inheritdoc/>
        public DeviceGroupDeleteGroupReadOnlyException(string message, Exception inner) : base(message, inner) { }

        ///<inheritdoc/>
        protected DeviceGroupDeleteGroupReadOnlyException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    // +++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    /// <summary>
    /// Device Group Delete exceptions
    /// </summary>
    [Serializable]
    public class DeviceGroupDeleteGroupNotEmptyException : AdministrationSubsystemException
    {
        ///<inheritdoc/>
        protected override int ErrorCodeDefault { get { return 60187; } }

        /// <param name="ex"></param>
        /// <param name="databaseError"></param>
        [SqlError(60187)]
        public DeviceGroupDeleteGroupNotEmptyException(DatabaseException ex, DatabaseError databaseError)
            : this(DatabaseErrorExtensions.FormatMessage(databaseError), ex)
        {
            // A null databaseError ends construction with ArgumentNullException, after the chained
            // call has already formatted the message.
            if (databaseError == null)
                throw new ArgumentNullException("databaseError");

            // The stored code is the database number, which is 60187 when the error comes through
            // the SqlError mapping above.
            ErrorCode = databaseError.Number;
        }

        ///<inheritdoc/>
        public DeviceGroupDeleteGroupNotEmptyException() : base() { }

        ///<inheritdoc/>
        public DeviceGroupDeleteGroupNotEmptyException(string message) : base(message) { }

        ///<inheritdoc/>
        public DeviceGroupDeleteGroupNotEmptyException(string message, Exception inner) : base(message, inner) { }

        ///<inheritdoc/>
        protected DeviceGroupDeleteGroupNotEmptyException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    // +++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    /// <summary>
    /// Device group member exceptions
    /// </summary>
    [Serializable]
    public class DeviceGroupAddMembersGroupNotFoundException : AdministrationSubsystemException
    {
        ///<inheritdoc/>
        protected override int ErrorCodeDefault { get { return 60175; } }

        /// <param name="ex"></param>
        /// <param name="databaseError"></param>
        [SqlError(60175)]
        public DeviceGroupAddMembersGroupNotFoundException(DatabaseException ex, DatabaseError databaseError)
            : this(DatabaseErrorExtensions.FormatMessage(databaseError), ex)
        {
            // The null check comes after the message has been formatted by the chained
            // constructor.
            if (databaseError == null)
                throw new ArgumentNullException("databaseError");

            // ErrorCode copies the database number; ErrorCodeDefault stays fixed at 60175.
            ErrorCode = databaseError.Number;
        }

        ///<inheritdoc/>
        public DeviceGroupAddMembersGroupNotFoundException() : base() { }

        ///<inheritdoc/>
        public DeviceGroupAddMembersGroupNotFoundException(string message) : base(message) { }

        ///<inheritdoc/>
        public DeviceGroupAddMembersGroupNotFoundException(string message, Exception inner) : base(message, inner) { }

        ///<inheritdoc/>
        protected DeviceGroupAddMembersGroupNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    // +++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    /// <summary>
    /// Device group member exceptions
    /// </summary>
    [Serializable]
    public class DeviceGroupAddMembersToReadOnlyGroupException : AdministrationSubsystemException
    {
        ///<inheritdoc/>
        protected override int ErrorCodeDefault { get { return 60176; } }

        /// <param name="ex"></param>
        /// <param name="databaseError"></param>
        [SqlError(60176)]
        public DeviceGroupAddMembersToReadOnlyGroupException(DatabaseException ex, DatabaseError databaseError)
            : this(DatabaseErrorExtensions.FormatMessage(databaseError), ex)
        {
            // A null databaseError is rejected here, after the chained constructor has already
            // formatted the message.
            if (databaseError == null)
                throw new ArgumentNullException("databaseError");

            // ErrorCode follows databaseError.Number, while ErrorCodeDefault always returns 60176.
            ErrorCode = databaseError.Number;
        }

        ///<inheritdoc/>
        public DeviceGroupAddMembersToReadOnlyGroupException() : base() { }

        ///<inheritdoc/>
        public DeviceGroupAddMembersToReadOnlyGroupException(string message) : base(message) { }

        ///<inheritdoc/>
        public DeviceGroupAddMembersToReadOnlyGroupException(string message, Exception inner) : base(message, inner) { }

        ///<inheritdoc/>
        protected DeviceGroupAddMembersToReadOnlyGroupException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    // +++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    /// <summary>
    /// Device group member exceptions
    /// </summary>
    [Serializable]
    public class DeviceGroupAddMembersDeviceNotFoundException : AdministrationSubsystemException
    {
        ///<inheritdoc/>
        protected override int ErrorCodeDefault { get { return 60177; } }

        /// <param name="ex"></param>
        /// <param name="databaseError"></param>
        [SqlError(60177)]
        public DeviceGroupAddMembersDeviceNotFoundException(DatabaseException ex, DatabaseError databaseError)
            : this(DatabaseErrorExtensions.FormatMessage(databaseError), ex)
        {
            // A null databaseError is rejected after the message has been built by the chained
            // constructor.
            if (databaseError == null)
                throw new ArgumentNullException("databaseError");

            // ErrorCode is set from the database number; for the mapped error 60177 this equals
            // ErrorCodeDefault.
            ErrorCode = databaseError.Number;
        }

        ///<inheritdoc/>
        public DeviceGroupAddMembersDeviceNotFoundException() : base() { }

        ///<inheritdoc/>
        public DeviceGroupAddMembersDeviceNotFoundException(string message) : base(message) { }

        ///<inheritdoc/>
        public DeviceGroupAddMembersDeviceNotFoundException(string message, Exception inner) : base(message, inner) { }

        ///<inheritdoc/>
        protected DeviceGroupAddMembersDeviceNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
