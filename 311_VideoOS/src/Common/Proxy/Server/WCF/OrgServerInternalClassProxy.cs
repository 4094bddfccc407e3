namespace VideoOS.Common.Proxy.Server.WCF {
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="CustomSettingInternal", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Common.Proxy.Server")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class CustomSettingInternal : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.ICustomSetting {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private CustomSettingInternalData CustomSettingDataField;
        
        private CustomSettingInfo CustomSettingInfoField;
        
            /// <summary>
            /// The extra serialization data
            /// </summary>
            public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
                get {
                    return this.extensionDataField;
                }
                set {
                    this.extensionDataField = value;
                }
            }

            /// <summary>
            /// Serialized setting data (non progress setting)
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute()]
            public CustomSettingInternalData CustomSettingData {
                get {
                    return this.CustomSettingDataField;
                }
                set {
                    this.CustomSettingDataField = value;
                }
            }

            /// <summary>
            /// Serialized setting data (progress setting)
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute()]
            public CustomSettingInfo CustomSettingInfo {
                get {
                    return this.CustomSettingInfoField;
                }
                set {
                    this.CustomSettingInfoField = value;
                }
            }

        VideoOS.Platform.SDK.Interface.ICustomSettingInfo VideoOS.Platform.SDK.Interface.ICustomSetting.CustomSettingInfo
        {
            get
            {
                return CustomSettingInfo;
            }
            set
            {
                CustomSettingInfo = (CustomSettingInfo)value;
            }
        }
        VideoOS.Platform.SDK.Interface.ICustomSettingData VideoOS.Platform.SDK.Interface.ICustomSetting.CustomSettingData
        {
            get
            {
                return CustomSettingData;
            }
            set
            {
                CustomSettingData = (CustomSettingInternalData)value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="CustomSettingInternalData", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Common.Proxy.Server")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class CustomSettingInternalData : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.ICustomSettingData {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string CustomSettingDataXmlField;
        
        private int DataVersionField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CustomSettingDataXml {
            get {
                return this.CustomSettingDataXmlField;
            }
            set {
                this.CustomSettingDataXmlField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DataVersion {
            get {
                return this.DataVersionField;
            }
            set {
                this.DataVersionField = value;
            }
        }

        System.Xml.XmlNode VideoOS.Platform.SDK.Interface.ICustomSettingData.CustomSettingDataXml
        {
            get
            {
                return Utilities.Xml.SafeXmlDocument.LoadXml(CustomSettingDataXml).FirstChild;
            }
            set
            {
                if (value != null)
                {
                    if (value.Attributes != null && value.Attributes["xmlns"] == null)
                    {
                        if (value is System.Xml.XmlElement xmlElement) 
                        {
                            xmlElement.SetAttribute("xmlns", "");
                        }
                    }
                    CustomSettingDataXml = value.OuterXml;
                }
            }
        }
    }
}
