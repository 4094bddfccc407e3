/*
 * Handler signature receiving the sender and recorder-info query completion arguments.
 */
namespace VideoOS.Platform.SDK.Interface
{
    public delegate void QueryRecorderInfoCompletedEventHandler(object sender, IQueryRecorderInfoCompletedEventArgs e);
}
