namespace VideoOS.Management.Client.Proxy {
    
    
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.videoos/SecurityService/2008/05/Vmo/01", ConfigurationName="VideoOS.Management.Client.Proxy.ISecurityService")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface ISecurityService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoles" +
            "", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRolesResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRolesVMOEx" +
            "ceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.RoleInfo[] QueryRoles();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleById" +
            "", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleByIdResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleByIdVM" +
            "OExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.RoleInfo QueryRoleById(string roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleByNam" +
            "e", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleByNameRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleByName" +
            "VMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.RoleInfo QueryRoleByName(string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleMembe" +
            "rs", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleMembersRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryRoleMember" +
            "sVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Common.Identity[] QueryRoleMembers(string roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateRole", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateRoleRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateRoleVMOEx" +
            "ceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.RoleInfo CreateRole(string name, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UpdateRole", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UpdateRoleRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UpdateRoleVMOExc" +
            "eptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.RoleInfo UpdateRole(string id, string name, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CopyRole", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CopyRoleRespon" +
            "se")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CopyRoleVMOExce" +
            "ptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.RoleInfo CopyRole(string sourceRoleId, string name, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteRole", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteRoleRespon" +
            "se")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteRoleVMOExce" +
            "ptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteRole(string roleId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddMemberToRole" +
            "", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddMemberToRoleRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddMemberToRoleVM" +
            "OExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Common.Identity AddMemberToRole(string roleId, string memberSid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveMemberFro" +
            "mRole", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveMemberFro" +
            "mRoleResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveMemberFro" +
            "mRoleVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RemoveMemberFromRole(string roleId, string memberSid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentities" +
            "", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentitiesRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentitiesVM" +
            "OExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Common.Identity[] ReadIdentities(VideoOS.Management.Common.SearchFactor factor, string[] factorValue, VideoOS.Management.Common.QueryMembership queryMembership);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentityFro" +
            "mSource", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentityFro" +
            "mSourceResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReadIdentityFro" +
            "mSourceVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Common.Identity ReadIdentityFromSource(VideoOS.Management.Common.SearchFactor factor, string factorValue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectCla" +
            "sses", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectCla" +
            "ssesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectCla" +
            "ssesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        string[] QueryObjectClasses();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectCla" +
            "ss", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectCla" +
            "ssResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectCla" +
            "ssVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        string QueryObjectClass(string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectCla" +
            "ssActions", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectCla" +
            "ssActionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryObjectCla" +
            "ssActionsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.SecurityAction[] QueryObjectClassActions(string classId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateObjectCl" +
            "ass", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateObjectCl" +
            "assResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CreateObjectCl" +
            "assVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void CreateObjectClass(string objectClassId, string[] classActions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessCo" +
            "ntrolList", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessCo" +
            "ntrolListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessCo" +
            "ntrolListVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.AccessControlEntry[] QueryAccessControlList(string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessCo" +
            "ntrolListByIdentity", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessCo" +
            "ntrolListByIdentityResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessCo" +
            "ntrolListByIdentityVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.AccessControlEntry[] QueryAccessControlListByIdentity(string identity, string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RegisterSecuri" +
            "tyObject", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RegisterSecuri" +
            "tyObjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RegisterSecuri" +
            "tyObjectVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RegisterSecurityObject(string objectId, string objectClassId, string parentObjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UnregisterSecu" +
            "rityObject", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UnregisterSecu" +
            "rityObjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/UnregisterSecu" +
            "rityObjectVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void UnregisterSecurityObject(string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddAccessCont" +
            "rolEntries", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddAccessCont" +
            "rolEntriesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddAccessCont" +
            "rolEntriesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void AddAccessControlEntries(string objectId, VideoOS.Management.Client.Proxy.AccessControlEntry[] entries);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveAccessCo" +
            "ntrolEntries", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveAccessCo" +
            "ntrolEntriesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/RemoveAccessCo" +
            "ntrolEntriesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void RemoveAccessControlEntries(string objectId, VideoOS.Management.Client.Proxy.AccessControlEntry[] entries);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReplaceAccess" +
            "ControlEntries", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReplaceAccess" +
            "ControlEntriesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/ReplaceAccess" +
            "ControlEntriesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void ReplaceAccessControlEntries(string objectId, VideoOS.Management.Client.Proxy.AccessControlEntry[] entries);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessCo" +
            "ntrolTimeProfileEntry", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessCo" +
            "ntrolTimeProfileEntryResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/QueryAccessCo" +
            "ntrolTimeProfileEntryVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.AccessControlTimeProfileEntry QueryAccessControlTimeProfileEntry(string objectId, string identity, string actionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddUpdateAcces" +
            "sControlTimeProfileEntry", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddUpdateAcces" +
            "sControlTimeProfileEntryResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/AddUpdateAcces" +
            "sControlTimeProfileEntryVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.AccessControlTimeProfileEntry AddUpdateAccessControlTimeProfileEntry(string objectId, string identity, string actionId, string timeProfileId, bool isDefaultTimeProfile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteAccessC" +
            "ontrolTimeProfile", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteAccessC" +
            "ontrolTimeProfileResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/DeleteAccessC" +
            "ontrolTimeProfileVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteAccessControlTimeProfile(string objectId, string identity, string actionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/SetInheritanc" +
            "e", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/SetInheritanc" +
            "eResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/SetInheritanc" +
            "eVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void SetInheritance(string objectId, string parentObjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CheckPermissio" +
            "n", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CheckPermissio" +
            "nResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/CheckPermissio" +
            "nVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void CheckPermission(string objectId, string actionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsMember", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsMemberResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsMemberVMO" +
            "ExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool IsMember(string identitySid, string groupSid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedBy" +
            "IdentityList", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedBy" +
            "IdentityListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedBy" +
            "IdentityListVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool[] IsPermittedByIdentityList(string[] identityList, string actionId, string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedBy" +
            "ActionList", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedBy" +
            "ActionListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedBy" +
            "ActionListVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool[] IsPermittedByActionList(string identity, string[] actionIdList, string objectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedBy" +
            "ObjectList", ReplyAction="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedBy" +
            "ObjectListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/SecurityService/2008/05/Vmo/01/ISecurityService/IsPermittedBy" +
            "ObjectListVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool[] IsPermittedByObjectList(string identity, string actionId, string[] objectIdList);
    }
}
