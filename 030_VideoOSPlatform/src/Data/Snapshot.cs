using System.Runtime.Serialization;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// A snapshot reference containing an optional image(JPEG) as byte array.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "Snapshot", Namespace = "urn:calbevia-systems")]
    public class Snapshot : System.Runtime.Serialization.IExtensibleDataObject
    {
        /// <summary>
        ///  Local data extension framework
        /// </summary>
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        /// <summary>
        /// The offset to take the snapshot from (only used for JPEG)
        /// </summary>
        private int TimeOffsetField;
        /// <summary>
        /// Snapshot width in pixels
        /// </summary>
        private uint WidthField;
        /// <summary>
        /// Snapshot height in pixels
        /// </summary>
        private uint HeightField;
        /// <summary>
        /// Has overlay flag
        /// </summary>
        private bool HasOverlayField;
        /// <summary>
        /// Size in bytes
        /// </summary>
        private uint SizeInBytesField;
        /// <summary>
        /// Data
        /// </summary>
        private byte[] ImageField;
        /// <summary>
        /// If set, path to the saved snapshot
        /// </summary>
        private string PathField;
        /// <summary>
        /// Source for snapshot. Can be one of these types: camera (or none), full (full frame JPEG from camera), object (zoomed thumbnail), aux (non camera snapshot)
        /// </summary>
        private FQID FQIDField;
        /// <summary>
        ///  Return and set the local data extension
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
        /// The offset to take the snapshot from (only used for JPEG)
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = true)]
        public int TimeOffset
        {
            get
            {
                return this.TimeOffsetField;
            }
            set
            {
                this.TimeOffsetField = value;
            }
        }

        /// <summary>
        /// Snapshot width in pixels
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public uint Width
        {
            get
            {
                return this.WidthField;
            }
            set
            {
                this.WidthField = value;
            }
        }

        /// <summary>
        /// Snapshot height in pixels
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 2)]
        public uint Height
        {
            get
            {
                return this.HeightField;
            }
            set
            {
                this.HeightField = value;
            }
        }

        /// <summary>
        /// Has overlay flag
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 3)]
        public bool HasOverlay
        {
            get
            {
                return this.HasOverlayField;
            }
            set
            {
                this.HasOverlayField = value;
            }
        }

        /// <summary>
        /// Size in bytes
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 4)]
        public uint SizeInBytes
        {
            get
            {
                return this.SizeInBytesField;
            }
            set
            {
                this.SizeInBytesField = value;
            }
        }

        /// <summary>
        /// Data
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 5)]
        public byte[] Image
        {
            get
            {
                return this.ImageField;
            }
            set
            {
                this.ImageField = value;
            }
        }

        /// <summary>
        /// If set, path to the saved snapshot
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 6)]
        public string Path
        {
            get
            {
                return this.PathField;
            }
            set
            {
                this.PathField = value;
            }
        }

        /// <summary>
        /// Source for snapshot. Can be one of these types: camera (or none), full (full frame JPEG from camera), object (zoomed thumbnail), aux (non camera snapshot)
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false, Order = 7)]
        public VideoOS.Platform.FQID FQID
        {
            get
            {
                return this.FQIDField;
            }
            set
            {
                this.FQIDField = value;
            }
        }
    }

}
