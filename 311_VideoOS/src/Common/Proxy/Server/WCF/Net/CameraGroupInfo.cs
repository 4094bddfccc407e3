using System;

namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "CameraGroupInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class CameraGroupInfo : GroupInfo, VideoOS.Platform.SDK.Interface.ICameraGroupInfo
    {
        private CameraGroupInfo[] CameraGroupsField;

        private Guid[] CamerasField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public CameraGroupInfo[] CameraGroups
        {
            get
            {
                return CameraGroupsField;
            }
            set
            {
                CameraGroupsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid[] Cameras
        {
            get
            {
                return CamerasField;
            }
            set
            {
                CamerasField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.ICameraGroupInfo[] VideoOS.Platform.SDK.Interface.ICameraGroupInfo.CameraGroups
        {
            get
            {
                VideoOS.Platform.SDK.Interface.ICameraGroupInfo[] temp = CameraGroups;

                return temp;
            }
            set
            {
                CameraGroups = (CameraGroupInfo[])value;
            }
        }
    }
}
