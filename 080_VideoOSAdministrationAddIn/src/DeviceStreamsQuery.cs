/*
 * Parses each model device's stream XML into per-device stream lists, then flattens those lists
 * into grid rows joined with the device's tracks. Other helpers answer questions over those rows
 * and lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.AddIn
{
    internal sealed class DeviceStreamsQuery : IDeviceStreamsQuery
    {
        private readonly IDeviceStreamsModel _model;

        public DeviceStreamsQuery(IDeviceStreamsModel model)
        {
            _model = model;
        }

        public DeviceStreams[] GetDeviceStreams()
        {
            return _model.Devices.Select(device => new DeviceStreams(device, StreamsConfiguration.FromXml(device.Streams).AsEnumerable().ToArray()))
                .ToArray();
        }

        public UserControlDeviceStreams.StreamRowData[] GetAllStreams(DeviceStreams[] deviceStreams)
        {
            // This is a left outer join on track definition. A stream with no matching track still
            // gives one row, with null playback and merge values. Streams that have no definition
            // are joined on Guid.Empty.
            return deviceStreams.Select(dsi => dsi.Streams.GroupJoin(dsi.Device.Tracks, stream => stream.TrackDefinition ?? Guid.Empty,
                    track => track.IDTrackDefinition, (stream, gj) => new { stream, gj }).SelectMany(a => a.gj.DefaultIfEmpty(),
                    (a, joinedTrack) =>
                    {
                        return new UserControlDeviceStreams.StreamRowData(a.stream.StreamReferenceId, a.stream.Name, a.stream.LiveFeed,
                            a.stream.LiveFeed == false ? "Never" : a.stream.LiveRunAlways ? "Always" : "WhenNeeded",
                            a.stream.LiveDefault, a.stream.TrackDefinition != null, a.stream.TrackDefinition == null ? "" : a.stream.TrackDefinition.Value.ToString(),
                            joinedTrack?.DefaultPlayback, joinedTrack?.MergeEdge);
                    })).SelectMany(s => s).ToArray();
        }

        public bool RecordingTo(IEnumerable<UserControlDeviceStreams.StreamRowData> streams, string wellKnownRecordTo)
        {
            // A null RecordTo is compared as an empty string, and the match is exact and
            // case-sensitive.
            return streams.Any(s => StringComparer.Ordinal.Equals(s.RecordTo ?? "", wellKnownRecordTo));
        }

        public bool MayHaveOldData()
        {
            // This is true when any device has a secondary track but none of its streams points to
            // the secondary track definition. The device XML is parsed again on each call.
            return GetDeviceStreams().Any(ds => !ds.Streams.Any(s => s.TrackDefinition == WellKnownDeviceTrackDefinition.Secondary) &&
                                                ds.Device.Tracks.Any(t => t.IDTrackDefinition == WellKnownDeviceTrackDefinition.Secondary));
        }

        public DateTime UtcNow => DateTime.UtcNow;
    }
}
