#pragma warning disable 1591

// The clients of the door control, schedule and user services.
namespace VideoOS.PriteTia.Communication.Pacs {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class DoorControlPortClient : System.ServiceModel.ClientBase<DoorControlPort>, DoorControlPort {
        
        public DoorControlPortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.IAsyncResult BeginGetDoorList(GetDoorListRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDoorList(request, callback, asyncState);
        }
        
        public GetDoorListResponse EndGetDoorList(System.IAsyncResult result) {
            return base.Channel.EndGetDoorList(result);
        }
        
        public System.IAsyncResult BeginGetDoorState(string Token, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDoorState(Token, callback, asyncState);
        }
        
        public DoorState EndGetDoorState(System.IAsyncResult result) {
            return base.Channel.EndGetDoorState(result);
        }
        
        public System.IAsyncResult BeginAccessDoor(AccessDoorRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAccessDoor(request, callback, asyncState);
        }
        
        public AccessDoorResponse EndAccessDoor(System.IAsyncResult result) {
            return base.Channel.EndAccessDoor(result);
        }
        
        public System.IAsyncResult BeginLockDoor(string Token, string Reason, System.Xml.XmlElement Extension, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLockDoor(Token, Reason, Extension, callback, asyncState);
        }
        
        public void EndLockDoor(System.IAsyncResult result) {
            base.Channel.EndLockDoor(result);
        }
        
        public System.IAsyncResult BeginUnlockDoor(string Token, string Reason, System.Xml.XmlElement Extension, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUnlockDoor(Token, Reason, Extension, callback, asyncState);
        }
        
        public void EndUnlockDoor(System.IAsyncResult result) {
            base.Channel.EndUnlockDoor(result);
        }
        
        public System.IAsyncResult BeginDoubleLockDoor(string Token, string Reason, System.Xml.XmlElement Extension, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDoubleLockDoor(Token, Reason, Extension, callback, asyncState);
        }
        
        public void EndDoubleLockDoor(System.IAsyncResult result) {
            base.Channel.EndDoubleLockDoor(result);
        }
        
        public System.IAsyncResult BeginBlockDoor(string Token, string Reason, System.Xml.XmlElement Extension, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginBlockDoor(Token, Reason, Extension, callback, asyncState);
        }
        
        public void EndBlockDoor(System.IAsyncResult result) {
            base.Channel.EndBlockDoor(result);
        }
        
        public System.IAsyncResult BeginReleaseDoor(string Token, string Reason, System.Xml.XmlElement Extension, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginReleaseDoor(Token, Reason, Extension, callback, asyncState);
        }
        
        public void EndReleaseDoor(System.IAsyncResult result) {
            base.Channel.EndReleaseDoor(result);
        }
        
        public System.IAsyncResult BeginLockDownDoor(string Token, string Reason, System.Xml.XmlElement Extension, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLockDownDoor(Token, Reason, Extension, callback, asyncState);
        }
        
        public void EndLockDownDoor(System.IAsyncResult result) {
            base.Channel.EndLockDownDoor(result);
        }
        
        public System.IAsyncResult BeginLockDownReleaseDoor(string Token, string Reason, System.Xml.XmlElement Extension, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLockDownReleaseDoor(Token, Reason, Extension, callback, asyncState);
        }
        
        public void EndLockDownReleaseDoor(System.IAsyncResult result) {
            base.Channel.EndLockDownReleaseDoor(result);
        }
        
        public System.IAsyncResult BeginLockOpenDoor(string Token, string Reason, System.Xml.XmlElement Extension, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLockOpenDoor(Token, Reason, Extension, callback, asyncState);
        }
        
        public void EndLockOpenDoor(System.IAsyncResult result) {
            base.Channel.EndLockOpenDoor(result);
        }
        
        public System.IAsyncResult BeginLockOpenReleaseDoor(string Token, string Reason, System.Xml.XmlElement Extension, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLockOpenReleaseDoor(Token, Reason, Extension, callback, asyncState);
        }
        
        public void EndLockOpenReleaseDoor(System.IAsyncResult result) {
            base.Channel.EndLockOpenReleaseDoor(result);
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SchedulePortClient : System.ServiceModel.ClientBase<SchedulePort>, SchedulePort {
        
        public SchedulePortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.IAsyncResult BeginGetScheduleInfoList(GetScheduleInfoListRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetScheduleInfoList(request, callback, asyncState);
        }
        
        public GetScheduleInfoListResponse EndGetScheduleInfoList(System.IAsyncResult result) {
            return base.Channel.EndGetScheduleInfoList(result);
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class UserPortClient : System.ServiceModel.ClientBase<UserPort>, UserPort {
        
        public UserPortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.IAsyncResult BeginGetUserList(GetUserListRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUserList(request, callback, asyncState);
        }
        
        public GetUserListResponse EndGetUserList(System.IAsyncResult result) {
            return base.Channel.EndGetUserList(result);
        }
        
        public System.IAsyncResult BeginGetUser(GetUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUser(request, callback, asyncState);
        }
        
        public GetUserResponse EndGetUser(System.IAsyncResult result) {
            return base.Channel.EndGetUser(result);
        }
        
        public System.IAsyncResult BeginGetUserInfoByCredentialToken(GetUserInfoByCredentialTokenRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUserInfoByCredentialToken(request, callback, asyncState);
        }
        
        public GetUserInfoByCredentialTokenResponse EndGetUserInfoByCredentialToken(System.IAsyncResult result) {
            return base.Channel.EndGetUserInfoByCredentialToken(result);
        }
    }
    
}
