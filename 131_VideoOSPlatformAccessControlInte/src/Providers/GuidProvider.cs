/*
 * Exposes a single, lazily created provider object and the set of strategies that other code
 * iterates to derive GUIDs; the set starts with only the SHA-1-based strategy. SetStrategies swaps
 * in a whole new set under the same lock used for creation, and it refuses null or empty sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.AccessControl.Internal.Providers.Strategies;

namespace VideoOS.Platform.AccessControl.Internal.Providers
{
    public class GuidProvider : IGuidProvider
    {
        private static GuidProvider _instance;
        private static readonly object Locker = new object();
        /// <summary>
        /// Static, so the set is shared across the whole process. The strategies compare equal by
        /// type, so a set holds at most one of each strategy type.
        /// </summary>
        private static HashSet<IGuidProviderStrategy> _guidProviderStrategies =
            new HashSet<IGuidProviderStrategy> { new Sha1ProviderStrategy() };

        private GuidProvider()
        {
        }

        public static GuidProvider Instance
        {
            get
            {
                // ReSharper disable once JoinNullCheckWithUsage
                if (_instance == null)
                {
                    // The null check is repeated inside the lock so that two threads which both
                    // saw null cannot each construct an instance.
                    lock (Locker)
                    {
                        // ReSharper disable once ConvertIfStatementToNullCoalescingAssignment
                        if (_instance == null)
                        {
                            _instance = new GuidProvider();
                        }
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Returns the live set rather than a copy, and reads it without taking the lock.
        /// </summary>
        public HashSet<IGuidProviderStrategy> GuidProviderStrategies => _guidProviderStrategies;

        public void SetStrategies(HashSet<IGuidProviderStrategy> guidProviderStrategies)
        {
            lock (Locker)
            {
                if (guidProviderStrategies == null)
                {
                    throw new ArgumentNullException(nameof(guidProviderStrategies));
                }

                if (!guidProviderStrategies.Any())
                {
                    throw new ArgumentException("you must pass at least 1 guidProviderStrategy", nameof(guidProviderStrategies));
                }

                _guidProviderStrategies = guidProviderStrategies;
            }
        }
    }
}
