using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Data;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Platform.SDK.Platform
{
	/// <summary>
	/// A SDKRestrictedMediaService is a service for managing restricted media.
	/// </summary>
	internal class SDKRestrictedMediaService : VideoOS.Platform.Data.RestrictedMediaService
	{
		/// <summary>
		///  Creates a new instance of RestrictedMediaService.
		/// </summary>
		public SDKRestrictedMediaService()
		{
		}

		/// <summary>
		/// Create a new restricted media.
		/// </summary>
		/// <param name="serverId">The serverId which is the Management server.</param>
		/// <param name="devices">The devices associated with a restricted media.</param>
		/// <param name="header">The header of a restricted media.</param>
		/// <param name="description">The description of a restricted media.</param>
		/// <param name="timeStart">The start time of a restricted media.</param>
		/// <param name="timeEnd">The end time of a restricted media.</param>
		/// <returns>A result of the restrict media creation.</returns>
		/// <exception cref="ArgumentNullDRARIVELException">The serverId is null or Devices is null.</exception>
		/// <exception cref="ArgumentDRARIVELException">Device FQID is null or when no devices are specified</exception>
		public override RestrictedMediaResult RestrictedMediaCreate(ServerId serverId, IEnumerable<FQID> devices, string header, string description, DateTime timeStart, DateTime timeEnd)
		{
			// The server id only picks which login server handles the call; GetLoginServer walks
			// up to the management server, so a recorder's id works too.
			if (serverId == null) throw new ArgumentNullDRARIVELException($"{nameof(serverId)}");
			if (devices == null) throw new ArgumentNullDRARIVELException($"{nameof(devices)}");
			// An empty device list is rejected here, but the update method only rejects null
			// entries, so there an empty add or remove list is allowed.
			if (!devices.Any() || devices.Any(d => d == null)) throw new ArgumentDRARIVELException($"Invalid or no devices specified. ({nameof(devices)})");

			var loginServer = GetLoginServer(serverId);

			// A fresh id is generated on every call, so retrying the same request creates a second
			// restriction rather than reusing the first.
			var restrictedMediaResult = loginServer.RestrictedMediaCreate(Guid.NewGuid(), devices.Select(d => d.ObjectId).ToArray(), header, description, timeStart, timeEnd);

			return ConvertToPlatformRestrictedMediaResult(restrictedMediaResult, serverId);
		}

		/// <summary>
		/// Query restricted medias.
		/// </summary>
		/// <param name="serverId">The Management serverId.</param>
		/// <returns>All restricted medias that have been created</returns>
		/// <exception cref="ArgumentNullDRARIVELException">The serverId is null.</exception>
		public override RestrictedMedia[] RestrictedMediaQueryAll(ServerId serverId)
		{
			if (serverId == null) throw new ArgumentNullDRARIVELException($"{nameof(serverId)}");

			// Each returned item is converted with the caller's server id, and any device id not
			// found in the configuration ends up as a null FQID in the result.
			return GetLoginServer(serverId).RestrictedMediaQueryAll().Select(restrictedMedia => ConvertToPlatformRestrictedMedia(restrictedMedia, serverId)).ToArray();
		}

		/// <summary>
		/// Update a restricted media.
		/// </summary>
		/// <param name="restrictedMediaFqid">The restrictedMedia FQID</param>
		/// <param name="devicesToAdd">The devices to be added to a restricted media.</param>
		/// <param name="devicesToRemove">The devices to be removed from a restricted media.</param>
		/// <param name="header">The header of a restricted media.</param>
		/// <param name="description">The description of a restricted media.</param>
		/// <param name="timeStart">The start time of a restricted media.</param>
		/// <param name="timeEnd">The end time of a restricted media.</param>
		/// <returns>A result of the restricted media update.</returns>
		/// <exception cref="ArgumentNullDRARIVELException">The restrictedMedia is null or Devices is null.</exception>
		/// <exception cref="ArgumentDRARIVELException">Device FQID is null</exception>
		public override RestrictedMediaResult RestrictedMediaUpdate(FQID restrictedMediaFqid, IEnumerable<FQID> devicesToAdd, IEnumerable<FQID> devicesToRemove, string header, string description, DateTime timeStart, DateTime timeEnd)
		{
			if (restrictedMediaFqid == null) throw new ArgumentNullDRARIVELException($"{nameof(restrictedMediaFqid)}");
			if (devicesToAdd == null) throw new ArgumentNullDRARIVELException($"{nameof(devicesToAdd)}");
			// Only null entries are checked; empty lists pass, so an update can change the header,
			// description or times without touching the devices.
			if (devicesToAdd.Any(d => d == null)) throw new ArgumentDRARIVELException($"Invalid devices specified. ({nameof(devicesToAdd)})");
			if (devicesToRemove == null) throw new ArgumentNullDRARIVELException($"{nameof(devicesToRemove)}");
			if (devicesToRemove.Any(d => d == null)) throw new ArgumentDRARIVELException($"Invalid devices to remove specified. ({nameof(devicesToRemove)})");

			// The target server comes from the restriction's own FQID, which means a restriction
			// can only be changed through the server that made its FQID.
			var loginServer = GetLoginServer(restrictedMediaFqid.ServerId);

			var restrictedMediaResult = loginServer.RestrictedMediaUpdate(restrictedMediaFqid.ObjectId, devicesToAdd.Select(d => d.ObjectId).ToArray(), devicesToRemove.Select(d => d.ObjectId).ToArray(), header, description, timeStart, timeEnd);

			return ConvertToPlatformRestrictedMediaResult(restrictedMediaResult, restrictedMediaFqid.ServerId);
		}

		/// <summary>
		/// Delete a restricted media.
		/// </summary>
		/// <param name="restrictedMediaFqid">The restrictedMedia FQID</param>
		/// <returns>A result of the restricted media delete.</returns>
		/// <exception cref="ArgumentNullDRARIVELException">The restrictedMedia is null.</exception>
		public override RestrictedMediaResult RestrictedMediaDelete(FQID restrictedMediaFqid)
		{
			if (restrictedMediaFqid == null) throw new ArgumentNullDRARIVELException($"{nameof(restrictedMediaFqid)}");

			return ConvertToPlatformRestrictedMediaResult(GetLoginServer(restrictedMediaFqid.ServerId).RestrictedMediaDelete(restrictedMediaFqid.ObjectId), restrictedMediaFqid.ServerId);
		}

		/// <summary>
		/// Enter restricted media live mode
		/// </summary>
		/// <param name="serverId">The Management serverId.</param>
		/// <param name="devices">The devices to be used in the restricted media live mode</param>
		/// <param name="timeStart">The start time of a restricted media live mode</param>
		/// <returns>A result of entering restricted media live mode</returns>
		/// <exception cref="ArgumentNullDRARIVELException">The serverId is null or Devices is null.</exception>
		/// <exception cref="ArgumentDRARIVELException">Device FQID is null or no devices are specified</exception>
		public override RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(ServerId serverId, IEnumerable<FQID> devices, DateTime timeStart)
		{
			if (serverId == null) throw new ArgumentNullDRARIVELException($"{nameof(serverId)}");
			if (devices == null) throw new ArgumentNullDRARIVELException($"{nameof(devices)}");
			if (!devices.Any() || devices.Any(d => d == null)) throw new ArgumentDRARIVELException($"Invalid or no devices specified. ({nameof(devices)})");

			var loginServer = GetLoginServer(serverId);

			var restrictedMediaLiveResult = loginServer.RestrictedMediaLiveModeEnter(devices.Select(d => d.ObjectId).ToArray(), timeStart);

			return ConvertToPlatformRestrictedMediaLiveResult(restrictedMediaLiveResult, serverId);
		}

		/// <summary>
		/// Exit restricted media live mode.
		/// </summary>
		/// <param name="serverId">The management serverId.</param>
		/// <param name="devices">The ids specify which devices to use for restricted media live mode.</param>
		/// <param name="header">The header of a restricted media.</param>
		/// <param name="description">The description of a restricted media.</param>
		/// <param name="timeStart">The start time of a restricted media.</param>
		/// <param name="timeEnd">The end time of live mode.</param>
		/// <returns>A result of the restricted media created when exiting restricted media live mode.</returns>
		/// <exception cref="ArgumentNullDRARIVELException">The serverId is null or Devices is null.</exception>
		/// <exception cref="ArgumentDRARIVELException">Device FQID is null or no devices are specified</exception>
		public override RestrictedMediaResult RestrictedMediaLiveModeExit(ServerId serverId, IEnumerable<FQID> devices, string header, string description, DateTime timeStart, DateTime timeEnd)
		{
			if (serverId == null) throw new ArgumentNullDRARIVELException($"{nameof(serverId)}");
			if (devices == null) throw new ArgumentNullDRARIVELException($"{nameof(devices)}");
			if (!devices.Any() || devices.Any(d => d == null)) throw new ArgumentDRARIVELException($"Invalid or no devices specified. ({nameof(devices)})");

			var loginServer = GetLoginServer(serverId);

			// Exiting live mode stores the recording as a new restriction, so it gets a new id
			// just like RestrictedMediaCreate.
			var restrictedMediaResult = loginServer.RestrictedMediaLiveModeExit(Guid.NewGuid(), devices.Select(d => d.ObjectId).ToArray(), header, description, timeStart, timeEnd);

			return ConvertToPlatformRestrictedMediaResult(restrictedMediaResult, serverId);
		}

		/// <summary>
		/// Query restricted media live mode.
		/// </summary>
		/// <param name="serverId">The management serverId</param>
		/// <returns>All results that belongs to restricted media live mode</returns>
		/// <exception cref="ArgumentNullDRARIVELException">The serverId is null.</exception>
		public override RestrictedMediaLive[] RestrictedMediaLiveQueryAll(ServerId serverId)
		{
			if (serverId == null) throw new ArgumentNullDRARIVELException($"{nameof(serverId)}");

			return GetLoginServer(serverId).RestrictedMediaLiveQueryAll().Select(rml => ConvertToPlatformRestrictedMediaLive(rml, serverId)).ToArray();
		}

		/// <summary>
		/// Update restricted media live mode based on the timeStart
		/// </summary>
		/// <param name="serverId">The management serverId.</param>
		/// <param name="devices">The ids specify which devices to use for restricted media live mode.</param>
		/// <param name="timeStart">The start time of a restricted media live mode</param>
		/// <returns>A result of the restricted media live mode update</returns>
		/// <exception cref="ArgumentNullDRARIVELException">The serverId is null or Devices is null.</exception>
		/// <exception cref="ArgumentDRARIVELException">Device FQID is null or no devices are specified</exception>
		public override RestrictedMediaLiveResult RestrictedMediaLiveUpdate(ServerId serverId, IEnumerable<FQID> devices, DateTime timeStart)
		{
			if (serverId == null) throw new ArgumentNullDRARIVELException($"{nameof(serverId)}");
			if (devices == null) throw new ArgumentNullDRARIVELException($"{nameof(devices)}");
			if (!devices.Any() || devices.Any(d => d == null)) throw new ArgumentDRARIVELException($"Invalid or no devices specified. ({nameof(devices)})");

			var loginServer = GetLoginServer(serverId);

			// The query stays lazy until ToArray on the next line, and only that single
			// enumeration reaches the server.
			var deviceIds = devices.Select(d => d.ObjectId);

			var restrictedMediaLiveResult = loginServer.RestrictedMediaLiveUpdate(deviceIds.ToArray(), timeStart);

			return ConvertToPlatformRestrictedMediaLiveResult(restrictedMediaLiveResult, serverId);
		}

		/// <summary>
		/// Delete restricted media live mode.
		/// </summary>
		/// <param name="serverId">The management serverId.</param>
		/// <param name="devices">The ids specify the restricted media live mode to be deleted.</param>
		/// <returns>A result of deleting restricted media live mode.</returns>
		/// <exception cref="ArgumentNullDRARIVELException">The serverId is null or Devices is null.</exception>
		/// <exception cref="ArgumentDRARIVELException">Device FQID is null or no devices are specified</exception>
		public override RestrictedMediaLiveResult RestrictedMediaLiveDelete(ServerId serverId, IEnumerable<FQID> devices)
		{
			if (serverId == null) throw new ArgumentNullDRARIVELException($"{nameof(serverId)}");
			if (devices == null) throw new ArgumentNullDRARIVELException($"{nameof(devices)}");
			if (!devices.Any() || devices.Any(d => d == null)) throw new ArgumentDRARIVELException($"Invalid or no devices specified. ({nameof(devices)})");

			var loginServer = GetLoginServer(serverId);

			var restrictedMediaLiveResult = loginServer.RestrictedMediaLiveDelete(devices.Select(d => d.ObjectId).ToArray());

			return ConvertToPlatformRestrictedMediaLiveResult(restrictedMediaLiveResult, serverId);
		}

		private static RestrictedMediaResult ConvertToPlatformRestrictedMediaResult(IRestrictedMediaResult restrictedMediaResult, ServerId serverId)
		{
			// A failed call may return no restriction, so RestrictedMedia stays null in that case,
			// while the device lists fall back to empty arrays.
			var restrictedMedia = restrictedMediaResult.RestrictedMedia;

			var platformRestrictedMediaResult = new RestrictedMediaResult
			{
				Status = ConvertToPlatformResultStatus(restrictedMediaResult.Status),
				RestrictedMedia = restrictedMedia != null ? ConvertToPlatformRestrictedMedia(restrictedMedia, serverId) : null,
				FaultDevices = restrictedMediaResult.FaultDevices?.Select(fd => ConvertToPlatformFaultDevice(fd, serverId)).ToArray() ?? Array.Empty<FaultDevice>(),
				WarningDevices = restrictedMediaResult.WarningDevices?.Select(wd => ConvertToPlatformWarningDevice(wd, serverId)).ToArray() ?? Array.Empty<WarningDevice>()
			};

			return platformRestrictedMediaResult;
		}

		private static RestrictedMediaLiveResult ConvertToPlatformRestrictedMediaLiveResult(IRestrictedMediaLiveResult restrictedMediaLiveResult, ServerId serverId)
		{
			var platformRestrictedMediaLiveResult = new RestrictedMediaLiveResult
			{
				Status = ConvertToPlatformResultStatus(restrictedMediaLiveResult.Status),
				RestrictedMedia = restrictedMediaLiveResult.RestrictedMedia?.Select(rm => ConvertToPlatformRestrictedMediaLive(rm, serverId)).ToArray() ?? Array.Empty<RestrictedMediaLive>(),
				FaultDevices = restrictedMediaLiveResult.FaultDevices?.Select(fd => ConvertToPlatformFaultDevice(fd, serverId)).ToArray() ?? Array.Empty<FaultDevice>(),
				WarningDevices = restrictedMediaLiveResult.WarningDevices?.Select(wd => ConvertToPlatformWarningDevice(wd, serverId)).ToArray() ?? Array.Empty<WarningDevice>()
			};

			return platformRestrictedMediaLiveResult;
		}

		/// <summary>
		/// Each interface status maps to the platform value of the same name; any value not listed
		/// here becomes Undefined instead of throwing.
		/// </summary>
		private static VideoOS.Platform.Data.RestrictedMediaResultStatus ConvertToPlatformResultStatus(VideoOS.Platform.SDK.Interface.RestrictedMediaResultStatus status)
		{
			var platformstatus = VideoOS.Platform.Data.RestrictedMediaResultStatus.Undefined;

			switch (status)
			{
				case VideoOS.Platform.SDK.Interface.RestrictedMediaResultStatus.Undefined:
					platformstatus = VideoOS.Platform.Data.RestrictedMediaResultStatus.Undefined;
					break;
				case VideoOS.Platform.SDK.Interface.RestrictedMediaResultStatus.Success:
					platformstatus = VideoOS.Platform.Data.RestrictedMediaResultStatus.Success;
					break;
				case VideoOS.Platform.SDK.Interface.RestrictedMediaResultStatus.Failed:
					platformstatus = VideoOS.Platform.Data.RestrictedMediaResultStatus.Failed;
					break;
				case VideoOS.Platform.SDK.Interface.RestrictedMediaResultStatus.PartlySuccess:
					platformstatus = VideoOS.Platform.Data.RestrictedMediaResultStatus.PartlySuccess;
					break;
				case VideoOS.Platform.SDK.Interface.RestrictedMediaResultStatus.RestrictedMediaNotFound:
					platformstatus = VideoOS.Platform.Data.RestrictedMediaResultStatus.RestrictedMediaNotFound;
					break;
				case VideoOS.Platform.SDK.Interface.RestrictedMediaResultStatus.FeatureNotLicensed:
					platformstatus = VideoOS.Platform.Data.RestrictedMediaResultStatus.FeatureNotLicensed;
					break;
				case VideoOS.Platform.SDK.Interface.RestrictedMediaResultStatus.RecorderNotFound:
					platformstatus = VideoOS.Platform.Data.RestrictedMediaResultStatus.RecorderNotFound;
					break;
				case VideoOS.Platform.SDK.Interface.RestrictedMediaResultStatus.ManagementServerUnavailable:
					platformstatus = VideoOS.Platform.Data.RestrictedMediaResultStatus.ManagementServerUnavailable;
					break;
				case VideoOS.Platform.SDK.Interface.RestrictedMediaResultStatus.Unauthorized:
					platformstatus = VideoOS.Platform.Data.RestrictedMediaResultStatus.Unauthorized;
					break;
				default:
					platformstatus = VideoOS.Platform.Data.RestrictedMediaResultStatus.Undefined;
					break;
			}

			return platformstatus;
		}

		private static RestrictedMedia ConvertToPlatformRestrictedMedia(VideoOS.Platform.SDK.Interface.IRestrictedMedia restrictedMedia, ServerId serverId)
		{
			if (restrictedMedia == null) throw new ArgumentNullDRARIVELException($"{nameof(restrictedMedia)}");
			if (serverId == null) throw new ArgumentNullDRARIVELException($"{nameof(serverId)}");

			var restrictedMediaFqid = RestrictedMedia.MakeFQID(serverId, restrictedMedia.Id);

			// The null check on restrictedMedia above means the ?. here never takes effect; only a
			// null DeviceIds falls back to an empty list.
			return new RestrictedMedia(restrictedMediaFqid, GetDeviceFQIDs(restrictedMedia?.DeviceIds ?? Enumerable.Empty<Guid>(), serverId), restrictedMedia.Header, restrictedMedia.Description, restrictedMedia.UserName, restrictedMedia.LastModified, restrictedMedia.StartTime, restrictedMedia.EndTime);
		}

		private static RestrictedMediaLive ConvertToPlatformRestrictedMediaLive(VideoOS.Platform.SDK.Interface.IRestrictedMediaLive restrictedMediaLive, ServerId serverId)
		{
			if (restrictedMediaLive == null) throw new ArgumentNullDRARIVELException($"{nameof(restrictedMediaLive)}");

			var platformRestrictedMediaLive = new RestrictedMediaLive()
			{
				Device = GetDeviceFQID(restrictedMediaLive.DeviceId, serverId),
				LastModified = restrictedMediaLive.LastModified,
				StartTime = restrictedMediaLive.StartTime,
				UserName = restrictedMediaLive.UserName
			};

			return platformRestrictedMediaLive;
		}

		private static WarningDevice ConvertToPlatformWarningDevice(IWarningDevice warningDevice, ServerId serverId)
		{
			if (warningDevice == null) throw new ArgumentNullDRARIVELException($"{nameof(warningDevice)}");

			var platformWarningDevice = new WarningDevice()
			{
				FQID = GetDeviceFQID(warningDevice.DeviceId, serverId),
				ErrorCode = warningDevice.ErrorCode,
				Message = warningDevice.Message
			};

			return platformWarningDevice;
		}

		private static FaultDevice ConvertToPlatformFaultDevice(IFaultDevice faultDevice, ServerId serverId)
		{
			if (faultDevice == null) throw new ArgumentNullDRARIVELException($"{nameof(faultDevice)}");

			var platformfaultDevice = new FaultDevice()
			{
				FQID = GetDeviceFQID(faultDevice.DeviceId, serverId),
				ErrorCode = faultDevice.ErrorCode,
				Message = faultDevice.Message
			};

			return platformfaultDevice;
		}

		private static ServerId GetServerId(ServerId serverId)
		{
			// "XPCO" is the server type this code treats as the management server; such an id is
			// returned as is, without any configuration lookup.
			if (serverId.ServerType == "XPCO")
			{
				return serverId;
			}

			// Without a user context the shared configuration is used; if that is not an
			// SDKConfiguration, the cast gives null and the method returns null.
			var config = serverId.UserContext == null ? Configuration.Instance as SDKConfiguration : (SDKConfiguration)serverId.UserContext.Configuration;

			if (config == null)
			{
				return null;
			}

			var managementItem = config.GetItem(serverId.Id, Kind.Server);

			// Parent lookups are capped at 5 steps, which bounds the walk even if the parent chain
			// loops. When the cap is hit, the item reached is returned even if it is not of type
			// XPCO.
			var maxAttempts = 5;

			while (managementItem != null && managementItem.FQID.ServerId.ServerType != "XPCO" && maxAttempts-- > 0)
			{
				managementItem = managementItem.GetParent();
			}

			if (managementItem == null)
			{
				return null;
			}

			return managementItem.FQID.ServerId;
		}

		private static ILoginServer GetLoginServer(ServerId serverId)
		{
			// This may be null, and then no system matches and ServerNotFoundDRARIVELException is
			// thrown.
			var managementServerId = GetServerId(serverId);

			// As in GetServerId, the shared configuration is used when there is no user context.
			var config = serverId.UserContext == null ? Configuration.Instance as SDKConfiguration : (SDKConfiguration)serverId.UserContext.Configuration;

			if (config == null)
			{
				throw new DRARIVELException("Server configuration not found.");
			}

			foreach (ISystemInfo item in config.SystemInfoList.Values)
			{
				// Systems that fail to populate are skipped, so their login servers are never
				// matched.
				if (item.Populate() != true)
				{
					continue;
				}

				if (managementServerId != null && item.Id == managementServerId.Id)
				{
					return item.LoginServer;
				}
			}

			throw new ServerNotFoundDRARIVELException(serverId.Uri.AbsoluteUri);
		}

		private static IEnumerable<FQID> GetDeviceFQIDs(IEnumerable<Guid> deviceIds, ServerId serverId)
		{
			return deviceIds.Select(d => GetDeviceFQID(d, serverId));
		}

		private static FQID GetDeviceFQID(Guid deviceId, ServerId serverId)
		{
			// A device id may belong to any of four kinds, so each is tried in turn and the first
			// match wins.
			var item = Configuration.Instance.GetItem(serverId, deviceId, Kind.Camera) ??
				Configuration.Instance.GetItem(serverId, deviceId, Kind.Microphone) ??
				Configuration.Instance.GetItem(serverId, deviceId, Kind.Speaker) ??
				Configuration.Instance.GetItem(serverId, deviceId, Kind.Metadata);

			// A missing device is logged as an error and yields null rather than an exception, so
			// callers can get null FQIDs in their results.
			if (item?.FQID == null)
			{
				EnvironmentManager.Instance.Log(typeof (SDKRestrictedMediaService).Name, true, "SDKRestrictedMediaService", "A device item with the specified id: {0} was not found in the configuration.", deviceId);
			}

			return item?.FQID;
		}
	}
}
