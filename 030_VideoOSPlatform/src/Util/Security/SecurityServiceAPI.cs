using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;


namespace VideoOS.Platform.Util.Security {
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace="http://schemas.videoos/SecurityService/2008/05/Vmo/01", ConfigurationName="VideoOS.Platform.Util.Security.ISecurityService")]
    public interface ISecurityService {
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoles", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRolesResponse")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRolesVMOE" +
            "xceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RoleInfo[] QueryRoles();
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QuerySecurityNamespaces", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QuerySecurityNamesp" +
            "acesResponse")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QuerySecurityNamesp" +
            "acesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        SecurityNamespaceInfo[] QuerySecurityNamespaces(string namespaceId);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UpdateSecurityName" +
            "space", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UpdateSecurityNamespaceResponse" +
            "")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UpdateSecurityName" +
            "spaceVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void UpdateSecurityNamespace(SecurityNamespaceInfo description);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentities", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentitiesResponse")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentitiesVMOE" +
            "xceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        Identity[] ReadIdentities(SearchFactor factor, string[] factorValue, QueryMembership queryMembership);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentityFromSourc" +
            "e", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentityFromSourceResponse")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentityFromSourc" +
            "eVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        Identity ReadIdentityFromSource(SearchFactor factor, string factorValue);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClasses", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClassesResponse")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClassesVMO" +
            "ExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        string[] QueryObjectClasses();
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClass", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClassResponse")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClassVMOEx" +
            "ceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        string QueryObjectClass(string objectId);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClassActions", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClassActionsResp" +
            "onse")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectClassActions" +
            "VMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        SecurityAction[] QueryObjectClassActions(string classId);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateObjectClass", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateObjectClassResponse")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateObjectClassVMO" +
            "ExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void CreateObjectClass(string objectClassId, string[] classActions);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessControlLi" +
            "st", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessControlListResponse")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessControlLi" +
            "stVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        AccessControlEntry[] QueryAccessControlList(string objectId);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessControlLi" +
            "stByIdentity", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessControlListByI" +
            "dentityResponse")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessControlLi" +
            "stByIdentityVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        AccessControlEntry[] QueryAccessControlListByIdentity(string identity, string objectId);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RegisterSecurityObjec" +
            "t", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RegisterSecurityObjectResponse" +
            "")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RegisterSecurityObjec" +
            "tVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RegisterSecurityObject(string objectId, string objectClassId, string parentObjectId);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UnregisterSecurityOb" +
            "ject", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UnregisterSecurityObjectRespons" +
            "e")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UnregisterSecurityOb" +
            "jectVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void UnregisterSecurityObject(string objectId);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RegisterObject", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RegisterObjectRespon" +
            "se")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RegisterObjectVMOEx" +
            "ceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RegisterObject(string namespaceId, string objectId, string parentObjectId);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UnregisterObject", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UnregisterObjectRespo" +
            "nse")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UnregisterObjectVMOE" +
            "xceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void UnregisterObject(string namespaceId, string objectId);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddAccessControlEntr" +
            "ies", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddAccessControlEntriesRespons" +
            "e")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddAccessControlEntr" +
            "iesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void AddAccessControlEntries(string objectId, AccessControlEntry[] entries);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveAccessControlE" +
            "ntries", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveAccessControlEntriesRe" +
            "sponse")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveAccessControlE" +
            "ntriesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RemoveAccessControlEntries(string objectId, AccessControlEntry[] entries);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReplaceAccessControlE" +
            "ntries", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReplaceAccessControlEntriesRe" +
            "sponse")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReplaceAccessControlE" +
            "ntriesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void ReplaceAccessControlEntries(string objectId, AccessControlEntry[] entries);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddPermissions", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddPermissionsRespons" +
            "e")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddPermissionsVMOEx" +
            "ceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void AddPermissions(string namespaceId, string objectId, AccessControlEntry[] entries);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemovePermissions", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemovePermissionsRespo" +
            "nse")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemovePermissionsVMO" +
            "ExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RemovePermissions(string namespaceId, string objectId, AccessControlEntry[] entries);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/SetInheritance", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/SetInheritanceResponse")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/SetInheritanceVMOEx" +
            "ceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void SetInheritance(string objectId, string parentObjectId);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CheckPermission", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CheckPermissionResp" +
            "onse")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CheckPermissionVMOE" +
            "xceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void CheckPermission(string objectId, string actionId);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsMember", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsMemberResponse")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsMemberVMOEx" +
            "ceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool IsMember(string identitySid, string groupSid);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByIdentit" +
            "yList", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByIdentityListRes" +
            "ponse")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByIdentit" +
            "yListVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool[] IsPermittedByIdentityList(string[] identityList, string actionId, string objectId);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByActio" +
            "nList", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByActionListRes" +
            "ponse")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByActio" +
            "nListVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool[] HasPermissionByActionList(string namespaceId, string identity, string[] actionList, string objectId);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByObjectLi" +
            "st", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByObjectListResponse" +
            "")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedByObjectLi" +
            "stVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool[] IsPermittedByObjectList(string identity, string actionId, string[] objectIdList);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByActio" +
            "nListCurrentUser", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByActionL" +
            "istCurrentUserResponse")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByActio" +
            "nListCurrentUserVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool[] HasPermissionByActionListCurrentUser(string namespaceId, string[] actionList, string objectId);
        
        [OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByObject" +
            "List", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByObjectListResp" +
            "onse")]
        [FaultContractAttribute(typeof(VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/HasPermissionByObject" +
            "ListVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool[] HasPermissionByObjectList(string namespaceId, string identity, string actionId, string[] objectList);
    }

    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="IdentityType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    public enum IdentityType {
        
        [EnumMemberAttribute()]
        InvalidIdentity = 0,

        [EnumMemberAttribute()]
        UnknownIdentityType = 1,
        
        [EnumMemberAttribute()]
        WindowsUser = 2,
        
        [EnumMemberAttribute()]
        WindowsGroup = 3,
        
        [EnumMemberAttribute()]
        Role = 4,
        
        [EnumMemberAttribute()]
        BasicUser = 5,

        [EnumMemberAttribute()]
        ADFSUserOrGroup = 6,
    }

    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="QueryMembership", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    public enum QueryMembership {
        
        [EnumMemberAttribute()]
        None = 0,
        
        [EnumMemberAttribute()]
        Direct = 1,
        
        [EnumMemberAttribute()]
        Expanded = 2,
    }

    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="SearchFactor", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    public enum SearchFactor {
        [EnumMemberAttribute()]
        Sid = 0,

        [EnumMemberAttribute()]
        AccountName = 1,

        [EnumMemberAttribute()]
        DistinguishedName = 2,
    }
}
