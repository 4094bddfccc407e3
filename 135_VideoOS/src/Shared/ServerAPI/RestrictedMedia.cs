using System;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.ServerAPI.WCF.Converters;
using VideoOS.Shared.ServerAPI.WCF.Interface;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Implements the WCF IRestrictedMedia itself, so it can be handed back wherever that interface
    /// is expected. Values come from a platform RestrictedMedia held inside.
    /// </summary>
    public sealed class RestrictedMedia : IRestrictedMedia
    {
        /// <summary>
        /// Every property reads from this object. DeviceIds turns a null device entry into
        /// Guid.Empty, so the array has one element per device entry, and it builds a new array on
        /// each read.
        /// </summary>
        [NotNull]
        private readonly VideoOS.Platform.Data.RestrictedMedia _internalRestrictedMedia;

        /// <summary>
        /// Restricted media unique ID.
        /// </summary>
        public Guid Id => _internalRestrictedMedia.FQID.ObjectId;

        /// <summary>
        /// List of speaker/camera ids for the restricted media.
        /// </summary>
        public Guid[] DeviceIds => _internalRestrictedMedia.Devices.Select(device => device?.ObjectId ?? Guid.Empty).ToArray();

        /// <summary>
        /// Restricted media header.
        /// </summary>
        public string Header => _internalRestrictedMedia.Header;

        /// <summary>
        /// Restricted media description.
        /// </summary>
        public string Description => _internalRestrictedMedia.Description;

        /// <summary>
        /// User name who restricted the media.
        /// </summary>
        public string UserName => _internalRestrictedMedia.UserName;

        /// <summary>
        /// Time when restricted media was last modified.
        /// </summary>
        public DateTime LastModified => _internalRestrictedMedia.LastModified;

        /// <summary>
        /// Restricted media start time.
        /// </summary>
        public DateTime StartTime => _internalRestrictedMedia.StartTime;


        /// <summary>
        /// Restricted media end time
        /// </summary>
        public DateTime EndTime => _internalRestrictedMedia.EndTime;

        public ServerId ServerId { get; private set; }

        /// <summary>
        /// This constructor takes IRestrictedMedia as params.
        /// </summary>
        /// <param name="serverId">Server id</param>
        /// <param name="apiRestrictedMedia">Api restricted media</param>
        public RestrictedMedia(ServerId serverId, IRestrictedMedia apiRestrictedMedia)
        {
            // Checked before serverId, so when both are null the exception names
            // apiRestrictedMedia.
            if (apiRestrictedMedia == null)
            {
                throw new ArgumentNullException(nameof(apiRestrictedMedia));
            }

            ServerId = serverId ?? throw new ArgumentNullException(nameof(serverId));
            // Properties read from the converted platform object, not from apiRestrictedMedia.
            // serverId is passed to the converter as well as stored.
            _internalRestrictedMedia = RestrictedMediaConverter.ConvertToPlatformRestrictedMedia(apiRestrictedMedia, serverId);
        }

        /// <summary>
        /// This constructor takes VideoOS.Platform.Data.RestrictedMedia as params.
        /// </summary>
        /// <param name="serverId">Server id</param>
        /// <param name="apiRestrictedMedia">API restricted media</param>
        public RestrictedMedia(ServerId serverId, VideoOS.Platform.Data.RestrictedMedia apiRestrictedMedia)
        {
            // Takes the platform object as given, with no conversion and no null check on it.
            ServerId = serverId ?? throw new ArgumentNullException(nameof(serverId));
            _internalRestrictedMedia = apiRestrictedMedia;
        }
    }
}
