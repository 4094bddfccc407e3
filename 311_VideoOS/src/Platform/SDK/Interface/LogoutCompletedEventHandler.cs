/*
 * Handler signature for logout completion, using standard async completion arguments.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public delegate void LogoutCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
