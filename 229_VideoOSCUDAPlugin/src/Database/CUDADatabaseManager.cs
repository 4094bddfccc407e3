/*
 * Stores, lists, clears and configures plugin messages in a SQL Server database by calling stored
 * procedures in the CUDAPlugin schema. Each public operation passes an async delegate, together
 * with the caller's cancellation token, to the inherited ExecuteWithRetryAndExceptionHandling.
 * Inside the delegate it opens a fresh connector from the injected factory using the inherited
 * connection string, runs one procedure and disposes the connector. Message parts travel as XML:
 * AddMessages serializes them with XmlSerializer, and GetMessages deserializes them back into
 * CUDAInfo and FQID objects. GetMessages then chooses the wrapper type from the stored event id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using VideoOS.CUDAPlugin.CUDAComm;
using VideoOS.CUDAPlugin.MessageHandlers;
using VideoOS.Platform;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.Diagnostics.Logging;

namespace VideoOS.CUDAPlugin.Database
{
    /// <summary>
    /// The registry subkey and value name go to the base class, which uses them to supply
    /// ConnectionString; the two-argument constructor fills in fixed defaults for them.
    /// </summary>
    public class CUDADatabaseManager : DatabaseManager, ICUDADatabaseManager
    {
        /// <summary>
        /// Resolves each deserialized FQID back into an item when messages are read.
        /// </summary>
        private readonly IItemProvider _itemProvider;
        /// <summary>
        /// Creates a new connector for every database call, so no connection is shared between
        /// operations.
        /// </summary>
        private readonly ISqlConnectorFactory _sqlConnectorFactory;

        /// <inheritdoc />
        public override string ExceptionPrefix => "CudaDatabaseManager: Failed to execute database procedure";

        /// <inheritdoc />
        public CUDADatabaseManager()
            : this(new Logger(), new ItemProvider(), new SqlConnectorFactory())
        { }

        /// <inheritdoc />
        public CUDADatabaseManager(ILogger logger, IItemProvider itemProvider, ISqlConnectorFactory connectorFactory)
            : this(logger, itemProvider, connectorFactory, "SOFTWARE\\Calbevia\\MeltaLio Event Server", "ConnectionString")
        { }

        /// <inheritdoc />
        public CUDADatabaseManager(ILogger logger, IItemProvider itemProvider, ISqlConnectorFactory sqlConnectorFactory, string registrySubkey, string registryName)
            : base(logger, registrySubkey, registryName, Assembly.GetExecutingAssembly())
        {
            _itemProvider = itemProvider;
            _sqlConnectorFactory = sqlConnectorFactory;
        }

        /// <summary>
        /// Re-exposes the inherited connection string as a public read/write member so it satisfies
        /// the interface; every call reads it at the moment the connector is created.
        /// </summary>
        public string ConnectionString { get => base.ConnectionString; set => base.ConnectionString = value; }

        /// <inheritdoc />
        public async Task AddMessages(IEnumerable<IMessageWrapper> messages, CancellationToken cancellationToken)
        {
            await ExecuteWithRetryAndExceptionHandling(
                async delegate
                {
                    // The table is built inside the delegate, so each invocation enumerates the
                    // messages and serializes them again.
                    var newMessages = new DataTable();
                    // Table-valued parameters map columns by position, so these three columns must
                    // stay in the same order as the dbo.CUDAMessages table type.
                    newMessages.Columns.Add("CUDAInfo", typeof(SqlString));
                    newMessages.Columns.Add("SourceId", typeof(SqlString));
                    newMessages.Columns.Add("EventId", typeof(SqlGuid));

                    foreach (var message in messages)
                    {
                        // If a message has a null part, obj.GetType() in SerializeMessagePart
                        // throws NullReferenceException before any row is added.
                        var cudaInfo = await SerializeMessagePart(message.CudaInfo).ConfigureAwait(continueOnCapturedContext: false);
                        var source = await SerializeMessagePart(message.SourceId).ConfigureAwait(continueOnCapturedContext: false);

                        var actionMessageWrapper = message as ActionMessageWrapper;
                        // Only action messages carry an event id. All others store Guid.Empty,
                        // which GetMessages later reads as a plain message.
                        var eventId = actionMessageWrapper != null ? actionMessageWrapper.EventId : Guid.Empty;

                        newMessages.Rows.Add(cudaInfo, source, eventId);
                    }

                    using (var connector = _sqlConnectorFactory.GetSqlConnector(ConnectionString))
                    {
                        await connector.OpenAsync(cancellationToken).ConfigureAwait(false);
                        // Passing the whole DataTable as one structured parameter sends every
                        // message in a single procedure call. An empty input still makes the call,
                        // with a table that has no rows.
                        var parameter = new SqlParameter("@newMessages", newMessages)
                        {
                            SqlDbType = SqlDbType.Structured,
                            TypeName = "dbo.CUDAMessages"
                        };
                        await connector.ExecuteNonQueryAsync("[CUDAPlugin].[AddMessages]", new SqlParameter[] { parameter }, cancellationToken);
                    }
                },
                cancellationToken);
        }

        /// <inheritdoc />
        public async Task DeleteAllMessages(CancellationToken cancellationToken)
        {
            await ExecuteWithRetryAndExceptionHandling(
                async delegate
                {
                    using (var connector = _sqlConnectorFactory.GetSqlConnector(ConnectionString))
                    {
                        await connector.OpenAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                        await connector.ExecuteNonQueryAsync("[CUDAPlugin].[DeleteAllMessages]", new SqlParameter[] { }, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                    }
                },
                cancellationToken);
        }

        /// <inheritdoc />
        public async Task<IEnumerable<IMessageWrapper>> GetMessages(CancellationToken cancellationToken)
        {
            return await ExecuteWithRetryAndExceptionHandling(
                async delegate
                {
                    var result = new List<IMessageWrapper>();
                    using (var connector = _sqlConnectorFactory.GetSqlConnector(ConnectionString))
                    {
                        await connector.OpenAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                        // The procedure takes no parameters and returns its rows through the
                        // reader, which ReadAsync on the connector advances one row at a time.
                        var reader = await connector.ExecuteReaderAsync("[CUDAPlugin].[GetMessages]", new SqlParameter[] { }, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                        while (await connector.ReadAsync(reader, cancellationToken).ConfigureAwait(continueOnCapturedContext: false))
                        {
                            // The strings start empty and are only replaced when the column holds
                            // a value, so a NULL column reaches the deserializer as an empty
                            // string.
                            var xmlCUDAinfo = string.Empty;
                            var xmlSource = string.Empty;
                            Guid? eventId = null;
                            if (!(await reader.IsDBNullAsync(reader.GetOrdinal("CUDAInfo"), cancellationToken)))
                            {
                                // The columns are read as SQL xml and turned back into their
                                // serialized text here.
                                xmlCUDAinfo = reader.GetSqlXml(reader.GetOrdinal("CUDAInfo")).Value;
                            }

                            if (!(await reader.IsDBNullAsync(reader.GetOrdinal("SourceId"), cancellationToken)))
                            {
                                xmlSource = reader.GetSqlXml(reader.GetOrdinal("SourceId")).Value;
                            }

                            if (!(await reader.IsDBNullAsync(reader.GetOrdinal("EventId"), cancellationToken)))
                            {
                                if (!await reader.IsDBNullAsync(reader.GetOrdinal("EventId"), cancellationToken))
                                {
                                    eventId = reader.GetGuid(reader.GetOrdinal("EventId"));
                                }
                            }

                            // The type passed here must match the type that was serialized on
                            // write. CUDAInfo and FQID correspond to the CudaInfo and SourceId
                            // parts.
                            var cudaInfoRes = DeserializeAlarmObject(xmlCUDAinfo, typeof(CUDAInfo));
                            var fqid = (FQID)DeserializeAlarmObject(xmlSource, typeof(FQID));

                            // A null or Guid.Empty id yields a plain MessageWrapper. For example,
                            // a row written with Guid.Empty by AddMessages comes back as
                            // MessageWrapper, while one written with a non-empty id comes back as
                            // ActionMessageWrapper with that id.
                            if (eventId != null && eventId.Value != Guid.Empty)
                            {
                                var item = new ActionMessageWrapper
                                {
                                    EventId = eventId.Value,
                                    CudaInfo = (CUDAInfo)cudaInfoRes,
                                    Source = _itemProvider.GetItem((FQID)fqid)
                                };
                                result.Add(item);
                            }
                            else
                            {
                                var item = new MessageWrapper
                                {
                                    CudaInfo = (CUDAInfo)cudaInfoRes,
                                    Source = _itemProvider.GetItem((FQID)fqid)
                                };
                                result.Add(item);
                            }
                        }
                    }

                    return result;
                },
                cancellationToken);
        }

        /// <inheritdoc />
        public async Task UpdateInterval(int intervalSecs, CancellationToken cancellationToken)
        {
            await ExecuteWithRetryAndExceptionHandling(
                async delegate
                {
                    using (var connector = _sqlConnectorFactory.GetSqlConnector(ConnectionString))
                    {
                        await connector.OpenAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

                        // The value is sent as given, in seconds; no range check is done here.
                        var parameter = new SqlParameter("@Interval", intervalSecs);
                        await connector.ExecuteNonQueryAsync("[CUDAPlugin].[UpdateInterval]", new SqlParameter[] { parameter }, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                    }
                },
                cancellationToken);
        }

        /// <summary>
        /// Uses the object's runtime type rather than a declared type, so subclasses serialize with
        /// their own members. The writer's text is returned after the flush.
        /// </summary>
        internal static async Task<string> SerializeMessagePart(object obj)
        {
            var xmlserial = new XmlSerializer(obj.GetType());
            using (var stringWriter = new StringWriter())
            {
                xmlserial.Serialize(stringWriter, obj);
                await stringWriter.FlushAsync().ConfigureAwait(false);
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// Returns an object typed as objectType; callers cast it to the expected type. The XML
        /// must have been produced for that same type.
        /// </summary>
        internal static object DeserializeAlarmObject(string serializationXml, Type objectType)
        {
            var xmlSerializer = new XmlSerializer(objectType);
            using (var stringReader = new StringReader(serializationXml))
            {
                var result = xmlSerializer.Deserialize(stringReader);
                return result;
            }
        }
    }
}
