/*
 * Empty abstract base for update payload types; it declares no members.
 */
namespace VideoOS.EventServer.Common.Domain.FetchSession
{
    public abstract class FetchUpdateData
    {
        protected FetchUpdateData()
        {
        }
    }
}
