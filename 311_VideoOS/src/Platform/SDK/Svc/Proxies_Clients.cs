using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

namespace VideoOS.Platform.SDK.Interface
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void BookmarkSearchTimeCompletedEventHandler(object sender, IBookmarkSearchTimeCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void BookmarkSearchFromBookmarkCompletedEventHandler(object sender, IBookmarkSearchFromBookmarkCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void BookmarkGetCompletedEventHandler(object sender, IBookmarkGetCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void BookmarkCreateCompletedEventHandler(object sender, IBookmarkCreateCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void BookmarkGetNewReferenceCompletedEventHandler(object sender, IBookmarkGetNewReferenceCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void BookmarkUpdateCompletedEventHandler(object sender, IBookmarkUpdateCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void BookmarkDeleteCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void AlertsGetAroundWithSpanCompletedEventHandler(object sender, IAlertsGetAroundWithSpanCompletedEventArgs e);

    /// <remarks/>
    public enum EventSource
    {
        /// <remarks/>
        Undefined = 0,
        /// <remarks/>
        Device = 1,
        /// <remarks/>
        External = 2,
        /// <remarks/>
        Hardware = 3,
        /// <remarks/>
        Recorder = 4,
        /// <remarks/>
        Server = 5,
        /// <remarks/>
        System = 6,
        /// <remarks/>
        Timer = 7
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void EventTriggerCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void EventTriggerWithMetadataCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void GetVersionCompletedEventHandler(object sender, IGetVersionCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void GetConfigurationCompletedEventHandler(object sender, IGetConfigurationCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void GetVmoServicesListCompletedEventHandler(object sender, IGetVmoServicesListCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void GetUserInfoCompletedEventHandler(object sender, IGetUserInfoCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void GetCustomSettingDataGlobalCompletedEventHandler(object sender, IGetCustomSettingDataGlobalCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void GetCustomSettingDataUserCompletedEventHandler(object sender, IGetCustomSettingDataUserCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void GetProductInfoCompletedEventHandler(object sender, IGetProductInfoCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void GetServerVersionCompletedEventHandler(object sender, IGetServerVersionCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void GetViewGroupDataCompletedEventHandler(object sender, IGetViewGroupDataCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void GetViewGroupsCompletedEventHandler(object sender, IGetViewGroupsCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void CheckSmartClientVersionCompletedEventHandler(object sender, ICheckSmartClientVersionCompletedEventArgs e);
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void GetSmartClientVersionCompletedEventHandler(object sender, IGetSmartClientVersionCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void GetPresetsCompletedEventHandler(object sender, IGetPresetsCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void CreatePresetCompletedEventHandler(object sender, ICreatePresetCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void DeletePresetCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    public delegate void GetClientProfileCompletedEventHandler(object sender, IGetClientProfileCompletedEventArgs e);
}

#pragma warning restore 1591
