/*
 * Writes enterprise user records and their rights to the central database through stored
 * procedures, keyed by server id. Every method builds its command inside the shared connection
 * manager's ExecuteRetryable delegate and passes Guid, string, DateTime and XML values as typed
 * parameters. On failure, each method logs the message and rethrows the same exception with
 * throw;, so callers see the original type and stack trace. Only adding a user is serialized by a
 * lock, and the other calls may run concurrently.
 */
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Utilities.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace VideoOS.Event.Server.DB.UserAndDeviceRightDbHandlers
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    public class UserHandler : IUserHandler
    {
        /// <summary>
        /// Static, so one lock object is shared by every UserHandler instance in the process. It
        /// serializes AddUser calls only, and no other method in this class takes it.
        /// </summary>
        private static object addUserLock = new object();

        /// <summary>
        /// Sends one user with its rights to [Central].[AddUserEnterprise]. The rights string
        /// travels as an Xml parameter, so it must be well-formed XML for SQL Server to accept it,
        /// and lastChanged is sent as SqlDbType.DateTime.
        /// </summary>
        public virtual void AddUser(Guid ID, Guid serverID, string userName, string displayName, string sid, Guid type, string rights, DateTime lastChanged)
        {
            // The lock covers the whole database call, so a slow or failing call holds up every
            // other AddUser caller until it returns or throws.
            lock (addUserLock)
            {
                try
                {
                    DBConnectionManager.SqlConnectionManager.ExecuteRetryable((connection) =>
                    {
                        using (var command = connection.CreateCommand("[Central].[AddUserEnterprise]"))
                        {
                            command.CommandType = CommandType.StoredProcedure;
                            command.AddParameters(new DatabaseParameter("@id", SqlDbType.UniqueIdentifier) { Value = ID },
                                                  new DatabaseParameter("@serverid", SqlDbType.UniqueIdentifier) { Value = serverID },
                                                  new DatabaseParameter("@name", SqlDbType.NVarChar) { Value = userName },
                                                  new DatabaseParameter("@sid", SqlDbType.NVarChar) { Value = sid },
                                                  new DatabaseParameter("@type", SqlDbType.UniqueIdentifier) { Value = type },
                                                  new DatabaseParameter("@displayname", SqlDbType.NVarChar) { Value = displayName },
                                                  new DatabaseParameter("@lastchanged", SqlDbType.DateTime) { Value = lastChanged },
                                                  new DatabaseParameter("@rights", SqlDbType.Xml) { Value = rights }
                                                  );

                            command.ExecuteNonQuery();
                        }
                    });
                }
                catch (Exception e)
                {
                    // Logs the user name rather than the id. The rethrow keeps the original
                    // exception and stack, unlike the alarm handlers, which wrap failures in
                    // AlarmServiceFaultException.
                    Log.Error(nameof(UserHandler), "Failed to add enterprise user to database with user name = " + userName + ". Exception: " + e.Message);
                    throw;
                }
            }
        }

        /// <summary>
        /// Passes only the server id and a timestamp to [Central].[UserCleanupEnterprise]. Which
        /// users are removed is decided inside the stored procedure, not here.
        /// </summary>
        public virtual void UsersCleanup(Guid serverID, DateTime timestamp)
        {
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable((connection) =>
                {
                    using (var command = connection.CreateCommand("[Central].[UserCleanupEnterprise]"))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.AddParameters(new DatabaseParameter("@serverid", SqlDbType.UniqueIdentifier) { Value = serverID },
                                              new DatabaseParameter("@timestamp", SqlDbType.DateTime) { Value = timestamp }
                                              );
                        command.ExecuteNonQuery();
                    }
                });
            }
            catch (Exception e)
            {
                Log.Error(nameof(UserHandler), "Failed to cleanup obsolete enterprise users with serverID = " + serverID.ToString() + ". Exception: " + e.Message);
                throw;
            }
        }

        /// <summary>
        /// Like UsersCleanup, but it also sends a list of SIDs that ToXmlConverters.SidsToXml turns
        /// into an Xml parameter. The sids sequence is materialized with ToArray inside the
        /// delegate. A null sids therefore throws ArgumentNullException there, and it is logged and
        /// rethrown just like a database error. A lazy sequence is enumerated again each time the
        /// delegate runs.
        /// </summary>
        public virtual void UsersCleanupExtended(Guid serverId, DateTime timestamp, IEnumerable<string> sids)
        {
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable((connection) =>
                {
                    using (var command = connection.CreateCommand("[Central].[UserCleanupExtended]"))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.AddParameters(new DatabaseParameter("@serverid", SqlDbType.UniqueIdentifier) { Value = serverId },
                                              new DatabaseParameter("@timestamp", SqlDbType.DateTime) { Value = timestamp },
                                              new DatabaseParameter("@sids", SqlDbType.Xml) { Value = ToXmlConverters.SidsToXml(sids.ToArray()) }
                                              );
                        command.ExecuteNonQuery();
                    }
                });
            }
            catch (Exception e)
            {
                Log.Error(nameof(UserHandler), "Failed to cleanup obsolete users with serverID = " + serverId.ToString() + ". Exception: " + e.Message);
                throw;
            }
        }

        public virtual void RemoveUser(Guid serverID, Guid userID)
        {
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable((connection) =>
                {
                    using (var command = connection.CreateCommand("[Central].[RemoveUserEnterprise]"))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.AddParameters(new DatabaseParameter("@serverid", SqlDbType.UniqueIdentifier) { Value = serverID },
                                              new DatabaseParameter("@userID", SqlDbType.UniqueIdentifier) { Value = userID }
                                              );
                        command.ExecuteNonQuery();
                    }
                });
            }
            catch (Exception e)
            {
                Log.Error(nameof(UserHandler), "Failed to remove enterprise user with serverID = " + serverID.ToString() + ". Exception: " + e.Message);
                throw;
            }
        }

        /// <summary>
        /// Asks [Central].[CopyUserRightsEnterprise] to copy the rights of sourceID onto destID
        /// within serverID. The argument order here is source, destination, server, which differs
        /// from RemoveUser's server-first order, so swapped Guids would silently target the wrong
        /// users.
        /// </summary>
        public virtual void CopyUserRights(Guid sourceID, Guid destID, Guid serverID)
        {
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable((connection) =>
                {
                    using (var command = connection.CreateCommand("[Central].[CopyUserRightsEnterprise]"))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.AddParameters(new DatabaseParameter("@sourceid", SqlDbType.UniqueIdentifier) { Value = sourceID },
                                              new DatabaseParameter("@destid", SqlDbType.UniqueIdentifier) { Value = destID },
                                              new DatabaseParameter("@serverid", SqlDbType.UniqueIdentifier) { Value = serverID }
                                              );

                        command.ExecuteNonQuery();
                    }
                });
            }
            catch (Exception e)
            {
                Log.Error(nameof(UserHandler), "Failed to copy enterprise user rights to database with sourceID = " + sourceID.ToString() + " and destID = " + destID.ToString() + ". Exception: " + e.Message);
                throw;
            }
        }

        /// <summary>
        /// Sends only the server id, with no timestamp or SID list, to [Central].[RemoveAllUsers].
        /// Failures are logged with that id and rethrown unchanged.
        /// </summary>
        public virtual void RemoveAllUsers(Guid serverId)
        {
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable((connection) =>
                {
                    using (var command = connection.CreateCommand("[Central].[RemoveAllUsers]"))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.AddParameters(new DatabaseParameter("@serverid", SqlDbType.UniqueIdentifier) { Value = serverId }
                                              );
                        command.ExecuteNonQuery();
                    }
                });
            }
            catch (Exception e)
            {
                Log.Error(nameof(UserHandler), "Failed to remove all users with serverId = " + serverId.ToString() + ". Exception: " + e.Message);
                throw;
            }
        }
    }
}
