/*
 * Stores and loads alarm snapshots through three stored procedures in the Central schema. Each
 * method opens its own connection from DBConnectionManager, refuses to run when that connection is
 * Broken or Closed, binds typed parameters and runs a single procedure. The two Read overloads
 * look snapshots up by an integer alarm id or by a Guid header id. Both receive the whole list as
 * one XML output parameter, which DataContractSerializer turns into a SnapshotList. Write flattens
 * one Snapshot and its FQID into seventeen scalar parameters. Every failure is logged and reaches
 * callers as an AlarmServiceFaultException whose fault type tells whether connecting, reading,
 * deserializing or writing failed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.EventServer.Utils;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// Holds no fields, so each call is independent and opens, uses and disposes its own
    /// connection.
    /// </summary>
    public class SnapshotsHandler
    {
        /// <summary>
        /// Initializes a new instance of the SnapshotsHandler class.
        /// </summary>
        public SnapshotsHandler()
        {
        }

        public SnapshotList Read(int id)
        {
            SnapshotList snapshotList = null;

            using (SqlConnection mastersqlConnection = DBConnectionManager.OpenConnection())
            {
                // Broken and Closed are the only states treated as unusable. In either of them a
                // DbConnection fault is thrown without running the procedure.
                if ((mastersqlConnection.State != ConnectionState.Broken) && (mastersqlConnection.State != ConnectionState.Closed))
                {
                    SqlCommand sqlcommand = new SqlCommand("[Central].[GetSnapshotsByAlarmId]", mastersqlConnection);
                    sqlcommand.CommandType = CommandType.StoredProcedure;

                    // A size of -1 declares the Xml output as unlimited in length, so a long
                    // snapshot list is not cut short.
                    SqlParameter[] parameters = new SqlParameter[]
                    {
                        new SqlParameter("@id", SqlDbType.Int),
                        new SqlParameter("@output", SqlDbType.Xml, -1)
                    };

                    parameters[0].Value = id;
                    // The output direction must be set before execution, or SqlClient would send
                    // @output as an input and never fill it.
                    parameters[1].Direction = ParameterDirection.Output;

                    sqlcommand.Parameters.AddRange(parameters);

                    try
                    {
                        // The result comes back in the @output XML parameter, not in the rows.
                        // Output parameters are only filled once the reader is closed, so the
                        // value is read inside the using block only after the reader has been
                        // closed.
                        using (SqlDataReader reader = sqlcommand.ExecuteReader())
                        {
                            reader.Close();
                            DataContractSerializer serializer = new DataContractSerializer(typeof(SnapshotList));
                            // ReadObject reads from a stream, so the XML string is re-encoded as
                            // UTF-8 bytes in memory before deserializing.
                            using (MemoryStream ms = new MemoryStream(UTF8Encoding.UTF8.GetBytes((string)parameters[1].Value)))
                            {
                                try
                                {
                                    snapshotList = (SnapshotList)serializer.ReadObject(ms);
                                }
                                catch (SerializationException e)
                                {
                                    Log.Error("SnapshotsHandler", "Failed to deserialize snapshot from database. Exception: " + e.Message);
                                    // A malformed XML document becomes a Serialization fault. The
                                    // outer catch lets it pass unchanged.
                                    throw new AlarmServiceFaultException("Reading snapshot failed", AlarmFaultType.Serialization);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Faults raised above keep their own fault type instead of being
                        // relabelled as Read faults. Any other exception, such as a SqlException
                        // from ExecuteReader, is logged with the id and becomes a Read fault.
                        if (e is AlarmServiceFaultException) throw;

                        Log.Error("SnapshotHandler", "Failed to read snapshots from database with id = " + id.ToString(CultureInfo.InvariantCulture) + ". Exception: " + e.Message);
                        throw new AlarmServiceFaultException("Reading snapshots failed", AlarmFaultType.Read);
                    }
                }
                else
                {
                    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection);
                }
            }
            return snapshotList;
        }

        public SnapshotList Read(Guid id)
        {
            SnapshotList snapshotList = null;

            using (SqlConnection mastersqlConnection = DBConnectionManager.OpenConnection())
            {
                if ((mastersqlConnection.State != ConnectionState.Broken) && (mastersqlConnection.State != ConnectionState.Closed))
                {
                    SqlCommand sqlcommand = new SqlCommand("[Central].[GetSnapshotsByHeaderId]", mastersqlConnection);
                    sqlcommand.CommandType = CommandType.StoredProcedure;

                    SqlParameter[] parameters = new SqlParameter[]
                    {
                        new SqlParameter("@id", SqlDbType.NVarChar, 40),
                        new SqlParameter("@output", SqlDbType.Xml, -1)
                    };
                    // Guid.ToString() gives the 36-character hyphenated form, which fits the
                    // NVarChar(40) parameter.
                    parameters[0].Value = id.ToString();

                    parameters[1].Direction = ParameterDirection.Output;

                    sqlcommand.Parameters.AddRange(parameters);

                    try
                    {
                        using (SqlDataReader reader = sqlcommand.ExecuteReader())
                        {
                            reader.Close();
                            DataContractSerializer serializer = new DataContractSerializer(typeof(SnapshotList));

                            // Deserialization only runs when the output is a string. Otherwise
                            // snapshotList stays null and is returned as null, not raised as a
                            // fault.
                            if (parameters[1] != null && parameters[1].Value != null && parameters[1].Value is string)
                            {
                                using (MemoryStream ms = new MemoryStream(UTF8Encoding.UTF8.GetBytes((string)parameters[1].Value)))
                                {
                                    try
                                    {
                                        snapshotList = (SnapshotList)serializer.ReadObject(ms);
                                    }
                                    catch (SerializationException e)
                                    {
                                        Log.Error("SnapshotsHandler", "Failed to deserialize snapshot from database. Exception: " + e.Message);
                                        throw new AlarmServiceFaultException("Reading snapshot failed", AlarmFaultType.Serialization);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // As in the integer overload, Serialization faults pass through, and
                        // anything else is logged and turned into a Read fault.
                        if (e is AlarmServiceFaultException) throw;

                        Log.Error("SnapshotHandler", "Failed to read snapshots from database with id = " + id.ToString() + ". Exception: " + e.Message);
                        throw new AlarmServiceFaultException("Reading snapshots failed", AlarmFaultType.Read);
                    }
                }
                else
                {
                    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection);
                }
            }
            return snapshotList;
        }

        /// <summary>
        /// Attaches one snapshot to the record identified by id through AttachSnapshot. Values are
        /// bound by array position, so the parameter list below and the index assignments that
        /// follow must stay in the same order.
        /// </summary>
        public void Write(Guid id, Snapshot snapshot)
        {
            using (SqlConnection mastersqlConnection = DBConnectionManager.OpenConnection())
            {
                if ((mastersqlConnection.State != ConnectionState.Broken) && (mastersqlConnection.State != ConnectionState.Closed))
                {
                    SqlCommand sqlcommand = new SqlCommand("[Central].[AttachSnapshot]", mastersqlConnection);
                    sqlcommand.CommandType = CommandType.StoredProcedure;

                    SqlParameter[] parameters = new SqlParameter[]
                    {
                        new SqlParameter("@id", SqlDbType.NVarChar, 40),
                        new SqlParameter("@HasOverLay", SqlDbType.TinyInt),
                        new SqlParameter("@Height", SqlDbType.Int),
                        new SqlParameter("@Image", SqlDbType.VarBinary, -1),
                        new SqlParameter("@Path", SqlDbType.NVarChar, 128),
                        new SqlParameter("@SizeInBytes", SqlDbType.Int),
                        new SqlParameter("@TimeOffset", SqlDbType.Int),
                        new SqlParameter("@Width", SqlDbType.Int),
                        new SqlParameter("@FolderType", SqlDbType.Int),
                        new SqlParameter("@Kind", SqlDbType.NVarChar, 128),
                        new SqlParameter("@ObjectId", SqlDbType.NVarChar, 128),
                        new SqlParameter("@ObjectString", SqlDbType.NVarChar, 128),
                        new SqlParameter("@ParentId", SqlDbType.NVarChar, 40),
                        new SqlParameter("@SeverId", SqlDbType.NVarChar, 40),
                        new SqlParameter("@ServerType", SqlDbType.NVarChar, 128),
                        new SqlParameter("@ServerHostname", SqlDbType.NVarChar, 128),
                        new SqlParameter("@ServerScheme", SqlDbType.NVarChar, 128)
                    };

                    // Optional fields are assigned only when present. The others keep a null
                    // Value, which SqlClient treats as not supplied, so AttachSnapshot's own
                    // parameter defaults apply to them.
                    parameters[0].Value = id.ToString();
                    // The boolean overlay flag is stored as TinyInt 1 or 0.
                    if (snapshot.HasOverlay)
                    {
                        parameters[1].Value = 1;
                    }
                    else
                    {
                        parameters[1].Value = 0;
                    }
                    parameters[2].Value = snapshot.Height;

                    if (snapshot.Image != null)
                    {
                        // The parameter was declared with size -1 (max). Setting Size to the exact
                        // byte count sends the whole image; with no image the parameter stays
                        // unset.
                        parameters[3].Size = snapshot.Image.Length;
                        parameters[3].Value = snapshot.Image;
                    }

                    if (snapshot.Path != null)
                    {
                        parameters[4].Value = snapshot.Path;
                    }

                    parameters[5].Value = snapshot.SizeInBytes;
                    parameters[6].Value = snapshot.TimeOffset;
                    parameters[7].Value = snapshot.Width;

                    // With no FQID, parameters 8 to 16 all stay unset. Guid.Empty counts as absent
                    // too: an FQID with an empty ObjectId and an ObjectIdString of "cam1" sends
                    // only @ObjectString.
                    if (snapshot.FQID != null)
                    {
                        // FolderType is an enum and is stored as its integer value.
                        parameters[8].Value = (int)snapshot.FQID.FolderType;
                        if (snapshot.FQID.Kind != Guid.Empty)
                        {
                            parameters[9].Value = snapshot.FQID.Kind.ToString();
                        }
                        if (snapshot.FQID.ObjectId != Guid.Empty)
                        {
                            parameters[10].Value = snapshot.FQID.ObjectId.ToString();
                        }
                        if (snapshot.FQID.ObjectIdString != null)
                        {
                            parameters[11].Value = snapshot.FQID.ObjectIdString;
                        }
                        if (snapshot.FQID.ParentId != Guid.Empty)
                        {
                            parameters[12].Value = snapshot.FQID.ParentId.ToString();
                        }
                        // With no ServerId, the four server parameters (13 to 16) stay unset even
                        // when other FQID fields are sent.
                        if (snapshot.FQID.ServerId != null)
                        {
                            if (snapshot.FQID.ServerId.Id != Guid.Empty)
                            {
                                parameters[13].Value = snapshot.FQID.ServerId.Id.ToString();
                            }
                            if (snapshot.FQID.ServerId.ServerType != null)
                            {
                                parameters[14].Value = snapshot.FQID.ServerId.ServerType;
                            }
                            if (snapshot.FQID.ServerId.ServerHostname != null)
                            {
                                parameters[15].Value = snapshot.FQID.ServerId.ServerHostname;
                            }
                            if (snapshot.FQID.ServerId.ServerScheme != null)
                            {
                                parameters[16].Value = snapshot.FQID.ServerId.ServerScheme;
                            }
                        }
                    }

                    sqlcommand.Parameters.AddRange(parameters);

                    try
                    {
                        // The affected-row count is not checked. Only an exception counts as
                        // failure, and it is logged with the id and surfaced as a DbWrite fault.
                        sqlcommand.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        Log.Error("SnapshotsHandler", "Failed to write alarm snapshot to database with id = " + id.ToString() + ". Exception: " + e.Message);
                        throw new AlarmServiceFaultException("Attaching snapshot failed", AlarmFaultType.DbWrite);
                    }
                }
                else
                {
                    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection);
                }
            }
        }
    }
}
