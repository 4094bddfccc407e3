/*
 * Fetches lists of user identities from stored procedures: those permitted on a list of object
 * ids, those permitted by a type guid (optionally together with a set of server ids), and all
 * users, either overall or on a set of servers. Every public method follows the same sequence:
 * open a connection from DBConnectionManager, reject a Broken or Closed state with a DbConnection
 * fault, pass any id arrays as XML built by ToXmlConverters.IdsToXml, then map each result row
 * through ReadUser. A failure on any row aborts the whole call with a Read fault, so callers never
 * receive a partial list. The class holds no state, and its instance and static methods are
 * independent of each other.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.DB.Utils;
using VideoOS.EventServer.Utils;

namespace VideoOS.Event.Server.DB.UserAndDeviceRightDbHandlers
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    public class UsersPermittedByHandler
    {
	    public UsersPermittedByHandler()
	    {
	    }

	    /// <summary>
	    /// Returns one UserId per row in the order the procedure returns them. Duplicates are kept
	    /// as returned, and an empty result gives an empty list rather than null.
	    /// </summary>
	    public List<UserId> GetUsersPermittedByObjectList(string[] objectIdList)
	    {
		    List<UserId> res = new List<UserId>();
		    using (var conn = DBConnectionManager.OpenConnection())
		    {
			    if (conn.State != ConnectionState.Broken && conn.State != ConnectionState.Closed)
			    {
				    SqlCommand command = new SqlCommand("[Central].[UsersPermittedByItemListEnterprise]", conn);
				    command.CommandType = CommandType.StoredProcedure;
				    SqlParameter[] parameters = new SqlParameter[]
					    {
						    new SqlParameter("@items", SqlDbType.Xml)
					    };
				    // The object id strings go through ToXmlConverters.IdsToXml, and the result is
				    // sent as the single XML parameter @items.
				    parameters[0].Value = ToXmlConverters.IdsToXml(objectIdList);
				    command.Parameters.AddRange(parameters);
				    try
				    {
					    using (SqlDataReader reader = command.ExecuteReader())
					    {
						    while (reader.Read())
						    {
							    try
							    {
								    // A mapping failure inside ReadUser, such as a column missing
								    // from this procedure's result set, is logged and raised as a
								    // Read fault, which ends the loop.
								    res.Add(ReadUser(reader));
							    }
							    catch (Exception ex)
							    {
								    Log.Error("UsersPermittedByDeviceListHandler", "Reading permission from database failed. Exception: " + ex.Message);
								    throw new AlarmServiceFaultException("Reading user permission failed", AlarmFaultType.Read);
							    }
						    }
					    }
				    }
				    catch (Exception ex)
				    {
					    // An existing AlarmServiceFaultException is rethrown as is, so the per-row
					    // fault is neither logged twice nor replaced by the outer message. Errors
					    // from ExecuteReader or Read are wrapped here instead.
					    if (ex is AlarmServiceFaultException)
						    throw;
					    Log.Error("UsersPermittedByDeviceListHandler", "Reading user permissions from database failed. Exception: " + ex.Message);
					    throw new AlarmServiceFaultException("Reading user permissions failed", AlarmFaultType.Read);
				    }
			    }
			    else
			    {
				    // The throw happens inside the using block, so the connection is still
				    // disposed before the exception leaves the method.
				    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection); 
			    }
		    }
            return res;
	    }

	    /// <summary>
	    /// This overload queries UsersPermittedByTypeEnterprise with only the type guid and passes
	    /// no server ids.
	    /// </summary>
	    public List<UserId> GetUsersPermittedByType(Guid kind)
	    {
		    List<UserId> users = new List<UserId>();
		    using (var conn = DBConnectionManager.OpenConnection())
		    {
			    if (conn.State != ConnectionState.Broken && conn.State != ConnectionState.Closed)
			    {
				    SqlCommand command = new SqlCommand("[Central].[UsersPermittedByTypeEnterprise]", conn);
				    command.CommandType = CommandType.StoredProcedure;
				    SqlParameter[] parameters = new SqlParameter[]
					    {
						    new SqlParameter("@type", SqlDbType.UniqueIdentifier)
					    };
				    parameters[0].Value = kind;
				    command.Parameters.AddRange(parameters);
				    try
				    {
					    using (SqlDataReader reader = command.ExecuteReader())
					    {
						    while (reader.Read())
						    {
							    try
							    {
								    users.Add(ReadUser(reader));
							    }
							    catch (Exception ex)
							    {
								    Log.Error("UsersPermittedByDeviceListHandler", "Reading permission from database failed. Exception: " + ex.Message);
								    throw new AlarmServiceFaultException("Reading user permission failed", AlarmFaultType.Read);
							    }
						    }
					    }
				    }
				    catch (Exception ex)
				    {
					    if (ex is AlarmServiceFaultException)
						    throw;
					    Log.Error("UsersPermittedByDeviceListHandler", "Reading user permissions from database failed. Exception: " + ex.Message);
					    throw new AlarmServiceFaultException("Reading user permissions failed", AlarmFaultType.Read);
				    }
			    }
			    else
			    {
				    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection); 
			    }
		    }
		    return users;
	    }
	    
	    public List<UserId> GetUsersPermittedByType(Guid kind, string[] serverIds)
	    {
		    List<UserId> users = new List<UserId>();
		    using (var conn = DBConnectionManager.OpenConnection())
		    {
			    if (conn.State != ConnectionState.Broken && conn.State != ConnectionState.Closed)
			    {
				    SqlCommand command = new SqlCommand("[Central].[UsersPermittedByTypeOnServerEnterprise]", conn);
				    command.CommandType = CommandType.StoredProcedure;
				    SqlParameter[] parameters = new SqlParameter[]
					    {
						    new SqlParameter("@type", SqlDbType.UniqueIdentifier),
						    new SqlParameter("@serverId", SqlDbType.Xml)
					    };

				    parameters[0].Value = kind;
				    parameters[1].Value = ToXmlConverters.IdsToXml(serverIds);
				    command.Parameters.AddRange(parameters);
				    try
				    {
					    using (SqlDataReader reader = command.ExecuteReader())
					    {
						    while (reader.Read())
						    {
							    try
							    {
								    users.Add(ReadUser(reader));
							    }
							    catch (Exception ex)
							    {
								    Log.Error("UsersPermittedByDeviceListHandler", "Reading permission from database failed. Exception: " + ex.Message);
								    throw new AlarmServiceFaultException("Reading user permission failed", AlarmFaultType.Read);
							    }
						    }
					    }
				    }
				    catch (Exception ex)
				    {
					    if (ex is AlarmServiceFaultException)
						    throw;
					    Log.Error("UsersPermittedByDeviceListHandler", "Reading user permissions from database failed. Exception: " + ex.Message);
					    throw new AlarmServiceFaultException("Reading user permissions failed", AlarmFaultType.Read);
				    }
			    }
			    else
			    {
				    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection); 
			    }
		    }
		    
	        return users;
	    }

	    /// <summary>
	    /// Static, so it needs no instance. The result is a read-only wrapper over the list built
	    /// here, so callers cannot add or remove entries.
	    /// </summary>
	    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Must be method")]
	    public static ReadOnlyCollection<UserId> GetAllUsers()
	    {
		    List<UserId> users = new List<UserId>();
		    using (var conn = DBConnectionManager.OpenConnection())
		    {
			    if (conn.State != ConnectionState.Broken && conn.State != ConnectionState.Closed)
			    {
				    using (SqlCommand command = new SqlCommand("[Central].[GetAllUsers]", conn))
				    {
					    command.CommandType = CommandType.StoredProcedure;
					    try
					    {
						    using (SqlDataReader reader = command.ExecuteReader())
						    {
							    // Rows are read until the reader is exhausted and no filtering
							    // happens here, so the collection holds exactly what GetAllUsers
							    // returns, mapped by ReadUser.
							    while (reader.Read())
							    {
								    try
								    {
									    users.Add(ReadUser(reader));
								    }
								    catch (Exception ex)
								    {
									    Log.Error("GetAllUsers", "Reading users from database failed. Exception: " + ex.Message);
									    throw new AlarmServiceFaultException("Reading users failed", AlarmFaultType.Read);
								    }
							    }
						    }
					    }
					    catch (Exception ex)
					    {
						    if (ex is AlarmServiceFaultException)
							    throw;
						    Log.Error("GetAllUsers", "Reading users from database failed. Exception: " + ex.Message);
						    throw new AlarmServiceFaultException("Reading users failed", AlarmFaultType.Read);
					    }
				    }
			    }
			    else
			    {
				    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection); 
			    }
		    }
		    return users.AsReadOnly();
	    }

	    public static ReadOnlyCollection<UserId> GetAllUsersOnServer(string[] serverIds)
	    {
		    List<UserId> users = new List<UserId>();
		    using (var conn = DBConnectionManager.OpenConnection())
		    {
			    if (conn.State != ConnectionState.Broken && conn.State != ConnectionState.Closed)
			    {
				    using (SqlCommand command = new SqlCommand("[Central].[GetAllUsersOnServer]", conn))
				    {
					    command.CommandType = CommandType.StoredProcedure;
					    SqlParameter[] parameters = new SqlParameter[]
						    {
							    new SqlParameter("@serverIds", SqlDbType.Xml)
						    };
					    parameters[0].Value = ToXmlConverters.IdsToXml(serverIds);
					    command.Parameters.AddRange(parameters);
					    try
					    {
						    using (SqlDataReader reader = command.ExecuteReader())
						    {
							    while (reader.Read())
							    {
								    try
								    {
									    users.Add(ReadUser(reader));
								    }
								    catch (Exception ex)
								    {
									    Log.Error("GetAllUsersOnServer", "Reading users from database failed. Exception: " + ex.Message);
									    throw new AlarmServiceFaultException("Reading users failed", AlarmFaultType.Read);
								    }
							    }
						    }
					    }
					    catch (Exception ex)
					    {
						    if (ex is AlarmServiceFaultException)
							    throw;
						    Log.Error("GetAllUsersOnServer", "Reading users from database failed. Exception: " + ex.Message);
						    throw new AlarmServiceFaultException("Reading users failed", AlarmFaultType.Read);
					    }
				    }
			    }
			    else
			    {
				    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection); 
			    }
		    }
		    return users.AsReadOnly();
	    }

	    /// <summary>
	    /// Maps the current row to a UserId. SID, Name and DisplayName are copied only when not
	    /// NULL, and the Guid property is not set here. Columns are found by name through
	    /// GetOrdinal, so every procedure feeding this method must return columns with these names.
	    /// </summary>
	    private static UserId ReadUser(SqlDataReader reader)
	    {
		    UserId userId = new UserId();
		    if (!reader.IsDBNull(reader.GetOrdinal("SID"))) {
			    string value = reader.GetString(reader.GetOrdinal("SID"));
			    if (value != null) {
				    userId.Sid = value;
			    }
		    }

		    if (!reader.IsDBNull(reader.GetOrdinal("Name"))) {
			    string value = reader.GetString(reader.GetOrdinal("Name"));
			    if (value != null) {
				    userId.Name = value;
			    }
		    }

		    if (!reader.IsDBNull(reader.GetOrdinal("DisplayName"))) {
			    string value = reader.GetString(reader.GetOrdinal("DisplayName"));
			    if (value != null) {
				    userId.DisplayName = value;
			    }
		    }

		    // The Type value is read as the guid at ordinal 4 and compared in turn against the six
		    // known UserIdTypeConstants guids.
		    if (!reader.IsDBNull(reader.GetOrdinal("Type"))) {
                    Guid value = reader.GetGuid(4);

                    if (value.Equals(UserIdTypeConstants.BasicUserGuid))
                    {
                        userId.Type = UserIdType.BasicUser;
                    }
                    else if (value.Equals(UserIdTypeConstants.InvalidIdentityGuid))
                    {
                        userId.Type = UserIdType.InvalidIdentity;
                    }
                    else if (value.Equals(UserIdTypeConstants.RoleGuid))
                    {
                        userId.Type = UserIdType.Role;
                    }
                    else if (value.Equals(UserIdTypeConstants.UnknownIdentityGuid))
                    {
                        userId.Type = UserIdType.UnknownIdentityType;
                    }
                    else if (value.Equals(UserIdTypeConstants.WindowsGroupGuid))
                    {
                        userId.Type = UserIdType.WindowsGroup;
                    }
                    else if (value.Equals(UserIdTypeConstants.WindowsUserGuid))
                    {
                        userId.Type = UserIdType.WindowsUser;
                    }
                    else // missing enum value in data base so return a default value
                    {
                        userId.Type = UserIdType.UnknownIdentityType;
                    }
            }
		    else 
		    {
			    // A NULL Type column gets the same UnknownIdentityType fallback as an unrecognised
			    // guid, so every UserId returned has a defined Type.
			    userId.Type = UserIdType.UnknownIdentityType;
		    }
		    return userId;
	    }
    }
}
