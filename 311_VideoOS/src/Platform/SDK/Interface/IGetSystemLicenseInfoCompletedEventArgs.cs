/*
 * Carries only an ISystemLicenseInfo result, without the IAsyncCompletedEventArgs base that the
 * marked-data completions have.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public interface IGetSystemLicenseInfoCompletedEventArgs
    {
        ISystemLicenseInfo Result { get; }
    }
}
