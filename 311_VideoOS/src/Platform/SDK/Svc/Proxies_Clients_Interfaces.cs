/*
 * Declares the data and result contracts for the client-side service calls: bookmarks, client
 * profiles, custom settings, login, product info and change queries. For each asynchronous call
 * there is also a CompletedEventArgs interface whose Result property carries the typed answer. The
 * Completed event handler delegates in this namespace take these interfaces as their argument.
 * Only some result interfaces extend IAsyncCompletedEventArgs. The rest expose Result alone, so a
 * handler for those calls gets no Error, Cancelled or UserState through the interface.
 */
using System;
using System.ComponentModel;
using System.Xml;

#pragma warning disable 1591

namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Mirrors the three members of System.ComponentModel.AsyncCompletedEventArgs. A result
    /// interface that extends it therefore lets a handler check Error or Cancelled before it reads
    /// Result.
    /// </summary>
    public interface IAsyncCompletedEventArgs
    {
        bool Cancelled { get; }
        Exception Error { get; }
        object UserState { get; }
    }

    /// <summary>
    /// A bookmark keeps three separate times. The type does not order them, so code that needs
    /// TimeBegin, TimeTrigged and TimeEnd in ascending order has to check that itself.
    /// </summary>
    public interface IBookmark
    {
        Guid Id { get; set; }
        Guid DeviceId { get; set; }
        string Reference { get; set; }
        string Header { get; set; }
        string Description { get; set; }
        string User { get; set; }
        DateTime TimeBegin { get; set; }
        DateTime TimeTrigged { get; set; }
        DateTime TimeEnd { get; set; }
    }

    public interface IBookmarkReference
    {
        string Reference { get; set; }
        DateTime Time { get; set; }
    }

    /// <summary>
    /// Id is a string here, while most other identifiers in these contracts are Guid values, so
    /// comparing it with a Guid needs a conversion.
    /// </summary>
    public interface IChange
    {
        IChangeType ChangeType { get; set; }
        string Id { get; set; }
    }

    public interface IChangeType
    {
        bool Recorder { get; set; }
    }

    public interface IClientProfile
    {
        Guid Id { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        DateTime LastModified { get; set; }
        DateTime SettingsLastModified { get; set; }
        IClientProfileSetting[] ClientProfileSettings { get; set; }
    }

    public interface IClientProfileSetting
    {
        string Key { get; set; }
        string Value { get; set; }
        bool Locked { get; set; }
    }

    public interface ICustomSetting
    {
        ICustomSettingInfo CustomSettingInfo { get; set; }
        ICustomSettingData CustomSettingData { get; set; }
    }

    public interface ICustomSettingData
    {
        /// <summary>
        /// The payload is an untyped XmlNode, and the int beside it is the only version marker the
        /// type carries.
        /// </summary>
        int DataVersion { get; set; }
        XmlNode CustomSettingDataXml { get; set; }
    }

    public interface ICustomSettingInfo
    {
        Guid Id { get; set; }
        DateTime LastModifiedTime { get; set; }
        string LastModifiedUser { get; set; }
    }

    public interface IDictionaryEntry
    {
        /// <summary>
        /// Both members are typed as object, so a consumer has to cast Key and Value to whatever
        /// the service actually put there.
        /// </summary>
        object Key { get; set; }
        object Value { get; set; }
    }

    public interface IKeyValue
    {
        string Key { get; set; }
        string Value { get; set; }
    }

    public interface ILoginInfo
    {
        /// <summary>
        /// The lifetime is split into TimeToLive and a separate TimeToLiveLimited flag, so
        /// TimeToLive alone does not tell whether a limit is in force.
        /// </summary>
        string Token { get; set; }
        DateTime RegistrationTime { get; set; }
        ITimeDuration TimeToLive { get; set; }
        bool TimeToLiveLimited { get; set; }
    }

    public interface IProductInfo
    {
        string ProductName { get; set; }
        Guid ProductLine { get; set; }
        Guid VendorId { get; set; }
        Guid SubProduct { get; set; }
        /// <summary>
        /// The version parts are strings. Compared as text, "10" sorts before "9", so parse them to
        /// numbers before ordering versions.
        /// </summary>
        string MajorVersion { get; set; }
        string MinorVersion { get; set; }
        string ServiceVersion { get; set; }
        string BuildConfiguration { get; set; }
        string BuildNumber { get; set; }
        DateTime BuildDate { get; set; }
    }

    public interface IBookmarkSearchTimeCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IBookmark[] Result { get; }
    }
    public interface IBookmarkSearchFromBookmarkCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IBookmark[] Result { get; }
    }
    public interface IBookmarkGetCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IBookmark Result { get; }
    }
    public interface IBookmarkCreateCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IBookmark Result { get; }
    }
    public interface IBookmarkGetNewReferenceCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IBookmarkReference Result { get; }
    }
    public interface IBookmarkUpdateCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IBookmark Result { get; }
    }

    public interface IAlertsGetAroundWithSpanCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IAlertOccurrence[] Result { get; }
    }
   
    /// <summary>
    /// This does not extend IAsyncCompletedEventArgs, so its handler sees only the int Result, with
    /// no Error or Cancelled to check first.
    /// </summary>
    public interface IGetVersionCompletedEventArgs
    {
        int Result { get; }
    }

    public interface IGetConfigurationCompletedEventArgs
    {
        IConfigurationInfo Result { get; }
    }
   
    public interface IGetVmoServicesListCompletedEventArgs
    {
        IDictionaryEntry[] Result { get; }
    }
    public interface IGetUserInfoCompletedEventArgs
    {
        IUserInfo Result { get; }
    }

    public interface ILoginCompletedEventArgs : IAsyncCompletedEventArgs
    {
        ILoginInfo Result { get; }
    }

    public interface IQueryChangesCompletedEventArgs
    {
        IChange[] Result { get; }
    }

    public interface IQueryRecorderInfoCompletedEventArgs
    {
        IRecorderInfo Result { get; }
    }
   
    public interface IGetCustomSettingDataGlobalCompletedEventArgs
    {
        ICustomSetting Result { get; }
    }
    public interface IGetCustomSettingDataUserCompletedEventArgs
    {
        ICustomSetting Result { get; }
    }
    public interface IGetProductInfoCompletedEventArgs
    {
        IProductInfo Result { get; }
    }
    public interface IGetServerVersionCompletedEventArgs
    {
        /// <summary>
        /// The server version comes back as a String here, while IGetVersionCompletedEventArgs
        /// returns an int.
        /// </summary>
        String Result { get; }
    }

    public interface IGetViewGroupDataCompletedEventArgs
    {
        IViewGroup Result { get; }
    }

    public interface IGetViewGroupsCompletedEventArgs
    {
        IViewGroupInfo[] Result { get; }
    }

    public interface ICheckSmartClientVersionCompletedEventArgs
    {
        ISmartClientVersion Result { get; }
    }
    public interface IGetSmartClientVersionCompletedEventArgs
    {
        ISmartClientVersion Result { get; }
    }

    public interface IGetPresetsCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IPresetInfo[] Result { get; }
    }

    public interface ICreatePresetCompletedEventArgs : IAsyncCompletedEventArgs
    {
        /// <summary>
        /// The result is only a Guid, not an IPresetInfo, so the new preset's other fields are not
        /// part of it.
        /// </summary>
        Guid Result { get; }
    }

    public interface IGetClientProfileCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IClientProfile Result { get; }
    }
}

#pragma warning restore 1591
