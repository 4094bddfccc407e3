/*
 * Lists the event-log, admin-identity and login-provider tables as Entity Framework Core sets.
 */
using VideoOS.IdentityServer.Entities;
using Microsoft.EntityFrameworkCore;

namespace VideoOS.IdentityServer.Data
{
    public interface IApplicationDbContext
    {
        DbSet<EventLog> EventLogs { get; set; }
        DbSet<AdminIdentity> AdminIdentities { get; set; }
        DbSet<LoginProvider> LoginProviders { get; set; }
    }
}
