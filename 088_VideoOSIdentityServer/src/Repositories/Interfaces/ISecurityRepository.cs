/*
 * Repository contract asking whether a security identifier belongs to an administrator.
 */
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.Repositories.Interfaces
{
    public interface ISecurityRepository
    {
        Task<bool> IsAdmin(string sid);
    }
}
