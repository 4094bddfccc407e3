using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

using VideoOS.PriteTia.Communication.Clients;
using VideoOS.PriteTia.Communication.Pacs;
using VideoOS.Platform.AccessControl.Plugin;

using Attribute = VideoOS.PriteTia.Communication.Pacs.Attribute;

namespace VideoOS.PriteTia.Plugin
{
	/// <summary>
	///     Class to manage credential holders in the Access Control system.
	/// </summary>
	public class CredentialHolderManager : ACCredentialHolderManager, IDisposable
	{
		private readonly ReaderWriterLockSlim _credentialCacheLock = new ReaderWriterLockSlim();
		private readonly Dictionary<string, ACCredentialHolder> _credentialCache = new Dictionary<string, ACCredentialHolder>();
		private DateTime _lastUpdate = DateTime.MinValue;
		/// <summary>
		/// The interval is given in milliseconds: 10 * 60 * 1000 = 600000.
		/// </summary>
		private readonly System.Timers.Timer _timer = new System.Timers.Timer(10 * 60 * 1000) { AutoReset = true }; // 10 minutes.
		private readonly ISystem _system;

		/// <summary>
		///     Constructor used for running from VideoOS environment.
		/// </summary>
		/// <param name="system"></param>
		internal CredentialHolderManager(ISystem system)
		{
			_system = system;
		}

		/// <summary>
		///     Start the manager.
		/// </summary>
		public void Start()
		{
			_timer.Elapsed += TimerElapsed;
			_timer.Start();

			// The first load is not awaited, so the cache stays empty until it completes. A search
			// before then finds the timestamp at MinValue and starts its own refresh.
			UpdateCredentialHolderCacheAsync();
		}

		/// <summary>
		///     Stop the manager.
		/// </summary>
		public void Stop()
		{
			_timer.Elapsed -= TimerElapsed;
			_timer.Stop();
		}

		/// <summary>
		/// Overridden property.
		/// The value is always true since the <see cref="ACCredentialHolder.ImageData"/> property can overridden for each credential holder returned with <see cref="GetCredentialHolder"/> or <see cref="SearchCredentialHolders"/>.
		/// </summary>
		public override bool CredentialHolderImageOverrideEnabled => true;

		/// <summary>
		/// Overridden property.
		/// The value is always true since the plugin is supports searches instead of list with all credential holders.
		/// </summary>
		public override bool CredentialHolderSearchSupported => true;

		/// <summary>
		///     Get the <see cref="ACCredentialHolder" /> with the specified id.
		///     The <see cref="ACCredentialHolder.ImageData" /> property can be overridden to return a new image.
		/// </summary>
		/// <param name="credentialHolderId">Id of the credential holder to get.</param>
		/// <returns>Credential holder, or null if there is no credential holder with this id.</returns>
		public override ACCredentialHolder GetCredentialHolder(string credentialHolderId)
		{
			_credentialCacheLock.EnterReadLock();
			try
			{
				// A null id makes Dictionary throw ArgumentNullException. An unknown id returns
				// null.
				_credentialCache.TryGetValue(credentialHolderId, out var credentialHolder);

				return credentialHolder;
			}
			finally
			{
				_credentialCacheLock.ExitReadLock();
			}
		}

		/// <summary>
		///     Search all credential holders
		/// </summary>
		/// <param name="searchString">String to search for.</param>
		/// <param name="searchLimit">Limit for the number of results to get.</param>
		/// <returns>Credential holders.</returns>
		public override ACCredentialHolderSearchResults SearchCredentialHolders(string searchString, int searchLimit)
		{
			// A search refreshes the cache first if the last successful refresh is more than one
			// minute old. Restarting the timer pushes the next periodic refresh a full ten minutes
			// past this one. The search blocks until the refresh finishes.
			if (_lastUpdate.AddMinutes(1) < DateTime.UtcNow)
			{
				_timer.Stop();
				_timer.Start();

				UpdateCredentialHolderCacheAsync().Wait();
			}

			// Uses a simple search method to find credential holders containing all search words.

			_credentialCacheLock.EnterReadLock();
			try
			{
				// Words are split on commas and spaces and upper-cased, so matching ignores case
				// and word order. "smith, j" becomes SMITH and J, which both match "Smith, John".
				var searchStrings = searchString.Split(new[] {',', ' '}, StringSplitOptions.RemoveEmptyEntries)
					.Select(s => s.ToUpperInvariant()).ToArray();
				// Taking one result more than the limit shows whether more matches exist. With a
				// limit of 50, up to 51 are taken; if 51 come back, the last is dropped and
				// overflow is reported. An empty or blank search string gives no words, so All is
				// true and every holder matches, up to the limit.
				var results = _credentialCache.Values.Where(user => searchStrings.All(s => user.Name.ToUpperInvariant().Contains(s)))
					.Take(searchLimit + 1)
					.Select(ch => new ACCredentialHolderSearchResult(ch.Id, ch.Name, ch.CredentialHolderRoles)).ToList();
				var overflow = results.Count == searchLimit + 1;
				if (overflow)
				{
					results.RemoveAt(results.Count - 1);
				}

				return new ACCredentialHolderSearchResults(results.ToArray(), overflow);
			}
			finally
			{
				_credentialCacheLock.ExitReadLock();
			}
		}

		/// <summary>
		/// Update the Credential holder cache since it has timeout.
		/// </summary>
		private async void TimerElapsed(object sender, ElapsedEventArgs e)
		{
			await UpdateCredentialHolderCacheAsync();
		}

		/// <summary>
		/// Update complete Credential Holder cache and notify the server about changes.
		/// </summary>
		private async Task UpdateCredentialHolderCacheAsync()
		{
			var credentialHolders = await GetCredentialHoldersAsync();
			var updatedCredentialHolders = UpdateCredentialHolderCache(credentialHolders);
			// Change notification is sent even when the list is empty.
			FireCredentialHoldersChanged(updatedCredentialHolders);
		}

		private async Task<IEnumerable<ACCredentialHolder>> GetCredentialHoldersAsync()
		{
			try
			{
				var pacsClient = _system.ConnectionManager.GetClient<PacsClientWrapper>(_system.Config.BaseUri);
				var userClient = _system.ConnectionManager.GetClient<UserClientWrapper>(_system.Config.BaseUri);

				var accessProfilesTask = pacsClient.GetAccessProfileInfosAsync();
				var credentials = pacsClient.GetCredentialsAsync();
				var userTask = userClient.GetUsersAsync();

				// The three requests run at the same time. The .Result reads below come after
				// WhenAll, so they do not block.
				await TaskEx.WhenAll(accessProfilesTask, credentials, userTask);

				// ToDictionary throws ArgumentException on a duplicate token, and the catch below
				// does not handle that exception.
				var userDictionary = userTask.Result.ToDictionary(u => u.token);
				var accessProfileDictionary = accessProfilesTask.Result.ToDictionary(ap => ap.token);

				var credentialHolders = new List<ACCredentialHolder>();
				foreach (VideoOS.PriteTia.Communication.Pacs.Credential credential in credentials.Result)
				{
					// Credentials are skipped if they have no matching user, no attributes, or
					// lack FirstName or LastName.
					if (userDictionary.TryGetValue(credential.UserToken, out var user) && user.Attribute != null)
					{
						var firstName = user.Attribute.FirstOrDefault(a => a.Name == "FirstName");
						var lastName = user.Attribute.FirstOrDefault(a => a.Name == "LastName");

						if (firstName != null && lastName != null)
						{
							// Names are formatted as "Last, First", which search matching relies
							// on.
							var name = string.Format(CultureInfo.InvariantCulture, "{1}, {0}", firstName.Value, lastName.Value);

							// Fetch the pametric profiles that the credential has
							var accessProfiles = new List<string>();
							if (credential.CredentialAccessProfile != null)
							{
								foreach (var credentialAccessProfile in credential.CredentialAccessProfile.Select(cap => cap.AccessProfile))
								{
									// Access profile tokens with no known profile are ignored.
									if (accessProfileDictionary.TryGetValue(credentialAccessProfile, out var accessProfile))
									{
										accessProfiles.Add(accessProfile.Name);
									}
								}
							}

							// Get specific properties
							var properties = new List<ACProperty>();

							if (credential.ValidFromSpecified)
							{
								properties.Add(new ACProperty(StringResources.Property_ValidFrom, credential.ValidFrom.ToShortDateString()));
							}

							if (credential.ValidToSpecified)
							{
								properties.Add(new ACProperty(StringResources.Property_ValidTo, credential.ValidTo.ToShortDateString()));
							}

							if (credential.IdData != null)
							{
								var cardNr = credential.IdData.FirstOrDefault(idd => idd.Name == "CardNr");
								if (cardNr != null && !string.IsNullOrEmpty(cardNr.Value))
								{
									properties.Add(new ACProperty(StringResources.Property_CardNr, cardNr.Value));
								}

								var card = credential.IdData.FirstOrDefault(idd => idd.Name == "Card");
								if (card != null && !string.IsNullOrEmpty(card.Value))
								{
									properties.Add(new ACProperty(StringResources.Property_Card, card.Value));
								}
							}

							credentialHolders.Add(new ACCredentialHolder(credential.token, name, accessProfiles, null, properties));
						}
					}
				}

				return credentialHolders;
			}
			catch (AxisCommunicationException exc)
			{
				string message = string.Format(CultureInfo.InvariantCulture, "Error getting credential holders: {0}", exc.Message);
				ACUtil.Log(true, "AxisDoorController.CredentialHolderManager", message);
			}

			// Null is reached only after a communication error. It tells the cache update to leave
			// everything unchanged.
			return null;
		}

		/// <summary>
		/// Update the credential holder cache with the given credential holders and detect additions and removals.
		/// </summary>
		/// <returns>Credential holders that is either updated of removed from the cache.</returns>
		private IEnumerable<ACCredentialHolder> UpdateCredentialHolderCache(IEnumerable<ACCredentialHolder> credentialHolders)
		{
			var updatedCredentialHolders = new List<ACCredentialHolder>();

			if (credentialHolders != null)
			{
				_credentialCacheLock.EnterWriteLock();
				try
				{
					// The timestamp is set only when a fetch succeeded, because a failed fetch
					// passes null and skips this block. After a failure the cache stays as it was
					// and the next search tries again.
					_lastUpdate = DateTime.UtcNow;

					// Find all that has been removed.
					// Note that a credential holder that has been changed in both properties and id are viewed as removed.
					var removed = _credentialCache.Values.Except(credentialHolders, new CredentialHolderComparer(false)).ToArray();
					foreach (var credentialHolder in removed)
					{
						_credentialCache.Remove(credentialHolder.Id);
						updatedCredentialHolders.Add(credentialHolder);
					}

					// Find all that has been added or changed.
					var modified = credentialHolders.Except(_credentialCache.Values, new CredentialHolderComparer(true)).ToArray();
					foreach (var credentialHolder in modified)
					{
						_credentialCache[credentialHolder.Id] = credentialHolder;
						updatedCredentialHolders.Add(credentialHolder);
					}
				}
				finally
				{
					_credentialCacheLock.ExitWriteLock();
				}
			}

			return updatedCredentialHolders;
		}

		#region IDisposable Members

		/// <summary>
		///     Dispose of this object
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		///     Dispose of this object
		/// </summary>
		/// <param name="disposing">True if called from Dispose() and thus disposing managed resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				_credentialCacheLock.Dispose();
				_timer.Dispose();
			}
		}

		#endregion

		/// <summary>
		/// The comparer works in two modes: exact compares every field, the other compares id only.
		/// The hash uses only the id, so both modes stay consistent with Equals.
		/// </summary>
		private class CredentialHolderComparer : IEqualityComparer<ACCredentialHolder>
		{
			private readonly bool _exact;
			private readonly PropertyComparer _propertyComparer = new PropertyComparer();

			public CredentialHolderComparer(bool exact)
			{
				_exact = exact;
			}

			public bool Equals(ACCredentialHolder x, ACCredentialHolder y)
			{
				if (_exact)
				{
					// Check if they are the same in every detail.
					return x.Id == y.Id &&
						x.Name == y.Name &&
						!x.CredentialHolderRoles.Except(y.CredentialHolderRoles).Any() &&
						!y.CredentialHolderRoles.Except(x.CredentialHolderRoles).Any() &&
						!x.Properties.Except(y.Properties, _propertyComparer).Any() &&
						!y.Properties.Except(x.Properties, _propertyComparer).Any();
				}

				// Check if they are the same credential holder.
				return x.Id == y.Id;
			}

			public int GetHashCode(ACCredentialHolder obj)
			{
				return obj.Id.GetHashCode();
			}
		}

		private class PropertyComparer : IEqualityComparer<ACProperty>
		{
			public bool Equals(ACProperty x, ACProperty y)
			{
				return x.Key == y.Key && x.Value == y.Value;
			}

			public int GetHashCode(ACProperty obj)
			{
				// Equal key and value give equal hashes, which matches Equals.
				return obj.Key.GetHashCode() ^ obj.Value.GetHashCode();
			}
		}
	}
}
