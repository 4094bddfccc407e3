/*
 * Handler signature for completion of setting per-user custom setting data.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public delegate void SetCustomSettingDataUserCompletedEventHandler(object sender, ISetCustomSettingDataUserCompletedEventArgs e);
}
