using VideoOS.Common.UserAuthentication;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.Messages.Domain.AuthorizationFilters
{
    /// <summary>
    /// Decides whether a user may send, or receive, a message of the message communication.
    /// </summary>
    public interface IMessageAuthorizationFilter
    {
        /// <summary>
        /// Whether the user is authorized for the message; the message as the user may see it,
        /// where authorized.
        /// </summary>
        bool IsAuthorized(ExternalMessage message, IUser user, out ExternalMessage filteredMessage);
    }
}
