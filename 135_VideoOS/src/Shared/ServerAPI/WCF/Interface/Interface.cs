using System;
using System.ComponentModel;
using VideoOS.Shared.ServerAPI.WCF.Interface;
using VideoOS.Shared.ServerAPI.Interface.RecorderAPI;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.WCF.Interface
{
    /// <summary>
    /// Authorization Action Type
    /// </summary>
    public enum AuthorizationActionType
    {
        /// <summary>
        /// This action type is for login
        /// </summary>
        Login = 0, // This is for login
    }

    /// <summary>
    /// BookmarkCreateCompletedEventHandler - delegate declaration.
    /// </summary>
    public delegate void BookmarkCreateCompletedEventHandler(object sender, IBookmarkCreateCompletedEventArgs e);

    /// <summary>
    /// BookmarkDeleteCompletedEventHandler - delegate declaration.
    /// </summary>
    public delegate void BookmarkDeleteCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

    /// <summary>
    /// BookmarkGetCompletedEventHandler - delegate declaration.
    /// </summary>
    public delegate void BookmarkGetCompletedEventHandler(object sender, IBookmarkGetCompletedEventArgs e);

    /// <summary>
    /// BookmarkGetNewReferenceCompletedEventHandler - delegate declaration.
    /// </summary>
    public delegate void BookmarkGetNewReferenceCompletedEventHandler(object sender, IBookmarkGetNewReferenceCompletedEventArgs e);

    /// <summary>
    /// BookmarkSearchFromBookmarkCompletedEventHandler - delegate declaration.
    /// </summary>
    public delegate void BookmarkSearchFromBookmarkCompletedEventHandler(object sender, IBookmarkSearchFromBookmarkCompletedEventArgs e);

    /// <summary>
    /// BookmarkSearchTimeCompletedEventHandler - delegate declaration.
    /// </summary>
    public delegate void BookmarkSearchTimeCompletedEventHandler(object sender, IBookmarkSearchTimeCompletedEventArgs e);

    /// <summary>
    /// BookmarkUpdateCompletedEventHandler - delegate declaration.
    /// </summary>
    public delegate void BookmarkUpdateCompletedEventHandler(object sender, IBookmarkUpdateCompletedEventArgs e);

    /// <summary>
    /// CreatePresetCompletedEventHandler- delegate declaration.
    /// </summary>
    public delegate void CreatePresetCompletedEventHandler(object sender, ICreatePresetCompletedEventArgs e);

    /// <summary>
    /// DeletePresetCompletedEventHandler - delegate declaration.
    /// </summary>
    public delegate void DeletePresetCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

    /// <summary>
    /// EventTriggerCompletedEventHandler - delegate declaration.
    /// </summary>
    public delegate void EventTriggerCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

    /// <summary>
    /// EventTriggerWithMetadataCompletedEventHandler - delegate declaration.
    /// </summary>
    public delegate void EventTriggerWithMetadataCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

    /// <summary>
    /// GetClientProfileCompletedEventHandler - delegate declaration.
    /// </summary>
    public delegate void GetClientProfileCompletedEventHandler(object sender, IGetClientProfileCompletedEventArgs e);

    /// <summary>
    /// GetConfigurationCompletedEventHandler - delegate declaration.
    /// </summary>
    public delegate void GetConfigurationCompletedEventHandler(object sender, IGetConfigurationCompletedEventArgs e);

    /// <summary>
    /// GetCustomSettingDataGlobalCompletedEventHandler - delegate declaration.
    /// </summary>
    public delegate void GetCustomSettingDataGlobalCompletedEventHandler(object sender, IGetCustomSettingDataGlobalCompletedEventArgs e);

    /// <summary>
    /// GetCustomSettingDataUserCompletedEventHandler - delegate declaration.
    /// </summary>
    public delegate void GetCustomSettingDataUserCompletedEventHandler(object sender, IGetCustomSettingDataUserCompletedEventArgs e);

    /// <summary>
    /// GetPresetsCompletedEventHandler - delegate declaration.
    /// </summary>
    public delegate void GetPresetsCompletedEventHandler(object sender, IGetPresetsCompletedEventArgs e);

    /// <summary>
    /// GetProductInfoCompletedEventHandler - delegate declaration.
    /// </summary>
    public delegate void GetProductInfoCompletedEventHandler(object sender, IGetProductInfoCompletedEventArgs e);

    /// <summary>
    /// GetServerVersionCompletedEventHandler - delegate declaration.
    /// </summary>
    public delegate void GetServerVersionCompletedEventHandler(object sender, IGetServerVersionCompletedEventArgs e);

    /// <summary>
    /// GetSmartClientVersionCompletedEventHandler - delegate declaration.
    /// </summary>
    public delegate void GetSmartClientVersionCompletedEventHandler(object sender, IGetSmartClientVersionCompletedEventArgs e);

    /// <summary>
    /// GetSystemLicenseInfoCompletedEventHandler - delegate declaration.
    /// </summary>
    public delegate void GetSystemLicenseInfoCompletedEventHandler(object sender, IGetSystemLicenseInfoCompletedEventArgs e);

    /// <summary>
    /// GetUserInfoCompletedEventHandler - delegate declaration.
    /// </summary>
    public delegate void GetUserInfoCompletedEventHandler(object sender, IGetUserInfoCompletedEventArgs e);

    /// <summary>
    /// GetVmoServicesListCompletedEventHandler - delegate declaration.
    /// </summary>
    public delegate void GetVmoServicesListCompletedEventHandler(object sender, IGetVmoServicesListCompletedEventArgs e);
    
    /// <summary>
    /// The base interface of all AsyncCompletedEventArgs
    /// </summary>
    public interface IAsyncCompletedEventArgs
    {
        /// <summary>
        /// True if operation was cancelled
        /// </summary>
        bool Cancelled { get; }

        /// <summary>
        /// Null if no exception and operation completed normally; non-Null if the operation failed.
        /// </summary>
        Exception Error { get; }

        /// <summary>
        /// The unique identifier for the asynchronous task.
        /// </summary>
        object UserState { get; }
    }
}
