/*
 * Finds, once per type T, every type in T's assembly that derives from T, directly or indirectly,
 * and caches the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;

namespace VideoOS.GisMapSharedData.Utilities
{
    internal static class KnownTypesProvider
    {
        private static readonly ConcurrentDictionary<Type, List<Type>> _knownTypesCollection = new ConcurrentDictionary<Type, List<Type>>();

        internal static IEnumerable<Type> GetKnownTypes<T>()
        {
            List<Type> knownTypes;

            // Two threads may both miss here and both scan; TryAdd keeps the first list, and the
            // second caller returns its own equal list.
            if(!_knownTypesCollection.TryGetValue(typeof(T), out knownTypes))
            {
                knownTypes = typeof(T).Assembly.GetTypes()
                            .Where(type => type.IsSubclassOf(typeof(T)))
                            .ToList();

                _knownTypesCollection.TryAdd(typeof(T), knownTypes);
            }

            // The read-only wrapper stops callers from changing the shared cached list.
            return knownTypes.AsReadOnly();
        }
    }
}
