/*
 * Completion arguments adding a Result of the type SetCustomSettingDataGlobal returns.
 */
#pragma warning disable 1591

namespace VideoOS.Shared.ServerAPI.WCF.Interface {
    public partial interface ISetCustomSettingDataGlobalCompletedEventArgs : IAsyncCompletedEventArgs {
        
        SetCustomSettingResultType Result { get; }
    }
}
#pragma warning restore 1591
