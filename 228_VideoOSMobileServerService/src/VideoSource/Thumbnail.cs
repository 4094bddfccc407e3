/*
 * Keeps the latest thumbnail per camera in a process-wide cache, keyed by Guid and guarded by a
 * lock on the dictionary. The getter and setter copy fields through Thumbnail's copy constructor,
 * so changing the properties of a returned object does not alter the cache. Entries count as
 * expired once they are older than a timeout, which defaults to 30 minutes and can be reset from
 * the internal configuration.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Server.Service.Configuration;
using System.Collections.Generic;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    internal class Thumbnail : IThumbnail
    {
        public byte[] JpegData { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public DateTime Time { get; set; }

        public Thumbnail()
        {
            Initialize(null, 0, 0, DateTime.MinValue);
        }
        public Thumbnail(IThumbnail other)
        {
            Initialize(other);
        }

        /// <summary>
        /// A null source resets every field to empty: no data, zero size and DateTime.MinValue.
        /// </summary>
        public void Initialize(IThumbnail other)
        {
            if (other != null)
            {
                Initialize(other.JpegData, other.Width, other.Height, other.Time);
            }
            else
            {
                Initialize(null, 0, 0, DateTime.MinValue);
            }
        }

        public void Initialize(byte[] data, int width, int height, DateTime time)
        {
            // The array reference is stored as given, so copies made from this object share the
            // same JpegData array.
            JpegData = data;
            Width = width;
            Height = height;
            Time = time;
        }
    }

    internal class ThumbnailManager : IThumbnailManager
    {
        public static readonly ThumbnailManager Instance = new ThumbnailManager();
        public TimeSpan ThumnailsTimeout { get; set; }

        public readonly int DefaultWidth = 1920;
        public readonly int DefaultHeight = 1080;
        private readonly Dictionary<Guid,Thumbnail> _thumbnails = new Dictionary<Guid, Thumbnail>();

        private ThumbnailManager()
        {
            ThumnailsTimeout = new TimeSpan(0, 30, 0);
        }

        /// <summary>
        /// Unknown keys yield an empty thumbnail with the default size of 1920x1080, so callers
        /// always have a size to report.
        /// </summary>
        public IThumbnail this[Guid key]
        {
            get
            {
                Thumbnail thumb = null;
                lock (_thumbnails)
                {
                    if (_thumbnails.ContainsKey(key))
                    {
                        thumb = new Thumbnail(_thumbnails[key]);
                    }
                }

                if (thumb == null)
                {
                    thumb = new Thumbnail() { Width = DefaultWidth, Height = DefaultHeight };
                }
                return thumb;
            }
            set
            {
                // A null value, or one with a non-positive width or height, is ignored and leaves
                // any earlier entry in place; a time of MinValue is stamped with the current UTC
                // time so the entry can expire.
                if (value != null && value.Width > 0 && value.Height > 0)
                {
                    Thumbnail thumb = new Thumbnail(value);
                    if (thumb.Time == DateTime.MinValue) thumb.Time = DateTime.UtcNow;
                    lock (_thumbnails)
                    {
                        _thumbnails[key] = thumb;
                    }
                }
            }
        }

        public bool HasExpired(Guid key)
        {
            // A key with no entry counts as expired. Example: with the 30-minute default, an entry
            // stored 31 minutes ago has expired.
            bool result = true;
            lock (_thumbnails)
            {
                if (_thumbnails.ContainsKey(key))
                {
                    result = DateTime.UtcNow - _thumbnails[key].Time > ThumnailsTimeout;
                }
            }

            return result;
        }

        /// <summary>
        /// Answers a stream request with the camera's source size, as its last thumbnail has it
        /// (the default size before one is known).
        /// </summary>
        public void FillRequestParams(Guid itemId, Portable.MetaChannel.Command command)
        {
            var thumbnail = this[itemId];
            var output = command.GetDictionary(Portable.MetaChannel.Command.ParamsType.Output);
            // The sizes are written as decimal strings into the command's output parameters.
            output["SrcWidth"] = thumbnail.Width.ToString();
            output["SrcHeight"] = thumbnail.Height.ToString();
        }

        public void InitFromInternalConfig(InternalConfig internalConfig)
        {
            Log.Instance.TraceBegin();
            try
            {
                // If the configuration, its thumbnail section or the timeout value is missing, the
                // exception is logged and the previous timeout is kept.
                ThumnailsTimeout = new TimeSpan(internalConfig.Thumbnails.Timeout.Value.Ticks);
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "InitFromInternalConfig");
            }
            Log.Instance.TraceEnd();
        }
    }
}
