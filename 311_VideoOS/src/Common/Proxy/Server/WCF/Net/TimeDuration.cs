namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    using System.Runtime.Serialization;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TimeDuration", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class TimeDuration : object, VideoOS.Platform.SDK.Interface.ITimeDuration
    {
        
        private long MicroSecondsField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long MicroSeconds
        {
            get
            {
                return this.MicroSecondsField;
            }
            set
            {
                this.MicroSecondsField = value;
            }
        }
    }
}
