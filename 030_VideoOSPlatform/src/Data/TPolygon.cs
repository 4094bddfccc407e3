using System.Runtime.Serialization;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Polygon defines a closed or non-closed Polygon with lines and a potential fill color.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "TPolygon", Namespace = "urn:calbevia-systems")]
    public class TPolygon : System.Runtime.Serialization.IExtensibleDataObject
    {
        /// <summary>
        ///  Local data extension framework
        /// </summary>
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        /// <summary>
        ///  Local Member for Closed
        /// </summary>
        private bool ClosedField;
        /// <summary>
        ///  Local Member for Color
        /// </summary>
        private TColor ColorField;
        /// <summary>
        ///  Local Member for FillColor 
        /// </summary>
        private TColor FillColorField;
        /// <summary>
        ///  Local Member for PointList
        /// </summary>
        private PointList PointListField;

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
        /// Defines a closed polygon.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public bool Closed
        {
            get
            {
                return this.ClosedField;
            }
            set
            {
                this.ClosedField = value;
            }
        }
        /// <summary>
        /// Line color
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public VideoOS.Platform.Data.TColor Color
        {
            get
            {
                return this.ColorField;
            }
            set
            {
                this.ColorField = value;
            }
        }
        /// <summary>
        /// Polygon fill-color
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public VideoOS.Platform.Data.TColor FillColor
        {
            get
            {
                return this.FillColorField;
            }
            set
            {
                this.FillColorField = value;
            }
        }
        /// <summary>
        /// Point-list defining the polygon
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public VideoOS.Platform.Data.PointList PointList
        {
            get
            {
                return this.PointListField;
            }
            set
            {
                this.PointListField = value;
            }
        }
    }
}
