/*
 * Declares the data shapes that the server command service exchanges about changes, marked data,
 * restricted media, bookmarks and device faults, plus the completion arguments of their
 * asynchronous calls. A result object pairs the main payload with per-device faults and warnings
 * and an overall status, so one call can report different outcomes for different devices. Marked
 * data members are settable, while restricted media and failover members are get-only. Marked data
 * results use the local ResultStatus, whereas restricted media results use the platform's
 * RestrictedMediaResultStatus.
 */
#pragma warning disable 1591

namespace VideoOS.Shared.ServerAPI.WCF.Interface
{
    using System;
    using System.Collections.ObjectModel;

    // The data interfaces of the server command service (WCF) that the proxy's data contracts
    // implement and that the wrappers in VideoOS.Shared.ServerAPI (Change, MarkedData,
    // RestrictedMedia..., FaultDevice) and the converters read.

    /// <summary>
    /// The outcome of a marked data call, as the server reports it.
    /// </summary>
    public enum ResultStatus
    {
        /// <summary>
        /// Zero is the default of an unset enum field, so a status the server never filled in reads
        /// as Undefined rather than Success.
        /// </summary>
        Undefined = 0,
        Success = 1,
        Failed = 2,
        PartlySuccess = 3,
        MarkedDataNotFound = 4,
        FeatureNotLicensed = 5,
        RecorderNotFound = 6,
        ManagementServerUnavailable = 7,
        Unauthorized = 8
    }

    public partial interface IChange
    {
        /// <summary>
        /// Id is a string here, not a Guid like most other identifiers in these interfaces.
        /// </summary>
        IChangeType ChangeType { get; set; }

        string Id { get; set; }

        DateTime Time { get; set; }
    }

    public partial interface IChangeType
    {
        /// <summary>
        /// True when the change concerns a recorder's configuration.
        /// </summary>
        bool Recorder { get; set; }
    }

    public partial interface IDictionaryEntry
    {
        /// <summary>
        /// Key and Value are untyped, so a reader must cast each to the type it expects; the VMO
        /// services list comes back as an array of these.
        /// </summary>
        object Key { get; set; }

        object Value { get; set; }
    }

    public partial interface IFaultDevice
    {
        /// <summary>
        /// The device the fault refers to; ErrorCode and Message describe the fault.
        /// </summary>
        Guid DeviceId { get; set; }

        /// <summary>
        /// A numeric code and a text per device, so one call can report a different failure for
        /// each device it touched.
        /// </summary>
        int ErrorCode { get; set; }

        string Message { get; set; }
    }

    public partial interface IFailoverServerInfo
    {
        /// <summary>
        /// Get-only: through this interface a failover server's id, name and enabled flag can be
        /// read but never set.
        /// </summary>
        Guid Id { get; }

        string Name { get; }

        bool Enabled { get; }
    }

    public partial interface IMarkedData
    {
        DateTime Created { get; set; }

        string Description { get; set; }

        Guid[] DeviceIds { get; set; }

        /// <summary>
        /// EndTime and StartTime bound a span, but nothing in an interface enforces that StartTime
        /// comes first.
        /// </summary>
        DateTime EndTime { get; set; }

        string Header { get; set; }

        /// <summary>
        /// The Guid identity, kept apart from Reference, which is a string that
        /// IMarkedDataReference hands out together with a time.
        /// </summary>
        Guid Id { get; set; }

        DateTime LastModified { get; set; }

        string Reference { get; set; }

        DateTime RetentionExpire { get; set; }

        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRetentionOption RetentionOption { get; set; }

        long RetentionSize { get; set; }

        DateTime StartTime { get; set; }

        DateTime TagTime { get; set; }

        bool UseRetention { get; set; }

        string User { get; set; }
    }

    public partial interface IMarkedDataReference
    {
        string Reference { get; set; }

        DateTime Time { get; set; }
    }

    public partial interface IMarkedDataResult
    {
        /// <summary>
        /// Per-device outcomes of one call are arrays here, but ReadOnlyCollections in the
        /// restricted media results.
        /// </summary>
        IFaultDevice[] FaultDevices { get; set; }

        IMarkedData MarkedData { get; set; }

        ResultStatus Status { get; set; }

        IWarningDevice[] WarningDevices { get; set; }
    }

    public partial interface IRestrictedMedia
    {
        /// <summary>
        /// Every member is get-only, so a consumer can read restricted media through this interface
        /// but not edit it.
        /// </summary>
        Guid Id { get; }

        Guid[] DeviceIds { get; }

        string Header { get; }

        string Description { get; }

        string UserName { get; }

        DateTime LastModified { get; }

        DateTime StartTime { get; }

        DateTime EndTime { get; }
    }

    public partial interface IRestrictedMediaLive
    {
        /// <summary>
        /// A live restriction names a single DeviceId and a StartTime but, unlike IRestrictedMedia,
        /// has no EndTime.
        /// </summary>
        Guid DeviceId { get; }

        string UserName { get; }

        DateTime LastModified { get; }

        DateTime StartTime { get; }
    }

    public partial interface IRestrictedMediaResult
    {
        IRestrictedMedia RestrictedMedia { get; }

        ReadOnlyCollection<IFaultDevice> FaultDevices { get; }

        /// <summary>
        /// Uses the platform's RestrictedMediaResultStatus, not the ResultStatus enum above.
        /// </summary>
        VideoOS.Platform.Data.RestrictedMediaResultStatus Status { get; }

        ReadOnlyCollection<IWarningDevice> WarningDevices { get; }
    }

    public partial interface IRestrictedMediaLiveResult
    {
        /// <summary>
        /// Unlike IRestrictedMediaResult, which holds one restricted media, the live result holds a
        /// collection of entries.
        /// </summary>
        ReadOnlyCollection<IRestrictedMediaLive> RestrictedMedia { get; }

        ReadOnlyCollection<IFaultDevice> FaultDevices { get; }

        VideoOS.Platform.Data.RestrictedMediaResultStatus Status { get; }

        ReadOnlyCollection<IWarningDevice> WarningDevices { get; }
    }

    /// <summary>
    /// What the server tells of a restricted media call that gave no result: the restricted media
    /// and the devices it concerned.
    /// </summary>
    public partial interface IFailedRestrictedMediaResult
    {
        /// <summary>
        /// Devices lists plain Guids rather than IFaultDevice entries, so it carries no error code
        /// or message per device.
        /// </summary>
        Guid RestrictedMediaId { get; set; }

        Guid[] Devices { get; set; }
    }

    /// <summary>
    /// What the server tells of a live restricted media call that gave no result: the devices.
    /// </summary>
    public partial interface IFailedRestrictedMediaLiveResult
    {
        Guid[] Devices { get; set; }
    }

    public partial interface IBookmarkCreateCompletedEventArgs : IAsyncCompletedEventArgs
    {
        /// <summary>
        /// The bookmark calls return types from the Interface.ServerAPI namespace, not types
        /// declared here.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmark Result { get; }
    }

    public partial interface IBookmarkGetCompletedEventArgs : IAsyncCompletedEventArgs
    {
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmark Result { get; }
    }

    public partial interface IBookmarkGetNewReferenceCompletedEventArgs : IAsyncCompletedEventArgs
    {
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmarkReference Result { get; }
    }

    public partial interface IBookmarkSearchFromBookmarkCompletedEventArgs : IAsyncCompletedEventArgs
    {
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmark[] Result { get; }
    }

    public partial interface IBookmarkSearchTimeCompletedEventArgs : IAsyncCompletedEventArgs
    {
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmark[] Result { get; }
    }

    public partial interface IBookmarkUpdateCompletedEventArgs : IAsyncCompletedEventArgs
    {
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IBookmark Result { get; }
    }

    public partial interface IGetVmoServicesListCompletedEventArgs : IAsyncCompletedEventArgs
    {
        /// <summary>
        /// Returned as untyped key/value pairs; see IDictionaryEntry for how a reader must cast
        /// them.
        /// </summary>
        IDictionaryEntry[] Result { get; }
    }

    public partial interface IMarkedDataCreateCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IMarkedDataResult Result { get; }
    }

    public partial interface IMarkedDataDeleteCompletedEventArgs : IAsyncCompletedEventArgs
    {
        /// <summary>
        /// Delete returns an array of results, while create and update return a single result.
        /// </summary>
        IMarkedDataResult[] Result { get; }
    }

    public partial interface IMarkedDataGetCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IMarkedData Result { get; }
    }

    public partial interface IMarkedDataGetNewReferenceCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IMarkedDataReference Result { get; }
    }

    public partial interface IMarkedDataSearchCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IMarkedData[] Result { get; }
    }

    public partial interface IMarkedDataUpdateCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IMarkedDataResult Result { get; }
    }

    public partial interface IRestrictedMediaCreateCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IRestrictedMediaResult Result { get; }

        IFailedRestrictedMediaResult FailureInfo { get; set; }
    }

    public partial interface IRestrictedMediaDeleteCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IRestrictedMediaResult Result { get; }

        IFailedRestrictedMediaResult FailureInfo { get; set; }
    }

    public partial interface IRestrictedMediaUpdateCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IRestrictedMediaResult Result { get; }

        IFailedRestrictedMediaResult FailureInfo { get; set; }
    }

    public partial interface IRestrictedMediaQueryAllCompletedEventArgs : IAsyncCompletedEventArgs
    {
        ReadOnlyCollection<IRestrictedMedia> Result { get; }
    }

    public partial interface IRestrictedMediaLiveModeEnterCompletedEventArgs : IAsyncCompletedEventArgs
    {
        /// <summary>
        /// The live-mode enter call pairs the live result with the live failure type, as the live
        /// update and delete calls do.
        /// </summary>
        IRestrictedMediaLiveResult Result { get; }

        IFailedRestrictedMediaLiveResult FailureInfo { get; set; }
    }

    public partial interface IRestrictedMediaLiveModeExitCompletedEventArgs : IAsyncCompletedEventArgs
    {
        IRestrictedMediaResult Result { get; }

        IFailedRestrictedMediaResult FailureInfo { get; set; }
    }
}

#pragma warning restore 1591
