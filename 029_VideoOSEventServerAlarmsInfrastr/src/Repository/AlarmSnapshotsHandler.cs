/*
 * Reads and writes alarm snapshots through stored procedures. Each call runs inside the retryable
 * connection helper of DBConnectionManager.SqlConnectionManager. Reading sends the alarm id and a
 * paging window, gets the whole result back as one XML output parameter, and deserializes it with
 * DataContractSerializer into a SnapshotList. Writing flattens a Snapshot, its optional FQID and
 * that FQID's optional server id into a fixed array of typed parameters. Both methods log any
 * failure and rethrow it as an AlarmServiceFaultException whose fault type depends on the failure,
 * and the class keeps no state besides the logger.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Platform.Data;
using VideoOS.Utilities.Database;
using System.Data.Common;
using System.IO;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository
{
    public class AlarmSnapshotsHandler : IAlarmSnapshotsHandler
    {
        readonly ILogger _logger;
        public AlarmSnapshotsHandler(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Returns at most maxCount snapshots for the alarm id, starting at startIndex, or null
        /// when the procedure leaves the XML output empty.
        /// </summary>
        public async Task<SnapshotList> ReadAsync(Guid id, int startIndex, int maxCount)
        {
            try
            {
                return await DBConnectionManager.SqlConnectionManager.ExecuteRetryableAsync(async connection =>
                {
                    using (var cmd = await connection.CreateCommandAsync("[Central].[GetSnapshotsByHeaderId]"))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        // The Guid goes in as its default 36-character text form, which fits the
                        // 40-character parameter.
                        cmd.AddParameter("@id", SqlDbType.NVarChar, 40, id.ToString());
                        cmd.AddParameter("@from", SqlDbType.Int, startIndex);
                        cmd.AddParameter("@count", SqlDbType.Int, maxCount);

                        // A size of -1 is the usual marker for an unbounded value, so the XML is
                        // not cut to a fixed length.
                        var outputParameter = new DatabaseParameter("@output", SqlDbType.Xml, -1) { Direction = ParameterDirection.Output };
                        cmd.AddParameter(outputParameter);
                        
                        // The reader is opened and disposed at once without reading rows. ADO.NET
                        // only fills output parameters once the reader is closed, so
                        // outputParameter.Value must be read after this block and not inside it.
                        using (await cmd.ExecuteReaderAsync())
                        {
                        }
                        {
                            // This bare block only scopes the serializer and the XML handling; it
                            // runs after the reader above is disposed.
                            var dcs = new DataContractSerializer(typeof(SnapshotList));

                            // A NULL output comes back as a non-string value, so this test fails
                            // and the lambda falls through to return null.
                            if (outputParameter.Value is string xml)
                            {
                                // The serializer reads a stream, so the XML text is re-encoded as
                                // UTF-8 bytes in memory.
                                using (var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
                                {
                                    return (SnapshotList)dcs.ReadObject(memoryStream);
                                }
                            }
                        }
                    }

                    return null;
                });
            }
            catch (SerializationException e)
            {
                // This catch is listed before the general one so that malformed XML is reported as
                // FailedToFetchSnapshot. Every other error, including database errors that the
                // retry helper lets through, becomes ReadSnapshotsFromDBFailed below.
                _logger.LogError("Failed to deserialize snapshot from database. Exception: " + e.Message);
                throw new AlarmServiceFaultException("Reading snapshot failed", AlarmFaultType.FailedToFetchSnapshot);
            }
            catch (Exception e)
            {
                _logger.LogError("Failed to read snapshots from database with id = " + id + ". Exception: " + e.Message);
                throw new AlarmServiceFaultException("Reading snapshots failed", AlarmFaultType.ReadSnapshotsFromDBFailed);
            }
        }

        /// <summary>
        /// Stores one snapshot against the alarm id through AttachSnapshot and returns nothing. Any
        /// exception is logged and rethrown as WriteToDBFailed.
        /// </summary>
        public async Task WriteAsync(Guid id, Snapshot snapshot)
        {
            try
            {
                await DBConnectionManager.SqlConnectionManager.ExecuteRetryableAsync(async connection =>
                {
                    using (var cmd = await connection.CreateCommandAsync("[Central].[AttachSnapshot]"))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        // The values below are assigned by array index, so the order of this array
                        // must match indexes 0 to 16. A parameter whose source is null or
                        // Guid.Empty is never assigned and goes out with whatever default
                        // DatabaseParameter holds.
                        var ps = new DatabaseParameter[]
                            {
                            new DatabaseParameter("@id", SqlDbType.NVarChar, 40),
                            new DatabaseParameter("@HasOverLay", SqlDbType.TinyInt),
                            new DatabaseParameter("@Height", SqlDbType.Int),
                            new DatabaseParameter("@Image", SqlDbType.VarBinary, -1),
                            new DatabaseParameter("@Path", SqlDbType.NVarChar, 128),
                            new DatabaseParameter("@SizeInBytes", SqlDbType.Int),
                            new DatabaseParameter("@TimeOffset", SqlDbType.Int),
                            new DatabaseParameter("@Width", SqlDbType.Int),
                            new DatabaseParameter("@FolderType", SqlDbType.Int),
                            new DatabaseParameter("@Kind", SqlDbType.NVarChar, 128),
                            new DatabaseParameter("@ObjectId", SqlDbType.NVarChar, 128),
                            new DatabaseParameter("@ObjectString", SqlDbType.NVarChar, 128),
                            new DatabaseParameter("@ParentId", SqlDbType.NVarChar, 40),
                            new DatabaseParameter("@SeverId", SqlDbType.NVarChar, 40),
                            new DatabaseParameter("@ServerType", SqlDbType.NVarChar, 128),
                            new DatabaseParameter("@ServerHostname", SqlDbType.NVarChar, 128),
                            new DatabaseParameter("@ServerScheme", SqlDbType.NVarChar, 128)
                            };
                        ps[0].Value = id.ToString();
                        // The bool is stored as the TinyInt values 1 or 0.
                        ps[1].Value = snapshot.HasOverlay ? 1 : 0;
                        ps[2].Value = snapshot.Height;
                        if (snapshot.Image != null)
                        {
                            // The size is replaced by the real byte length. For example, a
                            // 20000-byte image gets Size 20000. With a null image, the -1 size
                            // stays and no value is set.
                            ps[3].Size = snapshot.Image.Length;
                            ps[3].Value = snapshot.Image;
                        }
                        if (snapshot.Path != null)
                        {
                            ps[4].Value = snapshot.Path;
                        }
                        ps[5].Value = snapshot.SizeInBytes;
                        ps[6].Value = snapshot.TimeOffset;
                        ps[7].Value = snapshot.Width;

                        // Without an FQID, parameters 8 to 16 all stay unassigned. Inside it,
                        // Guid.Empty ids are treated the same as missing values.
                        if (snapshot.FQID != null)
                        {
                            // The folder type enum is sent as its integer value.
                            ps[8].Value = (int)snapshot.FQID.FolderType;
                            if (snapshot.FQID.Kind != Guid.Empty)
                            {
                                ps[9].Value = snapshot.FQID.Kind.ToString();
                            }
                            if (snapshot.FQID.ObjectId != Guid.Empty)
                            {
                                ps[10].Value = snapshot.FQID.ObjectId.ToString();
                            }
                            if (snapshot.FQID.ObjectIdString != null)
                            {
                                ps[11].Value = snapshot.FQID.ObjectIdString;
                            }
                            if (snapshot.FQID.ParentId != Guid.Empty)
                            {
                                ps[12].Value = snapshot.FQID.ParentId.ToString();
                            }

                            if (snapshot.FQID.ServerId != null)
                            {
                                if (snapshot.FQID.ServerId.Id != Guid.Empty)
                                {
                                    ps[13].Value = snapshot.FQID.ServerId.Id.ToString();
                                }
                                if (snapshot.FQID.ServerId.ServerType != null)
                                {
                                    ps[14].Value = snapshot.FQID.ServerId.ServerType;
                                }
                                if (snapshot.FQID.ServerId.ServerHostname != null)
                                {
                                    ps[15].Value = snapshot.FQID.ServerId.ServerHostname;
                                }
                                if (snapshot.FQID.ServerId.ServerScheme != null)
                                {
                                    ps[16].Value = snapshot.FQID.ServerId.ServerScheme;
                                }
                            }
                        }
                        // Parameters are attached only after every value has been assigned, then
                        // the procedure runs without reading any result.
                        cmd.AddParameters(ps);
                        await cmd.ExecuteNonQueryAsync();
                    }
                });
            }
            catch (Exception e)
            {
                _logger.LogError("Failed to write alarm snapshot to database with id = " + id + ". Exception: " + e.Message);
                throw new AlarmServiceFaultException("Attaching snapshot failed", AlarmFaultType.WriteToDBFailed);
            }
        }
    }
}
