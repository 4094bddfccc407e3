/*
 * Read-only pair of link strings: an app link and a store link.
 */
namespace VideoOS.Mobile.SDK.Portable.OnlineService
{
    public interface IInvitationLinks
    {
        string AppLink { get; }

        string StoreLink { get; }
    }
}
