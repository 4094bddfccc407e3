using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;



namespace VideoOS.ICPSyvenexDriver.Proxies.Server {
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void AlertsGetAroundWithSpanCompletedEventHandler(object sender, AlertsGetAroundWithSpanCompletedEventArgs e);

    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum AuthorizationActionType {
        
        /// <remarks/>
        None,
        
        /// <remarks/>
        LogOn,
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void AuthorizeCompletedEventHandler(object sender, AuthorizeCompletedEventArgs e);

    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void BookmarkCreateCompletedEventHandler(object sender, BookmarkCreateCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void BookmarkDeleteCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void BookmarkGetCompletedEventHandler(object sender, BookmarkGetCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void BookmarkGetNewReferenceCompletedEventHandler(object sender, BookmarkGetNewReferenceCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void BookmarkSearchFromBookmarkCompletedEventHandler(object sender, BookmarkSearchFromBookmarkCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void BookmarkSearchTimeCompletedEventHandler(object sender, BookmarkSearchTimeCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void BookmarkUpdateCompletedEventHandler(object sender, BookmarkUpdateCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void CheckSmartClientVersionCompletedEventHandler(object sender, CheckSmartClientVersionCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void CreatePresetCompletedEventHandler(object sender, CreatePresetCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void DeletePresetCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public enum EventSource {
        /// <remarks/>
        Undefined,
        
        /// <remarks/>
        Device,
        
        /// <remarks/>
        External,
        
        /// <remarks/>
        Hardware,
        
        /// <remarks/>
        Recorder,
        
        /// <remarks/>
        Server,
        
        /// <remarks/>
        System,
        
        /// <remarks/>
        Timer,
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void EventTriggerCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void EventTriggerWithMetadataCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void GetClientProfileCompletedEventHandler(object sender, GetClientProfileCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void GetConfigurationCompletedEventHandler(object sender, GetConfigurationCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void GetCustomSettingDataGlobalCompletedEventHandler(object sender, GetCustomSettingDataGlobalCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void GetCustomSettingDataUserCompletedEventHandler(object sender, GetCustomSettingDataUserCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void GetPresetsCompletedEventHandler(object sender, GetPresetsCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void GetProductInfoCompletedEventHandler(object sender, GetProductInfoCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void GetServerVersionCompletedEventHandler(object sender, GetServerVersionCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void GetSmartClientVersionCompletedEventHandler(object sender, GetSmartClientVersionCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void GetSystemLicenseInfoCompletedEventHandler(object sender, GetSystemLicenseInfoCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void GetUserInfoCompletedEventHandler(object sender, GetUserInfoCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void GetVersionCompletedEventHandler(object sender, GetVersionCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void GetViewGroupDataCompletedEventHandler(object sender, GetViewGroupDataCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void GetViewGroupsCompletedEventHandler(object sender, GetViewGroupsCompletedEventArgs e);
    
    /// <remarks/>
    [GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    public delegate void GetVmoServicesListCompletedEventHandler(object sender, GetVmoServicesListCompletedEventArgs e);
}
