/*
 * Carries a settable callback for configuring DbContext options; it stays null until assigned.
 */
using Microsoft.EntityFrameworkCore;
using VideoOS.IdentityServer.Configuration.Interfaces;

namespace VideoOS.IdentityServer.Configuration
{
    public class DbContextConfigure : IDbContextConfigure
    {
        public Action<DbContextOptionsBuilder> ContextOptionsBuilder { get; set; }
    }
}
