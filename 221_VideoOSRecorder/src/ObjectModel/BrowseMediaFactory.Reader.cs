/*
 * Serves recorded media for one device by opening a database cursor over one or more track tables
 * and moving it along the media, recording-sequence, motion-sequence and signature columns.
 * GetMediaStorageReader chooses the track ids and hands them to a reader that opens its cursor
 * lazily. Moves, reads and sequence queries share that single cursor, so each read reflects the
 * position left by the latest move. ReadMedia builds a GOP whose reference GetGop passes on to its
 * caller. SetPreferredTrack and Dispose drop the cursor so that the next access reopens it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Media;
using VideoOS.Database;
using VideoOS.Platform.Primitives;
using VideoOS.Recorder.WebServer;

namespace VideoOS.Recorder.ObjectModel
{
    internal sealed partial class BrowseMediaFactory
    {
        /// <summary>
        /// A reader over the media database: the requested track's table, else the tables of all the
        /// device's tracks, read through one cursor.
        /// </summary>
        public IMediaStorageReader GetMediaStorageReader(RequestMediaDataType[] mediaDataType, Guid? requestedTrackId)
        {
            // An empty Guid counts as no request. A device whose Tracks is null yields an empty id
            // array, so the reader never opens a cursor and every move or read fails.
            var trackIds = requestedTrackId.HasValue && requestedTrackId.Value != Guid.Empty
                ? new[] { requestedTrackId.Value }
                : (device.Tracks ?? Enumerable.Empty<Track>()).Select(t => t.Id).ToArray();
            // A null type list becomes empty, so ReadMedia then never reads signatures.
            return new MediaDbStorageReader(this, trackIds, mediaDataType ?? new RequestMediaDataType[0]);
        }

        /// <summary>
        /// Reads the GOPs of the media column, the recording sequences and, where asked, the signatures.
        /// The cursor is opened on first use, and only while the device's storage is online.
        /// </summary>
        private sealed class MediaDbStorageReader : IMediaStorageReader
        {
            private readonly BrowseMediaFactory _factory;
            /// <summary>
            /// Not readonly because SetPreferredTrack narrows it to one track after disposing the
            /// cursor.
            /// </summary>
            private Guid[] _trackIds;
            private readonly RequestMediaDataType[] _mediaDataType;
            /// <summary>
            /// Null until first needed, and again after Dispose, so it is reopened on the next
            /// access.
            /// </summary>
            private IReadTableCursor _cursor;

            public MediaDbStorageReader(BrowseMediaFactory factory, Guid[] trackIds, RequestMediaDataType[] mediaDataType)
            {
                _factory = factory;
                _trackIds = trackIds;
                _mediaDataType = mediaDataType;
            }

            private IReadTableCursor Cursor
            {
                get
                {
                    // While storage is offline this stays null and the check reruns on every
                    // access, so reads start working once storage comes back online.
                    if (_cursor == null && _trackIds.Length > 0 && _factory.storageAvailability.IsStorageOnlineForDevice(_factory.device.Id))
                        _cursor = _factory.mediaDB.GetReadTableCursor(_trackIds);
                    return _cursor;
                }
            }

            public bool Connected => _factory.Connected;

            public bool MoveTo(DateTime dt, RequestMediaSearchCriteria mediaSearchCriteria)
            {
                // With no cursor every move returns false instead of throwing. The other Move
                // methods below follow the same rule.
                return Cursor?.MoveTo(GlobalIDs.MediaColumnGuid, dt, ToDbSearchCriteria(mediaSearchCriteria)) ?? false;
            }

            public bool MoveFirst() => Cursor?.MoveFirst(GlobalIDs.MediaColumnGuid) ?? false;

            public bool MoveLast() => Cursor?.MoveLast(GlobalIDs.MediaColumnGuid) ?? false;

            public bool MoveNext() => Cursor?.MoveNext(GlobalIDs.MediaColumnGuid) ?? false;

            public bool MovePrevious() => Cursor?.MovePrevious(GlobalIDs.MediaColumnGuid) ?? false;

            /// <summary>
            /// Steps by recording sequence rather than by GOP, which moves the shared cursor for
            /// later media reads too.
            /// </summary>
            public bool MoveNextSequence() => Cursor?.MoveNext(GlobalIDs.RecordingSequenceGuid) ?? false;

            public bool MovePreviousSequence() => Cursor?.MovePrevious(GlobalIDs.RecordingSequenceGuid) ?? false;

            public IMediaResponse ReadMediaData() => ReadMedia();

            private MediaDbResponse ReadMedia()
            {
                if (Cursor == null)
                    return null;
                DateTimeSlice previous, next;
                // Previous and next are the neighbouring slices around the current record and
                // become DtPrev and DtNext for callers that step through time.
                using (IRecord record = Cursor.GetRecord(GlobalIDs.MediaColumnGuid, out previous, out next))
                {
                    var subRecords = record?.GetSubRecords();
                    // A missing record or one without sub-records reads as no data, the same as
                    // having no cursor.
                    if (subRecords == null || subRecords.Length == 0)
                        return null;
                    var response = new MediaDbResponse
                    {
                        Gop = new GenericGop(subRecords.Select(sr => new GenericFrame(sr.GetUnmanagedData(), sr.BeginTimestamp)).ToArray()),
                        DtPrev = ToTimeSlice(previous),
                        DtNext = ToTimeSlice(next)
                    };
                    // The reference taken here goes with the response; GetGop hands it on to its caller.
                    response.Gop.IncrementReferenceCount();
                    // Either signature request type triggers the read. Only the first signature
                    // sub-record is used, and a missing signature leaves the fields unset.
                    if (_mediaDataType.Contains(RequestMediaDataType.Signature) || _mediaDataType.Contains(RequestMediaDataType.DataAndSignature))
                    {
                        using (IRecord signature = Cursor.GetRecord(GlobalIDs.SignatureColumnGuid))
                        {
                            var signatureRecord = signature?.GetSubRecords().FirstOrDefault();
                            if (signatureRecord != null)
                            {
                                response.SignatureTime = signatureRecord.BeginTimestamp;
                                response.SignatureData = signatureRecord.GetUnmanagedData();
                            }
                        }
                    }
                    return response;
                }
            }

            public GenericGop GetGop()
            {
                var response = ReadMedia();
                if (response == null)
                    return null;
                var gop = response.Gop;
                // Cleared before the response is disposed, so the caller owns the GOP's reference.
                response.Gop = null;
                ((IDisposable)response).Dispose();
                // The caller must dispose the returned GOP, as FindEarliestMediaTime does, to
                // release the reference that ReadMedia took.
                return gop;
            }

            /// <summary>
            /// The recording (or motion) sequences between minTime and maxTime: forward from minTime
            /// for the criteria that search later, else backward from maxTime; at most maxCount, oldest first.
            /// </summary>
            public List<SequenceEntry> GetSequences(RequestMediaDataType mediaDataType, RequestMediaSearchCriteria mediaSearchCriteria, DateTime minTime, DateTime maxTime, int maxCount)
            {
                // An empty list is returned when there is no cursor, maxCount is not positive, or
                // the starting MoveTo fails.
                var sequences = new List<SequenceEntry>();
                var column = mediaDataType == RequestMediaDataType.Motion ? GlobalIDs.MotionSequenceGuid : GlobalIDs.RecordingSequenceGuid;
                var dbSearchCriteria = ToDbSearchCriteria(mediaSearchCriteria);
                // Forward is true only for the "later" criteria. For example, After maps to
                // RecedingAndSkippingDeleted and scans up from minTime, while Before scans down
                // from maxTime.
                bool forward = dbSearchCriteria == SearchCriteria.RecedingAndSkippingDeleted || dbSearchCriteria == SearchCriteria.RecedingEqualAndSkippingDeleted;
                if (Cursor == null || maxCount <= 0
                    || !Cursor.MoveTo(column, forward ? minTime : maxTime, forward ? SearchCriteria.RecedingEqualAndSkippingDeleted : SearchCriteria.AnteceedingEqualAndSkippingDeleted))
                    return sequences;
                do
                {
                    var slice = Cursor.GetTimeSlice(column);
                    // The scan stops at the first invalid slice or the first slice wholly outside
                    // minTime to maxTime, so gaps beyond the range are not skipped over.
                    if (!slice.IsValid || slice.m_EndTimeStamp < minTime || slice.m_BeginTimeStamp > maxTime)
                        break;
                    sequences.Add(new SequenceEntry(slice.m_BeginTimeStamp, slice.m_EndTimeStamp));
                }
                while (sequences.Count < maxCount && (forward ? Cursor.MoveNext(column) : Cursor.MovePrevious(column)));
                // Sorting restores oldest-first order after a backward scan. A forward scan is
                // already in that order.
                sequences.Sort(new SequenceEntryComparer());
                return sequences;
            }

            public DateTime FindEarliestMediaTime()
            {
                // MoveFirst also repositions the shared cursor for later reads.
                if (MoveFirst())
                {
                    // Disposing releases the reference that GetGop handed over.
                    using (var gop = GetGop())
                    {
                        if (gop != null)
                            return gop.BeginTimestamp;
                    }
                }
                // With no media, a connected reader reports the current time and a disconnected
                // one reports MinValue.
                return Connected ? DateTime.UtcNow : DateTime.MinValue;
            }

            /// <summary>
            /// Reads on from the device's track of that definition alone, where the device has one.
            /// </summary>
            public void SetPreferredTrack(Guid trackDefinitionId)
            {
                // The first track with a matching definition wins. A null Tracks list or no match
                // leaves the reader unchanged.
                var track = _factory.device.Tracks?.FirstOrDefault(t => t.DefinitionId == trackDefinitionId);
                if (track == null || (_trackIds.Length == 1 && _trackIds[0] == track.Id))
                    return;
                // Dropping the cursor makes the next Cursor access open it on the new single
                // track, since the old cursor spans the old tables.
                Dispose();
                _trackIds = new[] { track.Id };
            }

            private static TimeSlice ToTimeSlice(DateTimeSlice slice)
            {
                // An invalid slice maps to TimeSlice.Invalid instead of carrying its timestamps.
                return slice.IsValid ? new TimeSlice(slice.m_BeginTimeStamp, slice.m_EndTimeStamp) : TimeSlice.Invalid;
            }

            private static SearchCriteria ToDbSearchCriteria(RequestMediaSearchCriteria mediaSearchCriteria)
            {
                // As these cases show, Anteceeding criteria search earlier and Receding criteria
                // search later, and each has a strict variant and an Equal variant that also
                // accepts the given time.
                switch (mediaSearchCriteria)
                {
                    case RequestMediaSearchCriteria.Before:
                    case RequestMediaSearchCriteria.NearestEarlier:
                    case RequestMediaSearchCriteria.BeginningBefore:
                    case RequestMediaSearchCriteria.FirstMediaSampleBefore:
                    case RequestMediaSearchCriteria.MovedTimeBackward:
                    case RequestMediaSearchCriteria.Previous:
                        return SearchCriteria.AnteceedingAndSkippingDeleted;
                    case RequestMediaSearchCriteria.AtOrBefore:
                    case RequestMediaSearchCriteria.NearestMatch:
                    case RequestMediaSearchCriteria.BeginningBeforeEqual:
                    case RequestMediaSearchCriteria.MatchCurrentOrPrevious:
                    case RequestMediaSearchCriteria.Last:
                        return SearchCriteria.AnteceedingEqualAndSkippingDeleted;
                    case RequestMediaSearchCriteria.After:
                    case RequestMediaSearchCriteria.NearestLater:
                    case RequestMediaSearchCriteria.BeginningAfter:
                    case RequestMediaSearchCriteria.FirstMediaSampleAfter:
                    case RequestMediaSearchCriteria.MediaSampleAfter:
                    case RequestMediaSearchCriteria.MovedTimeForward:
                    case RequestMediaSearchCriteria.Next:
                        return SearchCriteria.RecedingAndSkippingDeleted;
                    case RequestMediaSearchCriteria.AtOrAfter:
                    case RequestMediaSearchCriteria.ExactOrNearestMatch:
                    case RequestMediaSearchCriteria.EndEqualAfter:
                    case RequestMediaSearchCriteria.MatchCurrentOrNext:
                        return SearchCriteria.RecedingEqualAndSkippingDeleted;
                    case RequestMediaSearchCriteria.ExactMatch:
                    case RequestMediaSearchCriteria.MatchCurrent:
                    case RequestMediaSearchCriteria.MediaSample:
                        return SearchCriteria.ExactMatch;
                    default:
                        // Any criteria value not listed above falls back to NearestMatch.
                        return SearchCriteria.NearestMatch;
                }
            }

            public void Dispose()
            {
                // Clearing the field lets the reader reopen lazily after Dispose, which
                // SetPreferredTrack relies on. Calling Dispose twice is harmless.
                _cursor?.Dispose();
                _cursor = null;
            }
        }
    }
}
