/*
 * Marks whether an item was added, updated or deleted in retrieval task change messages.
 */
namespace VideoOS.Server.ServiceChannel
{
    internal enum EventAction
    {
        Added,
        Updated,
        Deleted
    }
}
