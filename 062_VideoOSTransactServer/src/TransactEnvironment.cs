/*
 * Builds and runs the transact server. The constructor requires the transact source item manager
 * to be registered with the plugin manager, then creates the source, database and live session
 * managers and the service host. Init starts them in a fixed order: database, platform log,
 * connectors, service host, sources. Only then does it subscribe to configuration-change messages
 * and raise InitializationCompleted. Close cancels any running Init and shuts the parts down, and
 * configuration-change messages go to the source manager according to the kind of item that
 * changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Transact;
using VideoOS.Platform.Transact.Connector;
using VideoOS.Platform.Transact.Internal;
using VideoOS.Platform.Util;
using VideoOS.Transact.Common;
using VideoOS.Transact.Server.Authentication;
using VideoOS.Transact.Server.Connectors;
using VideoOS.Transact.Server.Database;
using VideoOS.Transact.Server.Logging;
using VideoOS.Transact.Server.SafeConnector;
using VideoOS.Transact.Server.Service;
using VideoOS.Transact.Server.Session;
using VideoOS.Transact.Server.Sources;
using Environment = VideoOS.Platform.Transact.Internal.Environment;

namespace VideoOS.Transact.Server
{
    public class TransactEnvironment : IDisposable
    {
        private readonly TransactSourceItemManager _sourceItemManager;
        private readonly ILog _log;
        private readonly DatabaseManager _databaseManager;
        private readonly LiveSessionManager _liveSessionManager;
        private readonly TransactServiceHost _transactServiceHost;

        /// <summary>
        /// Registration handle from the environment manager, kept so Close can unregister it; null
        /// before Init finishes and after Close.
        /// </summary>
        private object _pluginChangedReceiver;
        private readonly SourceManager _sourceManager;
        /// <summary>
        /// Created by Init and cancelled by Close to stop a startup still in progress.
        /// </summary>
        private CancellationTokenSource _cts;

        internal SourceManager SourceManager
        {
            get
            {
                return _sourceManager;
            }
        }
        /// <summary>
        /// Wraps the live list rather than copying it, so it reflects later loads and Close
        /// clearing it.
        /// </summary>
        public IReadOnlyCollection<ConnectorDefinition> TransactConnectors
        {
            get { return _transactConnectors.AsReadOnly(); }
        }


        private readonly List<ConnectorDefinition> _transactConnectors = new List<ConnectorDefinition>();

        /// <summary>
        /// Raised when Init has loaded the connectors and started the services and sources.
        /// </summary>
        public event EventHandler InitializationCompleted;
        /// <summary>
        /// Guards _transactConnectors between InitConnectors and Close.
        /// </summary>
        private readonly object _connectorLock = new object();

        public TransactEnvironment(
            ILog log,
            IAuthenticator credentialsAuthenticator,
            IAuthenticator tokenAuthenticator)
        {
            if (log == null)
            {
                throw new ArgumentNullException("log");
            }

            // The transact source item manager must already be registered with the DRARIVEL
            // environment, otherwise construction fails here instead of later inside the source
            // manager.
            var itemNode = PluginManager.GetItemNode(TransactKind.TransactSource);
            if (itemNode != null)
                _sourceItemManager = itemNode.ItemManager as TransactSourceItemManager;

            if (_sourceItemManager == null)
            {
                throw new ImplementationDRARIVELException("DRARIVEL environment not initialized before creating transact environment.");
            }

            _log = log;
            // The source manager receives the item manager found above; the service host receives
            // this environment and the managers created before it, so they are built first.
            _sourceManager = new SourceManager(_log, _sourceItemManager);
            _databaseManager = new DatabaseManager(_log);
            _liveSessionManager = new LiveSessionManager(_databaseManager, _log);
            _transactServiceHost = new TransactServiceHost(this, _log, credentialsAuthenticator, tokenAuthenticator, _liveSessionManager, _databaseManager);
        }

        public async void Init()
        {
            _log.Info(typeof(TransactEnvironment).Name, "Transact started.");

            // The database, connector and service steps receive this token, so Close can end the
            // sequence part way.
            _cts = new CancellationTokenSource();
            var cancellationToken = _cts.Token;

            try
            {
                // Initialised before the service host and sources, which were constructed or
                // initialised with this database manager.
                await this.InitDatabaseManager(cancellationToken);
                InitPlatformLog();
                this.InitConnectors(cancellationToken);
                await InitServicesAsync(cancellationToken);
                // Sources start last, after the connector list is filled and the service host is
                // open.
                this._sourceManager.Init(this, this._databaseManager);

                // Subscribing only after the source manager is initialised means configuration
                // changes are never routed to it before its Init.
                _pluginChangedReceiver = EnvironmentManager.Instance.RegisterReceiver(PluginConfigChangedHandler, new MessageIdFilter("Server.ConfigurationChangedIndication"));
                InitializationCompleted?.Invoke(this, EventArgs.Empty);
            }
            catch (OperationCanceledException)
            {
                // Cancellation by Close during startup ends here with an info message;
                // InitializationCompleted is then not raised.
                _log.Info(typeof(TransactEnvironment).Name, "Transact initialization sequence aborted.");
            }
        }

        public void Close()
        {
            // Cancelled first so that an Init still running stops at its next cancellation check
            // rather than starting parts that are being shut down.
            _cts.Cancel();

            if (_pluginChangedReceiver != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_pluginChangedReceiver);
                _pluginChangedReceiver = null;
            }

            _sourceManager.Close();

            // Same lock as InitConnectors, so the list is not cleared while connectors are being
            // added.
            lock (_connectorLock)
            {
                foreach (var definition in _transactConnectors)
                {
                    definition.Close();
                }
                _transactConnectors.Clear();
            }

            _transactServiceHost.Close();
            _liveSessionManager.Close();

            _log.Info(typeof(TransactEnvironment).Name, "Transact stopped.");
        }

        /// <summary>
        /// The three intercept methods and DeleteSourceAsync pass the source ID straight to the
        /// source manager.
        /// </summary>
        public Boolean StartInterceptDataOnSource(Guid sourceId)
        {
            return _sourceManager.StartInterceptDataOnSource(sourceId);
        }

        public Byte[] GetInterceptedDataFromSource(Guid sourceId)
        {
            return _sourceManager.GetInterceptedDataFromSource(sourceId);
        }

        public void StopInterceptDataOnSource(Guid sourceId)
        {
            _sourceManager.StopInterceptDataOnSource(sourceId);
        }

        public async Task DeleteSourceAsync(Guid sourceId)
        {
            await _sourceManager.DeleteSourceAsync(sourceId);
        }

        private async Task InitServicesAsync(CancellationToken cancellationToken)
        {
            await _transactServiceHost.OpenAsync(cancellationToken);
        }

        /// <summary>
        /// Native connectors are loaded unwrapped. Third-party ones found as "connector.def"
        /// plugins are wrapped in SafeConnectorDefinition, de-duplicated by ID, initialised and
        /// validated, and only those that validate are kept.
        /// </summary>
        private void InitConnectors(CancellationToken cancellationToken)
        {
            // Load native connectors
            var nativeConnectors = LoadNativeConnectors();

            // Load 3rd party connectors
            var thirdPartyConnectors = PluginManager.LoadCustomPlugins(
                typeof(ConnectorDefinition),
                "connector.def").Cast<ConnectorDefinition>().Select(p => new SafeConnectorDefinition(p, _log));

            // Check that there are no duplicate connector definitions
            var duplicatesGroupedById = from sc in thirdPartyConnectors
                                        group sc by sc.Id;
            // An ID group with more than one member is a duplicate; two plugins with the same ID
            // give one error entry and only the first is kept.
            var duplicatesGrouped = from g in duplicatesGroupedById
                                    where g.Skip(1).Any()
                                    select g;
            if (duplicatesGrouped.Any())
            {
                foreach (var by in duplicatesGrouped)
                {
                    _log.Error(typeof(TransactEnvironment).Name,
                            String.Format(System.Globalization.CultureInfo.InvariantCulture,
                                "Duplicate Transact connectors '{0} {1} - {2}' found. Only first one will be loaded.",
                                by.First().Name, by.First().VersionText, by.First().Manufacturer));
                }

                // Replaces the sequence with the first definition of each ID group; without
                // duplicates the ungrouped sequence is used as is.
                thirdPartyConnectors = from g in duplicatesGroupedById
                                       select g.First();
            }

            // Load the connectors
            IEnumerable<ConnectorDefinition> transactConnectors = nativeConnectors.Concat(thirdPartyConnectors);

            lock (_connectorLock)
            {
                foreach (var definition in transactConnectors)
                {
                    // Checked before each connector, so a Close during loading stops between
                    // connectors with an OperationCanceledException caught in Init.
                    cancellationToken.ThrowIfCancellationRequested();
                    definition.Init();

                    // Check to see if connector definition is valid
                    var safeConnectorDefinition = definition as SafeConnectorDefinition;
                    // Only wrapped third-party connectors are validated; native connectors are
                    // added after Init with no check.
                    if (safeConnectorDefinition != null)
                    {
                        if (!safeConnectorDefinition.Validate())
                        {
                            _log.Error(typeof(TransactEnvironment).Name,
                                String.Format(System.Globalization.CultureInfo.InvariantCulture,
                                    "Transact connector '{0} {1} - {2}' could not be loaded. See DRARIVEL log for details.",
                                    definition.Name, definition.VersionText, definition.Manufacturer));

                            // A definition that fails validation is closed again, since its Init
                            // has already run, and is not added.
                            definition.Close();

                            continue;
                        }
                    }

                    _transactConnectors.Add(definition);
                }
            }

            foreach (ConnectorDefinition definition in _transactConnectors)
                _log.Info(typeof(TransactEnvironment).Name, String.Format(System.Globalization.CultureInfo.InvariantCulture, "Transact connector loaded: {0} {1} - {2}",
                definition.Name, definition.VersionText, definition.Manufacturer));
        }

        private static void InitPlatformLog()
        {
            Environment.Log = new Logging.PlatformLog();
        }

        private async Task InitDatabaseManager(CancellationToken cancellationToken)
        {
            await this._databaseManager.InitAsync(cancellationToken);
        }

        /// <summary>
        /// An iterator: the two native connectors are created only when the sequence is enumerated.
        /// </summary>
        private IEnumerable<ConnectorDefinition> LoadNativeConnectors()
        {
            yield return new TcpClientConnector(this._log);
            yield return new SerialPortConnector(this._log);
        }

        private object PluginConfigChangedHandler(Message message, FQID dest, FQID sender)
        {
            // Messages without a related FQID, or about other kinds, are ignored; the handler
            // always returns null.
            if (message.RelatedFQID != null)
            {
                if (message.RelatedFQID.Kind == TransactKind.TransactSource)
                {
                    _sourceManager.ConfigurationChanged();
                }
                else if (message.RelatedFQID.Kind == TransactKind.TransactDefinition)
                {
                    _sourceManager.TransactionDefinitionChanged();
                }
            }
            return null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Close runs only when called through Dispose(); a false argument does nothing.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                this.Close();
            }
        }
    }
}
