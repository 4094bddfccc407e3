using System;
using VideoOS.Database;

namespace VideoOS.Recorder
{
    /// <summary>
    /// RawDbChannel class that represents a channel between the recorder and the mediadatabase.
    /// </summary>
    internal sealed class RawDbChannel : IDisposable
    {
        private IClient _client;
        private IMediaDbFactory _mediaDbFactory;
        private IConnectionAttributes _connectionAttributes;
        public IConnection Connection { get; private set; }

        /// <summary>
        /// Constructor for RawDbChannel class
        /// </summary>
        /// <param name="mediaDbFactory">A <see cref="VideoOS.Database.IMediaDbFactory"/> object.</param>
        /// <param name="connectionAttributes">A <see cref="VideoOS.Database.IConnectionAttributes"/> object.</param>
        public RawDbChannel(IMediaDbFactory mediaDbFactory, IConnectionAttributes connectionAttributes)
        {
            _mediaDbFactory = mediaDbFactory;
            _connectionAttributes = connectionAttributes;
        }

        /// <summary>
        /// Opens a channel to the mediadatabase
        /// </summary>
        public void Open()
        {
            // A channel opens at most once. Dispose clears _client, so the same instance can be
            // opened again after Close.
            if (_client != null)
                throw new InvalidOperationException("Channel is already open");
            _client = _mediaDbFactory.CreateClient();
            _client.Open();
            Connection = _client.Connect(_connectionAttributes);
        }

        /// <summary>
        /// Closes a previously opened channel to the mediadatabase
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        /// <summary>
        /// Disposes all resources and closes the channel to the mediadatabase
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_client != null)
                {
                    // The connection is disconnected before the client closes. If Connect failed,
                    // Connection is null and only the client is closed.
                    if (Connection != null)
                        _client.Disconnect(Connection);
                    _client.Close();
                    _client.Dispose();
                }
            }
            _client = null;
            Connection = null;
        }
    }
}
