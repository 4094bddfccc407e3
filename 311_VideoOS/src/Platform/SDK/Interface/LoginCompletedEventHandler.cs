/*
 * Handler signature receiving the sender and login completion arguments.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public delegate void LoginCompletedEventHandler(object sender, ILoginCompletedEventArgs e);
}
