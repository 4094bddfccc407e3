using System;

namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    ///<summary>
    /// Information about the specified alert type.
    ///</summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "AlertTypeInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class AlertTypeInfo : object, VideoOS.Platform.SDK.Interface.IAlertTypeInfo
    {
        private Guid AlertTypeIdField;

        private string DescriptionField;

        private string NameField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid AlertTypeId
        {
            get
            {
                return AlertTypeIdField;
            }
            set
            {
                AlertTypeIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description
        {
            get
            {
                return DescriptionField;
            }
            set
            {
                DescriptionField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name
        {
            get
            {
                return NameField;
            }
            set
            {
                NameField = value;
            }
        }
    }
}
