using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Data
{
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContract(Name="Zone", Namespace="urn:calbevia-systems")]
    public class Zone : IExtensibleDataObject
    {
        private ExtensionDataObject extensionDataField;
        
        private string ZoneNameField;

        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
        
        [DataMember(EmitDefaultValue=false)]
        public string ZoneName
        {
            get
            {
                return this.ZoneNameField;
            }
            set
            {
                this.ZoneNameField = value;
            }
        }
    }
}
