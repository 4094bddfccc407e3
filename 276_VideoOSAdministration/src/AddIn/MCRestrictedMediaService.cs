/*
 * Implements the platform's restricted-media operations by forwarding them to a server proxy and
 * translating the replies back into platform data types. Most public operations follow the same
 * path: validate the arguments, reduce each device FQID to its ObjectId Guid, call the matching
 * proxy method, then convert the reply. Create, QueryAll and all the live-mode operations also
 * require the caller's ServerId to equal the current site's ServerId. Update and Delete skip that
 * check and take the server from the restricted-media FQID instead. A single proxy, built in the
 * constructor, is shared by every call, and the conversion helpers turn returned device Guids back
 * into FQIDs by looking them up in the configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration;
using VideoOS.Platform;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Administration.AddIn
{
    // The VideoOS.Configuration namespace would hide the platform's Configuration here.
    using Configuration = VideoOS.Platform.Configuration;

     /// <summary>
     /// Adapter over the restricted-media proxy. Instances hold no state besides the proxy, and all
     /// conversion helpers are static and depend only on their arguments and the configuration
     /// lookup.
     /// </summary>
     internal class MCRestrictedMediaService : VideoOS.Platform.Data.RestrictedMediaService
     {
        /// <summary>
        /// Proxy every operation goes through; assigned once in the constructor and never replaced.
        /// </summary>
        private readonly IServerProxyManager _serverProxyServiceClientManager;
        
         /// <summary>
         /// A null connection info is rejected before the service container is touched. If no
         /// IServerProxyManagerFactory is registered, GetRequiredService is expected to fail and no
         /// instance is created.
         /// </summary>
         public MCRestrictedMediaService(VideoOS.Common.Interfaces.IConnectionInfo connectionInfo)
         {
             if (connectionInfo == null)
                 throw new ArgumentNullException(nameof(connectionInfo));

            IServerProxyManagerFactory serverProxyManagerFactory = ServiceContainer.Instance.GetRequiredService<IServerProxyManagerFactory>();

            // The proxy is bound to the given connection info and built with the local token cache
            // variant of the factory.
            _serverProxyServiceClientManager = serverProxyManagerFactory.CreateProxyUsingLocalTokenCache(connectionInfo);
         }

         /// <summary>
         /// Creates an entry for one or more devices over a time span. The device list must be
         /// non-empty and free of nulls; the header, description and times are passed through
         /// unchecked.
         /// </summary>
         public override VideoOS.Platform.Data.RestrictedMediaResult RestrictedMediaCreate(ServerId serverId, IEnumerable<FQID> devices, string header, string description, DateTime timeStart, DateTime timeEnd)
         {
             if (serverId == null)
                 throw new ArgumentNullException(nameof(serverId));
             // Only the current site is served. A ServerId for any other site fails with an
             // ArgumentException that names both values.
             if (serverId != EnvironmentManager.Instance.CurrentSite.ServerId)
                 throw new ArgumentException($"The serverId {serverId} does not match expected {EnvironmentManager.Instance.CurrentSite.ServerId}", nameof(serverId));
             if (devices == null)
                 throw new ArgumentNullException(nameof(devices));
             // Empty and null-containing lists are rejected together. For example, [camA, null]
             // fails here even though camA is valid, so nothing is partly sent.
             if (!devices.Any() || devices.Any(d => d == null))
                 throw new ArgumentException("Invalid or no devices specified.", nameof(devices));

             // Only ObjectId reaches the proxy. Two camera FQIDs become an array of two Guids, and
             // the FQIDs' own server and kind are dropped.
             var deviceIds = devices.Select(d => d.ObjectId).ToArray();

             // The identifier of the new entry is generated here, not by the server, so each call
             // produces a fresh Guid.
             var id = Guid.NewGuid();
             var restrictedMediaResult = _serverProxyServiceClientManager.RestrictedMediaCreate(
                 id,
                 deviceIds,
                 header,
                 description,
                 timeStart,
                 timeEnd);

             // The reply is converted with the validated serverId, so returned device FQIDs are
             // resolved against the current site.
             return ConvertToPlatformRestrictedMediaResult(restrictedMediaResult, serverId);
         }

         /// <summary>
         /// Returns every entry known to the proxy, each converted with the validated serverId.
         /// </summary>
         public override VideoOS.Platform.Data.RestrictedMedia[] RestrictedMediaQueryAll(ServerId serverId)
         {
             if (serverId == null) 
                 throw new ArgumentNullException(nameof(serverId));
             if (serverId != EnvironmentManager.Instance.CurrentSite.ServerId)
                 throw new ArgumentException($"The serverId {serverId} does not match expected {EnvironmentManager.Instance.CurrentSite.ServerId}", nameof(serverId));

             var restrictedMediaList = _serverProxyServiceClientManager.RestrictedMediaQueryAll();

             // A null element in the proxy's list makes ConvertToPlatformRestrictedMedia throw
             // ArgumentNullException, so one bad element fails the whole query.
             return restrictedMediaList.Select(restrictedMedia => ConvertToPlatformRestrictedMedia(restrictedMedia, serverId)).ToArray();
         }

         /// <summary>
         /// Changes an existing entry identified by its FQID. Unlike Create, both device lists may
         /// be empty, for example to change only the header or times, but neither may be null or
         /// contain nulls.
         /// </summary>
         public override VideoOS.Platform.Data.RestrictedMediaResult RestrictedMediaUpdate(FQID restrictedMediaFQID, IEnumerable<FQID> devicesToAdd, IEnumerable<FQID> devicesToRemove, string header, string description, DateTime timeStart, DateTime timeEnd)
         {
             if (restrictedMediaFQID == null)
                 throw new ArgumentNullException(nameof(restrictedMediaFQID));
             if (devicesToAdd == null)
                 throw new ArgumentNullException(nameof(devicesToAdd));
             if (devicesToAdd.Any(d => d == null))
                 throw new ArgumentException("Invalid devices specified.", nameof(devicesToAdd));
             if (devicesToRemove == null)
                 throw new ArgumentNullException(nameof(devicesToRemove));
             if (devicesToRemove.Any(d => d == null))
                 throw new ArgumentException("Invalid devices to remove specified.", nameof(devicesToRemove));

             // Both lists are materialised into Guid arrays before the proxy call; an empty input
             // gives an empty array rather than null.
             var deviceIdsToAdd = devicesToAdd.Select(d => d.ObjectId).ToArray();
             var deviceIdsToRemove = devicesToRemove.Select(d => d.ObjectId).ToArray();

             var restrictedMediaResult = _serverProxyServiceClientManager.RestrictedMediaUpdate(restrictedMediaFQID.ObjectId, deviceIdsToAdd, deviceIdsToRemove, header, description, timeStart, timeEnd);

             // The server used for conversion comes from the FQID, because this method receives no
             // separate ServerId to check against the current site.
             return ConvertToPlatformRestrictedMediaResult(restrictedMediaResult, restrictedMediaFQID.ServerId);
         }

         /// <summary>
         /// Deletes by ObjectId only. The FQID's ServerId is used just to convert the reply.
         /// </summary>
         public override VideoOS.Platform.Data.RestrictedMediaResult RestrictedMediaDelete(FQID restrictedMediaFQID)
         {
             if (restrictedMediaFQID == null)
                 throw new ArgumentNullException(nameof(restrictedMediaFQID));

             var restrictedMediaResult = _serverProxyServiceClientManager.RestrictedMediaDelete(restrictedMediaFQID.ObjectId);

             return ConvertToPlatformRestrictedMediaResult(restrictedMediaResult, restrictedMediaFQID.ServerId);
         }

         /// <summary>
         /// Starts live-mode restriction for the given devices from timeStart. Unlike Create, no
         /// identifier is generated and there is no end time or text. The reply is a live result
         /// that may hold several live entries.
         /// </summary>
         public override VideoOS.Platform.Data.RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(ServerId serverId, IEnumerable<FQID> devices, DateTime timeStart)
         {
             if (serverId == null)
                 throw new ArgumentNullException(nameof(serverId));
             if (serverId != EnvironmentManager.Instance.CurrentSite.ServerId)
                 throw new ArgumentException($"The serverId {serverId} does not match expected {EnvironmentManager.Instance.CurrentSite.ServerId}", nameof(serverId));
             if (devices == null)
                 throw new ArgumentNullException(nameof(devices));
             if (!devices.Any() || devices.Any(d => d == null))
                 throw new ArgumentException("Invalid or no devices specified.", nameof(devices));

             // The devices are reduced to Guids exactly as in Create.
             var deviceIds = devices.Select(deviceFqid => deviceFqid.ObjectId).ToArray();

             var restrictedMediaLiveResult = _serverProxyServiceClientManager.RestrictedMediaLiveModeEnter(
                   deviceIds,
                   timeStart);

             return ConvertToPlatformRestrictedMediaLiveResult(restrictedMediaLiveResult, serverId);
         }

         /// <summary>
         /// Leaves live mode for the devices and records a regular entry covering timeStart to
         /// timeEnd with the given header and description. The reply therefore uses the non-live
         /// result type.
         /// </summary>
         public override VideoOS.Platform.Data.RestrictedMediaResult RestrictedMediaLiveModeExit(VideoOS.Platform.ServerId serverId, System.Collections.Generic.IEnumerable<VideoOS.Platform.FQID> devices, string header, string description, System.DateTime timeStart, System.DateTime timeEnd)
         {
             if (serverId == null)
                 throw new ArgumentNullException(nameof(serverId));
             if (serverId != EnvironmentManager.Instance.CurrentSite.ServerId)
                 throw new ArgumentException($"The serverId {serverId} does not match expected {EnvironmentManager.Instance.CurrentSite.ServerId}", nameof(serverId));
             if (devices == null)
                 throw new ArgumentNullException(nameof(devices));
             if (!devices.Any() || devices.Any(d => d == null))
                 throw new ArgumentException("Invalid or no devices specified.", nameof(devices));

             // As in Create, the new entry's Guid is generated client-side on every call.
             var id = Guid.NewGuid();
             var deviceIds = devices.Select(d => d.ObjectId).ToArray();

             var restrictedMediaResult = _serverProxyServiceClientManager.RestrictedMediaLiveModeExit(
                 id,
                 deviceIds,
                 header,
                 description,
                 timeStart,
                 timeEnd);

             return ConvertToPlatformRestrictedMediaResult(restrictedMediaResult, serverId);
         }

         /// <summary>
         /// Lists current live-mode entries for the validated site.
         /// </summary>
         public override VideoOS.Platform.Data.RestrictedMediaLive[] RestrictedMediaLiveQueryAll(ServerId serverId)
         {
             if (serverId == null)
                 throw new ArgumentNullException(nameof(serverId));
             if (serverId != EnvironmentManager.Instance.CurrentSite.ServerId)
                 throw new ArgumentException($"The serverId {serverId} does not match expected {EnvironmentManager.Instance.CurrentSite.ServerId}", nameof(serverId));

             var restrictedMediaLive = _serverProxyServiceClientManager.RestrictedMediaLiveQueryAll();
             // Each live entry maps to exactly one device FQID. That FQID is null if the device is
             // not found in the configuration.
             return restrictedMediaLive.Select(rm => ConvertToPlatformRestrictedMediaLive(rm, serverId)).ToArray();
         }

         /// <summary>
         /// Sends a new start time for live mode on the listed devices, with the same validation as
         /// LiveModeEnter.
         /// </summary>
         public override VideoOS.Platform.Data.RestrictedMediaLiveResult RestrictedMediaLiveUpdate(ServerId serverId, IEnumerable<FQID> devices, DateTime timeStart)
         {
             if (serverId == null)
                 throw new ArgumentNullException(nameof(serverId));
             if (serverId != EnvironmentManager.Instance.CurrentSite.ServerId)
                 throw new ArgumentException($"The serverId {serverId} does not match expected {EnvironmentManager.Instance.CurrentSite.ServerId}", nameof(serverId));
             if (devices == null)
                 throw new ArgumentNullException(nameof(devices));
             if (!devices.Any() || devices.Any(d => d == null))
                 throw new ArgumentException("Invalid or no devices specified.", nameof(devices));

             var deviceIds = devices.Select(d => d.ObjectId).ToArray();

             var restrictedMediaLiveResult = _serverProxyServiceClientManager.RestrictedMediaLiveUpdate(deviceIds, timeStart);

             return ConvertToPlatformRestrictedMediaLiveResult(restrictedMediaLiveResult, serverId);
         }

         /// <summary>
         /// Ends live-mode entries for the listed devices. Only the device Guids are sent, with no
         /// times.
         /// </summary>
         public override VideoOS.Platform.Data.RestrictedMediaLiveResult RestrictedMediaLiveDelete(ServerId serverId, IEnumerable<FQID> devices)
         {
             if (serverId == null)
                 throw new ArgumentNullException(nameof(serverId));
             if (serverId != EnvironmentManager.Instance.CurrentSite.ServerId)
                 throw new ArgumentException($"The serverId {serverId} does not match expected {EnvironmentManager.Instance.CurrentSite.ServerId}", nameof(serverId));
             if (devices == null)
                 throw new ArgumentNullException(nameof(devices));
             if (!devices.Any() || devices.Any(d => d == null))
                 throw new ArgumentException("Invalid or no devices specified.", nameof(devices));

             var deviceIds = devices.Select(d => d.ObjectId).ToArray();

             var restrictedMediaLiveResult = _serverProxyServiceClientManager.RestrictedMediaLiveDelete(deviceIds);

             return ConvertToPlatformRestrictedMediaLiveResult(restrictedMediaLiveResult, serverId);
         }

         /// <summary>
         /// Builds the platform result from a proxy result. A missing RestrictedMedia stays null,
         /// while missing fault or warning arrays become empty arrays. For example, a reply with
         /// FaultDevices null and one warning yields FaultDevices of length 0 and WarningDevices of
         /// length 1.
         /// </summary>
         private static VideoOS.Platform.Data.RestrictedMediaResult ConvertToPlatformRestrictedMediaResult(RestrictedMediaResult restrictedMediaResult, ServerId serverId)
         {
             var restrictedMedia = restrictedMediaResult.RestrictedMedia;
             // The status goes through ConvertToPlatformResultStatus, so a proxy status not listed
             // there still reads as ActionCompleted.
             var platformRestrictedMediaResult = new VideoOS.Platform.Data.RestrictedMediaResult
             {
                 Status = ConvertToPlatformResultStatus(restrictedMediaResult.Status),
                 RestrictedMedia = restrictedMedia != null ? ConvertToPlatformRestrictedMedia(restrictedMedia, serverId) : null,
                 FaultDevices = restrictedMediaResult.FaultDevices?.Select(fd => ConvertToPlatformFaultDevice(fd, serverId)).ToArray() ?? Array.Empty<VideoOS.Platform.Data.FaultDevice>(),
                 WarningDevices = restrictedMediaResult.WarningDevices?.Select(wd => ConvertToPlatformWarningDevice(wd, serverId)).ToArray() ?? Array.Empty<VideoOS.Platform.Data.WarningDevice>(),
             };

             return platformRestrictedMediaResult;
         }

         /// <summary>
         /// Same shape as the non-live conversion, except RestrictedMedia is an array here. A null
         /// array becomes empty rather than null, so callers can always iterate it.
         /// </summary>
         private static VideoOS.Platform.Data.RestrictedMediaLiveResult ConvertToPlatformRestrictedMediaLiveResult(RestrictedMediaLiveResult restrictedMediaLiveResult, ServerId serverId)
         {
             var platformRestrictedMediaLiveResult = new VideoOS.Platform.Data.RestrictedMediaLiveResult
             {
                 Status = ConvertToPlatformResultStatus(restrictedMediaLiveResult.Status),
                 RestrictedMedia = restrictedMediaLiveResult.RestrictedMedia?.Select(rm => ConvertToPlatformRestrictedMediaLive(rm, serverId)).ToArray() ?? Array.Empty<VideoOS.Platform.Data.RestrictedMediaLive>(),
                 FaultDevices = restrictedMediaLiveResult.FaultDevices?.Select(fd => ConvertToPlatformFaultDevice(fd, serverId)).ToArray() ?? Array.Empty<VideoOS.Platform.Data.FaultDevice>(),
                 WarningDevices = restrictedMediaLiveResult.WarningDevices?.Select(wd => ConvertToPlatformWarningDevice(wd, serverId)).ToArray() ?? Array.Empty<VideoOS.Platform.Data.WarningDevice>(),
             };

             return platformRestrictedMediaLiveResult;
         }

         /// <summary>
         /// Maps proxy statuses to platform statuses case by case. Only the success value is
         /// renamed, from AllRestrictedMediaDevicesOk to ActionCompleted; every other listed value
         /// keeps its name.
         /// </summary>
         private static VideoOS.Platform.Data.RestrictedMediaResultStatus ConvertToPlatformResultStatus(VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResultStatus status)
         {
             switch (status)
             {
                 case VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResultStatus.AllRestrictedMediaDevicesOk: return VideoOS.Platform.Data.RestrictedMediaResultStatus.ActionCompleted;
                 case VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResultStatus.RestrictedMediaCouldNotBeFound: return VideoOS.Platform.Data.RestrictedMediaResultStatus.RestrictedMediaCouldNotBeFound;
                 case VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResultStatus.AllOtherDevicesAreRestricted: return VideoOS.Platform.Data.RestrictedMediaResultStatus.AllOtherDevicesAreRestricted;
                 case VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResultStatus.DeviceWithHigherPriorityFound: return VideoOS.Platform.Data.RestrictedMediaResultStatus.DeviceWithHigherPriorityFound;
                 case VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResultStatus.Fault: return VideoOS.Platform.Data.RestrictedMediaResultStatus.Fault;
                 case VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResultStatus.Warning: return VideoOS.Platform.Data.RestrictedMediaResultStatus.Warning;
                 case VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResultStatus.RestrictedMediaLiveDoesNotExistForAllDevices: return VideoOS.Platform.Data.RestrictedMediaResultStatus.RestrictedMediaLiveDoesNotExistForAllDevices;
                 case VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResultStatus.RestrictedMediaLiveExistsForAllDevices: return VideoOS.Platform.Data.RestrictedMediaResultStatus.RestrictedMediaLiveExistsForAllDevices;
                 case VideoOS.WebService.Common.ServerCommandService.RestrictedMediaResultStatus.RestrictedMediaLiveAlreadyExistsForDevice: return VideoOS.Platform.Data.RestrictedMediaResultStatus.RestrictedMediaLiveAlreadyExistsForDevice;
                 // Any proxy status without a case above, including values added to that enum
                 // later, is reported as ActionCompleted.
                 default: return VideoOS.Platform.Data.RestrictedMediaResultStatus.ActionCompleted;
             }
         }
         
         /// <summary>
         /// Builds the platform entry. Its FQID comes from MakeFQID with the given serverId and the
         /// proxy entry's Id, and the device list comes from the configuration lookups.
         /// </summary>
         private static VideoOS.Platform.Data.RestrictedMedia ConvertToPlatformRestrictedMedia(VideoOS.WebService.Common.ServerCommandService.RestrictedMedia restrictedMedia, ServerId serverId)
         {
             if (restrictedMedia == null) 
                 throw new ArgumentNullException(nameof(restrictedMedia));
             if (serverId == null)
                 throw new ArgumentNullException(nameof(serverId));

             var platformFqid = VideoOS.Platform.Data.RestrictedMedia.MakeFQID(serverId, restrictedMedia.Id);
             // A null DeviceIds list yields an entry with no devices. GetDeviceFQIDs returns a
             // deferred sequence, so the configuration lookups run when that sequence is
             // enumerated.
             var deviceFqids = GetDeviceFQIDs(restrictedMedia?.DeviceIds ?? Enumerable.Empty<Guid>(), serverId);
             var platformRestrictedMedia = new VideoOS.Platform.Data.RestrictedMedia(
                 platformFqid, 
                 deviceFqids,
                 restrictedMedia.Header, 
                 restrictedMedia.Description, 
                 restrictedMedia.UserName, 
                 restrictedMedia.LastModified, 
                 restrictedMedia.StartTime, 
                 restrictedMedia.EndTime);

             return platformRestrictedMedia;
         }

         /// <summary>
         /// Converts one live entry. Only the device, last-modified time, start time and user name
         /// are copied.
         /// </summary>
         private static VideoOS.Platform.Data.RestrictedMediaLive ConvertToPlatformRestrictedMediaLive(VideoOS.WebService.Common.ServerCommandService.RestrictedMediaLive restrictedMediaLive, ServerId serverId)
         {
             if (restrictedMediaLive == null)
                 throw new ArgumentNullException(nameof(restrictedMediaLive));

             var platformRestrictedMediaLive = new VideoOS.Platform.Data.RestrictedMediaLive
             {
                 Device = GetDeviceFQID(restrictedMediaLive.DeviceId, serverId),
                 LastModified = restrictedMediaLive.LastModified,
                 StartTime = restrictedMediaLive.StartTime,
                 UserName = restrictedMediaLive.UserName
             };

             return platformRestrictedMediaLive;
         }

         /// <summary>
         /// Copies the error code and message unchanged and resolves the device Guid through the
         /// same configuration lookup, so FQID can be null.
         /// </summary>
         private static VideoOS.Platform.Data.WarningDevice ConvertToPlatformWarningDevice(WarningDevice warningDevice, ServerId serverId)
         {
             if (warningDevice == null)
                 throw new ArgumentNullException(nameof(warningDevice));

             var platformWarningDevice = new VideoOS.Platform.Data.WarningDevice
             {
                 FQID = GetDeviceFQID(warningDevice.DeviceId, serverId),
                 ErrorCode = warningDevice.ErrorCode,
                 Message = warningDevice.Message
             };

             return platformWarningDevice;
         }

         /// <summary>
         /// Same mapping as for warning devices, applied to fault devices.
         /// </summary>
         private static VideoOS.Platform.Data.FaultDevice ConvertToPlatformFaultDevice(FaultDevice faultDevice, ServerId serverId)
         {
             if (faultDevice == null)
                 throw new ArgumentNullException(nameof(faultDevice));

             var platformWarningDevice = new VideoOS.Platform.Data.FaultDevice
             {
                 FQID = GetDeviceFQID(faultDevice.DeviceId, serverId),
                 ErrorCode = faultDevice.ErrorCode,
                 Message = faultDevice.Message
             };

             return platformWarningDevice;
         }

         /// <summary>
         /// Select is deferred, so each enumeration repeats the configuration lookups for every
         /// Guid.
         /// </summary>
         private static IEnumerable<FQID> GetDeviceFQIDs(IEnumerable<Guid> deviceIds, ServerId serverId)
         {
             return deviceIds.Select(d => GetDeviceFQID(d, serverId));
         }
         
         /// <summary>
         /// Tries the kinds in a fixed order: Camera, Microphone, Speaker, Metadata. The first
         /// non-null item wins. For example, a Guid registered only as a microphone misses the
         /// camera lookup and returns the microphone's FQID. If the same Guid existed under two
         /// kinds, the earlier kind in this order would be used.
         /// </summary>
         private static FQID GetDeviceFQID(Guid deviceId, ServerId serverId)
         {
             Item item = Configuration.Instance.GetItem(serverId, deviceId, Kind.Camera)
                              ?? Configuration.Instance.GetItem(serverId, deviceId, Kind.Microphone)
                              ?? Configuration.Instance.GetItem(serverId, deviceId, Kind.Speaker)
                              ?? Configuration.Instance.GetItem(serverId, deviceId, Kind.Metadata);

             // Logs when no item was found or the found item has no FQID, then returns null
             // instead of throwing. The null FQID is carried into device lists and the FQID
             // properties of fault and warning devices.
             if (item?.FQID == null)
                 EnvironmentManager.Instance.Log(nameof(MCRestrictedMediaService), true, nameof(MCRestrictedMediaService), "A device item with the specified id: {0} was not found in the configuration.", new object[] { deviceId });

             return item?.FQID;
         }
     }
}
