namespace VideoOS.WebService.Common.SecurityService
{
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.videoos/SecurityService/2008/05/Vmo/01", ConfigurationName="VideoOS.Management.VmoClient.Proxy.ISecurityService")]
    public interface ISecurityService
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoles", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRolesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRolesVMOExce" +
            "ptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RoleInfo[] QueryRoles();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleById", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleByIdRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleByIdVMOE" +
            "xceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RoleInfo QueryRoleById(string roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleByName", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleByNameResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleByNameVM" +
            "OExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RoleInfo QueryRoleByName(string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleMembers", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleMembersRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleMembers" +
            "VMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        Identity[] QueryRoleMembers(string roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleMembersExte" +
            "nded", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleMembersExt" +
            "endedResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleMembers" +
            "ExtendedVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        Identity[] QueryRoleMembersExtended(string roleId, QueryMembership queryMembership);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateRole", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateRoleRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateRoleVMOE" +
            "xceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RoleInfo CreateRole(string name, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UpdateRole", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UpdateRoleRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UpdateRoleVMOE" +
            "xceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RoleInfo UpdateRole(string id, string name, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CopyRole", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CopyRoleRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CopyRoleVMOEx" +
            "ceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RoleInfo CopyRole(string sourceRoleId, string name, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteRole", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteRoleRespon" +
            "se")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteRoleVMOExc" +
            "eptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteRole(string roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddMemberToRole", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddMemberToRoleRe" +
            "sponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddMemberToRoleVM" +
            "OExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        Identity AddMemberToRole(string roleId, string memberSid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveMemberFromRole", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveMemberFro" +
            "mRoleResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveMemberFrom" +
            "RoleVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RemoveMemberFromRole(string roleId, string memberSid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentities", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentitiesResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentitiesVM" +
            "OExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        Identity[] ReadIdentities(SearchFactor factor, string[] factorValue, QueryMembership queryMembership);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentityFromSour" +
            "ce", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentityFromSourc" +
            "eResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentityFr" +
            "omSourceVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        Identity ReadIdentityFromSource(SearchFactor factor, string factorValue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveIdentity", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveIdentityResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveIdentityVM" +
            "OExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RemoveIdentity(string userSid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClasses", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectCl" +
            "assesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectCl" +
            "assesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        string[] QueryObjectClasses();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClass", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectCl" +
            "assResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectCl" +
            "assVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        string QueryObjectClass(string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClassAc" +
            "tions", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClassAc" +
            "tionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClassAc" +
            "tionsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        SecurityAction[] QueryObjectClassActions(string classId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateObjectClass", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateObjectClas" +
            "sResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateObjectClas" +
            "sVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void CreateObjectClass(string objectClassId, string[] classActions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessControlLis" +
            "t", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessControlLis" +
            "tResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessCon" +
            "trolListVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        AccessControlEntry[] QueryAccessControlList(string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessControlLis" +
            "tByIdentity", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessControlLis" +
            "tByIdentityResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessCon" +
            "trolListByIdentityVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        AccessControlEntry[] QueryAccessControlListByIdentity(string identity, string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RegisterSecurityObj" +
            "ect", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RegisterSecurityObj" +
            "ectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RegisterSecuri" +
            "tyObjectVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RegisterSecurityObject(string objectId, string objectClassId, string parentObjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UnregisterSecurityO" +
            "bject", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UnregisterSecurityO" +
            "bjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/Unregister" +
            "SecurityObjectVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void UnregisterSecurityObject(string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddAccessControlEnt" +
            "ries", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddAccessControlEnt" +
            "riesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddAccessCont" +
            "rolEntriesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void AddAccessControlEntries(string objectId, AccessControlEntry[] entries);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveAccessContro" +
            "lEntries", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveAccessContro" +
            "lEntriesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveAccessC" +
            "ontrolEntriesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RemoveAccessControlEntries(string objectId, AccessControlEntry[] entries);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReplaceAccessCont" +
            "rolEntries", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReplaceAccessCont" +
            "rolEntriesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReplaceAccessC" +
            "ontrolEntriesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void ReplaceAccessControlEntries(string objectId, AccessControlEntry[] entries);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessControl" +
            "TimeProfileEntry", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessControl" +
            "TimeProfileEntryResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessC" +
            "ontrolTimeProfileEntryVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        AccessControlTimeProfileEntry QueryAccessControlTimeProfileEntry(string objectId, string identity, string actionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddUpdateAccessCon" +
            "trolTimeProfileEntry", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddUpdateAccessCon" +
            "trolTimeProfileEntryResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddUpdateAcc" +
            "essControlTimeProfileEntryVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        AccessControlTimeProfileEntry AddUpdateAccessControlTimeProfileEntry(string objectId, string identity, string actionId, string timeProfileId, bool isDefaultTimeProfile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteAccessContro" +
            "lTimeProfile", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteAccessContro" +
            "lTimeProfileResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteAccessC" +
            "ontrolTimeProfileVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteAccessControlTimeProfile(string objectId, string identity, string actionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/SetInheritance", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/SetInheritance" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/SetInheritance" +
            "VMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void SetInheritance(string objectId, string parentObjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CheckPermission", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CheckPermissio" +
            "nResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CheckPermissio" +
            "nVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void CheckPermission(string objectId, string actionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsMember", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsMemberRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsMemberVMOEx" +
            "ceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool IsMember(string identitySid, string groupSid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByIdenti" +
            "tyList", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByIden" +
            "tityListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByIde" +
            "ntityListVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool[] IsPermittedByIdentityList(string[] identityList, string actionId, string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByActio" +
            "nList", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByActio" +
            "nListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByActi" +
            "onListVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool[] IsPermittedByActionList(string identity, string[] actionIdList, string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByObject" +
            "List", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByObject" +
            "ListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByObj" +
            "ectListVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool[] IsPermittedByObjectList(string identity, string actionId, string[] objectIdList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedTimeBase" +
            "dAction", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedTi" +
            "meBasedActionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedTi" +
            "meBasedActionVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool IsPermittedTimeBasedAction(string actionId, string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RegisterObject", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RegisterObjectRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RegisterObject" +
            "VMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RegisterObject(string namespaceId, string objectId, string parentObjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UnregisterObject", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/Unregis" +
            "terObjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UnregisterOb" +
            "jectVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void UnregisterObject(string namespaceId, string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QuerySecurityN" +
            "amespaces", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QuerySecurityN" +
            "amespacesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QuerySecuri" +
            "tyNamespacesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        SecurityNamespaceInfo[] QuerySecurityNamespaces(string namespaceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateSecurityName" +
            "space", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateSecurityName" +
            "spaceResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateSecuri" +
            "tyNamespaceVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void CreateSecurityNamespace(SecurityNamespaceInfo description, string orderAfterNamespaceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UpdateSecurityName" +
            "space", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UpdateSecurityName" +
            "spaceResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UpdateSecuri" +
            "tyNamespaceVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void UpdateSecurityNamespace(SecurityNamespaceInfo description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteSecurityName" +
            "space", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteSecurityName" +
            "spaceResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteSecuri" +
            "tyNamespaceVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteSecurityNamespace(string namespaceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateSecurityGrou" +
            "p", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateSecurityGrou" +
            "pResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateSecurit" +
            "yGroupVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void CreateSecurityGroup(string namespaceId, string path, string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RenameSecurityGroup" +
            "", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RenameSecurityGroup" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RenameSecurity" +
            "GroupVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RenameSecurityGroup(string namespaceId, string path, string newName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteSecurityGroup" +
            "", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteSecurityGroup" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteSecurit" +
            "yGroupVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteSecurityGroup(string namespaceId, string path, string moveItemsToPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/MoveSecurityGroup" +
            "", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/MoveSecurityGroup" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/MoveSecurity" +
            "GroupVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void MoveSecurityGroup(string namespaceId, string sourcePath, string targetPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/MoveItems", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/MoveItemsRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/MoveItemsVMOE" +
            "xceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void MoveItems(string namespaceId, string[] sourcePath, string[] targetPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryPermissions", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryPerm" +
            "issionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryPermi" +
            "ssionsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        AccessControlEntry[] QueryPermissions(string namespaceId, string securityToken, string identity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddPermissions", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddPermi" +
            "ssionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddPermiss" +
            "ionsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void AddPermissions(string namespaceId, string objectId, AccessControlEntry[] entries);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemovePermissions", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/Remov" +
            "ePermissionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemovePerm" +
            "issionsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RemovePermissions(string namespaceId, string objectId, AccessControlEntry[] entries);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddRemovePermissio" +
            "ns", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddRemovePermissio" +
            "nsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddRemove" +
            "PermissionsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void AddRemovePermissions(string namespaceId, string objectId, AccessControlEntry[] addEntries, AccessControlEntry[] removeEntries);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByIde" +
            "ntityList", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermission" +
            "ByIdentityListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissi" +
            "onByIdentityListVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool[] HasPermissionByIdentityList(string namespaceId, string[] identityList, string actionId, string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByAct" +
            "ionList", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermission" +
            "ByActionListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissi" +
            "onByActionListVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool[] HasPermissionByActionList(string namespaceId, string identity, string[] actionList, string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByAct" +
            "ionListCurrentUser", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermission" +
            "ByActionListCurrentUserResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissi" +
            "onByActionListCurrentUserVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool[] HasPermissionByActionListCurrentUser(string namespaceId, string[] actionList, string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByObje" +
            "ctList", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermission" +
            "ByObjectListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissi" +
            "onByObjectListVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool[] HasPermissionByObjectList(string namespaceId, string identity, string actionId, string[] objectList);
    }
}
