/*
 * Handler signature for preset name update completion, using async completion arguments.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public delegate void UpdatePresetNameCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
