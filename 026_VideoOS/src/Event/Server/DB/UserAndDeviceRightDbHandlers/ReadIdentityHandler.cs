/*
 * Looks up one identity record by name or SID for a server through the ReadIdentityEnterprise
 * stored procedure. It also asks IdentityExistsEnterprise for a yes/no answer about a set of SIDs
 * on a server. Each method opens its own connection through DBConnectionManager and refuses a
 * Broken or Closed one with a DbConnection fault. Any other database or column-read failure is
 * logged and turned into an AlarmServiceFaultException of type Read. The two methods share no
 * state and can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.DB.Utils;
using VideoOS.EventServer.Utils;

namespace VideoOS.Event.Server.DB.UserAndDeviceRightDbHandlers
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    public class ReadIdentityHandler
    {
	    public ReadIdentityHandler()
	    {
	    }

	    /// <summary>
	    /// Returns null when the procedure yields no row. Otherwise only the first row is mapped
	    /// and any further rows are ignored, and a NULL column leaves the matching UserId property
	    /// at its default.
	    /// </summary>
	    public virtual UserId ReadIdentity(string nameOrSid, Guid serverId)
	    {
		    UserId userId = null;
		    using (var conn = DBConnectionManager.OpenConnection())
		    {
			    // A connection in state Broken or Closed cannot run the command, so the call fails
			    // at once with a DbConnection fault rather than a Read fault.
			    if (conn.State != ConnectionState.Broken && conn.State != ConnectionState.Closed)
			    {
				    SqlCommand command = new SqlCommand("[Central].[ReadIdentityEnterprise]", conn);
				    command.CommandType = CommandType.StoredProcedure;
				    SqlParameter[] parameters = new SqlParameter[]
					    {
						    new SqlParameter("@identity", SqlDbType.NVarChar),
						    new SqlParameter("@serverid", SqlDbType.UniqueIdentifier)
					    };

				    parameters[0].Value = nameOrSid;
				    parameters[1].Value = serverId;
				    command.Parameters.AddRange(parameters);
				    try
				    {
					    using (SqlDataReader reader = command.ExecuteReader())
					    {
						    if (reader.Read())
						    {
							    // Type starts as UnknownIdentityType, so a row whose Type column
							    // is NULL still yields a defined value.
							    userId = new UserId() {Type = UserIdType.UnknownIdentityType};
							    // Any failure while reading columns is logged and wrapped as a
							    // Read fault here, for example GetOrdinal throwing because a named
							    // column is missing from the result set.
							    try
							    {
								    if (!reader.IsDBNull(reader.GetOrdinal("SID")))
								    {
									    string value = reader.GetString(reader.GetOrdinal("SID"));
									    if (value != null)
									    {
										    userId.Sid = value;
									    }
								    }

								    if (!reader.IsDBNull(reader.GetOrdinal("Name")))
								    {
									    string value = reader.GetString(reader.GetOrdinal("Name"));
									    if (value != null)
									    {
										    userId.Name = value;
									    }
								    }

								    if (!reader.IsDBNull(reader.GetOrdinal("DisplayName")))
								    {
									    string value = reader.GetString(reader.GetOrdinal("DisplayName"));
									    if (value != null)
									    {
										    userId.DisplayName = value;
									    }
								    }

                                    if (!reader.IsDBNull(reader.GetOrdinal("ID")))
								    {
									    Guid value = reader.GetGuid(0);
									    userId.Guid = value;
								    }

								    if (!reader.IsDBNull(reader.GetOrdinal("Type")))
								    {
									    var value = reader.GetGuid(4);
									    userId.Type = UserIdTypeConstants.ConvertFromConstant(value);
								    }
							    }
							    catch (Exception ex)
							    {
								    Log.Error(this.GetType().Name, "Reading user from database failed. Exception: " + ex.Message);
								    throw new AlarmServiceFaultException("Reading user failed", AlarmFaultType.Read);
							    }
						    }
					    }
				    }
				    catch (Exception ex)
				    {
					    // A fault already raised by the inner catch is rethrown unchanged, so it
					    // is not logged and wrapped a second time; any other error, such as from
					    // ExecuteReader, is wrapped below.
					    if (ex is AlarmServiceFaultException)
						    throw;
					    Log.Error(this.GetType().Name, "Reading user from database failed. Exception: " + ex.Message);
					    throw new AlarmServiceFaultException("Reading user failed", AlarmFaultType.Read);
				    }
			    }
			    else
			    {
				    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection); 
			    }
		    }
            return userId;
	    }

	    public virtual bool IdentityExists(string[] sids, Guid serverId)
	    {
		    // Builds the @sids XML by hand, escaping each SID with SecurityElement.Escape so
		    // characters such as & and < stay valid XML. For example {"a&b"} becomes
		    // <SIDs><SID>a&amp;b</SID></SIDs>, and an empty array gives <SIDs></SIDs>.
		    string sidString = "<SIDs>";
		    foreach (string sid in sids)
		    {
			    sidString = sidString + "<SID>" + System.Security.SecurityElement.Escape(sid) + "</SID>";
		    }

		    sidString = sidString + "</SIDs>";
		    using (var conn = DBConnectionManager.OpenConnection())
		    {
			    if (conn.State != ConnectionState.Broken && conn.State != ConnectionState.Closed)
			    {
				    SqlCommand command = new SqlCommand("[Central].[IdentityExistsEnterprise]", conn);
				    command.CommandType = CommandType.StoredProcedure;
				    SqlParameter[] parameters = new SqlParameter[]
					    {
						    new SqlParameter("@sids", SqlDbType.Xml),
						    new SqlParameter("@serverid", SqlDbType.UniqueIdentifier),
						    new SqlParameter("@result", SqlDbType.TinyInt)
					    };
				    parameters[0].Value = sidString;
				    parameters[1].Value = serverId;
				    // @result is an output parameter, so its value can only be read after
				    // ExecuteNonQuery has run.
				    parameters[2].Direction = ParameterDirection.Output;
				    command.Parameters.AddRange(parameters);
				    try
				    {
					    command.ExecuteNonQuery();
					    // The tinyint output is converted through its invariant string form, so
					    // only 1 counts as true and 0 or any other number gives false. A NULL
					    // output cannot be parsed, so that case surfaces as a Read fault through
					    // the catch below.
					    int result = Int32.Parse(parameters[2].Value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
					    return result == 1;
				    }
				    catch (Exception ex)
				    {
					    Log.Error("IdentityExists", "Identity exists in database failed. Exception: " + ex.Message);
					    throw new AlarmServiceFaultException("Identity exists failed", AlarmFaultType.Read);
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
