namespace VideoOS.Common.Proxy.Server.WCF
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "ProductInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class ProductInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IProductInfo
    {

        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private string BuildConfigurationField;

        private System.DateTime BuildDateField;

        private string BuildNumberField;

        private string MajorVersionField;

        private string MinorVersionField;

        private System.Guid ProductLineField;

        private string ProductNameField;

        private string ServiceVersionField;

        private System.Guid SubProductField;

        private System.Guid VendorIdField;
        
        private int ProductCodeField;

        private string SLCField;

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string BuildConfiguration
        {
            get
            {
                return this.BuildConfigurationField;
            }
            set
            {
                this.BuildConfigurationField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime BuildDate
        {
            get
            {
                return this.BuildDateField;
            }
            set
            {
                this.BuildDateField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string BuildNumber
        {
            get
            {
                return this.BuildNumberField;
            }
            set
            {
                this.BuildNumberField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string MajorVersion
        {
            get
            {
                return this.MajorVersionField;
            }
            set
            {
                this.MajorVersionField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string MinorVersion
        {
            get
            {
                return this.MinorVersionField;
            }
            set
            {
                this.MinorVersionField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ProductLine
        {
            get
            {
                return this.ProductLineField;
            }
            set
            {
                this.ProductLineField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductName
        {
            get
            {
                return this.ProductNameField;
            }
            set
            {
                this.ProductNameField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ServiceVersion
        {
            get
            {
                return this.ServiceVersionField;
            }
            set
            {
                this.ServiceVersionField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SubProduct
        {
            get
            {
                return this.SubProductField;
            }
            set
            {
                this.SubProductField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid VendorId
        {
            get
            {
                return this.VendorIdField;
            }
            set
            {
                this.VendorIdField = value;
            }
        }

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


        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ProductCode
        {
            get
            {
                return this.ProductCodeField;
            }
            set
            {
                this.ProductCodeField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string SLC
        {
            get
            {
                return this.SLCField;
            }
            set
            {
                this.SLCField = value;
            }
        }
    }
}
