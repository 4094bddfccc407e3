/*
 * Wraps the result of a restricted-media operation for one server. It can be built from the server
 * interface result or from an existing platform result. The interface path converts the input to
 * the platform type, wraps its restricted media in a RestrictedMedia tied to the same server, and
 * takes the fault and warning lists straight from the input. The platform path only stores the
 * given result.
 */
using System;
using System.Collections.ObjectModel;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.ServerAPI.WCF.Converters;
using VideoOS.Shared.ServerAPI.WCF.Interface;

namespace VideoOS.Shared.ServerAPI
{
    public sealed class RestrictedMediaResult : IRestrictedMediaResult
    {
        [NotNull]
        private readonly VideoOS.Platform.Data.RestrictedMediaResult _internalRestrictedMediaResult;

        public IRestrictedMedia RestrictedMedia { get; private set; }

        /// <summary>
        /// List of devices with that cannot be restricted.
        /// </summary>
        public ReadOnlyCollection<IFaultDevice> FaultDevices { get; private set; }

        /// <summary>
        /// Status always comes from the stored platform result, whichever constructor built the
        /// object.
        /// </summary>
        public RestrictedMediaResultStatus Status => _internalRestrictedMediaResult.Status;

        /// <summary>
        /// List of devices with warnings.
        /// </summary>
        public ReadOnlyCollection<IWarningDevice> WarningDevices { get; private set; }

        /// <summary>
        /// This constructor takes VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaResult as params.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="apiRestrictedMediaResult"></param>
        public RestrictedMediaResult(ServerId serverId, IRestrictedMediaResult apiRestrictedMediaResult)
        {
            // Both arguments are checked before conversion, so a null throws ArgumentNullException
            // naming the argument.
            if (serverId == null)
            {
                throw new ArgumentNullException(nameof(serverId));
            }

            if (apiRestrictedMediaResult == null)
            {
                throw new ArgumentNullException(nameof(apiRestrictedMediaResult));
            }

            _internalRestrictedMediaResult = RestrictedMediaConverter.ConvertToPlatformRestrictedMediaResult(apiRestrictedMediaResult, serverId);
            // Built from the converted platform result rather than from the interface input, so
            // RestrictedMedia and Status both come from the same converted data.
            RestrictedMedia = new RestrictedMedia(serverId, _internalRestrictedMediaResult.RestrictedMedia);

            // The fault and warning lists are the input's own collection objects, assigned by
            // reference without conversion.
            FaultDevices = apiRestrictedMediaResult.FaultDevices;
            WarningDevices = apiRestrictedMediaResult.WarningDevices;
        }

        /// <summary>
        /// This constructor takes VideoOS.Platform.Data.RestrictedMediaResult as params.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="restrictedMediaResult"></param>
        public RestrictedMediaResult(ServerId serverId, VideoOS.Platform.Data.RestrictedMediaResult restrictedMediaResult)
        {
            if (serverId == null)
            {
                throw new ArgumentNullException(nameof(serverId));
            }

            // Only the platform result is stored by this constructor. RestrictedMedia,
            // FaultDevices and WarningDevices are not assigned here and keep their default null.
            _internalRestrictedMediaResult = restrictedMediaResult ?? throw new ArgumentNullException(nameof(restrictedMediaResult));
        }
    }
}
