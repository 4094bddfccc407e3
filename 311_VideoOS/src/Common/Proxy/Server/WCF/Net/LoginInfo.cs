namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    using System.Runtime.Serialization;
    using System;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LoginInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class LoginInfo : object, VideoOS.Platform.SDK.Interface.ILoginInfo
    {
        
        private System.DateTime RegistrationTimeField;
        
        private TimeDuration TimeToLiveField;
        
        private bool TimeToLiveLimitedField;
        
        private string TokenField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime RegistrationTime
        {
            get
            {
                return this.RegistrationTimeField;
            }
            set
            {
                this.RegistrationTimeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TimeDuration TimeToLive
        {
            get
            {
                return this.TimeToLiveField;
            }
            set
            {
                this.TimeToLiveField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool TimeToLiveLimited
        {
            get
            {
                return this.TimeToLiveLimitedField;
            }
            set
            {
                this.TimeToLiveLimitedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Token
        {
            get
            {
                return this.TokenField;
            }
            set
            {
                this.TokenField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.ITimeDuration VideoOS.Platform.SDK.Interface.ILoginInfo.TimeToLive 
        {
            get
            {
                return this.TimeToLive;
            }
            set
            {
                this.TimeToLive = (TimeDuration)value;
            }
        }
    }
}
