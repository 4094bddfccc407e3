/*
 * Disposable client that grants or revokes administrator rights for a user, or deletes the user,
 * by string id.
 */
using System;

namespace VideoOS.Server
{
    public interface IIdpAdminClient : IDisposable
    {
        void AddAdministrator(string userId);
        void DeleteAdministrator(string userId);
        void DeleteUser(string userId);
    }
}
