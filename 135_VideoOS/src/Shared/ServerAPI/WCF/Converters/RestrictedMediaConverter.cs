/*
 * Converts restricted-media data from the server service interfaces into the platform data
 * classes, and maps the result-status enum in both directions. Each object conversion first
 * rejects a null source or serverId with ArgumentNullException, then builds the platform object.
 * Nested live entries, fault devices and warning devices go through private helpers that receive
 * the same serverId. Every device GUID becomes an FQID by looking it up in the configuration of
 * that server. A device that cannot be found is logged and gives null, and device collections that
 * are null on the service side become empty arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Shared.ServerAPI.WCF.Interface;

namespace VideoOS.Shared.ServerAPI.WCF.Converters
{
    using RestrictedMedia = VideoOS.Platform.Data.RestrictedMedia;
    using RestrictedMediaResult = VideoOS.Platform.Data.RestrictedMediaResult;
    using RestrictedMediaLive = VideoOS.Platform.Data.RestrictedMediaLive;
    using RestrictedMediaLiveResult = VideoOS.Platform.Data.RestrictedMediaLiveResult;
    using FaultDevice = VideoOS.Platform.Data.FaultDevice;
    using WarningDevice = VideoOS.Platform.Data.WarningDevice;
    using RestrictedMediaResultStatus = VideoOS.Platform.Data.RestrictedMediaResultStatus;
    using Configuration = VideoOS.Platform.Configuration;
    /// <summary>
    /// A set of extension methods for converting server svc type of RestrictedMedia to
    /// classes for RestrictedMedia in client assembly.
    /// </summary>
    public static class RestrictedMediaConverter
    {
        /// <summary>
        /// Converts a <see cref="IRestrictedMedia"/> to a <see cref="RestrictedMedia"/>.
        /// </summary>
        /// <param name="apiRestrictedMedia">Assume it is not null.</param>
        /// <param name="serverId">Assume it is not null.</param>
        /// <returns>The platform <see cref="RestrictedMedia"/>.</returns>
        public static RestrictedMedia ConvertToPlatformRestrictedMedia(IRestrictedMedia apiRestrictedMedia, ServerId serverId)
        {
            if (apiRestrictedMedia is null)
            {
                throw new ArgumentNullException(nameof(apiRestrictedMedia));
            }

            if (serverId is null)
            {
                throw new ArgumentNullException(nameof(serverId));
            }

            // The restricted media's own FQID is made from the server and the service-side Id, so
            // the same Id under two servers gives two distinct FQIDs.
            var fqid = RestrictedMedia.MakeFQID(serverId, apiRestrictedMedia.Id);

            // A null DeviceIds collection counts as no devices, so the object is still built with
            // an empty device list instead of GetDeviceFQIDs throwing.
            var devices = apiRestrictedMedia?.DeviceIds ?? [];
            // Device ids the configuration does not know are dropped here. For example, three ids
            // with one unknown give two FQIDs and one log entry, so the device list can be shorter
            // than DeviceIds.
            var deviceFqids = GetDeviceFQIDs(devices, serverId);

            return new RestrictedMedia(
                fqid,
                deviceFqids,
                apiRestrictedMedia.Header,
                apiRestrictedMedia.Description,
                apiRestrictedMedia.UserName,
                apiRestrictedMedia.LastModified,
                apiRestrictedMedia.StartTime,
                apiRestrictedMedia.EndTime);
        }

        /// <summary>
        /// Converts a <see cref="IRestrictedMediaResult"/> to a <see cref="RestrictedMediaResult"/>.
        /// </summary>
        /// <param name="apiRestrictedMediaResult">Assume it is not null.</param>
        /// <param name="serverId">Assume it is not null.</param>
        /// <returns>The platform <see cref="RestrictedMediaResult"/>.</returns>
        public static RestrictedMediaResult ConvertToPlatformRestrictedMediaResult(
            IRestrictedMediaResult apiRestrictedMediaResult,
            ServerId serverId)
        {
            if (apiRestrictedMediaResult is null)
            {
                throw new ArgumentNullException(nameof(apiRestrictedMediaResult));
            }

            if (serverId is null)
            {
                throw new ArgumentNullException(nameof(serverId));
            }

            // A missing RestrictedMedia stays null, while null FaultDevices or WarningDevices
            // become empty arrays, so callers can enumerate the device lists without null checks.
            // ToArray runs every nested conversion, and so every configuration lookup, right now
            // rather than when the arrays are read.
            var restrictedMediaResult = new RestrictedMediaResult
            {
                RestrictedMedia = apiRestrictedMediaResult.RestrictedMedia is { } restrictedMedia
                    ? ConvertToPlatformRestrictedMedia(restrictedMedia, serverId)
                    : null,
                FaultDevices = (apiRestrictedMediaResult.FaultDevices?.Select(
                    fd => ConvertToPlatformFaultDevice(fd, serverId)))?.ToArray() ?? [],
                Status = apiRestrictedMediaResult.Status,
                WarningDevices = (apiRestrictedMediaResult.WarningDevices?.Select(
                    wd => ConvertToPlatformWarningDevice(wd, serverId)))?.ToArray() ?? []
            };

            return restrictedMediaResult;
        }

        /// <summary>
        /// Converts a <see cref="IRestrictedMediaLive"/> to a <see cref="RestrictedMediaLive"/>.
        /// </summary>
        /// <param name="apiRestrictedMediaLive">Assume it is not null.</param>
        /// <param name="serverId">Assume it is not null.</param>
        /// <returns>The platform <see cref="RestrictedMediaLive"/>.</returns>
        public static RestrictedMediaLive ConvertToPlatformRestrictedMediaLive(
            IRestrictedMediaLive apiRestrictedMediaLive,
            ServerId serverId)
        {
            if (apiRestrictedMediaLive is null)
            {
                throw new ArgumentNullException(nameof(apiRestrictedMediaLive));
            }

            if (serverId is null)
            {
                throw new ArgumentNullException(nameof(serverId));
            }

            // Unlike the list path in ConvertToPlatformRestrictedMedia, an unknown device is not
            // dropped here: the live entry is still returned, with Device set to null.
            var deviceFqid = GetDeviceFQID(apiRestrictedMediaLive.DeviceId, serverId);

            return new RestrictedMediaLive
            {
                Device = deviceFqid,
                LastModified = apiRestrictedMediaLive.LastModified,
                StartTime = apiRestrictedMediaLive.StartTime,
                UserName = apiRestrictedMediaLive.UserName
            };
        }

        /// <summary>
        /// Converts a <see cref="IRestrictedMediaLiveResult"/> to a <see cref="RestrictedMediaLiveResult"/>.
        /// </summary>
        /// <param name="apiRestrictedMediaLiveResult">Assume it is not null.</param>
        /// <param name="serverId">Assume it is not null.</param>
        /// <returns>The platform <see cref="RestrictedMediaLiveResult"/>.</returns>
        public static RestrictedMediaLiveResult ConvertToPlatformRestrictedMediaLiveResult(
            IRestrictedMediaLiveResult apiRestrictedMediaLiveResult,
            ServerId serverId)
        {
            if (apiRestrictedMediaLiveResult is null)
            {
                throw new ArgumentNullException(nameof(apiRestrictedMediaLiveResult));
            }

            if (serverId is null)
            {
                throw new ArgumentNullException(nameof(serverId));
            }

            // Each live entry is converted with the same serverId. A null element inside
            // RestrictedMedia, FaultDevices or WarningDevices makes its converter throw
            // ArgumentNullException, which aborts the whole result. Null collections become empty
            // arrays.
            var restrictedMediaLiveResult = new RestrictedMediaLiveResult
            {
                Status = apiRestrictedMediaLiveResult.Status,
                RestrictedMedia = (apiRestrictedMediaLiveResult.RestrictedMedia?.Select(
                    rm => ConvertToPlatformRestrictedMediaLive(rm, serverId)))?.ToArray() ?? [],
                FaultDevices = (apiRestrictedMediaLiveResult.FaultDevices?.Select(
                    fd => ConvertToPlatformFaultDevice(fd, serverId)))?.ToArray() ?? [],
                WarningDevices = (apiRestrictedMediaLiveResult.WarningDevices?.Select(
                    wd => ConvertToPlatformWarningDevice(wd, serverId)))?.ToArray() ?? []
            };

            return restrictedMediaLiveResult;
        }

        /// <summary>
        /// Copies ErrorCode and Message unchanged. The fault device is kept even when its id cannot
        /// be resolved, in which case FQID is null and a log entry is written.
        /// </summary>
        static FaultDevice ConvertToPlatformFaultDevice(
            IFaultDevice apiFaultDevice,
            ServerId serverId)
        {
            if (apiFaultDevice is null)
            {
                throw new ArgumentNullException(nameof(apiFaultDevice));
            }

            if (serverId is null)
            {
                throw new ArgumentNullException(nameof(serverId));
            }

            return new FaultDevice
            {
                FQID = GetDeviceFQID(apiFaultDevice.DeviceId, serverId),
                ErrorCode = apiFaultDevice.ErrorCode,
                Message = apiFaultDevice.Message
            };
        }

        /// <summary>
        /// Works the same way as ConvertToPlatformFaultDevice: ErrorCode and Message are copied,
        /// and an unresolved id leaves FQID null instead of dropping the warning.
        /// </summary>
        static WarningDevice ConvertToPlatformWarningDevice(
            IWarningDevice apiWarningDevice,
            ServerId serverId)
        {
            if (apiWarningDevice is null)
            {
                throw new ArgumentNullException(nameof(apiWarningDevice));
            }

            if (serverId is null)
            {
                throw new ArgumentNullException(nameof(serverId));
            }

            return new WarningDevice
            {
                FQID = GetDeviceFQID(apiWarningDevice.DeviceId, serverId),
                ErrorCode = apiWarningDevice.ErrorCode,
                Message = apiWarningDevice.Message
            };
        }

        /// <summary>
        /// Resolves each id against the configuration and returns only those that were found, in
        /// input order. Duplicate ids are not merged, so the same FQID can appear twice.
        /// </summary>
        static IEnumerable<FQID> GetDeviceFQIDs(IEnumerable<Guid> deviceIds, ServerId serverId)
        {
            if (serverId is null)
            {
                throw new ArgumentNullException(nameof(serverId));
            }

            if (deviceIds is null)
            {
                throw new ArgumentNullException(nameof(deviceIds));
            }

            var deviceFqids = new List<FQID>();

            // The ids are copied into a list before iterating, so the source sequence is
            // enumerated exactly once.
            deviceIds.ToList().ForEach(device =>
            {
                var fqid = GetDeviceFQID(device, serverId);
                // Unresolved ids are skipped, so the result never holds a null FQID.
                if (fqid != null)
                {
                    deviceFqids.Add(fqid);
                }
            });

            return deviceFqids;
        }

        /// <summary>
        /// Looks the id up under each device kind in turn and returns the FQID of the first item
        /// found. The order matters: if the same id exists under two kinds, the earlier kind wins.
        /// An unknown id costs four configuration lookups.
        /// </summary>
        static FQID GetDeviceFQID(Guid deviceId, ServerId serverId)
        {
            if (serverId is null)
            {
                throw new ArgumentNullException(nameof(serverId));
            }

            // Attempt to resolve the device as a Camera, Microphone, Speaker, or Metadata
            var item = Configuration.Instance.GetItem(serverId, deviceId, Kind.Camera)
                    ?? Configuration.Instance.GetItem(serverId, deviceId, Kind.Microphone)
                    ?? Configuration.Instance.GetItem(serverId, deviceId, Kind.Speaker)
                    ?? Configuration.Instance.GetItem(serverId, deviceId, Kind.Metadata);

            // An item found without an FQID is treated the same as a missing item: it is logged
            // and null is returned.
            if (item?.FQID == null)
            {
                EnvironmentManager.Instance.Log(
                    typeof(RestrictedMediaConverter).Name,
                    true,
                    nameof(RestrictedMediaConverter),
                    $"A device item with the specified id: {deviceId} was not found in the configuration.");
            }

            // Null here means the id was not resolved; GetDeviceFQIDs filters it out, while the
            // single-device converters store it.
            return item?.FQID;
        }

        /// <summary>
        /// Converts a <see cref="RestrictedMediaResultStatus"/> (client API) to a serverSvc <see cref="VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus"/>.
        /// </summary>
        /// <param name="resultStatus"></param>
        /// <returns>A serverSvc <see cref="VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus"/> enum type.</returns>
        public static VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus ConvertRestrictedMediaResultStatus(RestrictedMediaResultStatus resultStatus)
        {
            // Maps each client status to the server-service member of the same name. Any value
            // outside the nine listed, for example an integer cast to the enum, becomes Undefined
            // instead of throwing.
            return resultStatus switch
            {
                RestrictedMediaResultStatus.Undefined => VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus.Undefined,
                RestrictedMediaResultStatus.Success => VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus.Success,
                RestrictedMediaResultStatus.Failed => VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus.Failed,
                RestrictedMediaResultStatus.PartlySuccess => VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus.PartlySuccess,
                RestrictedMediaResultStatus.RestrictedMediaNotFound => VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus.RestrictedMediaNotFound,
                RestrictedMediaResultStatus.FeatureNotLicensed => VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus.FeatureNotLicensed,
                RestrictedMediaResultStatus.RecorderNotFound => VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus.RecorderNotFound,
                RestrictedMediaResultStatus.ManagementServerUnavailable => VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus.ManagementServerUnavailable,
                RestrictedMediaResultStatus.Unauthorized => VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus.Unauthorized,
                _ => VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus.Undefined,// for exhaustive switch enum
            };
        }

        /// <summary>
        /// Converts a serverSvc <see cref="VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus"/> to a <see cref="RestrictedMediaResultStatus"/> (client API).
        /// </summary>
        /// <param name="resultStatus"></param>
        /// <returns>A <see cref="RestrictedMediaResultStatus"/> value</returns>
        public static RestrictedMediaResultStatus ConvertRestrictedMediaResultStatus(VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus resultStatus)
        {
            // Reverse of the overload above: same-name mapping, with any unlisted value falling
            // back to Undefined.
            return resultStatus switch
            {
                VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus.Undefined => RestrictedMediaResultStatus.Undefined,
                VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus.Success => RestrictedMediaResultStatus.Success,
                VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus.Failed => RestrictedMediaResultStatus.Failed,
                VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus.PartlySuccess => RestrictedMediaResultStatus.PartlySuccess,
                VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus.RestrictedMediaNotFound => RestrictedMediaResultStatus.RestrictedMediaNotFound,
                VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus.FeatureNotLicensed => RestrictedMediaResultStatus.FeatureNotLicensed,
                VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus.RecorderNotFound => RestrictedMediaResultStatus.RecorderNotFound,
                VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus.ManagementServerUnavailable => RestrictedMediaResultStatus.ManagementServerUnavailable,
                VideoOS.Common.Proxy.Server.WCF.RestrictedMediaResultStatus.Unauthorized => RestrictedMediaResultStatus.Unauthorized,
                _ => RestrictedMediaResultStatus.Undefined,// for exhaustive switch enum
            };
        }
    }
}
