/*
 * Handler signature for events that deliver an AsyncResultEventArgs result.
 */
namespace VideoOS.Common.CommandApi
{
    public delegate void AsyncResultEventHandler(object sender, AsyncResultEventArgs args);
}
