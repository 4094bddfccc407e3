/*
 * Provides a user asynchronously as an IUser, plus a user id and client id as plain strings.
 */
using System.Threading.Tasks;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Common.RestApi.Services
{
    public interface IUserAuthorization
    {
        Task<IUser> GetUserAsync();

        string GetUserId();

        string GetClientId();
    }
}
