/*
 * Exposes restricted-media operations to plug-ins, both for fixed recorded spans and for live mode
 * on devices. Each method validates its arguments, reduces each device FQID to its ObjectId and
 * calls the matching ServerCommandController method of the injected controller manager. Raw
 * results go back through RestrictedMediaConverter together with the ServerId used for the call,
 * so each converted item is tied to that server. The only state is the controller manager given at
 * construction, and no method needs another to have run first. Arguments are checked before any
 * server call, so invalid input throws without the server being contacted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI.WCF.Converters;
using VideoOS.Shared.ServerAPI.WCF.Interface;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    /// <summary>
    /// Adapter that checks plug-in arguments, forwards restricted media requests to the server
    /// command controller and converts the raw results to platform types tagged with the server
    /// they came from. Every call passes handleExceptions: false, so a server error reaches the plug-in.
    /// </summary>
    public class SCRestrictedMediaService : RestrictedMediaService
    {
        /// <summary>
        /// Source of ServerCommandController, which is read again on every call rather than cached
        /// in a field.
        /// </summary>
        [NotNull]
        private readonly IControllerManager _controllerManager;

        public SCRestrictedMediaService([NotNull] IControllerManager controllerManager)
        {
            controllerManager.NullCheck();
            _controllerManager = controllerManager;
        }

        /// <summary>
        /// Creates a restricted span from timeStart to timeEnd for the given devices. The two times
        /// are passed on without any check or ordering test in this method.
        /// </summary>
        public override RestrictedMediaResult RestrictedMediaCreate(
            ServerId serverId,
            IEnumerable<FQID> devices,
            string header,
            string description,
            DateTime timeStart,
            DateTime timeEnd)
        {
            if (serverId == null)
            {
                throw new ArgumentNullException(nameof(serverId));
            }

            if (devices == null)
            {
                throw new ArgumentNullException(nameof(devices));
            }

            // An empty sequence is rejected as well as one holding a null. For example, [cam1,
            // null] throws here, before the server is called, so no partial request is sent.
            if (!devices.Any() || devices.Any(d => d == null))
            {
                throw new ArgumentException("Invalid or no devices specified.", nameof(devices));
            }

            if (header == null)
            {
                throw new ArgumentNullException(nameof(header));
            }

            if (description == null)
            {
                throw new ArgumentNullException(nameof(description));
            }

            // This is a deferred projection that is enumerated only when the controller reads it.
            // Only ObjectIds are sent and the devices' own ServerId parts are ignored, so serverId
            // alone picks the target server.
            var deviceIds = devices.Select(d => d.ObjectId);
            var rawResult = _controllerManager.ServerCommandController.RestrictedMediaCreate(
                serverId.Id,
                deviceIds,
                header,
                description,
                timeStart,
                timeEnd,
                handleExceptions: false);
            // The raw result is converted together with serverId so the platform result carries
            // the server it came from.
            return RestrictedMediaConverter.ConvertToPlatformRestrictedMediaResult(rawResult, serverId);
        }

        public override RestrictedMedia[] RestrictedMediaQueryAll(ServerId serverId)
        {
            if (serverId == null)
            {
                throw new ArgumentNullException(nameof(serverId));
            }
            var rawResult = _controllerManager.ServerCommandController.RestrictedMediaQueryAll(
                serverId.Id, handleExceptions: false);
            // ToArray forces every conversion before the method returns, so a conversion failure
            // surfaces here rather than when the caller iterates. An empty server list yields an
            // empty array.
            return rawResult
                .Select((restrictedMedia) => RestrictedMediaConverter.ConvertToPlatformRestrictedMedia(restrictedMedia, serverId))
                .ToArray();
        }

        /// <summary>
        /// Unlike create, the server comes from the restricted media FQID. Either device list may
        /// be empty, so a call can change only the header, description and times.
        /// </summary>
        public override RestrictedMediaResult RestrictedMediaUpdate(
            FQID restrictedMediaFqid,
            IEnumerable<FQID> devicesToAdd,
            IEnumerable<FQID> devicesToRemove,
            string header,
            string description,
            DateTime timeStart,
            DateTime timeEnd)
        {
            if (restrictedMediaFqid == null)
            {
                throw new ArgumentNullException(nameof(restrictedMediaFqid));
            }
            if (devicesToAdd == null)
            {
                throw new ArgumentNullException(nameof(devicesToAdd));
            }

            // An empty sequence is allowed here; only null entries are rejected.
            if (devicesToAdd.Any(d => d == null))
            {
                throw new ArgumentException("Invalid devices specified.", nameof(devicesToAdd));
            }

            if (devicesToRemove == null)
            {
                throw new ArgumentNullException(nameof(devicesToRemove));
            }

            // The same rule applies to removals: an empty list passes, but a null entry throws
            // before any ids are projected.
            if (devicesToRemove.Any(d => d == null))
            {
                throw new ArgumentException("Invalid devices to remove specified.", nameof(devicesToRemove));
            }

            if (header == null)
            {
                throw new ArgumentNullException(nameof(header));
            }

            if (description == null)
            {
                throw new ArgumentNullException(nameof(description));
            }

            var devicesToAddIds = devicesToAdd.Select(d => d.ObjectId);
            var devicesToRemoveIDs = devicesToRemove.Select(d => d.ObjectId);
            // The one FQID supplies both the server id and the ObjectId of the record being
            // changed.
            var rawResult = _controllerManager.ServerCommandController.RestrictedMediaUpdate(
                restrictedMediaFqid.ServerId.Id,
                restrictedMediaFqid.ObjectId,
                devicesToAddIds,
                devicesToRemoveIDs,
                header,
                description,
                timeStart,
                timeEnd,
                handleExceptions: false);
            // The result is tagged with the FQID's ServerId, the same server the update was sent
            // to.
            return RestrictedMediaConverter.ConvertToPlatformRestrictedMediaResult(rawResult, restrictedMediaFqid.ServerId);
        }

        /// <summary>
        /// Needs only the FQID, from which the server id and record id are taken as in update. The
        /// result is converted against that same ServerId.
        /// </summary>
        public override RestrictedMediaResult RestrictedMediaDelete(FQID restrictedMediaFqid)
        {
            if (restrictedMediaFqid == null)
            {
                throw new ArgumentNullException(nameof(restrictedMediaFqid));
            }
            var rawResult = _controllerManager.ServerCommandController.RestrictedMediaDelete(
                restrictedMediaFqid.ServerId.Id,
                restrictedMediaFqid.ObjectId, handleExceptions: false);
            return RestrictedMediaConverter.ConvertToPlatformRestrictedMediaResult(rawResult, restrictedMediaFqid.ServerId);
        }

        #region "Live Archiving implementation"
        /// <summary>
        /// Starts live restriction for the devices from timeStart. There is no end time or header,
        /// and the result goes through the live-result converter.
        /// </summary>
        public override RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(ServerId serverId, 
            IEnumerable<FQID> devices, DateTime timeStart)
        {
            if (serverId == null)
            {
                throw new ArgumentNullException(nameof(serverId));
            }

            if (devices == null)
            {
                throw new ArgumentNullException(nameof(devices));
            }

            if (!devices.Any() || devices.Any(d => d == null))
            {
                throw new ArgumentException("Invalid or no devices specified.", nameof(devices));
            }
            var deviceIds = devices.Select(deviceFqid => deviceFqid.ObjectId);
            var rawResult = _controllerManager.ServerCommandController.RestrictedMediaLiveModeEnter(
                serverId.Id, deviceIds, timeStart, handleExceptions: false);
            return RestrictedMediaConverter.ConvertToPlatformRestrictedMediaLiveResult(rawResult, serverId); 
        }

        /// <summary>
        /// Ends live mode for the devices and returns an ordinary restricted-media result. Only
        /// serverId and devices are checked, so header, description and times go to the controller
        /// as given.
        /// </summary>
        public override RestrictedMediaResult RestrictedMediaLiveModeExit(ServerId serverId,
            IEnumerable<FQID> devices,
            string header,
            string description,
            DateTime timeStart,
            DateTime timeEnd)
        {
            if (serverId == null)
            {
                throw new ArgumentNullException(nameof(serverId));
            }

            if (devices == null)
            {
                throw new ArgumentNullException(nameof(devices));
            }

            if (!devices.Any() || devices.Any(d => d == null))
            {
                throw new ArgumentException("Invalid or no devices specified.", nameof(devices));
            }
            // A new Guid is made for every exit call and sent with the request; this method
            // neither keeps nor returns it.
            var correlationId = Guid.NewGuid();
            var deviceIds = devices.Select(d => d.ObjectId);
            var rawResult = _controllerManager.ServerCommandController.RestrictedMediaLiveModeExit(
                serverId.Id,
                correlationId,
                deviceIds,
                header,
                description,
                timeStart,
                timeEnd, 
                handleExceptions: false);
            return RestrictedMediaConverter.ConvertToPlatformRestrictedMediaResult(rawResult, serverId);
        }

        /// <summary>
        /// Same shape as RestrictedMediaQueryAll, but each entry is converted to a live record
        /// tagged with serverId.
        /// </summary>
        public override RestrictedMediaLive[] RestrictedMediaLiveQueryAll(ServerId serverId)
        {
            if (serverId == null)
            {
                throw new ArgumentNullException(nameof(serverId));
            }
            var rawResult = _controllerManager.ServerCommandController.RestrictedMediaLiveQueryAll(
                serverId.Id, handleExceptions: false);
            return rawResult
                .Select(rm => RestrictedMediaConverter.ConvertToPlatformRestrictedMediaLive(rm, serverId))
                .ToArray();
        }

        /// <summary>
        /// Sends a new timeStart for the devices, with the same device checks as entering live
        /// mode.
        /// </summary>
        public override RestrictedMediaLiveResult RestrictedMediaLiveUpdate(ServerId serverId,
            IEnumerable<FQID> devices,
            DateTime timeStart)
        {
            if (serverId == null)
            {
                throw new ArgumentNullException(nameof(serverId));
            }

            if (devices == null)
            {
                throw new ArgumentNullException(nameof(devices));
            }

            if (!devices.Any() || devices.Any(d => d == null))
            {
                throw new ArgumentException("Invalid or no devices specified.", nameof(devices));
            }

            var deviceIds = devices.Select(d => d.ObjectId);
            var rawResult = _controllerManager.ServerCommandController.RestrictedMediaLiveUpdate(
                serverId.Id,
                deviceIds,
                timeStart, 
                handleExceptions: false);
            return RestrictedMediaConverter.ConvertToPlatformRestrictedMediaLiveResult(rawResult, serverId);
        }

        /// <summary>
        /// Removes live restriction for the devices, using the same checks and no times.
        /// </summary>
        public override RestrictedMediaLiveResult RestrictedMediaLiveDelete(ServerId serverId, IEnumerable<FQID> devices)
        {
            if (serverId == null)
            {
                throw new ArgumentNullException(nameof(serverId));
            }

            if (devices == null)
            {
                throw new ArgumentNullException(nameof(devices));
            }

            if (!devices.Any() || devices.Any(d => d == null))
            {
                throw new ArgumentException("Invalid or no devices specified.", nameof(devices));
            }
            var deviceIds = devices.Select(d => d.ObjectId);
            var rawResult = _controllerManager.ServerCommandController.RestrictedMediaLiveDelete(
                serverId.Id, deviceIds, handleExceptions: false);
            return RestrictedMediaConverter.ConvertToPlatformRestrictedMediaLiveResult(rawResult, serverId);
        }
        #endregion

    }
}
