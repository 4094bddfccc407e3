/*
 * Asynchronously resolves the sender, a set of users, and whether the caller is a service user or
 * VMS administrator.
 */
using System.Threading.Tasks;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Common.RestApi.Services
{
    public interface IRestApiAuthorization
    {
        Task<(bool isServiceUser, bool isVmsAdministrator, IUser sender, IUser[] users)> ResolveUsers();
    }
}
