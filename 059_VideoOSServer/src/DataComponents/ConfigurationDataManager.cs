using System;
using VideoOS.Common.Integration;
using static VideoOS.Common.Integration.Data;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Utilities;
using VideoOS.Vms.BackupRestore;

namespace VideoOS.Server.DataComponents
{
	/// <summary>
	/// Plain holder for an id, name and description row; FindHomeSiteInfo returns one.
	/// </summary>
	internal sealed class IdNameDescription
	{
		public IdNameDescription() { }
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
	}

	/// <summary>
	/// Static facade over the configuration database: every call opens its own
	/// ConfigurationDataComponent and disposes it before returning, so no connection or component
	/// state is shared between calls.
	/// </summary>
	internal static class ConfigurationDataManager
	{
		public static string FindRecorderNameByRecorderId(Guid recorderId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindRecorderNameByRecorderId(recorderId);
			}
		}

		public static string FindRecorderNameByDeviceId(Guid deviceId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindRecorderNameByDeviceId(deviceId);
			}
		}

		public static string FindRecorderWebServerUriByDevice(Guid deviceId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindRecorderWebServerUriByDevice(deviceId);
			}
		}

		public static Guid FindDefaultStorageIdByRecorder(Guid recorderId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindDefaultStorageIdByRecorder(recorderId);
			}
		}

		public static Guid FindRecorderIdByRecordingStorageId(Guid recordingStorageId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindRecorderIdByRecordingStorageId(recordingStorageId);
			}
		}

		public static Guid FindRecorderIdFromServiceId(Guid serviceId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindRecorderIdFromServiceId(serviceId);
			}
		}

		public static Guid FindRecordingServerServiceIdByArchiveStorageId(Guid archiveStorageId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindRecordingServerServiceIdByArchiveStorageId(archiveStorageId);
			}
		}

		public static Guid FindRecorderIdByHardwareId(Guid hardwareId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindRecorderIdByHardwareId(hardwareId);
			}
		}

		public static Guid FindActiveRecorderServiceIdByDeviceId(Guid deviceId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindActiveRecorderServiceIdByDeviceId(deviceId);
			}
		}

		public static Guid QueryRecorderIdByDeviceId(Guid deviceId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.QueryRecorderIdByDeviceId(deviceId);
			}
		}

		public static Guid QueryDeviceEdgeTrackIdByDeviceId(Guid deviceId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.QueryDeviceEdgeTrackIdByDeviceId(deviceId);
			}
		}

		/// <summary>
		/// Overload that takes a factory, so callers can supply a different
		/// IConfigurationDataComponent than the concrete one the other methods construct.
		/// </summary>
		public static Guid QueryRecorderIdByDeviceId(IDataComponentFactory componentFactory, Guid deviceId)
		{
			using (IConfigurationDataComponent component = componentFactory.CreateConfigurationDataComponent())
			{
				return component.QueryRecorderIdByDeviceId(deviceId);
			}
		}

		public static string[] QueryRecorders()
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.QueryRecorders();
			}
		}

		public static string FindHardwareNameByHardwareId(Guid hardwareId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindHardwareNameByHardwareId(hardwareId);
			}
		}

		public static string FindHardwareNameByDeviceId(Guid deviceId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindHardwareNameByDeviceId(deviceId);
			}
		}

		public static string FindHardwareMacAddressByDeviceId(Guid deviceId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindHardwareMacAddressByDeviceId(deviceId);
			}
		}

		public static string[] QueryHardwareAddressesByRecorder(Guid recorderId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.QueryHardwareAddressesByRecorder(recorderId);
			}
		}

		public static string FindDeviceNameByDeviceId(Guid deviceId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindDeviceNameByDeviceId(deviceId);
			}
		}

		public static string FindMatrixNameByMatrixId(Guid matrixId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindMatrixNameByMatrixId(matrixId);
			}
		}

		public static string FindAcUnitNameByDrarivelObjectId(Guid drarivelObjectId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindAcUnitNameByDrarivelObjectId(drarivelObjectId);
			}
		}

		public static string FindDeviceTypeByDeviceId(Guid deviceId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindDeviceTypeByDeviceId(deviceId);
			}
		}

		public static string FindRuleNameByRuleId(Guid ruleId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindRuleNameByRuleId(ruleId);
			}
		}

		public static string FindRoleNameByRoleId(Guid roleId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindRoleNameByRoleId(roleId);
			}
		}

		public static string FindEventTypeDefinitionByEventTypeId(Guid eventTypeId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindEventTypeDefinitionByEventTypeId(eventTypeId);
			}
		}

		public static string FindEventTypeGeneratorTypeByEventTypeId(Guid eventTypeId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindEventTypeGeneratorTypeByEventTypeId(eventTypeId);
			}
		}

		public static string FindEventTypeGeneratorSubtypeByEventTypeId(Guid eventTypeId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindEventTypeGeneratorSubtypeByEventTypeId(eventTypeId);
			}
		}

		public static Guid FindUserDefinedEventTypeIdByName(string eventName)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindUserDefinedEventTypeIdByName(eventName);
			}
		}

		public static Guid FindHardwareEventTypeIdByName(string eventName)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindHardwareEventTypeIdByName(eventName);
			}
		}

		public static Guid FindHardwareEventTypeIdByNameAndDisplayName(string eventName, string eventDisplayName)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindHardwareEventTypeIdByNameAndDisplayName(eventName, eventDisplayName);
			}
		}

		public static string GetNavigationXml()
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.GetNavigationXml();
			}
		}

		public static string FindRecordingStorageNameByRecordingStorageId(Guid recordingStorageId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindRecordingStorageNameByRecordingStorageId(recordingStorageId);
			}
		}

		public static IdNameDescription FindHomeSiteInfo()
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.FindHomeSiteInfo();
			}
		}

		/// <summary>
		/// Writes status for one recorder, keyed by the type string, with the xml stored as given.
		/// </summary>
		public static void UpdateRecorderStatusData(Guid recorderId, string type, string xml)
		{
			using (var component = new ConfigurationDataComponent())
			{
				component.UpdateRecorderStatusData(recorderId, type, xml);
			}
		}

		/// <summary>
		/// Only forwards the recording storage id; what promotion does is decided by the component.
		/// </summary>
		public static void PromoteNewEncryptionPassword(Guid recordingStorageId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				component.PromoteNewEncryptionPassword(recordingStorageId);
			}
		}

		/// <summary>
		/// Queries the database for the list of existing MAC addresses (Mirrored Objects in Customer portal) that match the passed set of  addresses
		/// </summary>
		/// <param name="macAddresses">Set of macAddresses that we want to match</param>
		public static string[] QueryExistingMacAddresses(string[] macAddresses)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.QueryExistingMacAddresses(macAddresses);
			}
		}

		/// <summary>
		/// Check for devices in configuration actually exceeding device license limits.
		/// Recording servers in service are automatically disabled.
		/// The server service is stopped if the license is still exceeded.
		/// </summary>
		/// <param name="licenseDocument">The current license document</param>
		public static void CheckConfigurationAgainstLicense(ILicenseDocument licenseDocument)
		{
			// The feature manager must be initialized from the license document before the check
			// runs, because the component reads the license limits through it rather than through
			// the document.
			FeatureManager featureManager = new FeatureManager();
			featureManager.Initialize(licenseDocument);

			using (var component = new ConfigurationDataComponent())
			{
				component.CheckConfigurationAgainstLicense(featureManager);
			}
		}
		
		/// <summary>
		/// Finds devices in the configuration that both has possible media and is connected to the specified RecorderId
		/// </summary>
		/// <param name="recorderId">RecorderId to match against</param>
		/// <returns>The matching devices</returns>
		internal static Guid[] QueryTracksWithPossibleMediaOnRecorder(Guid recorderId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.QueryTracksWithPossibleMediaOnRecorder(recorderId);
			}
		}

		/// <summary>
		/// Gets name of a Registered Server first type found on id
		/// </summary>
		/// <param name="serverId">type has to be a Registered Service Type</param>
		/// <returns>Name of Registered Server</returns>
		internal static String FindRegisteredServerNameById(Guid serverId)
		{
			// The wrapper name says Find but it forwards to QueryRegisteredServerNamebyId; the
			// component method names differ from these wrappers.
			using (var component = new ConfigurationDataComponent())
			{
				return component.QueryRegisteredServerNamebyId(serverId);
			}
		}

		/// <summary>
		/// Gets name of a Management Server first type found on id
		/// </summary>
		internal static string FindManagementServerNameById(Guid serverId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.QueryManagementNamebyId(serverId);
			}
		}

		/// <summary>
		/// Gets name of a Failover Server first type found on id
		/// </summary>
		internal static string FindFailoverServerNameById(Guid serverId)
		{
			using (var component = new ConfigurationDataComponent())
			{
				return component.QueryFailoverServerNamebyId(serverId);
			}
		}

		/// <summary>
		/// Deletes Bookmarks on a specific time limit and time from database for a given device
		/// </summary>
		/// <param name="deviceId">Id of Device</param>
		/// <param name="keepFromTime">Removes all that have start before that time.</param>
		internal static void DeleteBookmarksBeforeTime(Guid deviceId, DateTime keepFromTime)
		{
			using (var component = new ConfigurationDataComponent())
			{
				component.DeleteBookmarksByDeviceIdBeforeTime(deviceId, keepFromTime);
			}
		}

		/// <summary>
		/// Deletes RestrictedMediaDevice on a specific time limit and time from database for a given device
		/// </summary>
		/// <param name="deviceId">Id of Device</param>
		internal static void DeleteRestrictedMediaBeforeTime(Guid deviceId, DateTime keepFromTime)
		{
			// keepFromTime is the cutoff time passed through to the component, as in the other
			// delete methods.
			using (var component = new ConfigurationDataComponent())
			{
				component.DeleteRestrictedMediaDeviceBeforeTime(deviceId, keepFromTime);
			}
		}

		/// <summary>
		/// Deletes Tasks on a specific time limit and time from database for a given device
		/// </summary>
		/// <param name="deviceId">Id of Device</param>
		/// <param name="keepFromTime">Removes all that have stop before that time.</param>
		internal static void DeleteCompletedTasksBeforeTime(Guid deviceId, DateTime keepFromTime)
		{
			using (var component = new ConfigurationDataComponent())
			{
				component.DeleteCompletedTasksByDeviceIdBeforeTime(deviceId, keepFromTime);
			}
		}

		/// <summary>
		/// Deletes PrivacyMask on a specific time limit and time from database for a given device
		/// </summary>
		/// <param name="deviceId">Id of Device</param>
		/// <param name="keepFromTime">Removes all that have start and stop before that time.</param>
		internal static void DeletePrivacyMasksBeforeTime(Guid deviceId, DateTime keepFromTime)
		{
			using (var component = new ConfigurationDataComponent())
			{
				component.DeletePrivacyMasksBeforeTime(deviceId, keepFromTime);
			}
		}

		/// <summary>
		/// Takes a track id, not a device id, unlike the delete methods above that share the same
		/// keepFromTime cutoff.
		/// </summary>
		internal static void UpdateDeviceTrackOnlyUseMediaAfter(Guid trackId, DateTime keepFromTime)
		{
			using (var component = new ConfigurationDataComponent())
			{
				component.UpdateDeviceTrackOnlyUseMediaAfter(trackId, keepFromTime);
			}
		}
	}
}
