/*
 * Stores and looks up admin identity records through the application's EF Core context. Add and
 * delete only stage changes on the tracked set, and nothing reaches the database until
 * SaveChangesAsync runs, so each change must be followed by a save. Lookups match on the Identity
 * column, either for a single value or for a set of values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using VideoOS.IdentityServer.Data;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Repositories.Interfaces;

namespace VideoOS.IdentityServer.Repositories
{
    public class AdminIdentityRepository : IAdminIdentityRepository
    {
        private readonly ApplicationDbContext _dbContext;

        public AdminIdentityRepository(ApplicationDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        /// <summary>
        /// Runs synchronously and only marks the entity as added, so the insert happens on the next
        /// SaveChangesAsync.
        /// </summary>
        public void AddAdminIdentityAsync(AdminIdentity identity)
        {
            _dbContext.AdminIdentities.Add(identity);
        }

        public async Task<List<AdminIdentity>> GetAdminIdentitiesAsync(IEnumerable<string> ids)
        {
            // EF Core turns ids.Contains into an IN list over Identity, so an empty ids yields an
            // empty list.
            var adminIdentity = await _dbContext.AdminIdentities.Where(a => ids.Contains(a.Identity))
                .Select(adminIdentity => adminIdentity).ToListAsync();
            return adminIdentity;
        }

        public async Task<AdminIdentity> GetAdminIdentityAsync(string id)
        {
            // Yields null when no row has this Identity.
            var user = await _dbContext.AdminIdentities.FirstOrDefaultAsync(t => t.Identity.Equals(id));
            return user;
        }

        public void DeleteAdminIdentity(AdminIdentity identity)
        {
            _dbContext.AdminIdentities.Remove(identity);
        }

        public async Task SaveChangesAsync()
        {
            await _dbContext.SaveChangesAsync();
        }
    }
}
