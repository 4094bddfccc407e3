using System;
using System.Data;
using System.Runtime.Caching;
using System.Configuration;

using VideoOS.Utilities.Database;

namespace VideoOS.Server.DataComponents
{
	/// <summary>
	/// Hardware definition database component.
	/// </summary>
	internal sealed class HardwareDefinitionComponent : VmoResourceComponent, IHardwareDefinitionComponent
	{
		#region Private fields

		/// <summary>
		/// Static, so every component instance shares one cache for the life of the process and
		/// repeated lookups of a digest skip the database.
		/// </summary>
		private static readonly HardwareDefinitionCache DefinitionCache = new HardwareDefinitionCache();

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="HardwareDefinitionComponent"/> class.
		/// </summary>
		public HardwareDefinitionComponent()
		{
		}

		#endregion

		#region IHardwareDefinitionComponent Members

		/// <summary>
		/// Gets a hardware definition from the database.
		/// </summary>
		/// <param name="digest">The definitions digest.</param>
		/// <returns>The definition.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="digest"/> is null.</exception>
		/// <exception cref="HardwareDefinitionNotFoundException">The definition was not found.</exception>
		/// <exception cref="DatabaseCommunicationException">Failed to communicate with database.</exception>
		/// <exception cref="DatabaseConnectionTimedOutException">The database timed out.</exception>
		public string QueryDefinition(string digest)
		{
			if (digest == null)
			{
				throw new ArgumentNullException("digest");
			}

			// The cache is checked first; only a miss goes to the database.
			string definition = DefinitionCache.Get(digest);

			if (definition != null)
			{
				return definition;
			}

			try
			{
				return Connection.ExecuteRetryable(() =>
				{
					PrepareStoredProcedure("query_hardware_definition");
					// The digest is bound as a fixed-length char of 44, so a digest of a different
					// length will not match as-is.
					BindString("@digest", digest, 44, false, SqlDbType.Char);

					object o = ExecuteScalar();

					// A null scalar means no row was found and is reported as not found; a row
					// with a database null gives a null definition, which is returned without
					// being cached.
					if (o == null)
					{
						throw new HardwareDefinitionNotFoundException();
					}

					definition = ((string)(o));
					if (null != definition)
					{
						DefinitionCache.Add(digest, definition);
					}
					return definition;
				});
			}
			catch (DatabaseException exception)
			{
				MapException(exception);
				throw;
			}
		}

		#endregion

		#region Private Nested classes

		/// <summary>
		/// Wraps a named MemoryCache with one sliding expiration applied to every entry.
		/// </summary>
		private sealed class HardwareDefinitionCache : IDisposable
		{
			private MemoryCache cache;
			private TimeSpan slidingExpirationTimeout;

			public HardwareDefinitionCache()
			{
				cache = new MemoryCache("HardwareDefinitionsCache");

                // Read from app settings in minutes. A missing setting or a value that is not an
                // integer gives 1440 minutes (one day); zero or a negative value turns sliding
                // expiration off, so entries stay until evicted by memory pressure. For example,
                // "60" gives a one-hour sliding window.
                String minutes = ConfigurationManager.AppSettings.Get("HardwareDefinitionsCache_SlidingExpirationMinutes") ?? "1440"; //1 day
                int expiration;
                if (!int.TryParse(minutes, out expiration))
                {
                    slidingExpirationTimeout = TimeSpan.FromMinutes(1440); // 1 day
                    return;
                }
                if (expiration <= 0)
                {
			        slidingExpirationTimeout = ObjectCache.NoSlidingExpiration;
			        return;
			    }
			    slidingExpirationTimeout = TimeSpan.FromMinutes(expiration);
			}

			public string Get(string digest)
			{
				if (digest == null)
				{
					throw new ArgumentNullException("digest");
				}
				// Returns null on a cache miss.
				return (string)cache.Get(digest);
			}

			public void Add(string digest, string definition)
			{
				if (digest == null)
				{
					throw new ArgumentNullException("digest");
				}
				if (definition == null)
				{
					throw new ArgumentNullException("definition");
				}

				var policy = new CacheItemPolicy();
				policy.SlidingExpiration = slidingExpirationTimeout;

				// MemoryCache.Add leaves an existing entry in place, so a concurrent miss on the
				// same digest keeps the first definition added.
				cache.Add(digest, definition, policy);
			}

			/// <summary>
			/// Releases unmanaged and - optionally - managed resources.
			/// </summary>
			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Releases unmanaged and - optionally - managed resources
			/// </summary>
			/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
			private void Dispose(bool disposing)
			{
				if (disposing && cache != null)
				{
					cache.Dispose();
					cache = null;
				}
			}
		}

		#endregion
	}
}
