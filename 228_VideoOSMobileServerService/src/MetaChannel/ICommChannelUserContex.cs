/*
 * Exposes a channel user's platform UserContext together with the name, hash and ADUser flag.
 */
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.MetaChannel
{
    internal interface ICommChannelUserContex
    {
        UserContext UserContext { get; }
        string UserName { get; }
        string UserHash { get; }
        bool ADUser { get; }
    }
}
