/*
 * Adapts a MetadataPlaybackSource to IMetadataFrameSource by walking the recorded metadata between
 * two times and turning each record into a frame through the device profile. The direction is
 * fixed at construction. Ascending seeks from _from and steps forward until a record passes _to.
 * Descending seeks from _to and steps backward until a record falls before _from. Both IsEmpty and
 * GetFrames call Init and reposition the source at the range boundary. Dispose closes the playback
 * source.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.MetadataSearch.Plugin.Data;
using VideoOS.MetadataSearch.Plugin.Search;
using VideoOS.Platform.Data;

namespace VideoOS.MetadataSearch.Plugin.SearchAgent
{
    internal class DRARIVELMetadataObjectSource : IMetadataFrameSource, IDisposable
    {
        private readonly MetadataPlaybackSource _playbackSource;
        private readonly IDeviceProfile _profile;
        private readonly DateTime _from;
        private readonly DateTime _to;
        private readonly bool _ascendingSortOrder;
        private bool disposedValue;

        /// <summary>
        /// ascendingSortOrder defaults to false, so frames come newest first unless the caller asks
        /// otherwise.
        /// </summary>
        public DRARIVELMetadataObjectSource(MetadataPlaybackSource playbackSource, IDeviceProfile profile, DateTime from, DateTime to, bool ascendingSortOrder = false)
        {
            _playbackSource = playbackSource ?? throw new ArgumentNullException(nameof(playbackSource));
            _profile = profile ?? throw new ArgumentNullException(nameof(profile));
            _from = from;
            _to = to;
            _ascendingSortOrder = ascendingSortOrder;
        }

        public string GetSourceId()
        {
            // Null when the item or its FQID is missing.
            return _playbackSource.Item?.FQID?.ObjectId.ToString();
        }

        public bool IsEmpty()
        {
            _playbackSource.Init();
            // A false result from the initial seek is reported as empty.
            return !PlaybackSourceMoveWithResult();
        }

        /// <summary>
        /// This is an iterator, so Init and the seek run only when enumeration begins, not when the
        /// method is called.
        /// </summary>
        public IEnumerable<IMetadataFrame> GetFrames(CancellationToken cancellationToken)
        {
            _playbackSource.Init();
            if (!PlaybackSourceMoveWithResult())
            {
                yield break;
            }

            MetadataPlaybackData followingData = GetFollowing();
            // The loop stops at the first null record, the first out-of-range record or a
            // cancellation request. Cancellation is checked only between records.
            while (followingData != null && IsMetadataInBounds(followingData) && !cancellationToken.IsCancellationRequested)
            {
                IMetadataFrame frame = ParseData(followingData);
                // A record that yields no frame is skipped and does not end the sequence.
                if (frame != null)
                {
                    yield return frame;
                }
                followingData = GetFollowing();
            }
        }

        private IMetadataFrame ParseData(MetadataPlaybackData data)
        {
            // Any exception from reading the content or from the profile's Parse turns the record
            // into null, so one bad record does not stop enumeration.
            try
            {
                string value = data.Content?.GetMetadataString();
                if (value == null)
                {
                    return null;
                }
                return _profile.Parse(value, data.DateTime);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private bool PlaybackSourceMoveWithResult()
        {
            // The seek point and direction match the order in which GetFollowing will read
            // records.
            if (_ascendingSortOrder)
            {
                return _playbackSource.GoToWithResult(_from, "Forward");
            }
            else
            {
                return _playbackSource.GoToWithResult(_to, "Reverse");
            }
        }

        private MetadataPlaybackData GetFollowing()
        {
            if (_ascendingSortOrder)
            {
                return _playbackSource.GetNext();
            }
            else
            {
                return _playbackSource.GetPrevious();
            }
        }

        /// <summary>
        /// Only the far boundary is checked. For example, ascending with _to at 10:00:00 accepts a
        /// record stamped exactly 10:00:00 and stops at 10:00:01.
        /// </summary>
        private bool IsMetadataInBounds(MetadataPlaybackData playbackData)
        {
            if (_ascendingSortOrder)
            {
                return playbackData.DateTime <= _to;
            }
            else
            {
                return playbackData.DateTime >= _from;
            }
        }

        public void Dispose()
        {
            // The flag makes repeated Dispose calls close the source only once.
            if (!disposedValue)
            {
                _playbackSource.Close();
                disposedValue = true;
            }
        }
    }
}
