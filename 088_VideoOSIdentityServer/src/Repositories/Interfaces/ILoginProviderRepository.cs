/*
 * Reads, creates, updates and deletes login providers, and answers existence checks by id, display
 * name and authority.
 */
using VideoOS.IdentityServer.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.Repositories.Interfaces
{
    public interface ILoginProviderRepository : IRepository
    {
        Task<LoginProvider> GetLoginProvider(Guid providerId);

        Task<IEnumerable<LoginProvider>> GetLoginProviders();

        void CreateLoginProvider(LoginProvider loginProvider);

        void UpdateLoginProvider(LoginProvider loginProvider);

        void DeleteLoginProvider(LoginProvider loginProvider);

        /// <summary>
        /// The overload without arguments asks whether any provider exists at all.
        /// </summary>
        Task<bool> HasAny();

        Task<bool> HasAny(Guid id);

        /// <summary>
        /// Supports uniqueness checks on display name and authority before a provider is saved.
        /// </summary>
        Task<bool> HasAnyWithDisplayName(string displayName);

        Task<bool> HasAnyWithAuthority(string authority);
    }
}
