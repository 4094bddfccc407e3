using System;
using Microsoft.Extensions.Logging;
using VideoOS.Database;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Absract base class for RawDb
    /// </summary>
    internal abstract class RawDbBase : IRawDb, IDisposable
    {
        private bool disposed;

        protected Microsoft.Extensions.Logging.ILogger Logger { get; private set; }
        protected IConnectionAttributes ConnectionAttributes { get; set; }
        protected IMultiProxy Multiproxy { get; private set; }
        protected IMediaDbFactory MediaDbFactory { get; private set; }

        /// <summary>
        /// Starts a server or client to be able to communicate with the mediadatabase.
        /// </summary>
        public abstract void Start();

        /// <summary>
        /// Stops the server or client that communicates with the mediadatabase.
        /// </summary>
        public abstract void Stop();

        /// <summary>
        /// Constructor for RawDbBase class.
        /// </summary>
        /// <param name="mediaDbFactory">MediaDatabase object for method calls.</param>
        /// <param name="logger">Logger object for logging.</param>
        /// <exception cref="ArgumentNullException"></exception>
        protected RawDbBase(IMediaDbFactory mediaDbFactory, Microsoft.Extensions.Logging.ILogger logger)
            : this(mediaDbFactory, logger, null)
        {
        }

        /// <summary>
        /// Constructor for RawDbBase class.
        /// </summary>
        /// <param name="mediaDbFactory">MediaDatabase object for method calls.</param>
        /// <param name="logger">Logger object for logging.</param>
        /// <param name="connectionAttributes">ConnectionAttributes object for connection</param>
        /// <exception cref="ArgumentNullException"></exception>
        protected RawDbBase(IMediaDbFactory mediaDbFactory, Microsoft.Extensions.Logging.ILogger logger, IConnectionAttributes connectionAttributes)
        {
            // Logger and connection attributes may be null here. Subclasses such as RawDbInProcess
            // set ConnectionAttributes after this constructor.
            if (mediaDbFactory == null)
                throw new ArgumentNullException("mediaDbFactory");

            MediaDbFactory = mediaDbFactory;
            Logger = logger;
            ConnectionAttributes = connectionAttributes;

            // The multiproxy is created once per instance and disposed with it.
            Multiproxy = MediaDbFactory.CreateMultiproxy();
        }

        /// <summary>
        /// Gets the MultiProxy instance.
        /// </summary>
        public IMultiProxy MulticlientProxy
        {
            get
            {
                return Multiproxy;
            }
        }

        /// <summary>
        /// Creates a multiclient to access remote data.
        /// </summary>
        /// <returns>Returns an open multiclient object.</returns>
        public IMultiClient CreateMulticlient()
        {
            IMultiClient multiClient = null;
            try
            {
                // A client that fails to open is disposed before the exception is rethrown. On
                // success the caller owns and must dispose it.
                multiClient = MediaDbFactory.CreateMulticlient(Multiproxy);
                multiClient.Open();
            }
            catch (Exception)
            {
                multiClient?.Dispose();
                throw;
            }
            return multiClient;
        }

        /// <summary>
        /// Creates a direct channel to the mediadatabase for example to access events or data.
        /// Used when communicating with the mediadatabase.
        /// </summary>
        /// <returns>Returns an RawDbChannel object.</returns>
        public RawDbChannel GetChannel()
        {
            RawDbChannel rc = null;
            try
            {
                rc = new RawDbChannel(MediaDbFactory, ConnectionAttributes);
                rc.Open();
            }
            catch (Exception)
            {
                rc?.Dispose();
                throw;
            }
            return rc;
        }

        /// <summary>
        /// Creates a specific event channel to the mediatabase to be able to subscribe on event changes in the database.
        /// Used when communicating with the mediadatabase.
        /// </summary>
        /// <returns>Returns a specific event channel.</returns>
        public RawDbEventChannel GetEventChannel(UInt32 eventChannelQueueSize, UInt32 eventChannelWaitTimeoutMs)
        {
            RawDbEventChannel eventChannel = null;
            try
            {
                // The event channel is returned unopened. The caller must call Open to start its
                // listener thread and Close to stop it.
                eventChannel = new RawDbEventChannel(MediaDbFactory, ConnectionAttributes, Logger, eventChannelWaitTimeoutMs, eventChannelQueueSize); 
            }
            catch (Exception)
            {
                throw;
            }
            return eventChannel;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (Multiproxy != null)
                    {
                        Multiproxy.Dispose();
                        Multiproxy = null;
                    }
                }
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
