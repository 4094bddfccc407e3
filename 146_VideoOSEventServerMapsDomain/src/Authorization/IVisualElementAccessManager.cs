/*
 * Contract for deciding whether a set of users may read a stored map element, with Close to end
 * the manager's work before shutdown.
 */
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Maps.Domain.Repository;

namespace VideoOS.EventServer.Maps.Domain.Authorization
{
    public interface IVisualElementAccessManager
    {
        void Close();

        bool CheckElementAccessControl(IUser[] userIds, IVisualElementStorage visualElementStorage);
    }
}
