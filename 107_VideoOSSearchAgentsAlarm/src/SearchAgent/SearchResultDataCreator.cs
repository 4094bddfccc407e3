/*
 * Turns the alarm lines from an alarm query into search results, one per line. Lines are grouped
 * by camera id, and the recording sequences for each group's time span are fetched first. Each
 * group is then mapped on its own task and added to a shared list under a lock. Each result gets
 * an id derived from its device and alarm ids, and ISearchResultTimeUpdater adjusts its times
 * against its group's sequences. A result is returned only when its padded end time is not before
 * its padded begin time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Common.SearchAgents;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search;
using VideoOS.Platform.Util;

namespace VideoOS.SearchAgents.Alarm.SearchAgent
{
    public class SearchResultDataCreator : ISearchResultDataCreator<AlarmLine>
    {
        private readonly ISearchResultTimeUpdater _searchResultTimeUpdater;
        private readonly object _listLock = new object();

        public SearchResultDataCreator(ISearchResultTimeUpdater searchResultTimeUpdater)
        {
            _searchResultTimeUpdater = searchResultTimeUpdater;
        }

        public IEnumerable<SearchResultData> Create(AlarmLine[] lines, IEnumerable<Item> camerasGuid, ManagementServerSettings server)
        {
            // Grouping by CameraId gives one sequence lookup and one task per camera instead of
            // one per alarm.
            var alarmLinesGroupedByCamera = lines.GroupBy(a => a.CameraId).ToList();

            var cameraSequences = GetSequences(alarmLinesGroupedByCamera, camerasGuid);

            var collection = new List<SearchResultData>();
            // Task.WaitAll blocks until every group has been mapped. If any task throws, the
            // failure surfaces as an AggregateException.
            Task.WaitAll(alarmLinesGroupedByCamera.Select(alarm => Task.Factory.StartNew(
                () =>
                {
                    // GetSequences added a key for every group, so First always finds a match
                    // here.
                    var sequenceEntries = cameraSequences.First(s => s.Key.Equals(alarm.Key));
                    var mapped = alarm.Select(a =>
                    {
                        var item = GetDeviceItem(a, server.ServerId);
                        return new AlarmSearchResultData(
                            new Guid(GenerateCombinedGuidFromItemAndAlarm(item, a)))
                        {
                            Title = a.Name,
                            TriggerTime = a.Timestamp,
                            BeginTime = a.Timestamp,
                            EndTime = a.Timestamp,
                            Item = item,
                            Priority = string.Format("{0} (Level {1})", a.PriorityName, a.Priority),
                            State = string.Format("{0} (Level {1})", a.StateName, a.State),
                            Source = a.SourceName,
                            AlarmName = a.Name,
                            Owner = a.AssignedTo,
                            LocalIdentifier = a.LocalId,
                            ServerName = server.ServerName
                        };
                    }).ToList();

                    _searchResultTimeUpdater.Update(mapped, sequenceEntries.Value.ToArray());

                    // List<T> is not safe for concurrent writers, so the tasks append through
                    // _listLock. Results from different cameras appear in the order their tasks
                    // finish.
                    lock (_listLock)
                    {
                        collection.AddRange(mapped);
                    }
                })).ToArray());

            // The list is already complete when this lazy filter runs, because WaitAll has
            // returned.
            return collection.Where(c => c.EndTimeWithPadding >= c.BeginTimeWithPadding);
        }

        /// <summary>
        /// Only the first 8 bytes of the 16 carry data, and the rest stay zero. For example, a
        /// device hash of -5 and an alarm hash of 7 give 5 + 7 = 12. When no device item was found,
        /// the alarm hash alone is used.
        /// </summary>
        private static byte[] GenerateCombinedGuidFromItemAndAlarm(Item item, AlarmLine a)
        {
            var newId = item?.FQID?.ObjectId.GetHashCode();
            var hashCode = (long?) newId;
            var hash = (long) Math.Abs(a.Id.GetHashCode());
            var combined = hashCode.HasValue ? Math.Abs(hashCode.Value) + hash : hash;

            var dataTwo = new byte[16];
            BitConverter.GetBytes(combined).CopyTo(dataTwo, 0);

            return dataTwo;
        }

        /// <summary>
        /// For each camera group, this requests recording sequences starting at the earliest alarm
        /// timestamp, with a zero span and count before it and a span after it that reaches the
        /// latest timestamp. For example, alarms at 10:00 and 10:05 give a five-minute span from
        /// 10:00. With a single alarm the span is zero.
        /// </summary>
        private static Dictionary<Guid, IEnumerable<SequenceEntry>> GetSequences(IEnumerable<IGrouping<Guid, AlarmLine>> alarmLinesByCamera, IEnumerable<Item> cameras)
        {
            var cameraSequences = new Dictionary<Guid, IEnumerable<SequenceEntry>>();
            foreach (var items in alarmLinesByCamera)
            {
                var cameraFqid = GetCameraFqid(cameras, items.Key);
                var ts0 = items.Min(a => a.Timestamp);
                var ts1 = items.Max(a => a.Timestamp);
                var entriesAroundTimestamp = InternalCommandService.Instance.SequencesGetAroundWithSpan(
                        cameraFqid,
                        DataType.SequenceTypeGuids.RecordingSequence,
                        ts0,
                        TimeSpan.Zero,
                        0,
                        ts1 - ts0,
                        int.MaxValue,
                        true)
                    .ToArray();

                cameraSequences.Add(items.Key, entriesAroundTimestamp);
            }

            return cameraSequences;
        }

        /// <summary>
        /// Returns null when no camera in the list has this id, and that null FQID is then passed
        /// to the sequence query.
        /// </summary>
        private static Platform.FQID GetCameraFqid(IEnumerable<Item> cameras, Guid cameraIdentifier)
        {
            return cameras.FirstOrDefault(camera => camera.FQID.ObjectId.Equals(cameraIdentifier))?.FQID;
        }

        /// <summary>
        /// Tries the camera kind first, then microphone, then speaker, all with the same id. This
        /// lets a non-camera device stored in CameraId still resolve. The result is null if none of
        /// the three matches.
        /// </summary>
        private static Item GetDeviceItem(AlarmLine alarm, Platform.ServerId server)
        {
            var cameraId = alarm.CameraId;
            var item = GetDeviceItem(cameraId, Kind.Camera, server) ??
                       GetDeviceItem(cameraId, Kind.Microphone, server) ??
                       GetDeviceItem(cameraId, Kind.Speaker, server);
            return item;
        }

        /// <summary>
        /// Uses the configuration of the server's user context when one exists, and the global
        /// configuration otherwise.
        /// </summary>
        private static Item GetDeviceItem(Guid cameraId, Guid kind, Platform.ServerId server)
        {
            return server.UserContext == null
                ? Platform.Configuration.Instance.GetItem(cameraId, kind)
                : server.UserContext.Configuration.GetItem(cameraId, kind);
        }
    }
}
