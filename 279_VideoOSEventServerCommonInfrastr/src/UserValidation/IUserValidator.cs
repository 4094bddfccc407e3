/*
 * Decides whether a user id may connect, and is disposable.
 */
namespace VideoOS.EventServer.Common.Infrastructure.UserValidation
{
    using System;

    public interface IUserValidator : IDisposable
    {
        bool UserHasConnectPermission(string userId);
    }
}
