using System;
using System.Runtime.Caching;

namespace VideoOS.Management.Server
{
    internal sealed class HardwareDefinitionComponent : GeminiResourceComponent, IHardwareDefinitionComponent
    {
        /// <summary>
        /// Definitions are looked up by digest, first in the process-wide cache and then in the
        /// database.
        /// </summary>
        public string QueryDefinition(string digest)
        {
            if (digest == null) throw new ArgumentNullException("digest");

            string definition = DefinitionCache.Get(digest);
            if (definition != null)
                return definition;

            return Connection.ExecuteRetryable(() =>
                                               {
                                                   PrepareStoredProcedure("query_hardware_definition");
                                                   // The digest is bound as a fixed 44-character char
                                                   // parameter, so a digest of a different length will
                                                   // not match a stored key.
                                                   BindString("@digest", digest, 44, false, System.Data.SqlDbType.Char);
                                                   var val = ExecuteScalar();
                                                   // A missing definition throws instead of returning
                                                   // null, and a failed lookup is never cached, so a
                                                   // later call reads the database again.
                                                   if (val == null) throw new HardwareDefinitionNotFoundException();
                                                   definition = (string) val;
                                                   // MemoryCache.Add keeps an existing entry, so two
                                                   // concurrent misses for one digest both return the
                                                   // value read and leave one cached copy.
                                                   if (definition != null) DefinitionCache.Add(digest, definition);
                                                   return definition;
                                               });
        }

        /// <summary>
        /// Implements a cache for HardwaredDefinitions.
        /// </summary>
        internal class HardwareDefinitionCache : IDisposable
        {
            /// <summary>
            /// Underlying cache.
            /// </summary>
            private MemoryCache cache;

            /// <summary>
            /// Sliding expiration timeout of each definition.
            /// </summary>
            private TimeSpan slidingExpirationTimeout;

            /// <summary>
            /// Constructor.
            /// </summary>
            public HardwareDefinitionCache()
            {
                cache = new MemoryCache("HardwareDefinitionsCache");
                int optionSlidingTimeoutInMinutes;

                // A value of zero or less turns sliding expiry off, so entries stay until memory
                // pressure evicts them; for example 60 keeps an unused definition for one hour.
                if (int.TryParse(VideoOS.Management.Server.Config.Instance.GetAppSetting("HardwareDefinitionsCache_SlidingExpirationMinutes", "1440"), out optionSlidingTimeoutInMinutes))
                {
                    // Option was set.
                    if (optionSlidingTimeoutInMinutes <= 0)
                    {
                        slidingExpirationTimeout = ObjectCache.NoSlidingExpiration;
                    }
                    else
                    {
                        slidingExpirationTimeout = TimeSpan.FromMinutes(optionSlidingTimeoutInMinutes);
                    }
                }
                else
                {
                    // Option was not set or invalid, revert to default, 1 day in cache.
                    slidingExpirationTimeout = TimeSpan.FromMinutes(1440);
                }
            }

            /// <summary>
            /// Returns the definition with the given digest.
            /// </summary>
            /// <param name="digest">The digest to look for.</param>
            /// <returns>The definition. If not present, null is returned.</returns>
            public string Get(string digest)
            {
                if (digest == null) throw new ArgumentNullException("digest");
                return (string)cache.Get(digest);
            }

            /// <summary>
            /// Adds the definition under the given digest.
            /// </summary>
            /// <param name="digest">The digest.</param>
            /// <param name="definition">The definition.</param>
            public void Add(string digest, string definition)
            {
                if (digest == null) throw new ArgumentNullException("digest");
                if (definition == null) throw new ArgumentNullException("definition");

                CacheItemPolicy policy = new CacheItemPolicy();
                policy.SlidingExpiration = slidingExpirationTimeout;
                cache.Add(digest, definition, policy);
            }

            /// <summary>
            /// Cleans up cache.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Cleans up cache.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                // After disposal the cache field is null, so Get and Add on a disposed instance
                // throw NullReferenceException.
                if (disposing && cache != null)
                {
                    cache.Dispose();
                    cache = null;
                }
            }
        }

        /// <summary>
        /// The cache of HardwareDefinitions. This is only populated with HardwareDefinitions
        /// when requested.
        /// </summary>
        private static HardwareDefinitionCache DefinitionCache = new HardwareDefinitionCache();
    }
}
