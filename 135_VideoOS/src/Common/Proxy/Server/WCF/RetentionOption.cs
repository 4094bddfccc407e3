namespace VideoOS.Common.Proxy.Server.WCF {
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="RetentionOption", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class RetentionOption : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRetentionOption
    {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private RetentionOptionType RetentionOptionTypeField;
        
        private int RetentionUnitsField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public RetentionOptionType RetentionOptionType {
            get {
                return this.RetentionOptionTypeField;
            }
            set {
                this.RetentionOptionTypeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int RetentionUnits {
            get {
                return this.RetentionUnitsField;
            }
            set {
                this.RetentionUnitsField = value;
            }
        }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRetentionOption.RetentionOptionType
        {
            get
            {
                switch (this.RetentionOptionType)
                {
                    case VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Unused: return VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Unused;
                    case VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Days: return VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Days;
                    case VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Weeks: return VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Weeks;
                    case VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Months: return VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Months;
                    case VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Years: return VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Years;
                    case VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.UserDefined: return VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.UserDefined;
                    case VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Indefinite: return VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Indefinite;
                    default: return VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Unused;
                }
            }
            set
            {
                switch (value)
                {
                    case VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Unused: this.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Unused; return;
                    case VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Days: this.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Days; return;
                    case VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Weeks: this.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Weeks; return;
                    case VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Months: this.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Months; return;
                    case VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Years: this.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Years; return;
                    case VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.UserDefined: this.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.UserDefined; return;
                    case VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType.Indefinite: this.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Indefinite; return;
                    default: this.RetentionOptionType = VideoOS.Common.Proxy.Server.WCF.RetentionOptionType.Unused; return;
                }
            }
        }        
    }
}
