using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.VideoChannel;

namespace VideoOS.Mobile.Server.Service.MetaChannel.Helpers
{
    /// <summary>
    /// The data channels of one session, keyed by their stream id; a channel is disposed when it is
    /// deleted.
    /// </summary>
    internal class DataChannelsManager<T> : IDataChannels, MetaChannel.IDataChannels where T : class, IDataChannel
    {
        private readonly Dictionary<Guid, T> _channels = new Dictionary<Guid, T>();

        protected ErrorCodes AddDataChannel(T channel, StreamParams streamParams)
        {
            lock (_channels)
            {
                _channels[streamParams.StreamId] = channel;
            }
            return ErrorCodes.NoError;
        }

        public void DeleteDataChannel(Guid streamId)
        {
            T channel;
            lock (_channels)
            {
                if (!_channels.TryGetValue(streamId, out channel))
                {
                    return;
                }
                _channels.Remove(streamId);
            }
            channel.Dispose();
        }

        public void DeleteDataChannels(IEnumerable<Guid> streamIds)
        {
            foreach (var streamId in streamIds.ToList())
            {
                DeleteDataChannel(streamId);
            }
        }

        public IEnumerable<TChannel> Find<TChannel>(Func<TChannel, bool> predicate) where TChannel : class
        {
            lock (_channels)
            {
                return _channels.Values.OfType<TChannel>().Where(predicate).ToList();
            }
        }

        /// <summary>
        /// Runs the action on a copy of the channels, so that it may delete them; then onEnd, if any.
        /// </summary>
        public void IterateDataChannels(Action<KeyValuePair<Guid, T>> action, Action onEnd = null)
        {
            List<KeyValuePair<Guid, T>> channels;
            lock (_channels)
            {
                channels = _channels.ToList();
            }
            channels.ForEach(action);
            onEnd?.Invoke();
        }

        /// <summary>
        /// The channel of the stream id, or null.
        /// </summary>
        public T this[Guid streamId]
        {
            get
            {
                T channel;
                lock (_channels)
                {
                    _channels.TryGetValue(streamId, out channel);
                }
                return channel;
            }
        }

        public ErrorCodes DoesSupport<TChannel>(Guid streamId, OnSupported<TChannel> callback) where TChannel : class
        {
            return DoesSupport(this[streamId], callback);
        }

        /// <summary>
        /// Calls back with the channel when it is a TChannel (a null channel is none).
        /// </summary>
        public static ErrorCodes DoesSupport<TChannel>(T channel, OnSupported<TChannel> callback) where TChannel : class
        {
            var supported = channel as TChannel;
            if (supported == null)
            {
                return ErrorCodes.ChannelNotAvailable;
            }
            callback(supported);
            return ErrorCodes.NoError;
        }
    }

    /// <summary>
    /// The footage (export playback) channels of one session.
    /// </summary>
    internal class FootageChannelsManager : DataChannelsManager<IFootageChannel>
    {
    }
}
