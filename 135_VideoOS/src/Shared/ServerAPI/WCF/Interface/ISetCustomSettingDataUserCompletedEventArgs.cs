/*
 * Completion arguments for user-level custom settings, adding a SetCustomSettingResultType Result.
 */
namespace VideoOS.Shared.ServerAPI.WCF.Interface
{
    public interface ISetCustomSettingDataUserCompletedEventArgs : IAsyncCompletedEventArgs
    {
        SetCustomSettingResultType Result { get; }
    }
}
