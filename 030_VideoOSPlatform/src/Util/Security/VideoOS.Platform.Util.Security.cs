namespace VideoOS.Platform.Util.Security {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="AccessControlEntry", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class AccessControlEntry : object, System.Runtime.Serialization.IExtensibleDataObject {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private bool AccessDenyField;

        private string ActionIdField;

        private string SidField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AccessDeny {
            get {
                return this.AccessDenyField;
            }
            set {
                this.AccessDenyField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ActionId {
            get {
                return this.ActionIdField;
            }
            set {
                this.ActionIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Sid {
            get {
                return this.SidField;
            }
            set {
                this.SidField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="AccessControlTimeProfileEntry", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class AccessControlTimeProfileEntry : object, System.Runtime.Serialization.IExtensibleDataObject {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string ActionIdField;

        private bool IsDefaultTimeProfileField;

        private string SidField;

        private string TimeProfileIdField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ActionId {
            get {
                return this.ActionIdField;
            }
            set {
                this.ActionIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsDefaultTimeProfile {
            get {
                return this.IsDefaultTimeProfileField;
            }
            set {
                this.IsDefaultTimeProfileField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Sid {
            get {
                return this.SidField;
            }
            set {
                this.SidField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TimeProfileId {
            get {
                return this.TimeProfileIdField;
            }
            set {
                this.TimeProfileIdField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SecurityServiceClient : System.ServiceModel.ClientBase<ISecurityService>, ISecurityService {
        
        public SecurityServiceClient() {
        }
        
        public SecurityServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SecurityServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SecurityServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SecurityServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public VideoOS.Platform.Util.Security.RoleInfo[] QueryRoles() {
            return base.Channel.QueryRoles();
        }
        
        public VideoOS.Platform.Util.Security.SecurityNamespaceInfo[] QuerySecurityNamespaces(string namespaceId) {
            return base.Channel.QuerySecurityNamespaces(namespaceId);
        }
        
        public void UpdateSecurityNamespace(VideoOS.Platform.Util.Security.SecurityNamespaceInfo description) {
            base.Channel.UpdateSecurityNamespace(description);
        }
        
        public VideoOS.Platform.Util.Security.Identity[] ReadIdentities(VideoOS.Platform.Util.Security.SearchFactor factor, string[] factorValue, VideoOS.Platform.Util.Security.QueryMembership queryMembership) {
            return base.Channel.ReadIdentities(factor, factorValue, queryMembership);
        }
        
        public VideoOS.Platform.Util.Security.Identity ReadIdentityFromSource(VideoOS.Platform.Util.Security.SearchFactor factor, string factorValue) {
            return base.Channel.ReadIdentityFromSource(factor, factorValue);
        }
        
        [System.ObsoleteAttribute()]
        public string[] QueryObjectClasses() {
            return base.Channel.QueryObjectClasses();
        }
        
        [System.ObsoleteAttribute()]
        public string QueryObjectClass(string objectId) {
            return base.Channel.QueryObjectClass(objectId);
        }
        
        [System.ObsoleteAttribute()]
        public VideoOS.Platform.Util.Security.SecurityAction[] QueryObjectClassActions(string classId) {
            return base.Channel.QueryObjectClassActions(classId);
        }
        
        public void CreateObjectClass(string objectClassId, string[] classActions) {
            base.Channel.CreateObjectClass(objectClassId, classActions);
        }
        
        [System.ObsoleteAttribute()]
        public VideoOS.Platform.Util.Security.AccessControlEntry[] QueryAccessControlList(string objectId) {
            return base.Channel.QueryAccessControlList(objectId);
        }
        
        [System.ObsoleteAttribute()]
        public VideoOS.Platform.Util.Security.AccessControlEntry[] QueryAccessControlListByIdentity(string identity, string objectId) {
            return base.Channel.QueryAccessControlListByIdentity(identity, objectId);
        }
        
        [System.ObsoleteAttribute()]
        public void RegisterSecurityObject(string objectId, string objectClassId, string parentObjectId) {
            base.Channel.RegisterSecurityObject(objectId, objectClassId, parentObjectId);
        }
        
        [System.ObsoleteAttribute()]
        public void UnregisterSecurityObject(string objectId) {
            base.Channel.UnregisterSecurityObject(objectId);
        }
        
        public void RegisterObject(string namespaceId, string objectId, string parentObjectId) {
            base.Channel.RegisterObject(namespaceId, objectId, parentObjectId);
        }
        
        public void UnregisterObject(string namespaceId, string objectId) {
            base.Channel.UnregisterObject(namespaceId, objectId);
        }
        
        [System.ObsoleteAttribute()]
        public void AddAccessControlEntries(string objectId, VideoOS.Platform.Util.Security.AccessControlEntry[] entries) {
            base.Channel.AddAccessControlEntries(objectId, entries);
        }
        
        [System.ObsoleteAttribute()]
        public void RemoveAccessControlEntries(string objectId, VideoOS.Platform.Util.Security.AccessControlEntry[] entries) {
            base.Channel.RemoveAccessControlEntries(objectId, entries);
        }
        
        [System.ObsoleteAttribute()]
        public void ReplaceAccessControlEntries(string objectId, VideoOS.Platform.Util.Security.AccessControlEntry[] entries) {
            base.Channel.ReplaceAccessControlEntries(objectId, entries);
        }
        
        [System.ObsoleteAttribute()]
        public void SetInheritance(string objectId, string parentObjectId) {
            base.Channel.SetInheritance(objectId, parentObjectId);
        }
        
        [System.ObsoleteAttribute("CheckPermission is deprecated, please use one of the HasPermission methods instead.", false)]
        public void CheckPermission(string objectId, string actionId) {
            base.Channel.CheckPermission(objectId, actionId);
        }
        
        public bool IsMember(string identitySid, string groupSid) {
            return base.Channel.IsMember(identitySid, groupSid);
        }
        
        [System.ObsoleteAttribute()]
        public bool[] IsPermittedByIdentityList(string[] identityList, string actionId, string objectId) {
            return base.Channel.IsPermittedByIdentityList(identityList, actionId, objectId);
        }
        
        public void AddPermissions(string namespaceId, string objectId, VideoOS.Platform.Util.Security.AccessControlEntry[] entries) {
            base.Channel.AddPermissions(namespaceId, objectId, entries);
        }
        
        public void RemovePermissions(string namespaceId, string objectId, VideoOS.Platform.Util.Security.AccessControlEntry[] entries) {
            base.Channel.RemovePermissions(namespaceId, objectId, entries);
        }
        
        public bool[] HasPermissionByActionList(string namespaceId, string identity, string[] actionIdList, string objectId) {
            return base.Channel.HasPermissionByActionList(namespaceId, identity, actionIdList, objectId);
        }
        
        [System.ObsoleteAttribute()]
        public bool[] IsPermittedByObjectList(string identity, string actionId, string[] objectIdList) {
            return base.Channel.IsPermittedByObjectList(identity, actionId, objectIdList);
        }
        
        public bool[] HasPermissionByActionListCurrentUser(string namespaceId, string[] actionList, string objectId) {
            return base.Channel.HasPermissionByActionListCurrentUser(namespaceId, actionList, objectId);
        }
        
        public bool[] HasPermissionByObjectList(string namespaceId, string identity, string actionId, string[] objectList) {
            return base.Channel.HasPermissionByObjectList(namespaceId, identity, actionId, objectList);
        }
    }
}
