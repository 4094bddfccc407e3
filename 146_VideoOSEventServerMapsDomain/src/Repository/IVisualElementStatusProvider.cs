/*
 * Gives a visual element's status for users, addressed by id and owner id.
 */
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Maps.Domain.Entities;

namespace VideoOS.EventServer.Maps.Domain.Repository
{
    public interface IVisualElementStatusProvider
    {
        VisualElementStatus GetStatus(IUser[] userIds, string Id, string visualOwnerId);
    }
}
