/*
 * Thin repository that forwards admin checks to the injected database context and returns its
 * answer unchanged.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using VideoOS.IdentityServer.Extensions;
using VideoOS.IdentityServer.Repositories.Interfaces;

namespace VideoOS.IdentityServer.Repositories
{
    public class SecurityRepository : ISecurityRepository
    {
        private readonly ISecurityDbContext _context;

        public SecurityRepository([NotNull] ISecurityDbContext context)
        {
            // A null context is rejected here, so IsAdmin never has to check for it.
            _context = context ?? throw new ArgumentNullException(nameof(context));
        }

        public async Task<bool> IsAdmin(string sid)
        {
            bool result = await _context.IsAdmin(sid).IgnoreContext();
            return result;
        }
    }
}
