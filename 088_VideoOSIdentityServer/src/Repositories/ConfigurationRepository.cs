/*
 * Reads and adds IdentityServer client and API resource configuration through
 * IConfigurationDbContext. Client queries take optional include expressions that IncludeMultiple
 * applies before the query runs, so related collections load eagerly only when asked for. AddAsync
 * only tracks the new client, and SaveChangesAsync must follow to write it. Saving works only when
 * the injected context is the concrete ConfigurationDbContext; any other implementation throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Duende.IdentityServer.EntityFramework.DbContexts;
using Duende.IdentityServer.EntityFramework.Entities;
using Duende.IdentityServer.EntityFramework.Interfaces;
using Microsoft.EntityFrameworkCore;
using VideoOS.IdentityServer.Extensions;
using VideoOS.IdentityServer.Repositories.Interfaces;
using Client = Duende.IdentityServer.EntityFramework.Entities.Client;

namespace VideoOS.IdentityServer.Repositories
{
    public class ConfigurationRepository : IConfigurationRepository
    {
        private readonly IConfigurationDbContext _context;

        public ConfigurationRepository(IConfigurationDbContext context)
        {
            // A null context is rejected at construction, so later calls never meet a null
            // reference.
            _context = context ?? throw new ArgumentNullException(nameof(context));
        }

        public async Task AddAsync(Client client)
        {
            await _context.Clients.AddAsync(client);
        }

        public async Task<Client> GetByClientIdAsync(string clientId,
            params Expression<Func<Client, object>>[] includes)
        {
            // Yields null when no client has this ClientId.
            var client = await _context.Clients
                .IncludeMultiple(includes)
                .FirstOrDefaultAsync(c => c.ClientId == clientId).IgnoreContext();
            return client;
        }

        public async Task<IEnumerable<Client>> GetClientsAsync(params Expression<Func<Client, object>>[] includes)
        {
            var clients = await _context.Clients.IncludeMultiple(includes).ToListAsync();
            return clients;
        }

        public async Task<IEnumerable<string>> GetAllValidScopesAsync()
        {
            // Loads every API resource with its scopes into memory and then flattens them. No
            // Distinct is applied, so a scope name held by two resources appears twice.
            var apiResources = await _context.ApiResources.Include(a => a.Scopes).ToListAsync().IgnoreContext();

            return from apiResource in apiResources
                from apiScope in apiResource.Scopes
                select apiScope.Scope;
        }

        public Task SaveChangesAsync()
        {
            if (_context is ConfigurationDbContext context)
            {
                return context.SaveChangesAsync();
            }

            throw new NotSupportedException("SaveChangesAsync is only supported for ConfigurationDbContext");
        }
    }
}
