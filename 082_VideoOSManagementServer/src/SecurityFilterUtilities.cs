/*
 * Filters items by object permission. The permission checks for all items run in parallel, and the
 * result is then built on the calling thread. Ids of denied or missing security objects are
 * collected in a shared, locked set, and every item whose id is in that set is left out, with
 * input order kept.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This class contains all helpers that are used to filter items based on permissions.
    /// </summary>
    internal class SecurityFilterUtilities
    {
        /// <summary>
        /// Filters an input stream of items, only returning items who the user requesting them has permissions to acccess
        /// </summary>
        /// <typeparam name="T">Type of the item being filtered</typeparam>
        /// <param name="requestContext">The Gemini request context to use for the permission checks</param>
        /// <param name="securityNamespaceId">The security namespace the permission should be checkd against</param>
        /// <param name="securityAction">The security action the permission should be checkd against</param>
        /// <param name="items">The items to filter, with each item containing the ObjectId that will be used in the permission check</param>
        /// <returns>The items the user has permissions to access </returns>
        /// <exception cref="System.ArgumentNullException">Thrown if input is null</exception>
        public static IEnumerable<T> FilterItems<T>(IGeminiRequestContext requestContext, System.Guid securityNamespaceId, string securityAction, IEnumerable<(T, string)> items)		
        {
            // Null arguments are rejected before anything is enumerated; securityNamespaceId is a
            // value type and needs no check.
            if (requestContext == null)
                throw new System.ArgumentNullException(nameof(requestContext));

            if (securityAction == null)
                throw new System.ArgumentNullException(nameof(securityAction));

            if (items == null)
                throw new System.ArgumentNullException(nameof(items));

            // The sequence is enumerated once, so the parallel checks and the final filter see the
            // same elements even for a lazy source.
            var itemsArray = items.ToArray();
            // The set is shared by all parallel workers, and HashSet is not thread-safe, so every
            // Add happens under a lock. Ids are compared ordinally, and two items with the same id
            // are kept or dropped together, since one denial removes both.
            var invalidIds = new HashSet<string>(itemsArray.Length, System.StringComparer.Ordinal);

            var securityManagerService = requestContext.GetSecurityManagerService();
            // Any exception other than SecurityObjectDoesNotExistException escapes the loop, and
            // Parallel.ForEach rethrows it wrapped in an AggregateException, so nothing is
            // returned.
            Parallel.ForEach(itemsArray, item =>
            {
                try
                {
                    bool hasPermission = securityManagerService.HasObjectPermission(requestContext, securityNamespaceId, securityAction, item.Item2);
                    if (!hasPermission)
                    {
                        lock (invalidIds)
                        {
                            invalidIds.Add(item.Item2);
                        }
                    }
                }
                catch (SecurityObjectDoesNotExistException)
                {
                    // A security object that does not exist is treated the same as a denied
                    // permission.
                    lock(invalidIds)
                    {
                        invalidIds.Add(item.Item2);
                    }
                }
            });

            // This loop should always be done on the calling thread, otherwise filtering items can start depending
            // on state in invalidIds that should not be there.
            return itemsArray
                .Where(d => !invalidIds.Contains(d.Item2))
                .Select(d => d.Item1)
                .ToArray();
        }

        /// <summary>
        /// Filters an input stream of items, only returning items who the user requesting them has permissions to acccess
        /// </summary>
        /// <typeparam name="T">Type of the item being filtered</typeparam>
        /// <param name="requestContext">The Gemini request context to use for the permission checks</param>
        /// <param name="securityNamespaceId">The security namespace the permission should be checkd against</param>
        /// <param name="securityAction">The security action the permission should be checkd against</param>
        /// <param name="items">The items to filter, with each item containing the ObjectId and ObjectPath that will be used in the permission check</param>
        /// <returns>The items the user has permissions to access </returns>
        /// <exception cref="System.ArgumentNullException">Thrown if input is null</exception>
        public static IEnumerable<T> FilterItems<T>(IGeminiRequestContext requestContext, System.Guid securityNamespaceId, string securityAction, IEnumerable<(T, string, string)> items)
        {
            if (requestContext == null)
                throw new System.ArgumentNullException(nameof(requestContext));

            if (securityAction == null)
                throw new System.ArgumentNullException(nameof(securityAction));

            if (items == null)
                throw new System.ArgumentNullException(nameof(items));

            var itemsArray = items.ToArray();
            var invalidIds = new HashSet<string>(itemsArray.Length, System.StringComparer.Ordinal);

            var securityManagerService = requestContext.GetSecurityManagerService();
            Parallel.ForEach(itemsArray, item =>
            {
                try
                {
                    // The check is made on Item3, the object path, but a denial is recorded under
                    // Item2, the object id. All items sharing that Item2 are therefore dropped if
                    // any one of their checks fails.
                    bool hasPermission = securityManagerService.HasObjectPermission(requestContext, securityNamespaceId, securityAction, item.Item3);
                    if (!hasPermission)
                    {
                        lock (invalidIds)
                        {
                            invalidIds.Add(item.Item2);
                        }
                    }
                }
                catch (SecurityObjectDoesNotExistException)
                {
                    lock (invalidIds)
                    {
                        invalidIds.Add(item.Item2);
                    }
                }
            });

            // This loop should always be done on the calling thread, otherwise filtering items can start depending
            // on state in invalidIds that should not be there.
            return itemsArray
                .Where(d => !invalidIds.Contains(d.Item2))
                .Select(d => d.Item1)
                .ToArray();
        }

    }
}
