using System;

namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "MetadataDeviceGroupInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class MetadataDeviceGroupInfo : GroupInfo, VideoOS.Platform.SDK.Interface.IMetadataDeviceGroupInfo
    {
        private MetadataDeviceGroupInfo[] MetadataDeviceGroupsField;

        private Guid[] MetadataDevicesField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public MetadataDeviceGroupInfo[] MetadataDeviceGroups
        {
            get
            {
                return MetadataDeviceGroupsField;
            }
            set
            {
                MetadataDeviceGroupsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid[] MetadataDevices
        {
            get
            {
                return MetadataDevicesField;
            }
            set
            {
                MetadataDevicesField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IMetadataDeviceGroupInfo[] VideoOS.Platform.SDK.Interface.IMetadataDeviceGroupInfo.MetadataDeviceGroups
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IMetadataDeviceGroupInfo[] temp = MetadataDeviceGroups;

                return temp;
            }
            set
            {
                MetadataDeviceGroups = (MetadataDeviceGroupInfo[])value;
            }
        }
    }
}
