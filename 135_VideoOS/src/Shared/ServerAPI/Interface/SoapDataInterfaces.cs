namespace VideoOS.Shared.ServerAPI.Interface
{
    using System;

    // The data interfaces that the legacy SOAP server command client's data types
    // (VideoOS.Common.Proxy.Server: ClientProfile, ClientProfileSetting, FaultDevice, MarkedData,
    // MarkedDataResult, RetentionOption) implement for the SOAP IServerService.

    /// <summary>
    /// The base of the completion arguments: whether the call was cancelled, its error and its
    /// user state.
    /// </summary>
    public interface IAsyncCompletedEventArgs
    {
        bool Cancelled { get; }

        Exception Error { get; }

        object UserState { get; }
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

    public interface IFaultDevice
    {
        Guid DeviceId { get; set; }

        int ErrorCode { get; set; }

        string Message { get; set; }
    }

    public interface IRetentionOption
    {
        RetentionOptionType RetentionOptionType { get; set; }

        int RetentionUnits { get; set; }
    }

    public interface IMarkedData
    {
        Guid Id { get; set; }

        Guid[] DeviceIds { get; set; }

        DateTime Created { get; set; }

        DateTime LastModified { get; set; }

        string Reference { get; set; }

        string Header { get; set; }

        string Description { get; set; }

        string User { get; set; }

        DateTime StartTime { get; set; }

        DateTime TagTime { get; set; }

        DateTime EndTime { get; set; }

        bool UseRetention { get; set; }

        DateTime RetentionExpire { get; set; }

        long RetentionSize { get; set; }

        IRetentionOption RetentionOption { get; set; }
    }

    public interface IMarkedDataResult
    {
        IMarkedData MarkedData { get; set; }

        IFaultDevice[] FaultDevices { get; set; }

        ResultStatus Status { get; set; }
    }
}
