/*
 * Manages IdentityServer client records: adding clients, reading one or all with optional
 * related-data includes, and listing valid scope names.
 */
using Duende.IdentityServer.EntityFramework.Entities;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.Repositories.Interfaces
{
    public interface IConfigurationRepository : IRepository
    {
        Task AddAsync(Client client);
        /// <summary>
        /// Each include expression names related data to load with the client, for example its
        /// scopes.
        /// </summary>
        Task<Client> GetByClientIdAsync(string clientId, params Expression<Func<Client, object>>[] includes);
        Task<IEnumerable<Client>> GetClientsAsync(params Expression<Func<Client, Object>>[] includes);
        Task<IEnumerable<string>> GetAllValidScopesAsync();
    }
}
