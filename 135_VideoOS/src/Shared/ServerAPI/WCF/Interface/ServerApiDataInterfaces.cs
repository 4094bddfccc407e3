#pragma warning disable 1591

namespace VideoOS.Shared.ServerAPI.WCF.Interface
{
    using System;
    using System.Xml;

    // The login, client profile and custom setting data of the WCF IServerService, as the wrappers
    // in VideoOS.Shared.ServerAPI (LoginInfo, ClientProfile, ClientProfileSetting, CustomSetting,
    // CustomSettingInfo, CustomSettingData) read them.

    public partial interface ILoginInfo
    {
        string Token { get; set; }

        DateTime RegistrationTime { get; set; }

        VideoOS.Shared.ServerAPI.Interface.ITimeDuration TimeToLive { get; set; }

        bool TimeToLiveLimited { get; set; }
    }

    public partial interface IClientProfile
    {
        Guid Id { get; set; }

        string Name { get; set; }

        string Description { get; set; }

        DateTime LastModified { get; set; }

        DateTime SettingsLastModified { get; set; }

        IClientProfileSetting[] ClientProfileSettings { get; set; }
    }

    public partial interface IClientProfileSetting
    {
        string Key { get; set; }

        string Value { get; set; }

        bool Locked { get; set; }
    }

    public partial interface ICustomSetting
    {
        ICustomSettingInfo CustomSettingInfo { get; }

        ICustomSettingData CustomSettingData { get; }
    }

    public partial interface ICustomSettingInfo
    {
        Guid Id { get; }

        DateTime LastModifiedTime { get; }

        string LastModifiedUser { get; }
    }

    public partial interface ICustomSettingData
    {
        int DataVersion { get; }

        /// <summary>
        /// The setting's XML document; null when the setting holds none.
        /// </summary>
        XmlNode CustomSettingDataXml { get; }
    }
}

#pragma warning restore 1591
