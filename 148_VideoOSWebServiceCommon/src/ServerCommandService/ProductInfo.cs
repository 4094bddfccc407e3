/*
 * Carries product identity and build details returned by the client's GetProductInfo(). Identity
 * is split across a name, three Guids and an int code. The version is split across several
 * strings, so a caller builds a full version by joining MajorVersion, MinorVersion, ServiceVersion
 * and BuildNumber itself. The class is not sealed and adds no behavior beyond the serialized
 * properties.
 */
namespace VideoOS.WebService.Common.ServerCommandService {
    using System.Runtime.Serialization;

    [DataContractAttribute(Name="ProductInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.DebuggerDisplay("ProductInfo: {ProductName}")]
    public class ProductInfo {
        
        private string ProductNameField;
        
        /// <summary>
        /// ProductLine, VendorId and SubProduct are Guids compared by value, and an absent element
        /// leaves each at the Guid default.
        /// </summary>
        private System.Guid ProductLineField;
        
        private System.Guid VendorIdField;
        
        private System.Guid SubProductField;
        
        /// <summary>
        /// Version parts are strings, so they compare as text: "10".CompareTo("9") is negative
        /// because '1' sorts before '9'. Parse each part to an int before comparing, and expect
        /// null when a part is absent.
        /// </summary>
        private string MajorVersionField;
        
        private string MinorVersionField;
        
        private string ServiceVersionField;
        
        private string BuildConfigurationField;
        
        private string BuildNumberField;
        
        /// <summary>
        /// An absent element leaves DateTime.MinValue, which is not a real build date.
        /// </summary>
        private System.DateTime BuildDateField;
        
        /// <summary>
        /// A plain int that this class maps to no names and does not interpret.
        /// </summary>
        private int ProductCodeField;
        
        /// <summary>
        /// SLC also appears on SystemLicenseInfo. The two are separate strings, and nothing here
        /// keeps them in step.
        /// </summary>
        private string SLCField;
        
        [DataMemberAttribute()]
        public string ProductName {
            get {
                return this.ProductNameField;
            }
            set {
                this.ProductNameField = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.Guid ProductLine {
            get {
                return this.ProductLineField;
            }
            set {
                this.ProductLineField = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.Guid VendorId {
            get {
                return this.VendorIdField;
            }
            set {
                this.VendorIdField = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.Guid SubProduct {
            get {
                return this.SubProductField;
            }
            set {
                this.SubProductField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string MajorVersion {
            get {
                return this.MajorVersionField;
            }
            set {
                this.MajorVersionField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string MinorVersion {
            get {
                return this.MinorVersionField;
            }
            set {
                this.MinorVersionField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string ServiceVersion {
            get {
                return this.ServiceVersionField;
            }
            set {
                this.ServiceVersionField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string BuildConfiguration {
            get {
                return this.BuildConfigurationField;
            }
            set {
                this.BuildConfigurationField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string BuildNumber {
            get {
                return this.BuildNumberField;
            }
            set {
                this.BuildNumberField = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.DateTime BuildDate {
            get {
                return this.BuildDateField;
            }
            set {
                this.BuildDateField = value;
            }
        }
        
        [DataMemberAttribute()]
        public int ProductCode {
            get {
                return this.ProductCodeField;
            }
            set {
                this.ProductCodeField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string SLC {
            get {
                return this.SLCField;
            }
            set {
                this.SLCField = value;
            }
        }
    }
}
