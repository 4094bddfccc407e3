/*
 * Handler signature receiving the sender and query-changes completion arguments.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public delegate void QueryChangesCompletedEventHandler(object sender, IQueryChangesCompletedEventArgs e);
}
