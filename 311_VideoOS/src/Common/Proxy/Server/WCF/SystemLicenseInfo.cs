namespace VideoOS.Common.Proxy.Server.WCF
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "SystemLicenseInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class SystemLicenseInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.ISystemLicenseInfo
    {

        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private bool ExpiresField;

        private System.DateTime ExpiryDateField;

        private string[] FeaturesField;

        private bool HasLicenseField;

        private bool IsTrialLicenseField;

        private string ProductSkuField;

        private string SLCField;

        private bool hasCarePlus;

        private bool isEssential;

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Expires
        {
            get
            {
                return this.ExpiresField;
            }
            set
            {
                this.ExpiresField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ExpiryDate
        {
            get
            {
                return this.ExpiryDateField;
            }
            set
            {
                this.ExpiryDateField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string[] Features
        {
            get
            {
                return this.FeaturesField;
            }
            set
            {
                this.FeaturesField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasLicense
        {
            get
            {
                return this.HasLicenseField;
            }
            set
            {
                this.HasLicenseField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsTrialLicense
        {
            get
            {
                return this.IsTrialLicenseField;
            }
            set
            {
                this.IsTrialLicenseField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductSku
        {
            get
            {
                return this.ProductSkuField;
            }
            set
            {
                this.ProductSkuField = value;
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
        /// If true the license has 'care plus', false if the license has 'Care basic'
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasCarePlus
        {
            get
            {
                return this.hasCarePlus;
            }
            set
            {
                this.hasCarePlus = value;
            }
        }

        /// <summary>
        /// True if the license is essential version
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsEssential
        {
            get
            {
                return this.isEssential;
            }
            set
            {
                this.isEssential = value;
            }
        }
    }
}
