using System.Runtime.Serialization;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// ARGB color definition. (Separate definition to avoid Drawing namespace reference).
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "TColor", Namespace = "urn:calbevia-systems")]
    public class TColor : System.Runtime.Serialization.IExtensibleDataObject
    {

        /// <summary>
        ///  Data extension framework support.
        /// </summary>
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        /// <summary>
        /// Alpha - 0-255
        /// </summary>
        private byte AField;
        /// <summary>
        /// Red - 0-255
        /// </summary>
        private byte RField;
        /// <summary>
        /// Green - 0-255
        /// </summary>
        private byte GField;
        /// <summary>
        /// Blue - 0-255
        /// </summary>
        private byte BField;
        /// <summary>
        /// Returns and sets the local data extension.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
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

        /// <summary>
        /// Alpha - 0(Transparent)-255(Fully visible color).
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
        public byte A
        {
            get
            {
                return this.AField;
            }
            set
            {
                this.AField = value;
            }
        }

        /// <summary>
        /// Red - 0-255
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
        public byte R
        {
            get
            {
                return this.RField;
            }
            set
            {
                this.RField = value;
            }
        }

        /// <summary>
        /// Green - 0-255
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true, Order = 2)]
        public byte G
        {
            get
            {
                return this.GField;
            }
            set
            {
                this.GField = value;
            }
        }

        /// <summary>
        /// Blue - 0-255
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true, Order = 3)]
        public byte B
        {
            get
            {
                return this.BField;
            }
            set
            {
                this.BField = value;
            }
        }
    }
}
