/*
 * Exposes a delegate that applies settings to an Entity Framework Core options builder.
 */
using System;
using Microsoft.EntityFrameworkCore;

namespace VideoOS.IdentityServer.Configuration.Interfaces
{
    public interface IDbContextConfigure
    {
        Action<DbContextOptionsBuilder> ContextOptionsBuilder { get; }
    }
}
