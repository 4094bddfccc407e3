/*
 * Contract for the database-level admin check, which SecurityDbContext answers through a stored
 * procedure.
 */
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.Repositories.Interfaces
{
    public interface ISecurityDbContext
    {
        Task<bool> IsAdmin(string sid);
    }
}
