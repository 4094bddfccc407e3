using VideoOS.Management.Client.Proxy;
namespace VideoOS.Management.VmoClient.Proxy {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.videoos/SecurityService/2008/05/Vmo/01", ConfigurationName="VideoOS.Management.VmoClient.Proxy.ISecurityService")]
    public interface ISecurityService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoles", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRolesResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRolesVMOExceptio" +
            "nDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RoleInfo[] QueryRoles();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleById", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleByIdResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleByIdVMOExceptionD" +
            "etailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RoleInfo QueryRoleById(string roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleByName", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleByNameResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleByNameVMOExceptionD" +
            "etailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RoleInfo QueryRoleByName(string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleMembers", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleMembersResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleMembersVMOExcept" +
            "ionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Common.Identity[] QueryRoleMembers(string roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleMembersExtended", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleMembersExtended" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleMembersE" +
            "xtendedVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Common.Identity[] QueryRoleMembersExtended(string roleId, VideoOS.Management.Common.QueryMembership queryMembership, bool includeMappedExternalUsers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateRole", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateRoleResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateRoleVMOExceptionD" +
            "etailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RoleInfo CreateRole(string name, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UpdateRole", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UpdateRoleResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UpdateRoleVMOExceptionD" +
            "etailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RoleInfo UpdateRole(string id, string name, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CopyRole", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CopyRoleResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CopyRoleVMOExceptionDe" +
            "tailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RoleInfo CopyRole(string sourceRoleId, string name, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteRole", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteRoleResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteRoleVMOExceptionD" +
            "etailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteRole(string roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddMemberToRole", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddMemberToRoleRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddMemberToRoleVMOExcep" +
            "tionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Common.Identity AddMemberToRole(string roleId, string memberSid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveMemberFromRole", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveMemberFromRole" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveMemberFromRoleVM" +
            "OExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RemoveMemberFromRole(string roleId, string memberSid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentities", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentitiesResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentitiesVMOException" +
            "DetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Common.Identity[] ReadIdentities(VideoOS.Management.Common.SearchFactor factor, string[] factorValue, VideoOS.Management.Common.QueryMembership queryMembership);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentityFromSource", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentityFromSource" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentityFromSourceV" +
            "MOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Common.Identity ReadIdentityFromSource(VideoOS.Management.Common.SearchFactor factor, string factorValue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveIdentity", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveIdentityResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveIdentityVMOExc" +
            "eptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RemoveIdentity(string userSid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClasses", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClasses" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClassesVMOE" +
            "xceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        string[] QueryObjectClasses();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClass", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClassRespon" +
            "se")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClassVMOExcep" +
            "tionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        string QueryObjectClass(string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClassActions", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClassActio" +
            "nsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClassActio" +
            "nsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        SecurityAction[] QueryObjectClassActions(string classId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateObjectClass", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateObjectClassRespon" +
            "se")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateObjectClassVMOExcep" +
            "tionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void CreateObjectClass(string objectClassId, string[] classActions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessControlList", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessControlLi" +
            "stResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessControlLi" +
            "stVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        AccessControlEntry[] QueryAccessControlList(string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessControlListByIdentity", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessControlLi" +
            "stByIdentityResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessControlLi" +
            "stByIdentityVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        AccessControlEntry[] QueryAccessControlListByIdentity(string identity, string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RegisterSecurityObject", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RegisterSecurityObjectRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RegisterSecurityObjectVMO" +
            "ExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RegisterSecurityObject(string objectId, string objectClassId, string parentObjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UnregisterSecurityObject", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UnregisterSecurityObje" +
            "ctResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UnregisterSecurityObje" +
            "ctVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void UnregisterSecurityObject(string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddAccessControlEntries", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddAccessControlEnt" +
            "riesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddAccessControlEnt" +
            "riesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void AddAccessControlEntries(string objectId, AccessControlEntry[] entries);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveAccessControlEntries", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveAccessControlE" +
            "ntriesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveAccessControlE" +
            "ntriesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RemoveAccessControlEntries(string objectId, AccessControlEntry[] entries);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReplaceAccessControlEntries", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReplaceAccessContr" +
            "olEntriesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReplaceAccessContr" +
            "olEntriesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void ReplaceAccessControlEntries(string objectId, AccessControlEntry[] entries);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessControlTimeProfileEntry", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccess" +
            "ControlTimeProfileEntryResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccess" +
            "ControlTimeProfileEntryVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        AccessControlTimeProfileEntry QueryAccessControlTimeProfileEntry(string objectId, string identity, string actionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddUpdateAccessControlTimeProfileEntry", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddUpda" +
            "teAccessControlTimeProfileEntryResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddUpda" +
            "teAccessControlTimeProfileEntryVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        AccessControlTimeProfileEntry AddUpdateAccessControlTimeProfileEntry(string objectId, string identity, string actionId, string timeProfileId, bool isDefaultTimeProfile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteAccessControlTimeProfile", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteAccess" +
            "ControlTimeProfileResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteAccess" +
            "ControlTimeProfileVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteAccessControlTimeProfile(string objectId, string identity, string actionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/SetInheritance", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/SetInheritanceResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/SetInheritanceVMOExcep" +
            "tionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void SetInheritance(string objectId, string parentObjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CheckPermission", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CheckPermissionR" +
            "esponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CheckPermissionVMOE" +
            "xceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void CheckPermission(string objectId, string actionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsMember", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsMemberResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsMemberVMOExceptionDe" +
            "tailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool IsMember(string identitySid, string groupSid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByIdentityList", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByIden" +
            "tityListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByIden" +
            "tityListVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool[] IsPermittedByIdentityList(string[] identityList, string actionId, string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByActionList", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByActio" +
            "nListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByActio" +
            "nListVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool[] IsPermittedByActionList(string identity, string[] actionIdList, string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByObjectList", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByObjec" +
            "tListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByObjec" +
            "tListVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool[] IsPermittedByObjectList(string identity, string actionId, string[] objectIdList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedTimeBasedAction", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedTimeBase" +
            "dActionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedTimeBase" +
            "dActionVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool IsPermittedTimeBasedAction(string actionId, string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RegisterObject", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RegisterObjectResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RegisterObjectVMOExce" +
            "ptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RegisterObject(string namespaceId, string objectId, string parentObjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UnregisterObject", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UnregisterObjectResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UnregisterObjectVMOExce" +
            "ptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void UnregisterObject(string namespaceId, string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QuerySecurityNamespaces", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QuerySecurityNamesp" +
            "acesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QuerySecurityNamesp" +
            "acesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        SecurityNamespaceInfo[] QuerySecurityNamespaces(string namespaceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateSecurityNamespace", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateSecurityNamesp" +
            "aceResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateSecurityNamesp" +
            "aceVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void CreateSecurityNamespace(SecurityNamespaceInfo description, string orderAfterNamespaceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UpdateSecurityNamespace", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UpdateSecurityNamesp" +
            "aceResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UpdateSecurityNamesp" +
            "aceVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void UpdateSecurityNamespace(SecurityNamespaceInfo description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteSecurityNamespace", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteSecurityNamesp" +
            "aceResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteSecurityNamesp" +
            "aceVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteSecurityNamespace(string namespaceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateSecurityGroup", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateSecurityGrou" +
            "pResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateSecurityGrou" +
            "pVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void CreateSecurityGroup(string namespaceId, string path, string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RenameSecurityGroup", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RenameSecurityGrou" +
            "pResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RenameSecurityGrou" +
            "pVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RenameSecurityGroup(string namespaceId, string path, string newName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteSecurityGroup", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteSecurityGrou" +
            "pResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteSecurityGrou" +
            "pVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteSecurityGroup(string namespaceId, string path, string moveItemsToPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/MoveSecurityGroup", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/MoveSecurityGroupR" +
            "esponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/MoveSecurityGroupVMOE" +
            "xceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void MoveSecurityGroup(string namespaceId, string sourcePath, string targetPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/MoveItems", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/MoveItemsResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/MoveItemsVMOExcepti" +
            "onDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void MoveItems(string namespaceId, string[] sourcePath, string[] targetPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryPermissions", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryPermissionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryPermissionsVMOExc" +
            "eptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        AccessControlEntry[] QueryPermissions(string namespaceId, string securityToken, string identity);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddPermissions", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddPermissionsRespon" +
            "se")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddPermissionsVMOExcept" +
            "ionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void AddPermissions(string namespaceId, string objectId, AccessControlEntry[] entries);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemovePermissions", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemovePermission" +
            "sResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemovePermission" +
            "sVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RemovePermissions(string namespaceId, string objectId, AccessControlEntry[] entries);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddRemovePermissions", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddRemovePermis" +
            "sionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddRemovePermis" +
            "sionsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void AddRemovePermissions(string namespaceId, string objectId, AccessControlEntry[] addEntries, AccessControlEntry[] removeEntries);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByIdentityList", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByI" +
            "dentityListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByI" +
            "dentityListVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool[] HasPermissionByIdentityList(string namespaceId, string[] identityList, string actionId, string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByActionList", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByA" +
            "ctionListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByA" +
            "ctionListVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool[] HasPermissionByActionList(string namespaceId, string identity, string[] actionList, string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByActionListCurrentUser", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByA" +
            "ctionListCurrentUserResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByA" +
            "ctionListCurrentUserVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool[] HasPermissionByActionListCurrentUser(string namespaceId, string[] actionList, string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByObjectList", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByO" +
            "bjectListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByO" +
            "bjectListVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool[] HasPermissionByObjectList(string namespaceId, string identity, string actionId, string[] objectList);
    }
}
