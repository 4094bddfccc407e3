/*
 * Handler signature for matrix monitor camera activation completion, using async completion
 * arguments.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public delegate void MatrixMonitorActivateCameraCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
