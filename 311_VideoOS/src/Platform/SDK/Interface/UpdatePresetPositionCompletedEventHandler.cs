/*
 * Handler signature for preset position update completion, using async completion arguments.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public delegate void UpdatePresetPositionCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
