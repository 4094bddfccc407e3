/*
 * Hosts the media database server inside the recorder process, on top of RawDbBase. The
 * constructor creates the server and direct connection attributes for it, which the base class
 * uses for channels and event channels. Start prepares the table directory, then starts the token
 * validator, the server with that validator, and the multiproxy. Stop stops the validator first so
 * requests arriving during shutdown are rejected, then the multiproxy and the server.
 */
using System;
using System.IO;
using Microsoft.Extensions.Logging;
using VideoOS.Database;

namespace VideoOS.Recorder
{
    /// <summary>
    /// RawDbInProcess inherits from RawDbBase and represents an RawDb that uses a local mediadatabase instance.
    /// </summary>
    internal sealed class RawDbInProcess : RawDbBase
    {
        private IServer _server;
        private readonly string _configuration;
        private string _tableDatabaseDirectory;
        private readonly IValidateTokenHandlerEx _validateTokenHandler;
        private bool disposed;

        public RawDbInProcess(IMediaDbFactory mediaDbFactory, Microsoft.Extensions.Logging.ILogger logger, string configuration, IValidateTokenHandlerEx validateTokenHandler, string tableDatabaseDirectory)
            : base(mediaDbFactory, logger)
        {
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            _tableDatabaseDirectory = tableDatabaseDirectory ?? throw new ArgumentNullException(nameof(tableDatabaseDirectory));
            _server = MediaDbFactory.CreateServer();
            _validateTokenHandler = validateTokenHandler ?? throw new ArgumentNullException(nameof(validateTokenHandler));
            // Replaces the null set by the base constructor, so channels connect directly to this
            // in-process server.
            ConnectionAttributes = MediaDbFactory.CreateConnectionAttributesDirect(_server);
        }

        /// <summary>
        /// Start the in-process mediadatabase server.
        /// </summary>
        public override void Start()
        {
            // CreateDirectory also creates any missing parent directories.
            if (!Directory.Exists(_tableDatabaseDirectory))
                Directory.CreateDirectory(_tableDatabaseDirectory);
            _validateTokenHandler.Start();
            // The validator is started first so it accepts tokens as soon as the server begins
            // checking them.
            _server.Start(_configuration, _validateTokenHandler);
            Multiproxy.Start(_server, Guid.Empty.ToString());
        }

        /// <summary>
        /// Stop the mediadatabase server.
        /// </summary>
        public override void Stop()
        {
            _validateTokenHandler.Stop();
            Multiproxy.Stop();
            _server.Stop();
        }

        protected override void Dispose(bool disposing)
        {
            // The base call disposes the multiproxy before the server below is disposed.
            base.Dispose(disposing);
            if (!disposed)
            {
                if (disposing)
                {
                    if (_server != null)
                    {
                        _server.Dispose();
                        _server = null;
                    }
                }
                disposed = true;
            }
        }
    }
}
