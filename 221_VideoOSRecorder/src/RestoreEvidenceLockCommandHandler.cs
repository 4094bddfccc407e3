/*
 * Compares the evidence-lock stickers stored in the media database with the retention data carried
 * by a restore command, and recreates those with no match under new group ids. Execute checks its
 * arguments and then takes a static lock shared by all instances. Under that lock it does the work
 * only when the server is not installed as a failover server; on a failover server no response is
 * added. FindMissingStickers groups unmatched stickers by their sticker group, using
 * TryGetRetention and CompareDateTime for matching. HandleRestoreEvidenceLockFromMediaDb recreates
 * each unmatched sticker whose device lacks edge storage playback and reports the recreated
 * groups. If none were recreated it reports Success, and on an exception it reports Failed.
 */
using System;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{

    /// <summary>
    /// The class to handle restore evidence lock related calls
    /// </summary>
    internal class RestoreEvidenceLockCommandHandler : CommandHandlerBase
    {
        /// <summary>
        /// Static, so restore runs are serialized across every handler instance, not just within
        /// one.
        /// </summary>
        private static readonly object _lock = new object();
        private Recorder _recorder;

        /// <summary>
        /// Resolved through _recorder on each access, so it follows whatever media database the
        /// manager currently holds.
        /// </summary>
        private IMediaDb MediaDatabase => _recorder.MediaDbManager.MediaDb;

        /// <summary>
        /// Constructs an instance of the RestoreEvidenceLockHandler that will be used to handle 
        /// edge processes' restore evidence lock related requests from the recording server.
        /// </summary>
        public RestoreEvidenceLockCommandHandler(Recorder recorder)
        {
            _recorder = recorder;
        }

        /// <summary>
        /// Executes command from client. Supports the  RestoreEvidenceLockCommand
        /// </summary>
        /// <param name="command">command being executed</param>
        /// <param name="state">state specific to the command.</param>
        /// <param name="responseSink">object to collect results in.</param>
        public override void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            RestoreEvidenceLockCommand restoreEvidenceLockCommand = command as RestoreEvidenceLockCommand;
            if (restoreEvidenceLockCommand == null)
            {
                throw new ArgumentException(@"Command/Command handler type mismatch", "command");
            }

            if (responseSink == null)
            {
                throw new ArgumentException(@"Command/Command handler type mismatch", "responseSink");
            }

            ICallContextInfo callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
            {
                throw new ArgumentException(@"Object that implements ICallContextInfo expected.", "state");
            }
            lock (_lock)
            {
                Recorder.Instance.Logger.LogDebug("Begin executing HandleRestoreEvidenceLockFromMediaDb.");
                if (!RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer)
                {
                    HandleRestoreEvidenceLockFromMediaDb(restoreEvidenceLockCommand, responseSink);
                }
            }
        }

        private void HandleRestoreEvidenceLockFromMediaDb(RestoreEvidenceLockCommand cmd, IResponseSink responseSink)
        {
            try
            {
                Recorder.Instance.Logger.LogInformation("HandleRestoreEvidenceLockFromMediaDb starting... Retention Count = '{0}'", cmd.RestoreData.Count);
                // This Success response is sent only when no sticker was recreated.
                var response = new ResponseRestoreEvidenceLock(RestoreEvidenceLockResponseStatus.Success);

                var stickersToRestore =  new Dictionary<string, EvidenceLockRestoreData>();
                var missingStickers = FindMissingStickers(cmd.RestoreData);
                if (missingStickers != null)
                {
                    foreach (var stickerGroup in missingStickers)
                    {
                        // A new group id is generated for each original sticker group, so its
                        // recreated stickers stay together. For example, group "A" with tables T1
                        // and T2 becomes one restore entry listing both devices.
                        string newGroupId = Guid.NewGuid().ToString();
                        foreach (var sticker in stickerGroup.Value)
                        {
                            if (!EnabledEdgePlayback(sticker.TableName))
                            {
                                var actionResponse = new ResponseEvidenceLock2(OperationType.Create);
                                // Creates the sticker for a single table per call; success or
                                // failure is read from actionResponse, not from an exception.
                                EvidenceLockCommandHandler.UpdateSticker(RecorderEnvironment.Instance, actionResponse, MediaDatabase, sticker.Group, sticker.Headline, new[] { sticker.TableName }, sticker.BeginTimestamp, sticker.EndTimestamp, sticker.ExpiryTimestamp, newGroupId, sticker.AddedBy);
                                if (actionResponse.Status == EvidenceLockResponseStatus.Success)
                                {
                                    // The first successful sticker in a group creates the restore
                                    // entry, and later ones only add their device and sizes. A
                                    // group with no successful creation is left out of the
                                    // response.
                                    if (!stickersToRestore.ContainsKey(newGroupId))
                                    {
                                        stickersToRestore[newGroupId] = new EvidenceLockRestoreData(newGroupId, sticker.Headline, sticker.AddedBy, sticker.BeginTimestamp, sticker.EndTimestamp, sticker.ExpiryTimestamp);
                                    }

                                    stickersToRestore[newGroupId].AddDevice(sticker.TableName);
                                    stickersToRestore[newGroupId].StickerSizes.AddRange(actionResponse.StickerSizes);
                                }
                            }
                        }
                    }
                }

                if (stickersToRestore.Count > 0)
                {
                    // The response lists only the recreated groups, each under its new group id.
                    responseSink.AddResponse(new ResponseRestoreEvidenceLock(RestoreEvidenceLockResponseStatus.RestoreStickers, new Collection<EvidenceLockRestoreData>(stickersToRestore.Select(i => i.Value).ToArray())));
                }
                else
                {
                    responseSink.AddResponse(response);
                }
                Recorder.Instance.Logger.LogInformation("HandleRestoreEvidenceLockFromMediaDb - Retention Count: {0} succeeded. Stickers to restore count {1}: ", cmd.RestoreData.Count, stickersToRestore.Count);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Recorder.Instance.Logger.LogError("HandleRestoreEvidenceLockFromMediaDb - Failed. Retention Count: {0}; Exception: {1}", cmd.RestoreData.Count, ex);
                // On failure the original restore data is sent back unchanged with the Failed
                // status.
                responseSink.AddResponse(new ResponseRestoreEvidenceLock(RestoreEvidenceLockResponseStatus.Failed, cmd.RestoreData));
            }
        }

        private Dictionary<string, List<StickerInfo>> FindMissingStickers(Collection<EvidenceLockRestoreData> restoreData)
        {
            var missingStickers = new Dictionary<string, List<StickerInfo>>();
            try
            {
                var deviceIds = _recorder.ConfigurationDatasetHolder.GetDeviceIds(true);
                // A null sticker list is treated as having no stickers, so nothing is reported
                // missing.
                var stickers = MediaDatabase.ListStickers(deviceIds);
                if (stickers != null)
                {
                    foreach (var sticker in stickers)
                    {
                        // A sticker counts as missing when no restore entry matches it on every
                        // field.
                        if (!TryGetRetention(restoreData, sticker.Group, sticker.TableName, sticker.Headline, sticker.BeginTimestamp, sticker.EndTimestamp, sticker.ExpiryTimestamp))
                        {
                            if (!missingStickers.ContainsKey(sticker.Group))
                            {
                                missingStickers[sticker.Group] = new List<StickerInfo>();
                            }

                            missingStickers[sticker.Group].Add(sticker);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Recorder.Instance.Logger.LogError("FindMissingStickers - Failed. Exception: {0}", ex);
                // Logged here and rethrown, so the caller's catch turns it into a Failed response.
                throw;
            }

            return missingStickers;
        }

        private static bool TryGetRetention(IEnumerable<EvidenceLockRestoreData> restoreData, string id, string deviceId, string header, DateTime beginTimeStamp, DateTime endTimeStamp, DateTime expiryDate)
        {
          // Retention id and device are compared ordinally ignoring case, but the header must
          // match exactly. The three timestamps each use the 10-second tolerance below.
          return  restoreData.Any(i => i.RetentionId.Equals(id, StringComparison.OrdinalIgnoreCase) &&
                                  i.Devices.Any(di => di.Equals(deviceId, StringComparison.OrdinalIgnoreCase)) &&
                                  i.Header == header && CompareDateTime(i.StartDate, beginTimeStamp) &&
                                  CompareDateTime(i.EndDate, endTimeStamp) &&
                                  CompareDateTime(i.ExpiryDate, expiryDate));
        }

        private static bool CompareDateTime(DateTime a, DateTime b)
        {
            // The tolerance is strictly below 10 seconds: timestamps 9.5 s apart match, while
            // timestamps exactly 10 s apart do not.
            return Math.Abs((a -b).TotalSeconds) < TimeSpan.FromSeconds(10).TotalSeconds;
        }

        private bool EnabledEdgePlayback(string tbId)
        {
            // The table name is parsed as a device GUID, and a malformed name throws, ending in a
            // Failed response. An unknown device (null) counts as not using edge playback, so its
            // sticker is recreated.
            var device = _recorder.Engine.DriverManager.GetDeviceInstance(new Guid(tbId));
            if (device != null && device.EdgeStoragePlayback)
            {
                Recorder.Instance.Logger.LogWarning("HandleUpdateStickerMethod - Updating sticker method failed for table: {0}. Exception: {1}", tbId, "Unable to create/update sticker for the device with enabled edge storage playback");
                return true;
            }

            return false;
        }
    }
}
