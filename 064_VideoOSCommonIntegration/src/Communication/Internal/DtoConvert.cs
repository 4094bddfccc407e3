/*
 * Converts between internal enumerations and the DTO enumerations sent between services, with one
 * method for each direction. Most methods map member to member in a switch and throw
 * ArgumentException for any value not listed. The evidence lock pairs instead match members by
 * name through Enum.Parse or TryParse, and recorder statuses are copied flag by flag. Only some
 * methods are extensions (marked this), so several directions must be called as
 * DtoConvert.Method(value). The identity mapping is not symmetric, because WindowsServerLevel has
 * no DTO counterpart.
 */
using System;
using System.Globalization;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Rule;
using static VideoOS.Common.Integration.Rule.EventMetaData;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.Communication.Internal
{
    using IdentityType = VideoOS.Management.Common.IdentityType;

	public static class DtoConvert
	{
		#region IdentityType

		/// <summary>
		/// Extension method that maps each identity kind to the DTO member of the same name, except
		/// for one collapsed case handled below.
		/// </summary>
		public static IdentityTypeDto ToIdentityTypeDto(this IdentityType identityType)
		{
			switch (identityType)
			{
			case IdentityType.InvalidIdentity:
				return IdentityTypeDto.InvalidIdentity;
			case IdentityType.UnknownIdentityType:
				return IdentityTypeDto.UnknownIdentityType;
			case IdentityType.WindowsUser:
				return IdentityTypeDto.WindowsUser;
			case IdentityType.WindowsGroup:
				return IdentityTypeDto.WindowsGroup;
			// WindowsServerLevel is sent as UnknownIdentityType. ToIdentityType then returns
			// UnknownIdentityType, so this value does not survive a round trip.
			case IdentityType.WindowsServerLevel:
				return IdentityTypeDto.UnknownIdentityType;
			}
			// Reached only by a value that matches no case, such as an integer cast to
			// IdentityType. An unnamed value prints as its number in the invariant-culture
			// message.
			throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", identityType));
		}

		/// <summary>
		/// Inverse of ToIdentityTypeDto for the four DTO members. Any other DTO value, including
		/// one cast from an integer, hits the default and throws ArgumentException.
		/// </summary>
		public static IdentityType ToIdentityType(this IdentityTypeDto identityTypeDto)
		{
			switch (identityTypeDto)
			{
			case IdentityTypeDto.InvalidIdentity:
				return IdentityType.InvalidIdentity;
			case IdentityTypeDto.UnknownIdentityType:
				return IdentityType.UnknownIdentityType;
			case IdentityTypeDto.WindowsUser:
				return IdentityType.WindowsUser;
			case IdentityTypeDto.WindowsGroup:
				return IdentityType.WindowsGroup;
			default:
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", identityTypeDto));
			}
		}

		#endregion

		#region EvidenceLockAction

		/// <summary>
		/// An evidence lock operation and its DTO hold the same names (Create, Remove, Update); the
		/// server's AddUpdate has none there.
		/// </summary>
#pragma warning disable 618 // the DTO enumeration is kept for the legacy interfaces
		public static EvidenceLockActionDto ToEvidenceLockActionDto(Command.OperationType operation)
		{
			// operation.ToString() gives the member name, e.g. Create, and TryParse looks for that
			// name in EvidenceLockActionDto. If no DTO member has the name, TryParse returns false
			// and ArgumentException is thrown. A value without a name formats as digits, which
			// TryParse accepts as the same number.
			if (!Enum.TryParse(operation.ToString(), out EvidenceLockActionDto action))
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", operation));
			return action;
		}

		public static Command.OperationType ToEvidenceLockAction(EvidenceLockActionDto actionDto)
		{
			// Reverse lookup by name. Enum.Parse throws ArgumentException itself when
			// OperationType has no member named like actionDto, which is why there is no TryParse
			// guard here.
			return (Command.OperationType)Enum.Parse(typeof(Command.OperationType), actionDto.ToString());
		}
#pragma warning restore 618

		#endregion

		#region EvidenceLockResponseCode

		/// <summary>
		/// The two enumerations hold the same names; a value is converted by its name.
		/// </summary>
#pragma warning disable 618 // the DTO enumeration is kept for the legacy interfaces
		public static EvidenceLockResponseCodeDto ToEvidenceLockResponseCodeDto(EvidenceLockResponseCode responseCode)
		{
			// Matching goes by name, not by number, so the two enumerations may number their
			// members differently. If the target lacks a name, Enum.Parse throws
			// ArgumentException; a value with no name formats as digits, which Enum.Parse keeps as
			// the same number.
			return (EvidenceLockResponseCodeDto)Enum.Parse(typeof(EvidenceLockResponseCodeDto), responseCode.ToString());
		}

		public static EvidenceLockResponseCode ToEvidenceLockResponseCode(EvidenceLockResponseCodeDto responseCodeDto)
		{
			// Same name-based conversion in the other direction, with the same exception for a
			// name missing from EvidenceLockResponseCode.
			return (EvidenceLockResponseCode)Enum.Parse(typeof(EvidenceLockResponseCode), responseCodeDto.ToString());
		}
#pragma warning restore 618

		#endregion

		#region MetaType

		/// <summary>
		/// Only Identifier and Data are mapped. Any other MetaTypeEnum value falls out of the
		/// switch to the throw below.
		/// </summary>
		public static MetaTypeDto ToMetaTypeDto(EventMetaData.MetaTypeEnum metaType)
		{
			switch (metaType)
			{
			case EventMetaData.MetaTypeEnum.Identifier:
				return MetaTypeDto.Identifier;
			case EventMetaData.MetaTypeEnum.Data:
				return MetaTypeDto.Data;
			}
			throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", metaType));
		}

		/// <summary>
		/// Mirror of ToMetaTypeDto, so Identifier and Data round-trip unchanged and every other DTO
		/// value throws.
		/// </summary>
		public static EventMetaData.MetaTypeEnum ToMetaTypeEnum(MetaTypeDto metaTypeDto)
		{
			switch (metaTypeDto)
			{
			case MetaTypeDto.Identifier:
				return EventMetaData.MetaTypeEnum.Identifier;
			case MetaTypeDto.Data:
				return EventMetaData.MetaTypeEnum.Data;
			}
			throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", metaTypeDto));
		}

		#endregion

		#region MetaDataType

		/// <summary>
		/// The six data types map one to one by name. A value outside them leaves the switch and
		/// reaches the ArgumentException.
		/// </summary>
		public static MetaDataTypeDto ToMetaDataTypeDto(EventMetaData.DataTypeEnum metaDataType)
		{
			switch (metaDataType)
			{
			case EventMetaData.DataTypeEnum.Unknown:
				return MetaDataTypeDto.Unknown;
			case EventMetaData.DataTypeEnum.Bool:
				return MetaDataTypeDto.Bool;
			case EventMetaData.DataTypeEnum.Int:
				return MetaDataTypeDto.Int;
			case EventMetaData.DataTypeEnum.Double:
				return MetaDataTypeDto.Double;
			case EventMetaData.DataTypeEnum.String:
				return MetaDataTypeDto.String;
			case EventMetaData.DataTypeEnum.Guid:
				return MetaDataTypeDto.Guid;
			}
			throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", metaDataType));
		}

		/// <summary>
		/// The cases are listed in a different order from ToMetaDataTypeDto, which has no effect in
		/// a switch. The six pairs are the same, so each value survives a round trip.
		/// </summary>
		public static EventMetaData.DataTypeEnum ToDataTypeEnum(MetaDataTypeDto metaDataTypeDto)
		{
			switch (metaDataTypeDto)
			{
			case MetaDataTypeDto.Bool:
				return EventMetaData.DataTypeEnum.Bool;
			case MetaDataTypeDto.Double:
				return EventMetaData.DataTypeEnum.Double;
			case MetaDataTypeDto.Guid:
				return EventMetaData.DataTypeEnum.Guid;
			case MetaDataTypeDto.Int:
				return EventMetaData.DataTypeEnum.Int;
			case MetaDataTypeDto.String:
				return EventMetaData.DataTypeEnum.String;
			case MetaDataTypeDto.Unknown:
				return EventMetaData.DataTypeEnum.Unknown;
			}
			throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", metaDataTypeDto));
		}

		#endregion

		#region ActionTargetType

		/// <summary>
		/// Covers Unspecified, Device and DRARIVEL. A value outside these three leaves the switch
		/// and throws.
		/// </summary>
		public static ActionTargetTypeDto ToActionTargetTypeDto(ActionTargetType actionTargetType)
		{
			switch (actionTargetType)
			{
			case ActionTargetType.Unspecified:
				return ActionTargetTypeDto.Unspecified;
			case ActionTargetType.Device:
				return ActionTargetTypeDto.Device;
			case ActionTargetType.DRARIVEL:
				return ActionTargetTypeDto.DRARIVEL;
			}
			throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", actionTargetType));
		}

		/// <summary>
		/// Reverse of ToActionTargetTypeDto for the same three names; the default branch throws for
		/// anything else.
		/// </summary>
		public static ActionTargetType ToActionTargetType(ActionTargetTypeDto actionTargetTypeDto)
		{
			switch (actionTargetTypeDto)
			{
			case ActionTargetTypeDto.Unspecified:
				return ActionTargetType.Unspecified;
			case ActionTargetTypeDto.Device:
				return ActionTargetType.Device;
			case ActionTargetTypeDto.DRARIVEL:
				return ActionTargetType.DRARIVEL;
			default:
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", actionTargetTypeDto));
			}
		}

		#endregion
		
		#region HardwareScanOperation

		/// <summary>
		/// Extension method, so callers can write op.ToHardwareScanOperationDto(). The target type
		/// is HardwareScanOperationDto2, and the five scan operations map by name.
		/// </summary>
		public static HardwareScanOperationDto2 ToHardwareScanOperationDto(this HardwareScanOperation hardwareScanOperation)
		{
			switch (hardwareScanOperation)
			{
			case HardwareScanOperation.CancelScan:
				return HardwareScanOperationDto2.CancelScan;
			case HardwareScanOperation.ExpressScan:
				return HardwareScanOperationDto2.ExpressScan;
			case HardwareScanOperation.RangeScan:
				return HardwareScanOperationDto2.RangeScan;
			case HardwareScanOperation.ManualScan:
				return HardwareScanOperationDto2.ManualScan;
			case HardwareScanOperation.HostedScan:
				return HardwareScanOperationDto2.HostedScan;
			default:
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", hardwareScanOperation));
			}
		}

		/// <summary>
		/// Plain static method, not an extension, so it is called as
		/// DtoConvert.ToHardwareScanOperation(dto). It covers the same five operations as
		/// ToHardwareScanOperationDto.
		/// </summary>
		public static HardwareScanOperation ToHardwareScanOperation(HardwareScanOperationDto2 hardwareScanOperationDto)
		{
			switch (hardwareScanOperationDto)
			{
			case HardwareScanOperationDto2.CancelScan:
				return HardwareScanOperation.CancelScan;
			case HardwareScanOperationDto2.ExpressScan:
				return HardwareScanOperation.ExpressScan;
			case HardwareScanOperationDto2.RangeScan:
				return HardwareScanOperation.RangeScan;
			case HardwareScanOperationDto2.ManualScan:
				return HardwareScanOperation.ManualScan;
			case HardwareScanOperationDto2.HostedScan:
				return HardwareScanOperation.HostedScan;
			default:
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", hardwareScanOperationDto));
			}
		}
		#endregion

		#region DatabaseResponseStatus

		/// <summary>
		/// Maps Success, Error and Warning to their DTO twins. Any other value takes the default
		/// and throws.
		/// </summary>
		public static DatabaseResponseStatusDto ToDatabaseResponseStatusDto(DatabaseResponseStatus databaseResponseStatus)
		{
			switch (databaseResponseStatus)
			{
			case DatabaseResponseStatus.Success:
				return DatabaseResponseStatusDto.Success;
			case DatabaseResponseStatus.Error:
				return DatabaseResponseStatusDto.Error;
			case DatabaseResponseStatus.Warning:
				return DatabaseResponseStatusDto.Warning;
			default:
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", databaseResponseStatus));
			}
		}

		/// <summary>
		/// Inverse of ToDatabaseResponseStatusDto, so the three statuses round-trip unchanged.
		/// </summary>
		public static DatabaseResponseStatus ToDatabaseResponseStatus(DatabaseResponseStatusDto databaseResponseStatusDto)
		{
			switch (databaseResponseStatusDto)
			{
			case DatabaseResponseStatusDto.Success:
				return DatabaseResponseStatus.Success;
			case DatabaseResponseStatusDto.Error:
				return DatabaseResponseStatus.Error;
			case DatabaseResponseStatusDto.Warning:
				return DatabaseResponseStatus.Warning;
			default:
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", databaseResponseStatusDto));
			}
		}

		#endregion

		#region DatabaseOperation

		/// <summary>
		/// Extension method covering six operations, including Undefined. Undefined is a listed
		/// case, so it converts rather than throwing.
		/// </summary>
		public static DatabaseOperationDto ToDatabaseOperationDto(this DatabaseOperation databaseOperation)
		{
			switch (databaseOperation)
			{
			case DatabaseOperation.Undefined:
				return DatabaseOperationDto.Undefined;
			case DatabaseOperation.VerifyPath:
				return DatabaseOperationDto.VerifyPath;
			case DatabaseOperation.VerifyNewArchivePath:
				return DatabaseOperationDto.VerifyNewArchivePath;
			case DatabaseOperation.DiskUsageInformationTablesPerStorage:
				return DatabaseOperationDto.DiskUsageInformationTablesPerStorage;
			case DatabaseOperation.FilterTrackIdsToThoseWithoutMediaOnRecorder:
				return DatabaseOperationDto.FilterTrackIdsToThoseWithoutMediaOnRecorder;
			case DatabaseOperation.VerifyStorageAndArchiveOnline:
				return DatabaseOperationDto.VerifyStorageAndArchiveOnline;
			default:
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", databaseOperation));
			}
		}

		/// <summary>
		/// Not an extension, unlike ToDatabaseOperationDto. It maps the same six names back, and
		/// anything else throws.
		/// </summary>
		public static DatabaseOperation ToDatabaseOperation(DatabaseOperationDto databaseOperationDto)
		{
			switch (databaseOperationDto)
			{
			case DatabaseOperationDto.Undefined:
				return DatabaseOperation.Undefined;
			case DatabaseOperationDto.VerifyPath:
				return DatabaseOperation.VerifyPath;
			case DatabaseOperationDto.VerifyNewArchivePath:
				return DatabaseOperation.VerifyNewArchivePath;
			case DatabaseOperationDto.DiskUsageInformationTablesPerStorage:
				return DatabaseOperation.DiskUsageInformationTablesPerStorage;
			case DatabaseOperationDto.FilterTrackIdsToThoseWithoutMediaOnRecorder:
				return DatabaseOperation.FilterTrackIdsToThoseWithoutMediaOnRecorder;
			case DatabaseOperationDto.VerifyStorageAndArchiveOnline:
				return DatabaseOperation.VerifyStorageAndArchiveOnline;
			default:
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", databaseOperationDto));
			}
		}

		#endregion

		#region VideoWallOperation

		/// <summary>
		/// Extension method for the five video wall operations. An unlisted value, such as an
		/// integer cast, throws ArgumentException.
		/// </summary>
		public static VideoWallOperationDto ToVideoWallOperationDto(this VideoWallOperation videoWallOperation)
		{
			switch (videoWallOperation)
			{
			case VideoWallOperation.SetPreset:
				return VideoWallOperationDto.SetPreset;
			case VideoWallOperation.SetMonitorCameras:
				return VideoWallOperationDto.SetMonitorCameras;
			case VideoWallOperation.SetMonitorView:
				return VideoWallOperationDto.SetMonitorView;
			case VideoWallOperation.SetMonitorText:
				return VideoWallOperationDto.SetMonitorText;
			case VideoWallOperation.RemoveMonitorCameras:
				return VideoWallOperationDto.RemoveMonitorCameras;
			default:
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", videoWallOperation));
			}
		}

		/// <summary>
		/// Also an extension, so both directions of the video wall conversion can be written as
		/// value.ToX().
		/// </summary>
		public static VideoWallOperation ToVideoWallOperation(this VideoWallOperationDto videoWallOperationDto)
		{
			switch (videoWallOperationDto)
			{
			case VideoWallOperationDto.SetPreset:
				return VideoWallOperation.SetPreset;
			case VideoWallOperationDto.SetMonitorCameras:
				return VideoWallOperation.SetMonitorCameras;
			case VideoWallOperationDto.SetMonitorView:
				return VideoWallOperation.SetMonitorView;
			case VideoWallOperationDto.SetMonitorText:
				return VideoWallOperation.SetMonitorText;
			case VideoWallOperationDto.RemoveMonitorCameras:
				return VideoWallOperation.RemoveMonitorCameras;
			default:
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", videoWallOperationDto));
			}
		}

		#endregion

		#region ServerFileSystemServerType

		/// <summary>
		/// DTO-to-internal direction for the two server types. It is not an extension, while its
		/// inverse below is.
		/// </summary>
		public static ServerFileSystemServerType ToServerFileSystemServerType(ServerFileSystemServerTypeDto serverFileSystemServerTypeDto)
		{
			switch (serverFileSystemServerTypeDto)
			{
			case ServerFileSystemServerTypeDto.RecordingServer:
				return ServerFileSystemServerType.RecordingServer;
			case ServerFileSystemServerTypeDto.ManagementServer:
				return ServerFileSystemServerType.ManagementServer;
			default:
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", serverFileSystemServerTypeDto));
			}
		}

		/// <summary>
		/// Maps RecordingServer and ManagementServer. Any other value throws.
		/// </summary>
		public static ServerFileSystemServerTypeDto ToServerFileSystemServerTypeDto(this ServerFileSystemServerType serverFileSystemServerType)
		{
			switch (serverFileSystemServerType)
			{
			case ServerFileSystemServerType.RecordingServer:
				return ServerFileSystemServerTypeDto.RecordingServer;
			case ServerFileSystemServerType.ManagementServer:
				return ServerFileSystemServerTypeDto.ManagementServer;
			default:
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", serverFileSystemServerType));
			}
		}
		#endregion

		#region ServerFileSystemOperation

		/// <summary>
		/// DTO-to-internal direction for the three file system operations: QueryDrives,
		/// QueryDirectories and CreateDirectory.
		/// </summary>
		public static ServerFileSystemOperation ToServerFileSystemOperation(ServerFileSystemOperationDto serverFileSystemOperationDto)
		{
			switch (serverFileSystemOperationDto)
			{
			case ServerFileSystemOperationDto.QueryDrives:
				return ServerFileSystemOperation.QueryDrives;
			case ServerFileSystemOperationDto.QueryDirectories:
				return ServerFileSystemOperation.QueryDirectories;
			case ServerFileSystemOperationDto.CreateDirectory:
				return ServerFileSystemOperation.CreateDirectory;
			default:
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", serverFileSystemOperationDto));
			}
		}

		/// <summary>
		/// Extension inverse of ToServerFileSystemOperation with the same three pairs, so the
		/// operations round-trip unchanged.
		/// </summary>
		public static ServerFileSystemOperationDto ToServerFileSystemOperationDto(this ServerFileSystemOperation serverFileSystemOperation)
		{
			switch (serverFileSystemOperation)
			{
			case ServerFileSystemOperation.QueryDrives:
				return ServerFileSystemOperationDto.QueryDrives;
			case ServerFileSystemOperation.QueryDirectories:
				return ServerFileSystemOperationDto.QueryDirectories;
			case ServerFileSystemOperation.CreateDirectory:
				return ServerFileSystemOperationDto.CreateDirectory;
			default:
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", serverFileSystemOperation));
			}
		}
		#endregion

		#region ServerFileSystemResponseStatus

		/// <summary>
		/// Only Success and Error exist in this mapping. Any other DTO value throws.
		/// </summary>
		public static ServerFileSystemResponseStatus ToServerFileSystemResponseStatus(ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto)
		{
			switch (serverFileSystemResponseStatusDto)
			{
			case ServerFileSystemResponseStatusDto.Success:
				return ServerFileSystemResponseStatus.Success;
			case ServerFileSystemResponseStatusDto.Error:
				return ServerFileSystemResponseStatus.Error;
			default:
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", serverFileSystemResponseStatusDto));
			}
		}

		/// <summary>
		/// Neither status method is an extension; both are called through DtoConvert directly.
		/// </summary>
		public static ServerFileSystemResponseStatusDto ToServerFileSystemResponseStatusDto(ServerFileSystemResponseStatus serverFileSystemResponseStatus)
		{
			switch (serverFileSystemResponseStatus)
			{
			case ServerFileSystemResponseStatus.Success:
				return ServerFileSystemResponseStatusDto.Success;
			case ServerFileSystemResponseStatus.Error:
				return ServerFileSystemResponseStatusDto.Error;
			default:
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Tried to convert an unsupported enumeration value. {0}", serverFileSystemResponseStatus));
			}
		}
		#endregion

		#region RecorderStatuses
		/// <summary>
		/// Builds the DTO flag set one flag at a time. Starting from None, each of the four known
		/// flags found in status is OR-ed into the result. Flags match by name, so the two
		/// enumerations may use different bit values, and any other bits in status are dropped.
		/// Example: RepairingDatabase | Failover yields RecorderStatusesDto.RepairingDatabase |
		/// RecorderStatusesDto.Failover.
		/// </summary>
		public static RecorderStatusesDto ToRecorderStatusesDto(this RecorderStatuses status)
		{
			RecorderStatusesDto result = RecorderStatusesDto.None;

			// HasFlag is true only when every bit of the tested flag is set in status. This check
			// and the three after it are independent, so any combination of the four flags is
			// carried over.
			if (status.HasFlag(RecorderStatuses.RepairingDatabase))
			{
				result |= RecorderStatusesDto.RepairingDatabase;
			}

			if (status.HasFlag(RecorderStatuses.ArchivingStorageOffline))
			{
				result |= RecorderStatusesDto.ArchivingStorageOffline;
			}

			if (status.HasFlag(RecorderStatuses.StorageOffline))
			{
				result |= RecorderStatusesDto.StorageOffline;
			}

			if (status.HasFlag(RecorderStatuses.Failover))
			{
				result |= RecorderStatusesDto.Failover;
			}

			return result;
		}

		/// <summary>
		/// Mirror of ToRecorderStatusesDto: the same four flags are tested on the DTO and OR-ed
		/// into a RecorderStatuses that starts at None. Bits outside those four are not copied.
		/// </summary>
		public static RecorderStatuses ToRecorderStatuses(this RecorderStatusesDto status)
		{
			RecorderStatuses result = RecorderStatuses.None;

			if (status.HasFlag(RecorderStatusesDto.RepairingDatabase))
			{
				result |= RecorderStatuses.RepairingDatabase;
			}

			if (status.HasFlag(RecorderStatusesDto.ArchivingStorageOffline))
			{
				result |= RecorderStatuses.ArchivingStorageOffline;
			}

			if (status.HasFlag(RecorderStatusesDto.StorageOffline))
			{
				result |= RecorderStatuses.StorageOffline;
			}

			if (status.HasFlag(RecorderStatusesDto.Failover))
			{
				result |= RecorderStatuses.Failover;
			}

			return result;
		}
		#endregion
	}
}
