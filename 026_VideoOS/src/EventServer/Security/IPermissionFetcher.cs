/*
 * Contract for a component that is started and closed explicitly, with users added to and removed
 * from it one at a time.
 */
using System.Collections.Concurrent;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Config;

namespace VideoOS.EventServer.Security
{
    public interface IPermissionFetcher
    {
        void Start();

        void Close();

        void AddUser(IUser user);

        void RemoveUser(IUser user);
    }
}
