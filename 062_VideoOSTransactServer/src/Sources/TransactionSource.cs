/*
 * Runs one configured transaction source. It owns the connector instance, which pushes raw bytes
 * in through ITransactionDataReceiver; it checks that their timestamps are UTC and never go
 * backwards, then adds them to a RawDataBuffer read by a RawDataConsumer working from the
 * transaction definition. An item with an empty definition id is a temporary source that only
 * opens the connector for interception. Interception lets a poller collect recent raw bytes
 * through StartInterception, GetInterceptedData and StopInterception, and it ends by itself once
 * nobody has polled for ten seconds. _locker serializes connector Init and Close, item replacement
 * and interception state, and ConfigurationChanged decides case by case what to start, stop or
 * update.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Platform.Transact.Connector;
using VideoOS.Platform.Transact.Connector.Property;
using VideoOS.Transact.Common;
using VideoOS.Transact.Common.Configuration;
using VideoOS.Transact.Common.Connector.Property;
using VideoOS.Transact.Server.Database;
using VideoOS.Transact.Server.Database.Exceptions;
using VideoOS.Transact.Server.Logging;

namespace VideoOS.Transact.Server.Sources
{
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable",
        Justification = "Handling in Close method")]
    class TransactionSource : ITransactionDataReceiver
    {
        /// <summary>
        /// If no poll has come within this gap, the next incoming data ends interception instead of
        /// being queued.
        /// </summary>
        private static readonly TimeSpan CheckDataTimeout = TimeSpan.FromSeconds(10);
        private readonly ILog _log;
        private readonly ConnectorInstance _connectorInstance;
        private readonly ConnectorDefinition _connectorDefinition;
        private readonly ITransactDefinitionItemManager _definitionItemManager;
        private readonly IDatabaseManager _databaseManager;
        private readonly RawDataConsumer _consumer;
        private readonly object _locker;
        /// <summary>
        /// Non-null exactly while interception is active; StopInterception sets it back to null.
        /// </summary>
        private ConcurrentQueue<byte[]> _interceptedData;
        /// <summary>
        /// Local time of the last interception start or poll, compared against DateTime.Now.
        /// </summary>
        private DateTime _lastCheckTime;

        /// <summary>
        /// Null while the source is disabled, so WriteRawData then only feeds interception.
        /// </summary>
        private RawDataBuffer _rawDataBuffer;
        private TransactSourceItem _sourceItem;
        /// <summary>
        /// The lowest timestamp WriteRawData accepts. It starts at the earliest possible value, is
        /// raised to the database's value during Init, and then follows each accepted timestamp.
        /// </summary>
        private DateTime _minimalAcceptedTimestamp;

        [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")]
        internal TransactionSource(TransactSourceItem sourceItem, ConnectorDefinition connectorDefinition, ITransactDefinitionItemManager definitionItemManager,
                                   IDatabaseManager databaseManager, ILog log)
        {
            _locker = new object();
            _lastCheckTime = DateTime.MinValue;
            _minimalAcceptedTimestamp = DateTime.MinValue.ToUniversalTime();
            if (definitionItemManager == null)
            {
                throw new ArgumentNullException("definitionItemManager");
            }
            _sourceItem = sourceItem;
            _databaseManager = databaseManager;
            _definitionItemManager = definitionItemManager;
            _connectorDefinition = connectorDefinition;
            _log = log;
            // The connector instance is created once and kept for the source's whole lifetime. Its
            // Init and Close are called again and again as the source is enabled, disabled or
            // intercepted.
            _connectorInstance = connectorDefinition.CreateConnectorInstance();
            _consumer = new RawDataConsumer(_sourceItem, _databaseManager, _log);
        }

        /// <summary>
        /// Because Init is async void, SourceManager's call returns at the first await, and the
        /// database retry loop and the connector start complete later on their own.
        /// </summary>
        internal async void Init()
        {
            // A temporary source skips database setup and the consumer; only the connector is
            // opened.
            if (IsTemporarySourceForInterception())  // source for interception
            {
                lock (_locker)
                {
                    _connectorInstance.Init(this, ReadConnectorProperties());
                }
            }
            else
            {
                TransactDefinitionItem definition = _definitionItemManager.GetTransactDefinitionItem(_sourceItem.TransactDefinitionId);
                if (definition == null)
                {
                    _log.Error(this, string.Format(CultureInfo.InvariantCulture, "Failed to look up transaction definition for source {0}", Name));
                    // Without a definition, the source is left with no database registration, no
                    // open connector and no consumer.
                    return;
                }

                // Database failures are retried with a doubling delay capped at delaySecondsLimit:
                // the waits are 1, 2, 4, 8 and 16 s, after which 16 doubles to 32 and is clamped
                // to 30 for every later try.
                int delaySeconds = 1;
                int delaySecondsLimit = 30;
                bool initialized = false;
                while (!initialized)
                {
                    try
                    {
                        await _databaseManager.AddOrUpdateSourceAsync(SourceId, Name);
                        _databaseManager.SetSourceRetention(_sourceItem.FQID.ObjectId, TimeSpan.FromDays(_sourceItem.RetentionDays));
                        // Taken from the database, so once data flows, any timestamp earlier than
                        // this value is rejected.
                        _minimalAcceptedTimestamp = await _databaseManager.GetMinimalAcceptedTimestampForSourceAsync(_sourceItem.FQID.ObjectId);
                        initialized = true;
                    }
                    catch (DatabaseException)
                    {                        
                        _log.Error(this, string.Format(CultureInfo.InvariantCulture, "Database problem encountered when starting source {0}. Retrying in {1} seconds.", Name, delaySeconds));
                        await Task.Delay(delaySeconds * 1000);
                        if (delaySeconds < delaySecondsLimit)
                            delaySeconds = 2 * delaySeconds;
                        if (delaySeconds > delaySecondsLimit)
                            delaySeconds = delaySecondsLimit;
                    }
                    catch (Exception ex)
                    {
                        // Any non-database exception is logged and rethrown; as Init is async
                        // void, it surfaces on the async context rather than at the caller.
                        _log.Error(this, string.Format(CultureInfo.InvariantCulture, "Failed to start source {0}: {1}", Name, ex));
                        throw;
                    }
                }
                StartProducerAndConsumer(definition);
            }
        }

        private void StartProducerAndConsumer(TransactDefinitionItem definition)
        {
            lock (_locker)
            {
                // A disabled source gets only its database setup. Its connector and consumer start
                // later, in ConfigurationChanged, when it is enabled.
                if (_sourceItem.Enabled)
                {
                    _connectorInstance.Init(this, ReadConnectorProperties());
                    // Only registers the source name in the database, without waiting for the
                    // result.
                    ApplyConnectorProperties();
                    // A fresh buffer is made on each start; the consumer reads from it while
                    // WriteRawData adds to it.
                    _rawDataBuffer = new RawDataBuffer();
                    _consumer.Init(_rawDataBuffer, definition);
                }
            }
        }

        private void StopProducerAndConsumer()
        {
            _connectorInstance.Close();
            _consumer.Close();
        }
        
        private bool IsTemporarySourceForInterception()
        {
            return _sourceItem.TransactDefinitionId == Guid.Empty;
        }

        public ConnectorInstance ConnectorInstance
        {
            get { return _connectorInstance; }
        }

        internal void Close()
        {
            lock (_locker)
            {
                // Ending interception first lets StopInterception close a connector that it opened
                // for a disabled source.
                if (_interceptedData != null)
                    StopInterception();

                if(IsTemporarySourceForInterception())
                {
                    _connectorInstance.Close();
                    return;
                }

                if (_sourceItem.Enabled && !IsTemporarySourceForInterception())
                {
                    StopProducerAndConsumer();
                }
            }
        }

        internal Guid SourceId
        {
            get { return _sourceItem.FQID.ObjectId; }
        }

        internal string Name
        {
            get { return _sourceItem.Name; }
        }

        public DateTime MinimalAcceptedTimestamp
        {
            get
            {
                return _minimalAcceptedTimestamp;
            }
        }

        internal async Task Delete()
        {
            Close();
            await _databaseManager.SetSourceDeletedFlagAsync(SourceId);
        }
        
        [SuppressMessage( "Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "t",
            Justification="Don't want to wait" )]
        internal void ConfigurationChanged(TransactSourceItem sourceItem)
        {
            bool isNameChanged;
            lock (_locker)
            {
                // Every change flag compares the old item with the new one, so all of them must be
                // computed before _sourceItem is replaced below.
                isNameChanged = _sourceItem.Name != null && !_sourceItem.Name.Equals(sourceItem.Name, StringComparison.Ordinal);
                var isPropertiesChanged = !_sourceItem.AreConnectorPropertiesEqual(sourceItem);
                bool isChangedToEnabled = sourceItem.Enabled && !_sourceItem.Enabled;
                bool isChangedToDisabled = !sourceItem.Enabled && _sourceItem.Enabled;
                // While interception is active the connector is already open, so enabling or
                // disabling then only touches the consumer, in the branches further down.
                bool shouldStartProducerAndConsumer = isChangedToEnabled && _interceptedData == null;
                bool shouldStopProducerAndConsumer = isChangedToDisabled && _interceptedData == null;
                bool isTransactDefinitionChanged = sourceItem.TransactDefinitionId != _sourceItem.TransactDefinitionId;
                // A rename also counts as a related-cameras change, so the consumer receives the
                // new item and the database the new name.
                bool isRelatedCamerasChanged = _sourceItem.RelatedCamerasSerialized != sourceItem.RelatedCamerasSerialized || isNameChanged;
                _sourceItem = sourceItem;
                // A full start reads every setting from the new item, so the property, definition
                // and camera updates are only needed when no start happens.
                if (shouldStartProducerAndConsumer)
                {
                    TransactDefinitionItem definition = _definitionItemManager.GetTransactDefinitionItem(_sourceItem.TransactDefinitionId);
                    StartProducerAndConsumer(definition);
                }
                else
                {
                    if (isPropertiesChanged)
                    {
                        _connectorInstance.UpdateProperties(ReadConnectorProperties());
                    }

                    if (isTransactDefinitionChanged)
                    {
                        UpdateTransactionDefinitionItem();
                    }

                    if (isRelatedCamerasChanged)
                    {
                        _consumer.UpdateSourceItem(_sourceItem);
                    }
                }
                if (shouldStopProducerAndConsumer)
                {
                    StopProducerAndConsumer();
                }
                else if (isChangedToDisabled)
                {
                    // The preview keeps the connector open; only the consumer stops, and the data
                    // then goes to the preview alone.
                    _consumer.Close();
                    _rawDataBuffer = null;
                }
                else if (isChangedToEnabled && !shouldStartProducerAndConsumer)
                {
                    // The preview has the connector open already; only the consumer starts again.
                    _rawDataBuffer = new RawDataBuffer();
                    _consumer.Init(_rawDataBuffer, _definitionItemManager.GetTransactDefinitionItem(_sourceItem.TransactDefinitionId));
                }
            }
            // Retention is written on every configuration change, outside the lock.
            _databaseManager.SetSourceRetention(_sourceItem.FQID.ObjectId, TimeSpan.FromDays(_sourceItem.RetentionDays));
            // Not awaited, so this method returns before the database name update finishes.
            if (isNameChanged)
                AddOrUpdateSourceAsync();
        }

        internal void UpdateTransactionDefinitionItem()
        {
            // Looked up on each call, so the consumer follows edits to the definition. A missing
            // definition is logged, and the consumer is left unchanged.
            TransactDefinitionItem definition = _definitionItemManager.GetTransactDefinitionItem( _sourceItem.TransactDefinitionId );
            if ( definition == null )
            {
                _log.Error( this, string.Format( CultureInfo.InvariantCulture, "Failed to look up transaction definition ('{1}') for source {0}", Name, _sourceItem.TransactDefinitionId ) );
                return;
            }
            _consumer.UpdateTransactionDefinitionItem( definition );
        }

        private void ApplyConnectorProperties()
        {
            AddOrUpdateSourceAsync();
        }

        private List<ConnectorProperty> ReadConnectorProperties()
        {
            using (new ThreadCulturePreserver(new CultureInfo("en-US"), CultureInfo.InvariantCulture))
            {
                // Yields one property per definition, in definition order. A value missing from
                // the item is logged and replaced by a property created from its definition, so
                // the connector always gets a full set.
                IEnumerable<ConnectorPropertyDefinition> propertyDefinitions = _connectorDefinition.GetPropertyDefinitions();
                var connectorProperties = new List<ConnectorProperty>();
                foreach (var propertyDefinition in propertyDefinitions)
                {
                    var connectorProperty = _sourceItem.ReadConnectorProperty(propertyDefinition);
                    if (connectorProperty != null)
                    {
                        connectorProperties.Add(connectorProperty);
                    }
                    else
                    {
                        _log.Error(this, string.Format(CultureInfo.InvariantCulture, "Missing connector property {0} for source {1}", propertyDefinition.DisplayName, Name));
                        connectorProperties.Add(propertyDefinition.CreateConnectorProperty());
                    }
                }
                return connectorProperties;
            }
        }

        public void WriteRawData( byte[] rawData )
        {
            WriteRawData(rawData, DateTime.UtcNow);
        }

        public void WriteRawData( byte[] rawData, DateTime timestamp )
        {
            // Timestamps must be UTC and must not go backwards; an equal timestamp is accepted.
            // Example: after a write at 12.0 s, a write at 11.9 s throws, while one at 12.0 s
            // passes and becomes the new minimum.
            if (timestamp.Kind != DateTimeKind.Utc)
                throw new ArgumentException("Timestamp must be in UTC", "timestamp");
            lock(_locker)
            {
                if (_minimalAcceptedTimestamp > timestamp)
                    throw new ArgumentException("Timestamp cannot be earlier than latest used timestamp", "timestamp");
                _minimalAcceptedTimestamp = timestamp;
            }
            // Interception gets the data before the buffer does, outside the timestamp lock. The
            // null-conditional skips the buffer while the source is disabled.
            OnRawDataRecieved( rawData );
            _rawDataBuffer?.Add( rawData, timestamp );
        }

        internal bool StartInterception()
        {
            lock (_locker)
            {
                // Only one interception can run at a time; a second start returns false.
                if (_interceptedData != null)
                {
                    return false;
                }
                // An enabled source already has its connector open. A disabled one is opened here
                // just for interception, and StopInterception closes it again.
                if (!_sourceItem.Enabled)
                {
                    _connectorInstance.Init(this, ReadConnectorProperties());
                }
                _interceptedData = new ConcurrentQueue<byte[]>();
                _lastCheckTime = DateTime.Now;
                return true;
            }
        }

        internal byte[] GetInterceptedData()
        {
            ConcurrentQueue<byte[]> cache;
            lock (_locker)
            {
                if (_interceptedData == null)
                {
                    return null;
                }
                // Each poll counts as a check and keeps interception alive for another
                // CheckDataTimeout.
                _lastCheckTime = DateTime.Now;
                // The queue is taken under the lock and drained outside it, so data arriving in
                // the meantime can land in this result or in the next poll.
                cache = _interceptedData;
            }
            byte[] result;
            var dataList = new List<byte[]>();
            while (cache.TryDequeue(out result))
            {
                dataList.Add(result);
            }
            // Chunks are joined in arrival order. Example: queued chunks of 3 and 5 bytes give one
            // 8-byte array. An empty queue gives a zero-length array, while null means
            // interception is not active.
            var final = new byte[dataList.Sum(d => d.Length)];

            int position = 0;
            foreach (var item in dataList)
            {
                Buffer.BlockCopy(item, 0, final, position, item.Length);
                position += item.Length;
            }

            return final;
        }

        internal void StopInterception()
        {
            lock (_locker)
            {
                _interceptedData = null;
                _lastCheckTime = DateTime.MinValue;
                // Mirrors StartInterception: the connector is closed only when the source is
                // disabled, which is the case where StartInterception opened it.
                if (!_sourceItem.Enabled)
                {
                    _connectorInstance.Close();
                }
            }
        }

        private void OnRawDataRecieved(byte[] e)
        {
            lock (_locker)
            {
                if (_interceptedData != null)
                {
                    // The timeout is checked only when data arrives. Example: with the last poll
                    // at 0 s, data arriving at 11 s stops interception and that chunk is not
                    // queued, while data at 9 s is queued.
                    if (_lastCheckTime.Add(CheckDataTimeout) < DateTime.Now)
                    {
                        StopInterception();
                    }
                    else
                    {
                        _interceptedData.Enqueue(e);
                    }
                }
            }
        }
        /// <summary>
        /// Database registration that callers do not wait for. A DatabaseException is swallowed, so
        /// a failed update is not retried here.
        /// </summary>
        private async void AddOrUpdateSourceAsync()
        {
            try
            {
                await _databaseManager.AddOrUpdateSourceAsync(SourceId, Name);
            }
            catch (DatabaseException)
            {                
            }
        }
    }
}
