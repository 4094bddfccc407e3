/*
 * Declares a disposable cache that is started and closed, receives validated UserIds, maps a SID
 * string to a UserId, and raises log-on and log-off events.
 */
using System;
using VideoOS.EventServer.UserValidation.Data;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.UserValidation
{
    // events needed by rule system
    public interface IUserIdCache : IDisposable
    {
        void Start();
        void Close();

        void UserValidated(UserId userId);

        UserId GetUserId(string sid);

        event EventHandler<UserEventArgs> UserLogOnEvent;
        event EventHandler<UserEventArgs> UserLogOffEvent;
    }
}
