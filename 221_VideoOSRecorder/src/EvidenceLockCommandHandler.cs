/*
 * Creates, removes or replaces evidence-lock stickers on the media tracks of the devices named in
 * an EvidenceLockCommand. Execute checks the command type, takes an instance lock and picks one of
 * three handlers by CommandAction. Each handler reads the blocked and local device id lists once,
 * checks every requested device against them, calls the media database with that device's track
 * ids, and adds exactly one ResponseEvidenceLock2 to the sink. A device that fails with
 * FailedApplyStickerException is recorded as failed and the loop goes on. After any dispatch, even
 * one that throws, a storage usage collection is queued.
 */
using System;
using Microsoft.Extensions.Logging;
using System.Data;
using System.Linq;
using System.Collections.Generic;

using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration;
using System.Globalization;
using Enumerable = System.Linq.Enumerable;

namespace VideoOS.Recorder
{
    class EvidenceLockCommandHandler : CommandHandlerBase
    {
        #region Private memebers

        /// <summary>
        /// The only service reference held; the private properties below read through it on every
        /// access, so they always return the environment's current services.
        /// </summary>
        private IRecorderEnvironment _recorderEnvironment;

        private IRecorderConfig RecorderConfig
        {
            get
            {
                return _recorderEnvironment.RecorderConfig;
            }
        }

        private IConfigurationLookupProvider ConfigurationLookupProvider
        {
            get
            {
                return _recorderEnvironment.ConfigurationLookupProvider;
            }
        }

        private IMediaDb MediaDb
        {
            get
            {
                return _recorderEnvironment.MediaDb;
            }
        }

        private ICommandProcessor CommandProcessor
        {
            get
            {
                return _recorderEnvironment.CommandProcessor;
            }
        }

        private ICallContextInfo RecorderCallContextInfo
        {
            get
            {
                return _recorderEnvironment.RecorderCallContextInfo;
            }
        }

        /// <summary>
        /// Each access builds a new LegacyILogAdapter around the environment's EngineLogger, so
        /// repeated Logger calls in one method wrap the same logger in separate adapter objects.
        /// </summary>
        private VideoOS.Diagnostics.Logging.ILog Logger
        {
            get
            {
                return new VideoOS.Utilities.Telemetry.LegacyILogAdapter(_recorderEnvironment.EngineLogger);
            }
        }
        #endregion

        /// <summary>
        /// Per-instance lock, so it serializes Execute only among calls made on the same handler
        /// object.
        /// </summary>
        private object _lock = new object();

        public EvidenceLockCommandHandler(IRecorderEnvironment recorderEnvironment)
        {
            //Store away the services that we will need in this handler
            if (recorderEnvironment == null)
            {
                // The check runs before the assignment, so no instance exists with a null
                // environment and the property getters can dereference it freely.
                throw new ArgumentNullException("recorderEnvironment");
            }

            _recorderEnvironment = recorderEnvironment;
        }

        public override void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            var maintenanceModeCmd = command as EvidenceLockCommand;
            // A command of any other type is rejected before the lock is taken or the finally
            // block is entered, so no storage collection is queued for it.
            if (maintenanceModeCmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }
            // The sink is required because every handled branch reports through it, including the
            // failover refusals.
            if (responseSink == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "responseSink");
            }

            try
            {
                // Holding the lock across the whole switch keeps two commands on this handler from
                // changing stickers on the same tracks at once.
                lock (_lock)
                {
                    Logger.LogDebug("Begin executing EvidenceLockCommand.");
                    // An action other than Create, Remove or Update matches no case, so no
                    // response is added, but the storage collection in finally still runs.
                    switch (maintenanceModeCmd.CommandAction)
                    {
                        case OperationType.Create:
                            {
                                HandleCreateStickerMethod(maintenanceModeCmd, responseSink);
                            }
                            break;
                        case OperationType.Remove:
                            {
                                // Remove and update are refused outright on a failover server and
                                // every requested device is reported as failed with
                                // ErrorFailoverMode. Create has no such check.
                                if (!RecorderConfig.FailoverServer.InstalledAsFailoverServer)
                                {
                                    HandleRemoveSticker(maintenanceModeCmd, responseSink);
                                }
                                else
                                {
                                    Logger.LogInfo("Failover recording server does not support Remove Evidence Lock command Sticker header: '{0}'.", maintenanceModeCmd.Header);
                                    // One response carries all requested device ids unchanged,
                                    // without parsing or looking them up, so even malformed ids
                                    // are reported here with ErrorFailoverMode.
                                    responseSink.AddResponse(new ResponseEvidenceLock2(OperationType.Remove, EvidenceLockResponseStatus.Error, "Failover recording server does not support Removing Evidence Lock command", maintenanceModeCmd.DeviceIds, EvidenceLockResponseCode.ErrorFailoverMode));
                                }
                            }
                            break;
                        case OperationType.Update:
                            {
                                if (!RecorderConfig.FailoverServer.InstalledAsFailoverServer)
                                {
                                    HandleUpdateSticker(maintenanceModeCmd, responseSink);
                                }
                                else
                                {
                                    Logger.LogInfo("Failover recording server does not support Updating Evidence Lock command Sticker header: '{0}'.", maintenanceModeCmd.Header);
                                    responseSink.AddResponse(new ResponseEvidenceLock2(OperationType.Update, EvidenceLockResponseStatus.Error, "Failover recording server does not support Updating Evidence Lock command", maintenanceModeCmd.DeviceIds, EvidenceLockResponseCode.ErrorFailoverMode));
                                }
                            }
                            break;
                    }
                }
            }
            finally
            {
                // Update the storage information as the location of the stickers may have changed.
                CommandProcessor.ProcessAsync(new CollectRecorderInfoCommand(RecorderInfoTypes.StorageUsageInfo, false), RecorderCallContextInfo, new NullResponseSink());
            }
        }

        /// <summary>
        /// Only devices that pass every check and get a generation id from CreateSticker are added
        /// as succeeded; all others are added as failed.
        /// </summary>
        private void HandleCreateStickerMethod(EvidenceLockCommand cmd, IResponseSink responseSink)
        {
            Logger.LogInfo("HandleSetStickerMethod starting - Header: '{0}'; Start Time: '{1}'; End Time: '{2}'", cmd.Header, cmd.StartTime, cmd.EndTime);
            ResponseEvidenceLock2 response = new ResponseEvidenceLock2(OperationType.Create);

            // Both lists are read once before the loop, so every device in this command is checked
            // against the same snapshot.
            Guid[] blockedDeviceIds = ConfigurationLookupProvider.GetBlockedDeviceIds(true);
            Guid[] deviceIds = ConfigurationLookupProvider.GetDeviceIds(true);
            foreach (string device in cmd.DeviceIds)
            {
                try
                {
                    // A malformed id throws FormatException, which the catch below does not
                    // handle, so it leaves the loop and the method without adding any response.
                    Guid deviceId = new Guid(device);

                    // Runs before the blocked check, so a device with edge storage playback is
                    // reported with EdgeStoragePlaybackError even if it is also blocked.
                    if (CheckForEdgePlaybackWithResponse(_recorderEnvironment, device, response))
                        continue;
                        
                    // Blocked is checked before residency, so a blocked device on another recorder
                    // is reported as blocked.
                    if (blockedDeviceIds.Contains(deviceId))
                    {
                        throw new FailedApplyStickerException(String.Format(CultureInfo.CurrentCulture, "Create sticker for table '{0}' failed - Hardware is blocked.", device));
                    }
                    if (!(deviceIds.Contains(deviceId)))
                    {
                        throw new FailedApplyStickerException(String.Format(CultureInfo.CurrentCulture, "Create sticker for table '{0}' failed - Device not residing on this recorder.", device));
                    }

                    // Track Guids become strings because the media database takes track ids as
                    // strings; for example, a device with two tracks yields a two-element array
                    // and one CreateSticker call covering both.
                    var activeMediaPathIds = ConfigurationLookupProvider.GetTrackIdsByDeviceId(deviceId).Select(t => t.ToString()).ToArray();
                    // The returned generation id is stored with the device in the response; cmd.Id
                    // is the sticker id the sticker is created under.
                    long generationId = MediaDb.CreateSticker(
                        activeMediaPathIds,
                        cmd.Header,
                        cmd.StartTime,
                        cmd.EndTime,
                        cmd.ExpiryDate,
                        cmd.Id,
                        cmd.AddedBy);

                    response.AddSucceededDevice(deviceId, generationId);
                }
                catch (FailedApplyStickerException ex)
                {
                    Logger.LogWarning("HandleSetStickerMethod - Setting sticker method failed for table: '{0}'. Exception: '{1}'", device, ex);
                    // Every handled failure uses MediaDBError, even for blocked or non-local
                    // devices, and each failure passes its own exception message to ChangeMessage.
                    response.AddFailedDevice(device, EvidenceLockResponseCode.MediaDBError);
                    response.ChangeMessage(ex.Message);
                }
            }
            responseSink.AddResponse(response);

            Logger.LogInfo("HandleSetStickerMethod - Sticker header: '{0}' succeeded.", cmd.Header);
        }

        /// <summary>
        /// Unlike create and update, no device is ever added as succeeded here; the response lists
        /// only failed devices.
        /// </summary>
        private void HandleRemoveSticker(EvidenceLockCommand cmd, IResponseSink responseSink)
        {
            Logger.LogInfo("HandleRemoveStickerMethod starting - Header: '{0}'", cmd.Header);
            ResponseEvidenceLock2 response = new ResponseEvidenceLock2(OperationType.Remove);

            Guid[] blockedDeviceIds = ConfigurationLookupProvider.GetBlockedDeviceIds(true);
            Guid[] deviceIds = ConfigurationLookupProvider.GetDeviceIds(true);
            foreach (string device in cmd.DeviceIds)
            {
                try
                {

                    Guid deviceId = new Guid(device);
                    // Remove has no edge storage playback check, so stickers can be removed from
                    // such devices.
                    if (blockedDeviceIds.Contains(deviceId))
                    {
                        throw new FailedApplyStickerException(String.Format(CultureInfo.CurrentCulture, "Delete sticker for table {0} failed - hardware is blocked.", device));
                    }
                    if (!(deviceIds.Contains(deviceId)))
                    {
                        throw new FailedApplyStickerException(String.Format(CultureInfo.CurrentCulture, "Delete sticker for table '{0}' failed - Device not residing on this recorder.", device));
                    }

                    var activeMediaPathIds = ConfigurationLookupProvider.GetTrackIdsByDeviceId(deviceId).Select(t => t.ToString()).ToArray();

                    // Removes the sticker with cmd.Id from every track of the device in one call.
                    MediaDb.RemoveSticker(activeMediaPathIds, cmd.Id);

                }
                catch (FailedApplyStickerException ex)
                {
                    Logger.LogWarning("HandleRemoveStickerMethod - Removing sticker on table '{0}' failed for group: '{1}'. Exception: '{2}'", device, cmd.Id, ex);
                    response.AddFailedDevice(device, EvidenceLockResponseCode.MediaDBError);
                    response.ChangeMessage(ex.Message);
                }
            }
            responseSink.AddResponse(response);

            Logger.LogInfo("HandleRemoveStickerMethod - Sticker header: {0} succeeded.", cmd.Header);
        }

        /// <summary>
        /// All per-device work is delegated to the public static UpdateSticker, which reads
        /// services from the environment passed in rather than from this instance's properties.
        /// </summary>
        private void HandleUpdateSticker(EvidenceLockCommand cmd, IResponseSink responseSink)
        {
            Logger.LogInfo("HandleUpdateStickerMethod starting - Header: '{0}'; Start Time: '{1}'; End Time: '{2}'", cmd.Header, cmd.StartTime, cmd.EndTime);
            ResponseEvidenceLock2 response = new ResponseEvidenceLock2(OperationType.Update);

            UpdateSticker(_recorderEnvironment, response, MediaDb, cmd.Id, cmd.Header, cmd.DeviceIds, cmd.StartTime, cmd.EndTime, cmd.ExpiryDate, cmd.NewStickerId, cmd.AddedBy);

            responseSink.AddResponse(response);

            Logger.LogInfo("HandleUpdateStickerMethod - Sticker header: '{0}' succeeded.", cmd.Header);
        }

        /// <summary>
        /// Replaces sticker id with newStickerId on each device by creating the new sticker before
        /// removing the old one, so a failure during creation leaves the old sticker in place.
        /// </summary>
        public static void UpdateSticker(IRecorderEnvironment recorderEnvironment, ResponseEvidenceLock2 response, IMediaDb mediaDb, string id, String header, string[] deviceIds, DateTime startTime, DateTime endTime, DateTime expiryTime, string newStickerId, string addedBy)
        {

            Guid[] blockedDeviceIds = recorderEnvironment.ConfigurationLookupProvider.GetBlockedDeviceIds(true);
            // The local device list is named deviceIds1 because the parameter deviceIds already
            // holds the requested id strings.
            Guid[] deviceIds1 = recorderEnvironment.ConfigurationLookupProvider.GetDeviceIds(true);
            foreach (string device in deviceIds)
            {
                try
                {
                    Guid deviceId = new Guid(device);

                    if (CheckForEdgePlaybackWithResponse(recorderEnvironment, device, response))
                        continue;

                    if (blockedDeviceIds.Contains(deviceId))
                    {
                        throw new FailedApplyStickerException(String.Format(CultureInfo.CurrentCulture, "Create sticker for table '{0}' failed - Hardware is blocked.", device));
                    }
                    if (!(deviceIds1.Contains(deviceId)))
                    {
                        throw new FailedApplyStickerException(String.Format(CultureInfo.CurrentCulture, "Create sticker for table '{0}' failed - Device not residing on this recorder.", device));
                    }
                    var activeMediaPathIds = recorderEnvironment.ConfigurationLookupProvider.GetTrackIdsByDeviceId(deviceId).Select(t => t.ToString()).ToArray();
                    // The new sticker uses newStickerId and the given header, times and expiry;
                    // the old id is used only for the removal below.
                    long generationId = mediaDb.CreateSticker(
                        activeMediaPathIds,
                        header,
                        startTime,
                        endTime,
                        expiryTime,
                        newStickerId,
                        addedBy);
                    // Success is recorded before the old sticker is removed, so if RemoveSticker
                    // throws FailedApplyStickerException the same device also appears in the
                    // failed list.
                    response.AddSucceededDevice(deviceId, generationId);

                    // Uses the same track id array as the create call, so the old sticker is
                    // removed only from tracks that just received the new one.
                    mediaDb.RemoveSticker(activeMediaPathIds, id);
                }
                catch (FailedApplyStickerException ex)
                {
                    // Static, so it logs through the environment's EngineLogger directly instead
                    // of the instance Logger property.
                    recorderEnvironment.EngineLogger.LogWarning("HandleUpdateStickerMethod - Updating sticker method failed for table: {0}. Exception: {1}", device, ex);
                    response.AddFailedDevice(device, EvidenceLockResponseCode.MediaDBError);
                    response.ChangeMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns true after recording the device as failed with EdgeStoragePlaybackError, telling
        /// the caller to skip the device; returns false and changes nothing otherwise.
        /// </summary>
        private static bool CheckForEdgePlaybackWithResponse(IRecorderEnvironment recorderEnvironment, string deviceId, ResponseEvidenceLock2 response)
        {
            // Parses the id string a second time; the caller has already parsed it, so a malformed
            // id never reaches here.
            if (recorderEnvironment.ConfigurationLookupProvider.FindEdgeStoragePlayback(new Guid(deviceId)))
            {
                recorderEnvironment.EngineLogger.LogWarning("HandleUpdateStickerMethod - Updating sticker method failed for table: {0}. Exception: {1}", deviceId, "Unable to create/update sticker for the device with enabled edge storage playback");
                response.AddFailedDevice(deviceId, EvidenceLockResponseCode.EdgeStoragePlaybackError);
                response.ChangeMessage("Unable to create/update sticker for the device with enabled edge storage playback");
                return true;
            }

            return false;
        }
    }
}
