/*
 * Handler signature for completion of setting global custom setting data.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public delegate void SetCustomSettingDataGlobalCompletedEventHandler(object sender, ISetCustomSettingDataGlobalCompletedEventArgs e);
}
