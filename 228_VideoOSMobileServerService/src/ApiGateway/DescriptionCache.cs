using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using VideoOS.Mobile.Portable;
using VideoOS.Platform;
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Proxy;

namespace VideoOS.Mobile.Server.Service.ApiGateway {
	/// <summary>
	/// The DescriptionCache class manages descriptions of devices.
	/// </summary>
	public class DescriptionCache {
		private Dictionary<Guid, string> _descriptionsById = new Dictionary<Guid, string>();
		/// <summary>
		/// A dictionary mapping server IDs to their associated device identifiers.
		/// </summary>
		internal IDictionary<ServerId, ICollection<Guid>> DevicesByServers = new Dictionary<ServerId, ICollection<Guid>>();

		/// <summary>
		/// Initializes a new instance of the <see cref="DescriptionCache"/> class.
		/// </summary>
		/// <param name="restApiClients">The API clients.</param>
		internal DescriptionCache(IDictionary<ServerId, Platform.Proxy.RestApi.RestApiClient> restApiClients) {
			Log.TraceBegin(Log.Instance);
			// Worker tasks add to this bag concurrently, so it has to be a thread-safe collection
			// rather than a List.
			var allResults = new ConcurrentBag<(ServerId serverId, Guid deviceId, string description)>();
			string[] queries = [Constants.CamerasQuery, Constants.MicsQuery, Constants.SpeakersQuery];
			var tasks = new List<Task>();
			//Making parallel requests for descriptions
			foreach (var kvp in restApiClients) {
				var serverId = kvp.Key;
				var client = kvp.Value;
				foreach (string query in queries) {
					// Each server and query pair runs as its own task. With 2 servers and 3
					// queries that makes 6 requests in flight.
					tasks.Add(Task.Run(() => {
						try {
							// The query and serverId locals are declared inside the loops, so each
							// lambda captures its own pair.
							var jsonResult = client.GetResourcesUrl(query);
							var items = ParseJsonItems(jsonResult);
							foreach (var (deviceId, description) in items) {
								allResults.Add((serverId, deviceId, description));
							}
						} catch (Exception ex) {
							// A failed query is logged and skipped. The cache is built from
							// whatever the other queries returned, so one unreachable server never
							// aborts construction.
							Log.Instance.LogInformation(ex, $"{nameof(DescriptionCache)}, " +
								"Failed to process query '{Query}' for server {ServerId}:",
								query, serverId);
						}
					}));
				}
			}

			// Wait for all of the parallell requests to be completed
			Task.WaitAll([.. tasks]);

			// If building either map throws, the cache keeps its initial empty dictionaries, and
			// lookups then return null rather than failing.
			try {
				// Dictionary of Descriptions by GUID
				_descriptionsById = allResults
					.GroupBy(x => x.deviceId) // Dupliate: GUID
					.ToDictionary(g => g.Key, // Distinct GUID
						g => g.First().description); // Its Description
				// Dictionary of devices by server
				DevicesByServers = allResults
					.GroupBy(x => x.serverId)
					.ToDictionary(g => g.Key,
						g => (ICollection<Guid>)[.. g.Select(x => x.deviceId).Distinct()]);
			} catch (Exception ex) {
				Log.Instance.LogInformation(ex, $"{nameof(DescriptionCache)}"
					);
			}
			Log.TraceEnd(Log.Instance);
		}
		/// <summary>
		/// Gets the description for a specific item.
		/// </summary>
		/// <param name="itemId">The ID of the item.</param>
		/// <returns>The description of the item or null if not found.</returns>
		public string GetDescription(Guid itemId) {
			// An unknown ID leaves description as null, which is what the caller receives.
			_descriptionsById.TryGetValue(itemId, out var description);
			return description;
		}

		/// <summary>
		/// Parses JSON items containing IDs and descriptions, then returns them as tuples.
		/// </summary>
		/// <param name="jsonObject">The JSON object containing items with IDs and descriptions.</param>
		/// <returns>An IEnumerable of tuples containing parsed GUID IDs and descriptions.</returns>
		private IEnumerable<(Guid id, string description)> ParseJsonItems(JsonObject? jsonObject) {
			var children = jsonObject?.GetChild(Constants.GenericArray);
			// A null response or one with no array child yields no items instead of throwing.
			if (children == null) yield break;
			foreach (var jsonObj in children.GetChildren()) {
				var idStr = jsonObj.GetString(Constants.ItemId);
				var description = jsonObj.GetString(Constants.ItemDescription);
				var id = new Guid();
				// Entries whose ID is not a GUID are logged and dropped, so one bad entry does not
				// lose the rest of the response.
				if (Guid.TryParse(idStr, out id)) {
					yield return (id, description);
				} else {
					Log.Instance.LogInformation( $"{nameof(ParseJsonItems)}, Invalid GUID format: {{IdStr}}", idStr);
				}
			}
		}

		/// <summary>
		/// Static class used to group all text constants ued in the class.
		/// </summary>
		private static class Constants {
			public const string GenericArray = "array";
			public const string ItemId = "id";
			public const string ItemDescription = "description";
			/// <summary>
			/// The query asks for only the two fields that ParseJsonItems reads, which keeps the
			/// responses small.
			/// </summary>
			public static readonly string CamerasQuery = $"cameras?includeFields=({ItemId},{ItemDescription})";
			public static readonly string MicsQuery = $"microphones?includeFields=({ItemId},{ItemDescription})";
			public static readonly string SpeakersQuery = $"speakers?includeFields=({ItemId},{ItemDescription})";
		}
	}
}
