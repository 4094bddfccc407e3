using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Globalization;

using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;
using VideoOS.Management.Common;
using VideoOS.Common.Integration;
using VideoOS.Common.Services;
using System.Linq;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// An internal class that is used to hold raw storage disk information from the database.
	/// </summary>
	public sealed class StorageDiskInformationInternal
	{
		/// <summary>
		/// Recording server id
		/// </summary>
		internal string RecordingServerId { get; set;}

		/// <summary>
		/// Storage id
		/// </summary>
		internal string StorageId { get; set;}

		/// <summary>
		/// Xml describing disk usage
		/// </summary>
		internal string DiskUsageXml { get; set;}
	}

	/// <summary>
	/// A class that is used hold some information about a recording storage
	/// </summary>
	internal sealed class StorageDiskInformation
	{
		/// <summary>
		/// Number of bytes available on the storage disc
		/// </summary>
		internal long AvailableSpace
		{
			get;
			set;
		}

		/// <summary>
		/// Number of bytes used on the storage disc
		/// </summary>
		internal long UsedSpace
		{
			get;
			set;
		}

		/// <summary>
		/// Number of bytes used on the storage disc that is locked by a device or bookmark
		/// </summary>
		internal long LockedUsedSpace
		{
			get;
			set;
		}

		/// <summary>
		/// What time was the information fetched
		/// </summary>
		internal DateTimeOffset LastUpdated
		{
			get;
			set;
		}

		/// <summary>
		/// If any recording tables do contain any data or not
		/// </summary>
		internal TableContainsAnyData AnyTablesWithData
		{
			get;
			set;
		}

		/// <summary>
		/// If the storage is available, it might have a problem where it is currently not available
		/// </summary>
		internal bool IsAvailable
		{
			get;
			set;
		}

		/// <summary>
		/// If the storage is available, if the partition might not be mounted yet
		/// </summary>
		internal bool IsMounted
		{
			get;
			set;
		}

		/// <summary>
		/// Fetches the recording storage information on basis of the recording storage id
		/// </summary>
		/// <param name="requestContext">The request context.</param>
		/// <param name="recordingStorageId">The recording storage id</param>
		/// <returns>The storage disk information</returns>
		internal static StorageDiskInformation GetRecordingStorageInformation(IGeminiRequestContext requestContext, string recordingStorageId)
		{
			// Validates, and may normalise through ref, the id before it reaches the database.
			Validation.CheckObjectId(ref recordingStorageId, "recordingStorageId", false);

			StorageDiskInformationInternal s = null;
			using (IRecordingStorageComponent c = requestContext.CreateRecordingStorageComponent())
			{
				s = c.QueryRecordingStorageDiskUsage(recordingStorageId);

				if (s != null)
				{
					// Read permission is checked against the owning recording server, so it can
					// only run once the row and its server id are known.
					requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "GENERIC_READ", s.RecordingServerId);
				}
			}

			// A missing row and a row without usage xml both give null, the same as an unknown
			// bank inside the xml.
			if (s == null || string.IsNullOrEmpty(s.DiskUsageXml))
			{
				return null;
			}

			try
			{
				return GetStorageDiskUsage(s.DiskUsageXml, recordingStorageId);
			}
			catch (ArgumentException)
			{
				// Parse failures lose their detail here and surface only as a recording-storage
				// error.
				throw new RecordingStorageInformationException();
			}
		}

		/// <summary>
		/// Fetches the archive storage information on basis of the archive storage id
		/// </summary>
		/// <param name="requestContext">The request context.</param>
		/// <param name="archiveStorageId">The archive storage id</param>
		/// <returns>The storage disk information</returns>
		internal static StorageDiskInformation GetArchiveStorageInformation(IGeminiRequestContext requestContext, string archiveStorageId)
		{
			Validation.CheckObjectId(ref archiveStorageId, "archiveStorageId", false);

			StorageDiskInformationInternal s = null;
			using (IArchiveStorageComponent c = requestContext.CreateArchiveStorageComponent())
			{
				s = c.QueryArchiveStorageDiskUsage(archiveStorageId);

				if (s != null)
				{
					// Archive storages are also guarded by read permission on their recording
					// server, not on the archive.
					requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "GENERIC_READ", s.RecordingServerId);
				}
			}

			if (s == null || string.IsNullOrEmpty(s.DiskUsageXml))
			{
				return null;
			}

			try
			{
				return GetStorageDiskUsage(s.DiskUsageXml, archiveStorageId);
			}
			catch (ArgumentException)
			{
				// Same mapping as for recording storages, but with the archive-specific exception.
				throw new ArchiveStorageInformationException();
			}
		}

		/// <summary>
		/// Converts raw information xml to populated class
		/// </summary>
		/// <param name="diskUsageXml">The disk usage xml</param>
		/// <param name="storageId">The storage id</param>
		/// <returns>The storage disk information</returns>
		private static StorageDiskInformation GetStorageDiskUsage(string diskUsageXml, string storageId)
		{
			StorageDiskInformation info = new StorageDiskInformation();

			try
			{
				using (StringReader iox = new StringReader(diskUsageXml))
				{
					XPathDocument xpath = new XPathDocument(iox);
					XPathNavigator nav = xpath.CreateNavigator();
					// The time attribute is required; without it the whole xml is treated as
					// invalid.
					XPathNavigator time = nav.SelectSingleNode("StorageUsage");

					if (time != null)
					{
						DateTimeOffset localTime;

						// Only round-trip "o" format is accepted; a value without an offset is
						// read as UTC. "2020-01-02T03:04:05.0000000+01:00" parses with offset +1
						// h.
						if (DateTimeOffset.TryParseExact(time.GetAttribute("LocalTime", string.Empty), "o", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out localTime))
						{
							info.LastUpdated = localTime;
						}
						else
						{
							throw new ArgumentException("Invalid xml - LocalTime attribute can't be parsed", "diskUsageXml");
						}
					}
					else
					{
						throw new ArgumentException("Invalid xml - StorageUsage node missing", "diskUsageXml");
					}

					// translate upper-cases the hex letters of the Id attribute, so the match
					// ignores case on both sides: a bank "ab12" matches storage id "AB12".
					string xpathString = string.Format(CultureInfo.InvariantCulture, "StorageUsage/Bank[translate(@Id, 'abcdef', 'ABCDEF') = '{0}']", storageId.ToUpperInvariant());
					XPathNavigator storage = nav.SelectSingleNode(xpathString);

					if (storage != null)
					{
						long usedSpace;

						// UsedSize is required; a missing or non-numeric value makes the xml
						// invalid.
						if (long.TryParse(storage.GetAttribute("UsedSize", string.Empty), out usedSpace))
						{
							info.UsedSpace = usedSpace;
						}
						else
						{
							throw new ArgumentException("Invalid xml - UsedSize attribute can't be parsed", "diskUsageXml");
						}

						long lockedUsedSpace;

						// A missing LockedUsedSize is not an error and counts as 0 locked bytes.
						if (long.TryParse(storage.GetAttribute("LockedUsedSize", string.Empty), out lockedUsedSpace))
						{
							info.LockedUsedSpace = lockedUsedSpace;
						}
						else
						{
							// Maintain backwards compatibility until all recording servers are upgraded
							info.LockedUsedSpace = 0;
						}

						bool anyTablesWithData;

						// Anything other than "true" or "false", including absence, gives Unknown
						// rather than No.
						if (bool.TryParse(storage.GetAttribute("AnyTablesWithData", string.Empty), out anyTablesWithData))
						{
							info.AnyTablesWithData = anyTablesWithData ? TableContainsAnyData.ContainsData : TableContainsAnyData.DoesNotContainData;
						}
						else
						{
							info.AnyTablesWithData = TableContainsAnyData.Unknown;
						}

						// Defaults to available and mounted; only a parsed error number below can
						// clear them.
						info.IsAvailable = true;
						info.IsMounted = true;

						int errorNumber;

						// Only 10000 and 10004 change the flags; any other or unparsable number
						// leaves the storage available.
						if (int.TryParse(storage.GetAttribute("ErrorNumber", string.Empty), out errorNumber))
						{
							if (errorNumber == 10000)
							{
								// Error 10000 marks the storage unavailable but still mounted.
								info.IsAvailable = false;
							}
							else if (errorNumber == 10004)
							{
								// Error 10004 clears both flags.
								info.IsAvailable = false;
								info.IsMounted = false;
							}
						}
					}
					else
					{
						// A storage missing from the xml gives null, not an exception.
						return null;
					}
				}
			}
			catch (XmlException)
			{
				// Malformed xml is turned into ArgumentException so the callers' single catch maps
				// it to the storage-specific exception.
				throw new ArgumentException("Invalid xml - xml can't be parsed", "diskUsageXml");
			}

			return info;
		}
	}
	/// <summary>
	/// Convert StorageDiskInformation to generic
	/// </summary>
	internal sealed class StorageInformationGeneric
	{
		/// <summary>
		/// Gets the recording storage information.
		/// </summary>
		/// <param name="requestContext">The request context.</param>
		/// <param name="recordingStorageId">The recording storage id.</param>
		/// <returns>Generic handle to the recording storage information.</returns>
		internal static GenericObject2 GetRecordingStorageInformation(IGeminiRequestContext requestContext, string recordingStorageId)
		{
			return ConvertToGenericObject2(StorageDiskInformation.GetRecordingStorageInformation(requestContext, recordingStorageId), recordingStorageId);
		}

		/// <summary>
		/// Fetches the archive storage information
		/// </summary>
		/// <param name="requestContext">The request context.</param>
		/// <param name="archiveStorageId">The archive storage id</param>
		/// <returns>The archive storage disk information</returns>
		internal static GenericObject2 GetArchiveStorageInformation(IGeminiRequestContext requestContext, string archiveStorageId)
		{
			return ConvertToGenericObject2(StorageDiskInformation.GetArchiveStorageInformation(requestContext, archiveStorageId), archiveStorageId);
		}

		private static GenericObject2 ConvertToGenericObject2(StorageDiskInformation storageDiskInformation, string storageId)
		{
			if (storageDiskInformation == null)
			{
				return null;
			}

			var properties = new List<ObjectProperty2>();
			properties.Add(new ObjectProperty2("AvailableSpace", storageDiskInformation.AvailableSpace));
			properties.Add(new ObjectProperty2("UsedSpace", storageDiskInformation.UsedSpace));
			// The time is sent as UTC in round-trip format, so +01:00 03:04 goes out as 02:04Z.
			properties.Add(new ObjectProperty2("LastUpdated", storageDiskInformation.LastUpdated.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture)));
			properties.Add(new ObjectProperty2("LockedUsedSpace", storageDiskInformation.LockedUsedSpace));
			properties.Add(new ObjectProperty2("AnyTablesWithData", storageDiskInformation.AnyTablesWithData.ToString()));
			// The booleans and enum are sent as strings, while the space values stay numeric.
			properties.Add(new ObjectProperty2("IsAvailable", storageDiskInformation.IsAvailable.ToString()));
			properties.Add(new ObjectProperty2("IsMounted", storageDiskInformation.IsMounted.ToString()));

			// The result carries the storage id but the type "StorageInformation", with no
			// relations.
			return new GenericObject2(storageId, "StorageInformation", properties.ToArray(), new RelationProperty[0]);
		}
	}

	/// <summary>
	/// Class declaring a registered service
	/// </summary>
	public sealed class RegisteredServer
	{
		internal Guid IDServer { get; set; }
		internal Guid Type { get; set; }
		internal string Name { get; set; }
		internal string Description { get; set; }
		internal ServerAddress[] Addresses { get; set; }
		internal bool Trusted { get; set; }
		internal string CustomData { get; set; }
		internal bool Enabled { get; set; }
		internal int DataCollectorId { get; set; }
		internal string EndpointDefition { get; set; }

		/// <summary>
		/// Query information about a registered service
		/// </summary>
		/// <param name="requestContext">The request context.</param>
		/// <param name="serverId">The id of the registered service.</param>
		/// <returns>A class containing information about the service.</returns>
		internal static RegisteredServer QueryRegisteredServer(IGeminiRequestContext requestContext, Guid serverId)
		{
			using (IRegisteredServerComponent component = requestContext.CreateRegisteredServerComponent())
			{
				return component.QueryRegisteredServer(serverId);
			}
		}

		/// <summary>
		/// Query all registered services of a certain type
		/// </summary>
		/// <param name="requestContext">The request context.</param>
		/// <param name="serviceType">The type of services to look for</param>
		/// <returns>A class containing information about the services.</returns>
		internal static RegisteredServer[] QueryRegisteredServersByType(IGeminiRequestContext requestContext, Guid serviceType)
		{
			RegisteredServer[] result;
			using (IRegisteredServerComponent component = requestContext.CreateRegisteredServerComponent())
			{
				result = component.QueryRegisteredServersByType(serviceType);
			}
			return result;
		}

		/// <summary>
		/// Query all registered services
		/// </summary>
		/// <param name="requestContext">The request context.</param>
		/// <param name="includeDisabled">Indicating whether to include disabled servers</param>
		/// <returns>A class containing information about the services.</returns>
		internal static RegisteredServer[] QueryAllRegisteredServers(IGeminiRequestContext requestContext, bool includeDisabled)
		{
			using (IRegisteredServerComponent component = requestContext.CreateRegisteredServerComponent())
			{
				return component.QueryAllRegisteredServers(includeDisabled);
			}
		}

		/// <summary>
		/// Query all registered services without a data collector ID
		/// </summary>
		/// <param name="requestContext">The request context</param>
		/// <returns>An array of all the instances of registered servers that has no data collector id</returns>
		internal static RegisteredServer[] QueryRegisteredServersWithoutDataCollectorId(IGeminiRequestContext requestContext)
		{
			using (IRegisteredServerComponent component = requestContext.CreateRegisteredServerComponent())
			{
				// Only the rule service types are passed, so other registered types are never
				// returned here.
				string[] registeredServerGuids = PerformanceRuleServiceTypes.RuleServiceTypes.Select(guid => guid.ToString()).ToArray();
				return component.QueryRegisteredServersWithoutDataCollectorId(registeredServerGuids);
			}
		}

		/// <summary>
		/// Update the data collector id for all the rule servers, data collection service, and log server that has the data collection enabled
		/// </summary>
		/// <param name="requestContext">The request context</param>
		/// <param name="serverId">Id of the server that the data collector should be resolved to</param>
		/// <param name="dataCollectorId">The id of the data collector that has been resolved for registered servers</param>
		internal static void UpdateDataCollectorsForRegisteredServers(IGeminiRequestContext requestContext, Guid serverId, int dataCollectorId)
		{
			using (IRegisteredServerComponent component = requestContext.CreateRegisteredServerComponent())
			{
				component.UpdateDataCollectors(serverId, dataCollectorId);
			}
		}

		/// <summary>
		/// Enables the service.
		/// </summary>
		/// <param name="requestContext">The request context.</param>
		/// <param name="serverId">The server id.</param>
		/// <param name="enabled">if set to <c>true</c> [enabled].</param>
		internal static void EnableService(IGeminiRequestContext requestContext, Guid serverId, bool enabled)
		{
			requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
			RegisteredServer currentServer;
			using (IRegisteredServerComponent component = requestContext.CreateRegisteredServerComponent())
			{
				currentServer = component.QueryRegisteredServer(serverId);

				// An unknown id returns quietly, with no notification and no resolve queued.
				if (currentServer is null)
				{
					return;
				}

				component.EnableService(serverId, enabled);
			}

			// Notifications are sent only after the component has been disposed and the change is
			// stored.
			Integration.TryNotifyServerRegistrationChangedAsync();

			// If the Log Server has been enabled or disabled, we also want to notify that Log Server configuration changed
			if (currentServer.Type == ServiceTypes.ServiceType_LogService)
			{
				Integration.TryNotifyServerLogServerChangedAsync();
			}

			// Enabling or disabling can change which services need a data collector, so a resolve
			// is queued.
			DataCollectorOnRegisteredServicesManager.Instance.QueueResolve();
		}

		/// <summary>
		/// Register a new service.
		/// </summary>
		internal static void RegisterService(IGeminiRequestContext requestContext, Guid type, Guid serverId, ServerAddress[] addresses, string name, string description, string customData)
		{
			// An empty endpoints element is stored when the caller gives no endpoint definition.
			RegisterServiceWithEndpoints(requestContext, type, serverId, addresses, name, description, customData, "<endpoints></endpoints>");
		}

		/// <summary>
		/// Register a new service.
		/// </summary>
		internal static void RegisterServiceWithEndpoints(IGeminiRequestContext requestContext, Guid type, Guid serverId, ServerAddress[] addresses, string name, string description, string customData, string endpointDefinition)
		{
			requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
			using (IRegisteredServerComponent component = requestContext.CreateRegisteredServerComponent())
			{
				component.RegisterService(type, serverId, addresses, name, description, customData, endpointDefinition);
			}

			Integration.TryNotifyServerRegistrationChangedAsync();

			// If a new log server has been registered, we also want to notify that Log Server configuration changed
			if (type == ServiceTypes.ServiceType_LogService)
			{
				Integration.TryNotifyServerLogServerChangedAsync();
			}

			// A newly registered service may need a data collector, so a resolve is queued.
			DataCollectorOnRegisteredServicesManager.Instance.QueueResolve();
		}


		/// <summary>
		/// Unregisters the service.
		/// </summary>
		/// <param name="requestContext">The request context.</param>
		/// <param name="serverId">The server id.</param>
		internal static void UnregisterService(IGeminiRequestContext requestContext, Guid serverId)
		{
			requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
			RegisteredServer currentServer;

			using (IRegisteredServerComponent component = requestContext.CreateRegisteredServerComponent())
			{
				// The type is read before removal because it is needed afterwards to decide on the
				// log-server notification.
				currentServer = component.QueryRegisteredServer(serverId);

				if (currentServer == null)
				{
					return;
				}

				// Unlike enable and register, unregistering queues no data collector resolve.
				component.UnregisterService(serverId);
			}

			Integration.TryNotifyServerRegistrationChangedAsync();

			// If the Log Server has been unregistered, we also want to notify that Log Server configuration changed
			if (currentServer.Type == ServiceTypes.ServiceType_LogService)
			{
				Integration.TryNotifyServerLogServerChangedAsync();
			}
		}

		/// <summary>
		/// Sets the service data.
		/// </summary>
		/// <param name="requestContext">The request context.</param>
		/// <param name="serverId">The server id.</param>
		/// <param name="customData">The custom data.</param>
		internal static void SetServiceData(IGeminiRequestContext requestContext, Guid serverId, string customData)
		{
			requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
			using (IRegisteredServerComponent component = requestContext.CreateRegisteredServerComponent())
			{
				component.SetServiceData(serverId, customData);
			}
		}


		/// <summary>
		/// Gets the service data.
		/// </summary>
		/// <param name="requestContext">The request context.</param>
		/// <param name="serverId">The server id.</param>
		internal static string GetServiceData(IGeminiRequestContext requestContext, Guid serverId)
		{
			RegisteredServer result;
			using (IRegisteredServerComponent component = requestContext.CreateRegisteredServerComponent())
			{
				result = component.QueryRegisteredServer(serverId);
			}
			// Data of a disabled or unknown service reads as null, the same as having no data.
			if (result != null && result.Enabled)
			{
				return result.CustomData;
			}
			return null;
		}
	}
}
