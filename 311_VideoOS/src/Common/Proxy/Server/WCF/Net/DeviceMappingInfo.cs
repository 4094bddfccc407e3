using System;

namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "DeviceMappingInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class DeviceMappingInfo : VideoOS.Platform.SDK.Interface.IDeviceMappingInfo
    {

        private Guid DeviceAField;

        private Guid DeviceBField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid DeviceA
        {
            get
            {
                return DeviceAField;
            }
            set
            {
                DeviceAField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid DeviceB
        {
            get
            {
                return DeviceBField;
            }
            set
            {
                DeviceBField = value;
            }
        }

    }
}
