namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    ///<summary>
    /// Information about an option related to a specific part of the system.
    ///</summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "ServerOption", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class ServerOption : object, VideoOS.Platform.SDK.Interface.IServerOption
    {
        private string KeyField;
        private string ValueField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Key
        {
            get
            {
                return KeyField;
            }
            set
            {
                KeyField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Value
        {
            get
            {
                return ValueField;
            }
            set
            {
                ValueField = value;
            }
        }
    }
}
