using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Query;

namespace VideoOS.IdentityServer.Extensions
{
    public static class ModelBuilderExtensions
    {
        /// <summary>
        /// Allows configuration for all entities of a given type that inherits from <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">
        /// Base type to be configured by <paramref name="buildAction"/>.
        /// </typeparam>
        /// <param name="modelBuilder">
        /// The <see cref="ModelBuilder"/> instance to configure entities on.
        /// </param>
        /// <param name="buildAction">
        /// The action that performs the configuration of entities of type <typeparamref name="T"/>.
        /// </param>
        /// <returns>
        /// The <see cref="ModelBuilder"/> instance.
        /// </returns>
        public static ModelBuilder EntitiesOfType<T>(this ModelBuilder modelBuilder,
            Action<EntityTypeBuilder> buildAction) where T : class
        {
            return EntitiesOfType(modelBuilder, typeof(T), buildAction);
        }

        /// <summary>
        /// Allows configuration for all entities of a given type that are inherited from <paramref name="type"/>.
        /// </summary>
        /// <param name="modelBuilder">
        /// The <see cref="ModelBuilder"/> instance to configure entities on.
        /// </param>
        /// <param name="type">
        /// Base type to be configured by <paramref name="buildAction"/>.
        /// </param>
        /// <param name="buildAction">
        /// The action that performs the configuration of entities of type <paramref name="type"/>.
        /// </param>
        /// <returns>
        /// The <see cref="ModelBuilder"/> instance.
        /// </returns>
        public static ModelBuilder EntitiesOfType(this ModelBuilder modelBuilder,
            Type type, Action<EntityTypeBuilder> buildAction)
        {
            // Matches every registered entity whose CLR type derives from or equals the given
            // type, so it must run after the entities are added to the model.
            foreach (var entityType in modelBuilder.Model.GetEntityTypes())
            {
                if (type.IsAssignableFrom(entityType.ClrType))
                    buildAction.Invoke(modelBuilder.Entity(entityType.ClrType));
            }

            return modelBuilder;
        }
    }
}
