/*
 * Converts alarm lines from one management server into search results, fetching recording
 * sequences for each camera to set result times. Lines are grouped by camera ID, and sequences for
 * every group are fetched up front on the calling thread. Then one task per group builds the
 * results, passes them to the time updater and adds them to a shared list under a lock. Only
 * results whose begin and end times differ are returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search;
using VideoOS.Platform.Util;

namespace VideoOS.SearchAgents.AlarmsAgent.SearchAgent
{
    public class SearchResultDataCreator : ISearchResultDataCreator<AlarmLine>
    {
        private readonly ISearchResultTimeUpdater _searchResultTimeUpdater;
        /// <summary>
        /// Guards the shared result list, because the per-camera tasks add to it in parallel.
        /// </summary>
        private readonly object _listLock = new object();

        public SearchResultDataCreator(ISearchResultTimeUpdater searchResultTimeUpdater)
        {
            _searchResultTimeUpdater = searchResultTimeUpdater;
        }

        public IEnumerable<SearchResultData> Create(AlarmLine[] lines, IEnumerable<Item> camerasGuid, ManagementServerSettings server)
        {
            var alarmLinesByCamera = lines.GroupBy(a => a.CameraId).ToList();
            // Called before the tasks start, so every group key is present in the dictionary when
            // the tasks look it up.
            var cameraSequences = GetSequences(alarmLinesByCamera, camerasGuid);
            var collection = new List<SearchResultData>();
            var tasks = alarmLinesByCamera.Select(alarm =>
                Task.Factory.StartNew(() =>
                {
                    // First cannot miss, because GetSequences added an entry for each group key.
                    var sequences = cameraSequences.First(s => s.Key.Equals(alarm.Key)).Value;
                    // Begin, end and trigger times all start at the alarm timestamp; the time
                    // updater is then given the recording sequences for that camera.
                    var info = alarm.Select(a => new AlarmSearchResultData(a.Id)
                    {
                        Title = a.Name,
                        TriggerTime = a.Timestamp,
                        BeginTime = a.Timestamp,
                        EndTime = a.Timestamp,
                        Item = GetDeviceItem(a, server.ServerId),
                        Priority = $"{a.PriorityName} (Level {a.Priority})",
                        State = $"{a.StateName} (Level {a.State})",
                        Source = a.SourceName,
                        Owner = a.AssignedTo,
                        LocalIdentifier = a.LocalId,
                        ServerName = server.ServerName
                    }).ToList();
                    _searchResultTimeUpdater.Update(info, sequences.ToArray());

                    lock (_listLock)
                    {
                        collection.AddRange(info);
                    }
                }));
            // Blocks until every camera task ends; a failing task makes WaitAll throw an
            // AggregateException.
            Task.WaitAll(tasks.ToArray());
            // Results the updater left with BeginTime equal to EndTime are dropped.
            return collection.Where(a => a.BeginTime != a.EndTime);
        }

        private IReadOnlyDictionary<Guid, IEnumerable<SequenceEntry>> GetSequences(IEnumerable<IGrouping<Guid, AlarmLine>> alarmLinesByCamera, IEnumerable<Item> cameras)
        {
            var cameraSequences = new Dictionary<Guid, IEnumerable<SequenceEntry>>();

            foreach (var s  in alarmLinesByCamera)
            {
                // Yields null when the camera ID is not among the given items.
                var fqid = GetCameraFqid(cameras, s.Key);
                var min = s.Min(a => a.Timestamp);
                var max = s.Max(a => a.Timestamp);

                // The query starts at the earliest alarm and spans to the latest, so alarms at
                // 10:00 and 10:05 give a start of 10:00 and a span of five minutes.
                var sequences = InternalCommandService.Instance.SequencesGetAroundWithSpan(fqid, DataType.SequenceTypeGuids.RecordingSequence, min, TimeSpan.Zero, 0, max - min
                    , int.MaxValue, true);

                cameraSequences.Add(s.Key, sequences);
            }

            return cameraSequences;
        }

        private FQID GetCameraFqid(IEnumerable<Item> cameras, Guid cameraIdentifier)
        {
            // Matches on the item's FQID ObjectId against the alarm's camera ID.
            var cameraItem = cameras.FirstOrDefault(camera => camera.FQID.ObjectId.Equals(cameraIdentifier));
            return cameraItem?.FQID;
        }

        private Item GetDeviceItem(AlarmLine alarm, ServerId server)
        {
            var cameraId = alarm.CameraId;
            // Tries camera, then microphone, then speaker with the same ID; the result is null if
            // none is found.
            var device = GetDeviceItem(cameraId, Kind.Camera, server) ?? GetDeviceItem(cameraId, Kind.Microphone, server);
            if (device == null)
            {
                device = GetDeviceItem(cameraId, Kind.Speaker, server);
            }
            return device;
        }

        private Item GetDeviceItem(Guid cameraId, Guid kind, ServerId server)
        {
            // With no user context, lookup falls back to the global Configuration instance.
            if (server.UserContext == null)
            {
                return Configuration.Instance.GetItem(cameraId, kind);
            }

            return server.UserContext.Configuration.GetItem(cameraId, kind);
        }
    }
}
