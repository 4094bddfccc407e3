/*
 * An ASP.NET Core Identity EF Core context with custom user and claim types. While building the
 * model it hides blacklisted claim types from queries, makes claims and logins required dependents
 * of a user, and reads CreatedDate and ModifiedDate back as UTC for IModifiedAware entities.
 * SaveChangesAsync fills in those two dates before saving. The converter and the stamping work as
 * a pair: dates are written as UTC, so they can be relabelled as UTC when read.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Extensions;
using VideoOS.IdentityServer.Repositories;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace VideoOS.IdentityServer.Data
{
    public class IdentityDbContextWrapper : IdentityDbContext<VmsUser, IdentityRole<string>, string, VmsUserClaim, IdentityUserRole<string>, IdentityUserLogin<string>, IdentityRoleClaim<string>, IdentityUserToken<string>>
    {
        public IdentityDbContextWrapper(DbContextOptions<IdentityDbContextWrapper> options) : base(options)
        {
        }

        public IdentityDbContextWrapper()
        {
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // The base Identity mapping has to come first so the lines below can override it.
            // Because of the claim filter, any LINQ query over VmsUserClaim, including loading a
            // user's Claims, leaves out blacklisted claim types unless IgnoreQueryFilters is used.
            base.OnModelCreating(modelBuilder);

            // Customize IdentityModel ORM mapping

            modelBuilder.Entity<VmsUserClaim>().HasQueryFilter(p => !BlacklistedUserClaims.Blacklist.Contains(p.ClaimType));
            // Need to overwrite IdentityDb one-to-many mapping to cascade delete i.e. UserClaim record and LoginProvider record are deleted when User record is deleted.
            modelBuilder.Entity<VmsUser>(b =>
            {
                b.HasMany(e => e.Claims)
                    .WithOne()
                    .HasForeignKey(uc => uc.UserId)
                    .IsRequired();
                b.HasMany(e => e.Logins)
                    .WithOne()
                    .HasForeignKey(ul => ul.UserId)
                    .IsRequired();
            });

            // Need this for SQLite for DateTime to store values with a DateTime.Kind=Utc, otherwise a DateTime.Kind=Unspecified is returned
            ValueConverter<DateTime, DateTime> dateTimeConverter = new ValueConverter<DateTime, DateTime>(
                v => v,     
                v => DateTime.SpecifyKind(v, DateTimeKind.Utc));

            // The read side of the converter only relabels the Kind and does not shift the time,
            // so both dates must already be UTC when saved; the stamping in SaveChangesAsync meets
            // this rule.
            modelBuilder.EntitiesOfType<IModifiedAware>(builder =>
            {
                builder.Property<DateTime>(nameof(IModifiedAware.CreatedDate)).HasConversion(dateTimeConverter);
                builder.Property<DateTime>(nameof(IModifiedAware.ModifiedDate)).HasConversion(dateTimeConverter);

            });
        }

        /// <inheritdoc />
        public override Task<int> SaveChangesAsync(CancellationToken cancellationToken = default)
        {
            // Only this overload stamps the dates; the synchronous SaveChanges is not overridden
            // here. Entries are filtered before the base save runs, so their Added or Modified
            // state is the one they had before saving.
            var modifiedEntities = ChangeTracker.Entries()
                .Where(e => e.Entity is IModifiedAware && (e.State == EntityState.Added || e.State == EntityState.Modified));
            
            foreach (var entity in modifiedEntities)
            {
                // The time is read once for each entity. An added entity therefore gets the same
                // CreatedDate and ModifiedDate, while separate entities in one save can differ by
                // a few ticks.
                var utcNow = DateTime.UtcNow;
                ((IModifiedAware)entity.Entity).ModifiedDate = utcNow;
                if (entity.State == EntityState.Added)
                {
                    ((IModifiedAware)entity.Entity).CreatedDate = utcNow;
                }
            }
            return base.SaveChangesAsync(cancellationToken);
        }
    }
}
