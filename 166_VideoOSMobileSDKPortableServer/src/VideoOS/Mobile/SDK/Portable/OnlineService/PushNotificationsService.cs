/*
 * Registers or unregisters one device for push notifications on the server. The constructor fixes
 * the device id, cloud type and a dedicated Connection; both operations then build a
 * NotificationParams and send it through the same RegisterForNotifications command, which
 * SettingsFlag 1 or 0 tells apart. Nothing is sent until Enabled is set to true. Dispose stops and
 * releases the connection exactly once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.OnlineService
{
    /// <summary>
    /// Service for working with push notification server.
    /// Is capable of registration/unregistration for a specified device.
    /// </summary>
    public class PushNotificationsService : IDisposable
    {
        private Connection _connection;
        /// <summary>
        /// Defaults to false, so both operations return null until Enabled is set.
        /// </summary>
        private bool _enabled;
        private bool _disposed;

        /// <summary>
        /// Set this flag to false to disable the Push notification service.
        /// </summary>
        public bool Enabled
        {
            set { _enabled = value; }
        }

        private Guid _deviceId = Guid.Empty;
        private NotificationParamsHelper.CloudType _cloudType;

        /// <summary>
        /// Push notifications service constructor.
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="deviceId"></param>
        /// <param name="mobileClientVersion"></param>
        /// <param name="cloud"></param>
        public PushNotificationsService(System.UriBuilder uri, Guid deviceId, string mobileClientVersion = null, NotificationParamsHelper.CloudType cloud = NotificationParamsHelper.CloudType.Google)
        {
            _deviceId = deviceId;
            _cloudType = cloud;
            Dictionary<string, string> headers = null;

            // Headers are sent only when a non-blank client version is given; otherwise null is
            // passed and the product code header is omitted as well.
            if (!string.IsNullOrWhiteSpace(mobileClientVersion))
            {
                headers = new Dictionary<string, string>();
                headers.Add("MobileClientVersion", mobileClientVersion);
                headers.Add("MobileServer-ProductCode", "1"); //"1" - MobileServer for MeltaLio
            }

            // Leading slashes are trimmed from the path, e.g. "/mobile/" becomes "mobile/". An
            // "http" scheme selects Http and any other scheme Https.
            _connection = new Connection(uri.Scheme == "http" ? ChannelTypes.Http : ChannelTypes.Https, uri.Host, (uint)uri.Port, uri.Path.TrimStart(new char[] { '/' }), true, false, null, headers, "MeltaLioMobile/Video", "MeltaLioMobile/Audio")
            {
                // Heartbeat is off and commands are sent directly instead of being queued.
                RunHeartBeat = false,
                CommandsQueueing = CommandsQueueing.SendDirect,
            };
        }

        /// <summary>
        /// Registers for push notifications for this device.
        /// </summary>
        /// <param name="deviceToken"></param>
        /// <param name="serverId">serverId to subscribe for - use content of serverId field from ServerConfigurationParams if available</param>
        /// <param name="optionalParams"></param>
        /// <param name="onSuccess"></param>
        /// <param name="onFail"></param>
        /// <returns></returns>
        public IAsyncResult RegisterPushNotifications(string deviceToken, Guid serverId, string[] optionalParams = null, OnResponse<RegisterForNotificationsResponse> onSuccess = null, OnResponse<RegisterForNotificationsResponse> onFail = null)
        {
            // Returns null without calling either callback when disabled.
            if (!_enabled)
            {
                return null;
            }

            NotificationParams notificationParams = new NotificationParams()
            {
                Cloud = _cloudType,
                DeviceId = _deviceId,
                SettingsFlag = 1u
            };

            // A null token or an empty server id leaves that field unset instead of sending a null
            // or all-zero value.
            if (deviceToken != null)
            {
                notificationParams.DeviceToken = deviceToken;
            }

            if (serverId != Guid.Empty)
            {
                notificationParams.ServerId = serverId;
            }

            if (optionalParams != null)
            {
                // The cases fall through downward, so three entries set Z, Y and X, two set Y and
                // X, and one sets X. Any other length, including zero or four, sets nothing. For
                // ["a", null, "c"], Z is "c", X is "a" and Y stays unset.
                switch (optionalParams.Count())
                {
                    case 3:
                        if (optionalParams[2] != null)
                        {
                            notificationParams.OptionalParamZ = optionalParams[2]; //0..255b
                        }
                        goto case 2;
                    case 2:
                        if (optionalParams[1] != null)
                        {
                            notificationParams.OptionalParamY = optionalParams[1];
                        }
                        goto case 1;
                    case 1:
                        if (optionalParams[0] != null)
                        {
                            notificationParams.OptionalParamX = optionalParams[0];
                        }
                        break;
                }
            }

            return _connection.Notifications.RegisterForNotifications(notificationParams, onSuccess, onFail);
        }

        /// <summary>
        /// Unregisters for push notifications for this device.
        /// </summary>
        /// <param name="deviceToken"></param>
        /// <param name="serverId">serverId to unsubscribe for - use content of serverId field from ServerConfigurationParams if available</param>
        /// <param name="onSuccess"></param>
        /// <param name="onFail"></param>
        /// <returns></returns>
        public IAsyncResult UnregisterPushNotifications(string deviceToken, Guid serverId, OnResponse<UnregisterForNotificationsResponse> onSuccess = null, OnResponse<UnregisterForNotificationsResponse> onFail = null)
        {
            if (!_enabled)
            {
                return null;
            }

            // Same parameters as registration, except SettingsFlag 0, which marks this request as
            // an unregistration.
            NotificationParams notificationParams = new NotificationParams()
            {
                Cloud = _cloudType,
                DeviceId = _deviceId,
                SettingsFlag = 0u
            };

            if (deviceToken != null)
            {
                notificationParams.DeviceToken = deviceToken;
            }

            if (serverId != Guid.Empty)
            {
                notificationParams.ServerId = serverId;
            }

            // Registration responses are wrapped in UnregisterForNotificationsResponse before
            // reaching the caller's callbacks; a null callback is skipped.
            return _connection.Notifications.RegisterForNotifications(notificationParams,
                responce =>
                {
                    onSuccess?.Invoke(new UnregisterForNotificationsResponse(responce));
                },
                responce =>
                {
                    onFail?.Invoke(new UnregisterForNotificationsResponse(responce));
                });
        }

        ~PushNotificationsService()
        {
            // The _disposed flag turns repeated calls into no-ops, whether they come from here or
            // from Dispose.
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _connection?.Stop();
                    _connection?.Dispose();
                    // Clearing the field keeps the null-conditional calls above safe if a second
                    // path reaches this block.
                    _connection = null;
                }
                _disposed = true;
            }
        }
    }
}
