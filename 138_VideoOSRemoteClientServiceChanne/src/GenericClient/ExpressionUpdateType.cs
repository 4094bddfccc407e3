/*
 * Added/removed marker for expression updates, scoped to the GenericClient namespace.
 */
namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    internal enum ExpressionUpdateType
    {
        Added, Removed
    }
}
