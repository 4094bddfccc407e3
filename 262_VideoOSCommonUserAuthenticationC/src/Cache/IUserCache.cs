/*
 * A disposable cache of IUser objects, looked up by SID, that raises log-on and log-off events.
 */
using System;
using VideoOS.Common.UserAuthenticationCache.User;

namespace VideoOS.Common.UserAuthenticationCache.Cache
{
    internal interface IUserCache : IDisposable
    {
        void AddOrUpdateUser(IUser user);
        IUser GetUser(string sid);
        event EventHandler<UserEventArgs> UserLogOnEvent;
        event EventHandler<UserEventArgs> UserLogOffEvent;
    }
}
