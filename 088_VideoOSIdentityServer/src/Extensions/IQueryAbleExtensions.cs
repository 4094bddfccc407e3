using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace VideoOS.IdentityServer.Extensions
{
    public static class IQueryAbleExtensions
    {
        /// <summary>
        /// Extension on the <see cref="IQueryable"/> class to add extra
        /// include methods where an array of includes can be given.
        /// </summary>
        /// <typeparam name="T">The IQueryable</typeparam>
        /// <param name="query">The IQueryable</param>
        /// <param name="includes">Includes to add to the query</param>
        /// <returns>The Queryable query</returns>
        public static IQueryable<T> IncludeMultiple<T>(this IQueryable<T> query,
            params System.Linq.Expressions.Expression<Func<T, object>>[] includes)
            where T : class
        {
            if (includes != null)
            {
                // Each include is chained onto the previous query, so the order of includes
                // matches the order given; an empty array returns the query unchanged.
                query = includes.Aggregate(query,
                    (current, include) => current.Include(include));
            }

            return query;
        }

        /// <summary>
        /// Extension on the <see cref="IQueryable"/> class to add extra
        /// include methods where an array of includes can be given.
        /// </summary>
        /// <typeparam name="T">The IQueryable</typeparam>
        /// <param name="query">The IQueryable</param>
        /// <param name="includes">Includes to add to the query</param>
        /// <returns>The Queryable query</returns>
        public static IQueryable<T> IncludeMultiple<T>(this IQueryable<T> query,
            params string[] includes)
            where T : class
        {
            if (includes != null)
            {
                query = includes.Aggregate(query,
                    (current, include) => current.Include(include));
            }

            return query;
        }

        /// <summary>
        /// Allows for pagination when querying a database.
        /// </summary>
        /// <typeparam name="T">Table type</typeparam>
        /// <param name="queryable">IQueryable</param>
        /// <param name="skip">Number of elemented to skip.</param>
        /// <param name="take">Number of elements to return.</param>
        /// <returns>The queryable with skip and take applied.</returns>
        public static IQueryable<T> Paginate<T>(this IQueryable<T> queryable, int skip, int take)
        {
            // Negative skip or take is rejected before the query is built, so the error surfaces
            // here rather than from the database provider.
            if (skip < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(skip));
            }

            if (take < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(take));
            }

            // Without an ordering, the database may return rows in any order, so pages could
            // overlap or skip rows. The check only tests the runtime type, so a query ordered
            // before a later Where may still pass.
            if (!(queryable is IOrderedQueryable<T>))
            {
                throw new ArgumentException("Take/Skip returns inconsistent results if not oredered. Call OrderBy() before calling Paginate.", nameof(queryable));
            }

            return queryable.Skip(skip).Take(take);
        }
    }
}
