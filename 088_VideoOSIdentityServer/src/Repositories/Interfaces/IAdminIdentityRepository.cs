/*
 * Reads admin identities singly or by a set of ids, and adds or deletes them. Persistence comes
 * through SaveChangesAsync from IRepository.
 */
using VideoOS.IdentityServer.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.Repositories.Interfaces
{
    public interface IAdminIdentityRepository : IRepository
    {
        Task<List<AdminIdentity>> GetAdminIdentitiesAsync(IEnumerable<string> ids);
        Task<AdminIdentity> GetAdminIdentityAsync(string id);
        /// <summary>
        /// Despite its name, this returns void, so callers have nothing to await.
        /// </summary>
        void AddAdminIdentityAsync(AdminIdentity identity);
        void DeleteAdminIdentity(AdminIdentity identity);
    }
}
