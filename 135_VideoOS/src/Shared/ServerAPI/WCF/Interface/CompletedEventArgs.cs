#pragma warning disable 1591

namespace VideoOS.Shared.ServerAPI.WCF.Interface
{
    using System;

    // The completion interfaces of the WCF IServerService's asynchronous calls (see the delegates
    // in Interface.cs): each gives the call's result as the interface type of the sync call.

    public partial interface IRestrictedMediaLiveUpdateCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IRestrictedMediaLiveResult Result { get; }

        /// <summary>
        /// Settable, unlike Result, so whoever handles the completion can fill in the devices of a
        /// failed live call; the delete pair below has the same shape.
        /// </summary>
        IFailedRestrictedMediaLiveResult FailureInfo { get; set; }
    }

    public partial interface IRestrictedMediaLiveQueryAllCompletedEventArgs : IAsyncCompletedEventArgs
    {
        /// <summary>
        /// A read-only collection rather than an array, so a consumer cannot replace entries of the
        /// returned list through it.
        /// </summary>
        System.Collections.ObjectModel.ReadOnlyCollection<IRestrictedMediaLive> Result { get; }
    }

    public partial interface IRestrictedMediaLiveDeleteCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IRestrictedMediaLiveResult Result { get; }

        IFailedRestrictedMediaLiveResult FailureInfo { get; set; }
    }

    public partial interface IQueryRecorderInfoCompletedEventArgs : IAsyncCompletedEventArgs
    {
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRecorderInfo Result { get; }
    }

    public partial interface IQueryChangesCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IChange[] Result { get; }
    }

    public partial interface ILoginCompletedEventArgs : IAsyncCompletedEventArgs
    {
        ILoginInfo Result { get; }
    }

    public partial interface IGetUserInfoCompletedEventArgs : IAsyncCompletedEventArgs
    {
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IUserInfo Result { get; }
    }

    public partial interface IGetSmartClientVersionCompletedEventArgs : IAsyncCompletedEventArgs
    {
        ISmartClientVersion Result { get; }
    }

    public partial interface IGetServerVersionCompletedEventArgs : IAsyncCompletedEventArgs
    {
        string Result { get; }
    }

    public partial interface IGetProductInfoCompletedEventArgs : IAsyncCompletedEventArgs
    {
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IProductInfo Result { get; }
    }

    public partial interface IGetCustomSettingDataUserCompletedEventArgs : IAsyncCompletedEventArgs
    {
        ICustomSetting Result { get; }
    }

    public partial interface IGetCustomSettingDataGlobalCompletedEventArgs : IAsyncCompletedEventArgs
    {
        ICustomSetting Result { get; }
    }

    public partial interface IGetConfigurationCompletedEventArgs : IAsyncCompletedEventArgs
    {
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo Result { get; }
    }

    public partial interface IGetClientProfileCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IClientProfile Result { get; }
    }

    public partial interface ICreatePresetCompletedEventArgs : IAsyncCompletedEventArgs
    {
        /// <summary>
        /// The new preset's id; Guid is a value type, so this Result can never be null as the
        /// interface-typed results can.
        /// </summary>
        System.Guid Result { get; }
    }

    public partial interface IGetSystemLicenseInfoCompletedEventArgs : IAsyncCompletedEventArgs
    {
        ISystemLicenseInfo Result { get; }
    }

    public partial interface IGetPresetsCompletedEventArgs : IAsyncCompletedEventArgs
    {
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPresetInfo[] Result { get; }
    }
}

#pragma warning restore 1591
