using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.SqlServer.Server;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.Utils;

namespace VideoOS.Event.Server.DB.UserAndDeviceRightDbHandlers
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    public class IsPermittedByObjectListHandler
    {
	    public IsPermittedByObjectListHandler()
	    {
	    }

	    /// <summary>
	    /// Returns one flag per entry of objectIdList, in the same order: true only when the stored
	    /// procedure returned that item for the given SIDs on serverID. An empty objectIdList
	    /// yields an empty array.
	    /// </summary>
	    public bool[] IsPermittedByObjectList(string[] objectIdList, string[] sids, Guid serverID)
	    {
		    List<string> res = new List<string>();
		    using (var conn = DBConnectionManager.OpenConnection())
		    {
			    // A connection that did not open is reported as a connection fault rather than a
			    // read fault.
			    if (conn.State != ConnectionState.Broken && conn.State != ConnectionState.Closed)
			    {
				    using (SqlCommand command = new SqlCommand("[Central].[IsPermittedByObjectList]", conn))
				    {
					    command.CommandType = CommandType.StoredProcedure;

					    var paramSids = new SqlParameter("@sids", SqlDbType.Structured);
					    if (sids.Length > 0)
					    {
						    var metaData = new SqlMetaData("Sid", SqlDbType.NVarChar, 450); // this hardcoded length must be less or equal to the one used in the "Central.ReadIdentityEnterprise"-stored procedure.
						    // Long SIDs are only logged, not removed, so the request is still sent
						    // and fails in the database.
						    if (sids.Any(s => s.Length > 450))
						    {
							    Log.Error(this.GetType().Name, "SID larger than the supported 450 characters found. This will cause the database request to fail.");
						    }
						    var sidDataRecords = sids.Select(s => // data records. One per SID
							    {
								    var record = new SqlDataRecord(metaData); // use the shared metadata (a bit faster).
								    record.SetString(0, s);
								    return record;
							    }).
							    ToList();
						    paramSids.Value = sidDataRecords;
					    }
					    else
					    {
						    paramSids.Value = null; // special case. This will produce a NULL value to the database, and no table value will be used, which is acceptable, but rare for this stored-procedure.
                        }

					    command.Parameters.Add(paramSids);

                        var paramServerId = new SqlParameter("@serverId", SqlDbType.UniqueIdentifier);
					    paramServerId.Value = serverID;
					    command.Parameters.Add(paramServerId);

					    var paramItems = new SqlParameter("@items", SqlDbType.Structured);
					    if (objectIdList.Length > 0)
					    {
						    var metaData = new SqlMetaData("UniqueId", SqlDbType.UniqueIdentifier);
						    var objectIdsAsDataRecords = objectIdList.Select(s => // data records. One per guid
							    {
								    var record = new SqlDataRecord(metaData); // use the shared metadata (a bit faster).
								    // Each id must parse as a Guid; a malformed string throws
								    // FormatException here, outside the try block, so it is not
								    // wrapped in AlarmServiceFaultException.
								    record.SetGuid(0, new Guid(s));
								    return record;
							    }).
							    ToList();
						    paramItems.Value = objectIdsAsDataRecords;
					    }
					    else
					    {
						    paramItems.Value = null; // special case. This will produce a NULL value to the database, and no table value will be used, which is acceptable, but rare for this stored-procedure.
                        }

					    command.Parameters.Add(paramItems);
					    try
					    {
						    using (SqlDataReader reader = command.ExecuteReader())
						    {
							    while (reader.Read())
							    {
								    try
								    {
									    if (!reader.IsDBNull(reader.GetOrdinal("ItemID")))
									    {
										    string value = reader.GetSqlGuid(reader.GetOrdinal("ItemID")).ToString();
										    if (value != null)
										    {
											    res.Add(value);
										    }
									    }
								    }
								    catch (Exception ex)
								    {
									    Log.Error(this.GetType().Name, "Reading permission from database failed. Exception: " + ex.Message);
									    // Thrown inside the outer try; the outer catch rethrows it
									    // unchanged so the error is logged only once.
									    throw new AlarmServiceFaultException("Reading user permission failed", AlarmFaultType.Read);
								    }
							    }
						    }
					    }
					    catch (Exception ex)
					    {
						    if (ex is AlarmServiceFaultException)
							    throw;

						    Log.Error(this.GetType().Name, "Reading user permissions from database failed. Exception: " + ex.Message);
						    throw new AlarmServiceFaultException("Reading user permissions failed", AlarmFaultType.Read);
					    }
				    }
			    }
			    else
			    {
				    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection); 
			    }
		    }

		    // Built after the connection is disposed, so the reader and connection are released
		    // before the result mapping runs.
		    bool[] retVal = new bool[objectIdList.Length];
		    for (int i = 0; i < objectIdList.Length; i++)
		    {
			    // Each id is normalised through Guid before the ordinal comparison against
			    // SqlGuid.ToString() output, so case and braces in the input do not matter.
			    if (res.Contains(new Guid(objectIdList[i]).ToString()))
			    {
				    retVal[i] = true;
			    }
			    else
			    {
				    retVal[i] = false;
			    }
		    }

		    return retVal;
	    }
    }
}
