namespace VideoOS.Platform.SDK.Proxy.Server 
{
    using System.Diagnostics.CodeAnalysis;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [ExcludeFromCodeCoverage]
    public partial class CustomSetting : VideoOS.Platform.SDK.Interface.ICustomSetting
    {
        
        private CustomSettingInfo customSettingInfoField;
        
        private CustomSettingData customSettingDataField;

		#region Explicit interface implementation for ICustomSetting
		VideoOS.Platform.SDK.Interface.ICustomSettingInfo VideoOS.Platform.SDK.Interface.ICustomSetting.CustomSettingInfo { get { return CustomSettingInfo; } set { CustomSettingInfo = (CustomSettingInfo)value; } }
		VideoOS.Platform.SDK.Interface.ICustomSettingData VideoOS.Platform.SDK.Interface.ICustomSetting.CustomSettingData { get { return CustomSettingData; } set { CustomSettingData = (CustomSettingData)value; } }
		#endregion

        public CustomSettingInfo CustomSettingInfo {
            get {
                return this.customSettingInfoField;
            }
            set {
                this.customSettingInfoField = value;
            }
        }
        
        public CustomSettingData CustomSettingData {
            get {
                return this.customSettingDataField;
            }
            set {
                this.customSettingDataField = value;
            }
        }
    }
}
