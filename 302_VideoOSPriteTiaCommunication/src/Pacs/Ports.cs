#pragma warning disable 1591

// The door control, schedule and user service contracts, with the operations that the client
// wrappers call, and their message contracts.
namespace VideoOS.PriteTia.Communication.Pacs {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl", ConfigurationName="VideoOS.PriteTia.Communication.Pacs.DoorControlPort")]
    public interface DoorControlPort {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/doorcontrol/wsdl/GetDoorList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        System.IAsyncResult BeginGetDoorList(GetDoorListRequest request, System.AsyncCallback callback, object asyncState);
        
        GetDoorListResponse EndGetDoorList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/doorcontrol/wsdl/GetDoorState", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        System.IAsyncResult BeginGetDoorState(string Token, System.AsyncCallback callback, object asyncState);
        
        [return: System.ServiceModel.MessageParameterAttribute(Name="DoorState")]
        DoorState EndGetDoorState(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/doorcontrol/wsdl/AccessDoor", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        System.IAsyncResult BeginAccessDoor(AccessDoorRequest request, System.AsyncCallback callback, object asyncState);
        
        AccessDoorResponse EndAccessDoor(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/doorcontrol/wsdl/LockDoor", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.IAsyncResult BeginLockDoor(string Token, string Reason, System.Xml.XmlElement Extension, System.AsyncCallback callback, object asyncState);
        
        void EndLockDoor(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/doorcontrol/wsdl/UnlockDoor", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.IAsyncResult BeginUnlockDoor(string Token, string Reason, System.Xml.XmlElement Extension, System.AsyncCallback callback, object asyncState);
        
        void EndUnlockDoor(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/doorcontrol/wsdl/DoubleLockDoor", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.IAsyncResult BeginDoubleLockDoor(string Token, string Reason, System.Xml.XmlElement Extension, System.AsyncCallback callback, object asyncState);
        
        void EndDoubleLockDoor(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/doorcontrol/wsdl/BlockDoor", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.IAsyncResult BeginBlockDoor(string Token, string Reason, System.Xml.XmlElement Extension, System.AsyncCallback callback, object asyncState);
        
        void EndBlockDoor(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/doorcontrol/wsdl/ReleaseDoor", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.IAsyncResult BeginReleaseDoor(string Token, string Reason, System.Xml.XmlElement Extension, System.AsyncCallback callback, object asyncState);
        
        void EndReleaseDoor(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/doorcontrol/wsdl/LockDownDoor", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.IAsyncResult BeginLockDownDoor(string Token, string Reason, System.Xml.XmlElement Extension, System.AsyncCallback callback, object asyncState);
        
        void EndLockDownDoor(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/doorcontrol/wsdl/LockDownReleaseDoor", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.IAsyncResult BeginLockDownReleaseDoor(string Token, string Reason, System.Xml.XmlElement Extension, System.AsyncCallback callback, object asyncState);
        
        void EndLockDownReleaseDoor(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/doorcontrol/wsdl/LockOpenDoor", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.IAsyncResult BeginLockOpenDoor(string Token, string Reason, System.Xml.XmlElement Extension, System.AsyncCallback callback, object asyncState);
        
        void EndLockOpenDoor(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/doorcontrol/wsdl/LockOpenReleaseDoor", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.IAsyncResult BeginLockOpenReleaseDoor(string Token, string Reason, System.Xml.XmlElement Extension, System.AsyncCallback callback, object asyncState);
        
        void EndLockOpenReleaseDoor(System.IAsyncResult result);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.onvif.org/ver10/schedule/wsdl", ConfigurationName="VideoOS.PriteTia.Communication.Pacs.SchedulePort")]
    public interface SchedulePort {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/schedule/wsdl/GetScheduleInfoList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        System.IAsyncResult BeginGetScheduleInfoList(GetScheduleInfoListRequest request, System.AsyncCallback callback, object asyncState);
        
        GetScheduleInfoListResponse EndGetScheduleInfoList(System.IAsyncResult result);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.axis.com/vapix/ws/user", ConfigurationName="VideoOS.PriteTia.Communication.Pacs.UserPort")]
    public interface UserPort {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.axis.com/vapix/ws/user/GetUserList", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        System.IAsyncResult BeginGetUserList(GetUserListRequest request, System.AsyncCallback callback, object asyncState);
        
        GetUserListResponse EndGetUserList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.axis.com/vapix/ws/user/GetUser", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        System.IAsyncResult BeginGetUser(GetUserRequest request, System.AsyncCallback callback, object asyncState);
        
        GetUserResponse EndGetUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.axis.com/vapix/ws/user/GetUserInfoByCredentialToken", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DataEntity))]
        System.IAsyncResult BeginGetUserInfoByCredentialToken(GetUserInfoByCredentialTokenRequest request, System.AsyncCallback callback, object asyncState);
        
        GetUserInfoByCredentialTokenResponse EndGetUserInfoByCredentialToken(System.IAsyncResult result);
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetDoorListResponse", WrapperNamespace="http://www.onvif.org/ver10/doorcontrol/wsdl", IsWrapped=true)]
    public partial class GetDoorListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl", Order=0)]
        public string NextStartReference;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/doorcontrol/wsdl", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("Door")]
        public Door[] Door;
        
        public GetDoorListResponse() {
        }
        
        public GetDoorListResponse(string NextStartReference, Door[] Door) {
            this.NextStartReference = NextStartReference;
            this.Door = Door;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetScheduleInfoList", WrapperNamespace="http://www.onvif.org/ver10/schedule/wsdl", IsWrapped=true)]
    public partial class GetScheduleInfoListRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/schedule/wsdl", Order=0)]
        public int Limit;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/schedule/wsdl", Order=1)]
        public string StartReference;
        
        public GetScheduleInfoListRequest() {
        }
        
        public GetScheduleInfoListRequest(int Limit, string StartReference) {
            this.Limit = Limit;
            this.StartReference = StartReference;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetScheduleInfoListResponse", WrapperNamespace="http://www.onvif.org/ver10/schedule/wsdl", IsWrapped=true)]
    public partial class GetScheduleInfoListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/schedule/wsdl", Order=0)]
        public string NextStartReference;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver10/schedule/wsdl", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("ScheduleInfo")]
        public ScheduleInfo[] ScheduleInfo;
        
        public GetScheduleInfoListResponse() {
        }
        
        public GetScheduleInfoListResponse(string NextStartReference, ScheduleInfo[] ScheduleInfo) {
            this.NextStartReference = NextStartReference;
            this.ScheduleInfo = ScheduleInfo;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUserList", WrapperNamespace="http://www.axis.com/vapix/ws/user", IsWrapped=true)]
    public partial class GetUserListRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/user", Order=0)]
        public int Limit;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/user", Order=1)]
        public string StartReference;
        
        public GetUserListRequest() {
        }
        
        public GetUserListRequest(int Limit, string StartReference) {
            this.Limit = Limit;
            this.StartReference = StartReference;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUserListResponse", WrapperNamespace="http://www.axis.com/vapix/ws/user", IsWrapped=true)]
    public partial class GetUserListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/user", Order=0)]
        public string NextStartReference;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/user", Order=1)]
        [System.Xml.Serialization.XmlElementAttribute("User")]
        public User[] User;
        
        public GetUserListResponse() {
        }
        
        public GetUserListResponse(string NextStartReference, User[] User) {
            this.NextStartReference = NextStartReference;
            this.User = User;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUser", WrapperNamespace="http://www.axis.com/vapix/ws/user", IsWrapped=true)]
    public partial class GetUserRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/user", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("Token")]
        public string[] Token;
        
        public GetUserRequest() {
        }
        
        public GetUserRequest(string[] Token) {
            this.Token = Token;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUserResponse", WrapperNamespace="http://www.axis.com/vapix/ws/user", IsWrapped=true)]
    public partial class GetUserResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/user", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("User")]
        public User[] User;
        
        public GetUserResponse() {
        }
        
        public GetUserResponse(User[] User) {
            this.User = User;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUserInfoByCredentialToken", WrapperNamespace="http://www.axis.com/vapix/ws/user", IsWrapped=true)]
    public partial class GetUserInfoByCredentialTokenRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/user", Order=0)]
        public string CredentialToken;
        
        public GetUserInfoByCredentialTokenRequest() {
        }
        
        public GetUserInfoByCredentialTokenRequest(string CredentialToken) {
            this.CredentialToken = CredentialToken;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUserInfoByCredentialTokenResponse", WrapperNamespace="http://www.axis.com/vapix/ws/user", IsWrapped=true)]
    public partial class GetUserInfoByCredentialTokenResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.axis.com/vapix/ws/user", Order=0)]
        [System.Xml.Serialization.XmlElementAttribute("UserInfo")]
        public UserInfo[] UserInfo;
        
        public GetUserInfoByCredentialTokenResponse() {
        }
        
        public GetUserInfoByCredentialTokenResponse(UserInfo[] UserInfo) {
            this.UserInfo = UserInfo;
        }
    }
}
