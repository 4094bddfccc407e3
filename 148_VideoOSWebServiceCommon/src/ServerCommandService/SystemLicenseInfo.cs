/*
 * Summarizes the system license as returned by the client's GetSystemLicenseInfo(): presence and
 * trial flags, identifying strings, an expiry and a list of feature names.
 */
namespace VideoOS.WebService.Common.ServerCommandService {
    using System.Runtime.Serialization;

    [DataContractAttribute(Name="SystemLicenseInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.DebuggerDisplay("SystemLicenseInfo: {SLC}")]
    public class SystemLicenseInfo {
        
        /// <summary>
        /// HasLicense and IsTrialLicense are separate bools, and nothing here ties one to the
        /// other.
        /// </summary>
        private bool HasLicenseField;
        
        private bool IsTrialLicenseField;
        
        /// <summary>
        /// SLC and SLCEnvironment are opaque strings stored as received.
        /// </summary>
        private string SLCField;
        
        private string SLCEnvironmentField;
        
        private string ProductSkuField;
        
        /// <summary>
        /// ExpiryDate is a plain DateTime that is set even when Expires is false, so read Expires
        /// first. An absent date arrives as DateTime.MinValue.
        /// </summary>
        private bool ExpiresField;
        
        private System.DateTime ExpiryDateField;
        
        /// <summary>
        /// Feature names arrive as a string array that is null, not empty, when omitted. A test
        /// such as Features != null &amp;&amp; Array.IndexOf(Features, name) &gt;= 0 covers both
        /// cases.
        /// </summary>
        private string[] FeaturesField;
        
        [DataMemberAttribute()]
        public bool HasLicense {
            get {
                return this.HasLicenseField;
            }
            set {
                this.HasLicenseField = value;
            }
        }
        
        [DataMemberAttribute()]
        public bool IsTrialLicense {
            get {
                return this.IsTrialLicenseField;
            }
            set {
                this.IsTrialLicenseField = value;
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
        
        [DataMemberAttribute()]
        public string SLCEnvironment {
            get {
                return this.SLCEnvironmentField;
            }
            set {
                this.SLCEnvironmentField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string ProductSku {
            get {
                return this.ProductSkuField;
            }
            set {
                this.ProductSkuField = value;
            }
        }
        
        [DataMemberAttribute()]
        public bool Expires {
            get {
                return this.ExpiresField;
            }
            set {
                this.ExpiresField = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.DateTime ExpiryDate {
            get {
                return this.ExpiryDateField;
            }
            set {
                this.ExpiryDateField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string[] Features {
            get {
                return this.FeaturesField;
            }
            set {
                this.FeaturesField = value;
            }
        }
    }
}
