/*
 * Handler signature for preset ordering completion, using standard async completion arguments.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public delegate void OrderPresetsCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
