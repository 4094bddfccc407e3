/*
 * Answers, for a camera id, whether that camera has a related microphone or metadata device, by
 * looking the id up as a camera in the user's configuration and passing the item to
 * VideoUploadManager.HasRelatedDevice with the wanted device kind.
 */
using System;
using VideoOS.Mobile.Server.Service.VideoUpload;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.MetaChannel.Helpers
{
    internal class ServerCapabilitiesHelper
    {
        /// <summary>
        /// Supplies the configuration used by both lookups.
        /// </summary>
        private readonly ICommChannelUserContext _userContext;

        public ServerCapabilitiesHelper(ICommChannelUserContext userContext)
        {
            _userContext = userContext;
        }

        private bool HasRelatedAudioFor(Guid c) => VideoUploadManager.HasRelatedDevice(
                _userContext.UserContext.Configuration.GetItem(c, Platform.Kind.Camera),
                Platform.Kind.Microphone
            );

        private bool HasRelatedMetadataFor(Guid c) => VideoUploadManager.HasRelatedDevice(
                _userContext.UserContext.Configuration.GetItem(c, Platform.Kind.Camera),
                Platform.Kind.Metadata
            );
    }
}
