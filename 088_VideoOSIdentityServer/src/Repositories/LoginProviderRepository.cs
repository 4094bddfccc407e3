using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using VideoOS.IdentityServer.Data;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Repositories.Interfaces;

namespace VideoOS.IdentityServer.Repositories
{
    /// <summary>
    /// Persistence for external login providers; changes are staged until SaveChangesAsync.
    /// </summary>
    public class LoginProviderRepository : ILoginProviderRepository
    {
        private readonly IApplicationDbContext _dbContext;

        public LoginProviderRepository(IApplicationDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        /**
         * Create external provider
         */
        public void CreateLoginProvider(LoginProvider loginProvider)
        {
            _dbContext.LoginProviders.Add(loginProvider);
        }

        /**
        * Update external provider
        */
        
        public void UpdateLoginProvider(LoginProvider loginProvider)
        {
            // Update marks every property as modified, so the entity must carry all current
            // values.
            _dbContext.LoginProviders.Update(loginProvider);
        }

        /**
         * Delete external provider
         */
        public void DeleteLoginProvider(LoginProvider loginProvider)
        {
            _dbContext.LoginProviders.Remove(loginProvider);
        }

        /**
         * Get external provider asynchronously
         */
        public async Task<LoginProvider> GetLoginProvider(Guid providerId)
        {
            // Returns null when no provider has this id.
            var provider = await _dbContext.LoginProviders.FirstOrDefaultAsync(t => t.Id.Equals(providerId));
            return provider;
        }

        /**
         * Get all external provider asynchronously
         */
        public async Task<IEnumerable<LoginProvider>> GetLoginProviders()
        {
            var loginProviders = await _dbContext.LoginProviders.ToListAsync();
            return loginProviders;
        }

        /**
         * Check if any provider has been added
         */
        public async Task<bool> HasAny()
        {
            var any = await _dbContext.LoginProviders.AnyAsync();
            return any;
        }
        
        /**
         * Check if any provider with a specific ID has been added
         */
        public async Task<bool> HasAny(Guid id)
        {
            var any = await _dbContext.LoginProviders.AnyAsync(p => p.Id == id);
            return any;
        }
        
        /**
         * Check if any provider with a specific display name has been added
         */
        public async Task<bool> HasAnyWithDisplayName(string displayName)
        {
            // The comparison uses the database collation, so case sensitivity depends on the
            // database.
            var any = await _dbContext.LoginProviders.AnyAsync(p => p.DisplayName == displayName);
            return any;
        }

        /**
         * Check if any provider with a specific authority has been added
         */
        public async Task<bool> HasAnyWithAuthority(string authority)
        {
            var any = await _dbContext.LoginProviders.AnyAsync(p => p.Authority == authority);
            return any;
        }

        /**
         * Save changes to the DB
         */
        public async Task SaveChangesAsync()
        {
            // Only the concrete ApplicationDbContext can save; any other implementation of the
            // interface throws.
            if (_dbContext is ApplicationDbContext applicationDbContext)
            {
                await applicationDbContext.SaveChangesAsync();
            }
            else
            {
                throw new NotSupportedException("SaveChangesAsync is only supported for ApplicationDbContext");
            }
        }


    }
}
