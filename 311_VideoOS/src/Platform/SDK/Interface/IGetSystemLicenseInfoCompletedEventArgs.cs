namespace VideoOS.Platform.SDK.Interface
{
    public interface IGetSystemLicenseInfoCompletedEventArgs : IAsyncCompletedEventArgs
    {
        ISystemLicenseInfo Result { get; }
    }
}
