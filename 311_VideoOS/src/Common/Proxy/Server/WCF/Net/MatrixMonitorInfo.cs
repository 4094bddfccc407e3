using System;

namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    ///<summary>
    /// Information about the matrix monitor.
    ///</summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "MatrixMonitorInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class MatrixMonitorInfo : object, VideoOS.Platform.SDK.Interface.IMatrixMonitorInfo
    {
        private string DisplayNameField;

        private Guid MatrixMonitorIdField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DisplayName
        {
            get
            {
                return DisplayNameField;
            }
            set
            {
                DisplayNameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid MatrixMonitorId
        {
            get
            {
                return MatrixMonitorIdField;
            }
            set
            {
                MatrixMonitorIdField = value;
            }
        }
    }
}
