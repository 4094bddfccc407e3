using System;

namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "InputGroupInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class InputGroupInfo : GroupInfo, VideoOS.Platform.SDK.Interface.IInputGroupInfo
    {
        private InputGroupInfo[] InputGroupsField;

        private Guid[] InputsField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public InputGroupInfo[] InputGroups
        {
            get
            {
                return InputGroupsField;
            }
            set
            {
                InputGroupsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid[] Inputs
        {
            get
            {
                return InputsField;
            }
            set
            {
                InputsField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IInputGroupInfo[] VideoOS.Platform.SDK.Interface.IInputGroupInfo.InputGroups
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IInputGroupInfo[] temp = InputGroups;

                return temp;
            }
            set
            {
                InputGroups = (InputGroupInfo[])value;
            }
        }
    }
}
