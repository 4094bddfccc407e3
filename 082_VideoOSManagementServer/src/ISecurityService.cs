using System;
using System.ServiceModel;

using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// WCF service contract for roles, identities, object classes, access control lists, permission
    /// checks and security namespaces and groups. Every operation declares VMOExceptionDetail as
    /// its fault contract, so server errors reach the client as typed SOAP faults rather than
    /// generic communication failures. The contract namespace forms part of the wire identity of
    /// every operation, and clients generated against it match on it exactly. Changing the
    /// namespace, or renaming or reordering parameters, breaks existing clients. Add new operations
    /// as new members rather than changing existing signatures.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.videoos/SecurityService/2008/05/Vmo/01")]
    interface ISecurityService
    {
        /// <summary>
        /// Query all available roles
        /// </summary>
        /// <returns>
        /// Array of roles.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        RoleOld[] QueryRoles();

        /// <summary>
        /// Query role by identification string
        /// </summary>
        /// <param name="roleId">
        /// Role identifier
        /// </param>
        /// <returns>
        /// Role with specified identifier, otherwise null.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        RoleOld QueryRoleById(string roleId);

        /// <summary>
        /// Query role by name
        /// </summary>
        /// <param name="name">
        /// Role Name
        /// </param>
        /// <returns>
        /// Role with specified name if found, otherwise null
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        RoleOld QueryRoleByName(string name);

        /// <summary>
        /// Query all members of a role
        /// </summary>
        /// <param name="roleId">
        /// Role identifier
        /// </param>
        /// <returns>
        /// Array or role members
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        Identity[] QueryRoleMembers(string roleId);

        /// <summary>
        /// Query the members of a role using the specified query option
        /// </summary>
        /// <param name="roleId">
        /// Role identifier
        /// </param>
        /// <param name="queryMembership">
        /// Query member option
        /// </param>
        /// <param name="includeMappedExternalUsers">
        /// Include external users mapped to this role
        /// </param>
        /// <returns>
        /// array or role members found
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        Identity[] QueryRoleMembersExtended(string roleId, QueryMembership queryMembership, bool includeMappedExternalUsers);

        /// <summary>
        /// Create a role
        /// </summary>
        /// <param name="name">
        /// Role name
        /// </param>
        /// <param name="description">
        /// Role description
        /// </param>
        /// <returns>
        /// Created role
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        RoleOld CreateRole(string name, string description);

        /// <summary>
        /// Update information about a role
        /// </summary>
        /// <param name="id">Role</param>
        /// <param name="description">
        /// New role description
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        RoleOld UpdateRole(string id, string name, string description);

        /// <summary>
        /// Creates a copy of a role
        /// </summary>
        /// <param name="sourceRoleId">
        /// ID of role to be coped
        /// </param>
        /// <returns>
        /// The new role
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        RoleOld CopyRole(string sourceRoleId, string name, string description);

        /// <summary>
        /// Delete a role
        /// </summary>
        /// <param name="roleId">
        /// Role identifier
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void DeleteRole(string roleId);

        /// <summary>
        /// Adds a member to a role
        /// </summary>
        /// <param name="roleId">
        /// Role identifier
        /// </param>
        /// <param name="memberSid">
        /// Member to add
        /// </param>
        /// <returns>
        /// Identity of user of group of users added
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        Identity AddMemberToRole(string roleId, string memberSid);

        /// <summary>
        /// Removes a member from a role
        /// </summary>
        /// <param name="roleId">
        /// role Identifier
        /// </param>
        /// <param name="memberSid">
        /// Member to remove
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void RemoveMemberFromRole(string roleId, string memberSid);

        /// <summary>
        /// Read identities using a specified factor and factorValue using the 
        /// queryMembership to resolve group recursion.
        /// 
        /// If factor is null no filtering is performed and all identities are fetched.
        /// If factorValue == null or length==0 all identities are fetched  matching the factor.
        /// </summary>
        /// <param name="factor">
        /// Search factor - Name, SID, Logon or provider.
        /// If null no filter is applied. (factorValue should be null as well)
        /// </param>
        /// <param name="factorValue">
        /// value of search factor.If null no food filter, if length == 0 no food filter.
        /// If length >= 0 or wildcard characters (* or ?) are included all 
        /// identities having the specified factor are returned,
        /// if not the factorvalue is an exact name to match against identityusers .
        /// </param>
        /// <param name="queryMembership">
        /// Operation to perform for nested groups.
        /// </param>
        /// <returns>
        /// Array of identities matching the specification.
        /// <SEE>Identity></SEE>
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        Identity[] ReadIdentities(SearchFactor factor, string[] factorValue, QueryMembership queryMembership);

        /// <summary>
        /// Returns the first identity found with the match specified
        /// </summary>
        /// <param name="factor">account, logon, domain or upn</param>
        /// <param name="factorValue">
        /// value of network identity
        /// 
        /// follow the guidelines for AD search engine. See also the IsFactorValueValid method on the identity
        /// </param>
        /// <returns>
        /// Identity
        /// 
        /// Null if not available or not a valid search string
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        Identity ReadIdentityFromSource(SearchFactor factor, string factorValue);

        /// <summary>
        /// Removes an Identity from database
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void RemoveIdentity(string userSid);

        /// <summary>
        /// Query all object classes in the system
        /// </summary>
        /// <returns>
        /// Array of identifiers for object classes
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        string[] QueryObjectClasses();

        /// <summary>
        /// Query class of an object
        /// </summary>
        /// <param name="objectId">
        /// <value>Guid</value>
        /// >Object identifier
        /// </param>
        /// <returns>
        /// Object class identifier
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        string QueryObjectClass(string objectId);

        /// <summary>
        /// Queries all actions defined for an object class
        /// </summary>
        /// <param name="classId">
        /// Object class identifier
        /// </param>
        /// <returns>
        /// Array of actions
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        SecurityAction[] QueryObjectClassActions(string classId);

        /// <summary>
        /// Create an object class
        /// </summary>
        /// <param name="objectClassId">
        /// Object identifier
        /// </param>
        /// <param name="classActions">
        /// Actions belonging to object class
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void CreateObjectClass(string objectClassId, string[] classActions);

        /// <summary>
        /// Query entries in access control list for an object
        /// </summary>
        /// <param name="objectId">
        /// Object identifier
        /// </param>
        /// <returns>
        /// Array of entries in access control list
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        AccessControlEntry[] QueryAccessControlList(string objectId);

        /// <summary>
        /// Queries the access control list for a combination of user and object.
        /// Multiple entries for one action is combined into the most priority one.
        /// </summary>
        /// <param name="identity">
        /// SID or group SID
        /// </param>
        /// <param name="objectId">
        /// Guid
        /// </param>
        /// <returns>
        /// array of access control entries.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        AccessControlEntry[] QueryAccessControlListByIdentity(string identity, string objectId);

        /// <summary>
        /// Register an object in the system
        /// </summary>
        /// <param name="objectId">
        /// Object identifier
        /// </param>
        /// <param name="objectClassId">
        /// Object class identifier
        /// </param>
        /// <param name="parentObjectId">
        /// Object class identifier of parent
        /// </param>
        /// 
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void RegisterSecurityObject(string objectId, string objectClassId, string parentObjectId);

        /// <summary>
        /// Unregister an object in the system
        /// </summary>
        /// <param name="objectId">
        /// Object identifier
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void UnregisterSecurityObject(string objectId);

        /// <summary>
        /// Add entries in access control list for an object
        /// Use EntryFlags to avoid overdriving access to be forever.
        /// Use Rule to specify extented rules to allow access.
        /// Use Inheritance to work with inherited rules.
        /// </summary>
        /// <param name="objectId">
        /// Object identifier
        /// </param>
        /// <param name="entries">
        /// Entries in access control list for placement. Action Value can be added.
        /// Rule value can be added, but any existing rule is combined, and not replaced.
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void AddAccessControlEntries(string objectId, AccessControlEntry[] entries);

        /// <summary>
        /// Remove entries in access control list for an object
        /// </summary>
        /// <param name="objectId">
        /// Object identifier
        /// </param>
        /// <param name="entries">
        /// Entries in access control list for placement. Only action and Identity values is used.
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void RemoveAccessControlEntries(string objectId, AccessControlEntry[] entries);

        /// <summary>
        /// Replace entries in access control list for an object
        /// </summary>
        /// <param name="objectId">
        /// Object identifier
        /// </param>
        /// <param name="entries">
        /// Entries in access control list for placement
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void ReplaceAccessControlEntries(string objectId, AccessControlEntry[] entries);

        /// <summary>
        /// Query time profile entry for an action for a user for a specific object
        /// </summary>
        /// <param name="objectId">
        /// Object identifier
        /// </param>
        /// <param name="identity">
        /// Object identity
        /// </param>
        /// <param name="actionId">
        /// Action identifier
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        AccessControlTimeProfileEntry QueryAccessControlTimeProfileEntry(string objectId, string identity, string actionId);

        
        /// <summary>
        /// Add/update time profile entry for an action for a user for a specific object
        /// </summary>
        /// <param name="objectId">
        /// Object identifier
        /// </param>
        /// <param name="identity">
        /// Object identity
        /// </param>
        /// <param name="actionId">
        /// Action identifier
        /// </param>
        /// <param name="timeProfileId">
        /// Time profile identifier
        /// </param>        
        /// <param name="isDefaultTimeProfile">
        /// Use default time profile for identified role
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        AccessControlTimeProfileEntry AddUpdateAccessControlTimeProfileEntry(string objectId, string identity, string actionId, string timeProfileId,
                                                                bool isDefaultTimeProfile);

        /// <summary>
        /// Delete Time Profile Entry for specific user and action on an Access Control List
        /// </summary>
        /// <param name="objectId">
        /// Object identifier
        /// </param>
        /// <param name="identity">
        /// Object identity
        /// </param>
        /// <param name="actionId">
        /// Action identifier
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void DeleteAccessControlTimeProfile(string objectId, string identity, string actionId);

        /// <summary>
        /// Set the parent in the inheritance hierarchy
        /// for access control checks
        /// </summary>
        /// <param name="objectId">
        /// Object identifier
        /// </param>
        /// <param name="parentObjectId">
        /// Object identifier of the parent
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void SetInheritance(string objectId, string parentObjectId);

        /// <summary>
        /// Check if the current security principal 
        /// has permission to perform an action
        /// </summary>
        /// <param name="objectId">
        /// Object identifier
        /// </param>
        /// <param name="actionId">
        /// Action identifier
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void CheckPermission(string objectId, string actionId);

        /// <summary>
        /// Determines if a Member is a member of a group.
        /// </summary>
        /// <param name="identitySid">
        /// Sid to check
        /// </param>
        /// <param name="groupSid">
        /// Sid to check against
        /// </param>
        /// <returns>
        /// True if member Sid is member in group.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        bool IsMember(string identitySid, string groupSid);

        /// <summary>
        /// Check if any of a list of identities has permission to perform an action
        /// </summary>
        /// <param name="identityList">
        /// List of identities
        /// </param>
        /// <param name="actionId">
        /// Action identifier
        /// </param>
        /// <param name="objectId">
        /// Object identifier
        /// </param>
        /// <returns>
        /// True for each entry in identityList that has permission.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        bool[] IsPermittedByIdentityList(string[] identityList, string actionId, string objectId);

        /// <summary>
        /// Check if the current security principal has permission to perform any of a list of actions
        /// </summary>
        /// <param name="identity">
        /// Identity
        /// </param>
        /// <param name="actionIdList">
        /// List of action identifiers
        /// </param>
        /// <param name="objectId">
        /// Object identifier
        /// </param>
        /// <returns>
        /// True for each entry in actionIdList that has permission.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        bool[] IsPermittedByActionList(string identity, string[] actionIdList, string objectId);

        /// <summary>
        /// Check if the current security principal has permission to perform a specific
        /// action on any of a list of objects.
        /// </summary>
        /// <param name="identity">
        /// Identity
        /// </param>
        /// <param name="actionId">
        /// Action identifier
        /// </param>
        /// <param name="objectIdList">
        /// List of action identifiers
        /// </param>
        /// <returns>
        /// True for each entry in objectIdList that has permission.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        bool[] IsPermittedByObjectList(string identity, string actionId, string[] objectIdList);

        /// <summary>
        /// Check if the current security principal has permission to perform time-based action on an object
        /// </summary>
        /// <param name="objectId">
        /// Object identifier
        /// </param>
        /// <param name="actionId">
        /// Action identifier
        /// </param>
        /// <returns>
        /// True meaning permission to perform action, considering time-based access control
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        bool IsPermittedTimeBasedAction(string actionId, string objectId);

        /// <summary>
        /// Register an object in the system
        /// </summary>
        /// <param name="namespaceId">
        /// Namespace identifier
        /// </param>
        /// <param name="objectId">
        /// Object identifier
        /// </param>
        /// <param name="parentObjectId">
        /// Object class identifier of parent
        /// </param>
        /// 
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void RegisterObject(string namespaceId, string objectId, string parentObjectId);

        /// <summary>
        /// Unregister an object in the system
        /// </summary>
        /// <param name="namespaceId">
        /// Namespace identifier
        /// </param>
        /// <param name="objectId">
        /// Object identifier
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void UnregisterObject(string namespaceId, string objectId);

        /// <summary>
        /// Returns the namespace description 
        /// </summary>
        /// <param name="namespaceId">
        /// namespace identifier to fetch - or empty string or null if all.
        /// </param>
        /// <returns>
        /// Namepace description
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        SecurityNamespaceInfo[] QuerySecurityNamespaces(string namespaceId);

        /// <summary>
        /// Creates a new security namespace (defined at component startup)
        /// </summary>
        /// <param name="description">
        /// Description of the namespace
        /// </param>
        /// <param name="orderAfterNamespaceId">
        /// Namespace id to order this namespace after in the AccessRootEntities on role.
        /// Use null or "" to put last.
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void CreateSecurityNamespace(SecurityNamespaceInfo description, string orderAfterNamespaceId);

        /// <summary>
        /// Update an existing namespace and its descriptions
        /// </summary>
        /// <param name="description">
        /// Description of the namespace
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void UpdateSecurityNamespace(SecurityNamespaceInfo description);

        /// <summary>
        /// Deletes a security namespace
        /// </summary>
        /// <param name="namespaceId">
        /// Namespace identifier
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void DeleteSecurityNamespace(string namespaceId);


        /// <summary>
        /// Creates a new group
        /// </summary>
        /// <param name="namespaceId">
        /// namespace identifier to update to (example. Built-in.Camera)
        /// </param>
        /// <param name="path">
        /// Path to the group to create
        /// </param>
        /// <param name="name">
        /// name of Group to create
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void CreateSecurityGroup(string namespaceId, string path, string name);

        /// <summary>
        /// Renames a group within security namespace
        /// </summary>
        /// <param name="namespaceId">
        /// namespace identifier to update to (example. Built-in.Camera)
        /// </param>
        /// <param name="path">
        /// Path to the group to rename
        /// </param>
        /// <param name="newName">
        /// Name to change to
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void RenameSecurityGroup(string namespaceId, string path, string newName);

        /// <summary>
        /// Removes a group (and any item and subgroup in it) from security namespace
        /// </summary>
        /// <param name="namespaceId">
        /// namespace identifier to update to (example. Built-in.Camera)
        /// </param>
        /// <param name="path">
        /// path to group name to remove - will be removed with items and subgroup unless moveItemsToPath is specified
        /// </param>
        /// <param name="moveItemsToPath">
        /// if not empty - the moveItemsToPath is a path to another group where the group to be destroyed will move its content into.
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void DeleteSecurityGroup(string namespaceId, string path, string moveItemsToPath);

        /// <summary>
        /// Move a group (and subgroup and items) within a security namespace
        /// </summary>
        /// <param name="namespaceId">
        /// namespace identifier to update to (example. Built-in.PublicView)
        /// </param>
        /// <param name="sourcePath">
        /// path to item name to be moved
        /// </param>
        /// <param name="targetPath">
        /// new path to the item name - last element will also be the new name
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void MoveSecurityGroup(string namespaceId, string sourcePath, string targetPath);

        /// <summary>
        /// Move an items within a security namespace
        /// </summary>
        /// <param name="namespaceId">
        /// namespace identifier to update to (example. Built-in.PublicView)
        /// </param>
        /// <param name="sourcePath">
        /// path to item name to be moved
        /// </param>
        /// <param name="targetPath">
        /// new path to the item name - last element will also be the new name
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void MoveItems(string namespaceId, string[] sourcePath, string[] targetPath);

        /// <summary>
        /// Query entries in access control list for an object
        /// </summary>
        /// <param name="namespaceId">
        /// namespace identifier to update to (example. Built-in.Camera)
        /// </param>
        /// <param name="securityToken">
        /// Object identifier
        /// </param>
        /// <param name="identity">
        /// Identity if do not want open/public ACL
        /// </param>
        /// <returns>
        /// Array of entries in access control list
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        AccessControlEntry[] QueryPermissions(string namespaceId, string securityToken, string identity);

        /// <summary>
        /// Add entries in access control lists for an object within a namespace
        /// </summary>
        /// <param name="namespaceId">
        /// namespace identifier to update to (example. Built-in.Camera)
        /// </param>
        /// <param name="objectId">
        /// Security token identifier. Example a CameraId.
        /// </param>
        /// <param name="entries">
        /// Entries in access control list for placement. Action Value can be added.
        /// Rule value can be added, but any existing rule is combined, and not replaced.
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void AddPermissions(string namespaceId, string objectId, AccessControlEntry[] entries);

        /// <summary>
        /// Remove entries in access control list for an object in a namespace
        /// </summary>
        /// <param name="namespaceId">
        /// namespace identifier to update to (example. Built-in.Camera)
        /// </param>
        /// <param name="objectId">
        /// Object identifier
        /// </param>
        /// <param name="entries">
        /// Entries in access control list for placement. All values but 'Inheritance' is used.
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void RemovePermissions(string namespaceId, string objectId, AccessControlEntry[] entries);

        /// <summary>
        /// Add and remove entries in access control lists for an object within a namespace
        /// </summary>
        /// <param name="namespaceId">
        /// namespace identifier to update to (example. Built-in.Camera)
        /// </param>
        /// <param name="objectId">
        /// Security token identifier. Example a CameraId.
        /// </param>
        /// <param name="addEntries">
        /// Entries in access control list for placement. All values can be set.
        /// </param>
        /// <param name="removeEntries">
        /// Entries to remove - a partial of the access control list. Flags and Inheritance values are ignored. Identity and Action value needed for removein.
        /// </param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void AddRemovePermissions(string namespaceId, string objectId, AccessControlEntry[] addEntries, AccessControlEntry[] removeEntries);

        /// <summary>
        /// Check if any of a list of identities has permission to perform an action
        /// </summary>
        /// <param name="namespaceId">
        /// namespace identifier to update to (example. Built-in.Camera)
        /// </param>
        /// <param name="identityList">
        /// List of identities
        /// </param>
        /// <param name="actionId">
        /// Action identifier
        /// </param>
        /// <param name="objectId">
        /// Object identifier
        /// </param>
        /// <returns>
        /// True for each entry in identityList that has permission.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        bool[] HasPermissionByIdentityList(string namespaceId, string[] identityList, string actionId, string objectId);

        /// <summary>
        /// Check if identity has permissions to perform any of a list of actions
        /// </summary>
        /// <param name="namespaceId">
        /// namespace identifier to update to (example. Built-in.Camera)
        /// </param>
        /// <param name="identity">
        /// Identity
        /// </param>
        /// <param name="actionList">
        /// List of actions
        /// </param>
        /// <param name="objectId">
        /// SecurityToken
        /// </param>
        /// <returns>
        /// True for each entry in actionIdList that has permission.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        bool[] HasPermissionByActionList(string namespaceId, string identity, string[] actionList, string objectId);

        /// <summary>
        /// Check if current identity has permissions to perform any of a list of actions
        /// </summary>
        /// <param name="namespaceId">
        /// namespace identifier to update to (example. Built-in.Camera)
        /// </param>
        /// <param name="actionList">
        /// List of actions
        /// </param>
        /// <returns>
        /// True for each entry in actionIdList that has permission.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        bool[] HasPermissionByActionListCurrentUser(string namespaceId, string[] actionList, string objectId);

        /// <summary>
        /// Check if the current identity has permission to perform a specific
        /// action on any of a list of objects.
        /// </summary>
        /// <param name="namespaceId">
        /// namespace identifier to update to (example. Built-in.Camera)
        /// </param>
        /// <param name="identity">
        /// Identity
        /// </param>
        /// <param name="actionId">
        /// Action identifier
        /// </param>
        /// <param name="objectList">
        /// List of action identifiers
        /// </param>
        /// <returns>
        /// True for each entry in objectIdList that has permission.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        bool[] HasPermissionByObjectList(string namespaceId, string identity, string actionId, string[] objectList);
    }
}
