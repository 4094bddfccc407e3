using System;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.ServerAPI.WCF.Converters;
using VideoOS.Shared.ServerAPI.WCF.Interface;

namespace VideoOS.Shared.ServerAPI
{
    public sealed class RestrictedMediaLive : IRestrictedMediaLive
    {
        /// <summary>
        /// DeviceId gives Guid.Empty when the converted object has no device.
        /// </summary>
        [NotNull]
        private readonly VideoOS.Platform.Data.RestrictedMediaLive _internalRestrictedMediaLive;

        /// <summary>
        /// Device unique ID that is restricted.
        /// </summary>
        public Guid DeviceId => _internalRestrictedMediaLive.Device?.ObjectId ?? Guid.Empty;

        /// <summary>
        /// User name who restricted the media.
        /// </summary>
        public string UserName => _internalRestrictedMediaLive.UserName;

        /// <summary>
        /// Time when restricted media was last modified.
        /// </summary>
        public DateTime LastModified => _internalRestrictedMediaLive.LastModified;

        /// <summary>
        /// Restricted media start time.
        /// </summary>
        public DateTime StartTime => _internalRestrictedMediaLive.StartTime;

        /// <summary>
        /// serverId is only passed to the converter and is not kept. Both arguments are checked
        /// before conversion.
        /// </summary>
        public RestrictedMediaLive(ServerId serverId, IRestrictedMediaLive apiRestrictedMediaLive)
        {
            if (serverId == null)
            {
                throw new ArgumentNullException(nameof(serverId));
            }

            if (apiRestrictedMediaLive == null)
            {
                throw new ArgumentNullException(nameof(apiRestrictedMediaLive));
            }

            // Every property reads from this converted object, not from apiRestrictedMediaLive.
            _internalRestrictedMediaLive = RestrictedMediaConverter.ConvertToPlatformRestrictedMediaLive(apiRestrictedMediaLive, serverId);
        }
    }
}
