/*
 * Two-value enum marking an expression update as an addition or a removal.
 */
namespace VideoOS.RemoteClient.ServiceChannel
{
    internal enum ExpressionUpdateType
    {
        Added, Removed
    }
}
