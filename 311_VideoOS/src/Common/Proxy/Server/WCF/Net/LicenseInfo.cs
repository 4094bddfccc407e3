using System;

namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    ///<summary>
    /// Information about a license
    ///</summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "LicenseInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class LicenseInfo : object, VideoOS.Platform.SDK.Interface.ILicenseInfo
    {
        private string DataField;
        private Guid LicenseIdField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Data
        {
            get
            {
                return DataField;
            }
            set
            {
                DataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid LicenseId
        {
            get
            {
                return LicenseIdField;
            }
            set
            {
                LicenseIdField = value;
            }
        }
    }
}
