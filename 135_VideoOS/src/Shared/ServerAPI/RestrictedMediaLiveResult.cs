/*
 * Wraps a live restricted-media result for one server and implements the same interface it is
 * built from. The constructor converts the incoming result into the platform type, and Status is
 * read from that converted result. The restricted media list and the fault and warning device
 * lists are taken from the incoming result as they are, with no conversion.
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
    public sealed class RestrictedMediaLiveResult : IRestrictedMediaLiveResult
    {
        [NotNull]
        private readonly VideoOS.Platform.Data.RestrictedMediaLiveResult _internalRestrictedMediaLiveResult;

        public ReadOnlyCollection<IRestrictedMediaLive> RestrictedMedia { get; private set; }

        /// <summary>
        /// List of devices that cannot be restricted.
        /// </summary>
        public ReadOnlyCollection<IFaultDevice> FaultDevices { get; private set; }

        /// <summary>
        /// Read from the converted platform result, not from the incoming interface object.
        /// </summary>
        public RestrictedMediaResultStatus Status => _internalRestrictedMediaLiveResult.Status;

        /// <summary>
        /// List of devices with warnings.
        /// </summary>
        public ReadOnlyCollection<IWarningDevice> WarningDevices { get; private set; }

        /// <summary>
        /// This constructor takes VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLiveResult as params.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="apiRestrictedMediaLiveResult"></param>
        public RestrictedMediaLiveResult(ServerId serverId, IRestrictedMediaLiveResult apiRestrictedMediaLiveResult)
        {
            // Both arguments are checked before the converter runs, so a null argument throws
            // ArgumentNullException naming that argument.
            if (serverId == null)
            {
                throw new ArgumentNullException(nameof(serverId));
            }

            if (apiRestrictedMediaLiveResult == null)
            {
                throw new ArgumentNullException(nameof(apiRestrictedMediaLiveResult));
            }

            _internalRestrictedMediaLiveResult = RestrictedMediaConverter.ConvertToPlatformRestrictedMediaLiveResult(apiRestrictedMediaLiveResult, serverId);
            // These three properties hold the incoming result's own collection objects, assigned
            // by reference and not converted.
            RestrictedMedia = apiRestrictedMediaLiveResult.RestrictedMedia;

            FaultDevices = apiRestrictedMediaLiveResult.FaultDevices;
            WarningDevices = apiRestrictedMediaLiveResult.WarningDevices;
        }
    }
}
