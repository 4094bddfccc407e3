/*
 * Reads user identities and permissions from the central SQL database through stored procedures
 * run by DBConnectionManager's retryable executor. ReadIdentity maps the first result row to a
 * User. GetIsPermittedByObjectList sends the user's SIDs and the object ids as table-valued
 * parameters and turns the returned permitted ids into one flag per requested object. UserExists
 * and IdentityExists send SIDs as XML and read an output flag. Database failures are logged and
 * rethrown as a generic AlarmServiceFaultException.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.Common.UserAuthentication;
using System.Linq;
using VideoOS.EventServer.Common.Domain;
using DBConnectionManager = VideoOS.EventServer.Common.Infrastructure.Repository.DBConnectionManager;
using Microsoft.Data.SqlClient.Server;
using Microsoft.Extensions.Logging;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.Common.Infrastructure.UserValidation;

/// <inheritdoc cref="IUserRepository"/>
public sealed class UserRepository : IUserRepository
{
    private readonly ILogger _logger;

    public UserRepository(ILogger logger)
    {
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    // ------------ IUserRepository ------------

    /// <inheritdoc cref="IUserRepository"/>
    public IUser ReadIdentity(string nameOrSid, Guid serverId)
    {
        try
        {
            return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
            {
                // This stays null when the procedure returns no row, so callers get null for an
                // unknown identity.
                User fetchedUser = null;
                using (var command = connection.CreateCommand("[Central].[ReadIdentityEnterprise]"))
                {
                    command.CommandType = System.Data.CommandType.StoredProcedure;
                    command.AddParameters(new[]
                                          {
                                              new DatabaseParameter("@identity", System.Data.SqlDbType.NVarChar) { Value = nameOrSid },
                                              new DatabaseParameter("@serverid", System.Data.SqlDbType.UniqueIdentifier) { Value = serverId }
                                          });

                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // Type defaults to WindowsGroup and is replaced only when the Type
                            // column is not null.
                            fetchedUser = new User
                            {
                                Type = UserType.WindowsGroup
                            };

                            // Each column is null-checked first because GetString throws on a
                            // database null; a null column leaves the matching property at its
                            // default.
                            if (!reader.IsDBNull(reader.GetOrdinal("SID")))
                            {
                                if (reader.GetString(reader.GetOrdinal("SID")) is string sid)
                                {
                                    fetchedUser.Sid = sid;
                                }
                            }
                            if (!reader.IsDBNull(reader.GetOrdinal("Name")))
                            {
                                if (reader.GetString(reader.GetOrdinal("Name")) is string name)
                                {
                                    fetchedUser.Name = name;
                                }
                            }
                            if (!reader.IsDBNull(reader.GetOrdinal("DisplayName")))
                            {
                                if (reader.GetString(reader.GetOrdinal("DisplayName")) is string displayName)
                                {
                                    fetchedUser.DisplayName = displayName;
                                }
                            }
                            if (!reader.IsDBNull(reader.GetOrdinal("ID")))
                            {
                                fetchedUser.Guid = reader.GetGuid(0);
                            }
                            if (!reader.IsDBNull(reader.GetOrdinal("Type")))
                            {
                                var typeId = reader.GetGuid(4);
                                // The type is stored as a GUID constant and mapped to a UserType
                                // by UserTypeConstants.
                                fetchedUser.Type = Domain.UserValidation.Data.UserTypeConstants.ConvertFromConstant(typeId);
                            }
                        }
                    }
                }
                return fetchedUser;
            });
        }
        catch (Exception ex)
        {
            // A fault that is already an AlarmServiceFaultException passes through unchanged. Any
            // other exception is logged with its message only and replaced by a generic Unknown
            // fault, so the caller does not see the database exception.
            if (ex is AlarmServiceFaultException)
            {
                throw;
            }
            _logger.LogError("ReadIdentity failed when reading user from database. Exception: " + ex.Message);
            throw new AlarmServiceFaultException("Reading user failed", AlarmFaultType.Unknown);
        }
    }

    /// <inheritdoc cref="IUserRepository"/>
    public bool[] GetIsPermittedByObjectList(string[] objectIdList, IUser user, Guid serverId)
    {
        try
        {
            return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
            {
                // Get all sids
                var sids = user.AllSids;

                // Holds the ids the procedure returns as permitted; a requested object counts as
                // permitted only if its id appears here.
                var permittedLookup = new List<string>();

                using (var command = connection.CreateCommand("[Central].[IsPermittedByObjectList]"))
                {
                    command.CommandType = System.Data.CommandType.StoredProcedure;

                    var sidUdtParam = new DatabaseParameter("@sids", System.Data.SqlDbType.Structured);
                    // An empty SID list is sent as a null table value, because SqlClient rejects a
                    // table-valued parameter given as an empty enumeration of SqlDataRecord.
                    if (sids.Length > 0)
                    {
                        // Each SID becomes one row with a single NVarChar(450) column.
                        var sidSchemaDefinition = new SqlMetaData("Sid", System.Data.SqlDbType.NVarChar, 450);
                        // Longer SIDs are only logged, not trimmed or dropped, so the request is
                        // still sent.
                        if (sids.Any(s => s.Length > 450))
                        {
                            _logger.LogError("SID larger than the supported 450 characters found. This will cause the database request to fail.");
                        }
                        var sidsAsSql = sids.Select(s =>
                        {
                            var record = new SqlDataRecord(sidSchemaDefinition);
                            record.SetString(0, s);
                            return record;
                        }).ToList();
                        sidUdtParam.Value = sidsAsSql;
                    }
                    else
                    {
                        sidUdtParam.Value = null;
                    }
                    command.AddParameter(sidUdtParam);

                    var serverId2 = new DatabaseParameter("@serverId", System.Data.SqlDbType.UniqueIdentifier) { Value = serverId };
                    command.AddParameter(serverId2);

                    var itemsParam = new DatabaseParameter("@items", System.Data.SqlDbType.Structured);
                    // The same empty-list rule applies here: no object ids are sent as a null
                    // table value.
                    if (objectIdList.Length > 0)
                    {
                        var metaData = new SqlMetaData("UniqueId", System.Data.SqlDbType.UniqueIdentifier);
                        var items = objectIdList.Select(s =>
                        {
                            var record = new SqlDataRecord(metaData);
                            // new Guid throws FormatException for text that is not a GUID, which
                            // fails the whole call.
                            record.SetGuid(0, new Guid(s));
                            return record;
                        }).ToList();
                        itemsParam.Value = items;
                    }
                    else
                    {
                        itemsParam.Value = null;
                    }
                    command.AddParameter(itemsParam);

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            if (!reader.IsDBNull(reader.GetOrdinal("ItemID")))
                            {
                                // SqlGuid.ToString gives lowercase hyphenated text, so the
                                // caller's ids are normalised through Guid before matching below.
                                var itemId = reader.GetSqlGuid(reader.GetOrdinal("ItemID")).ToString();
                                permittedLookup.Add(itemId);
                            }
                        }
                    }
                }

                // The result keeps the order and length of objectIdList, and duplicate ids each
                // get their own flag; for example, ids {A, B} with only A returned give {true,
                // false}.
                var isObjectPermitted = new bool[objectIdList.Length];

                for (var i = 0; i < objectIdList.Length; i++)
                {
                    // Contains on a List is a linear scan, so matching costs the number of
                    // requested ids times the number of permitted rows.
                    if (permittedLookup.Contains(new Guid(objectIdList[i]).ToString()))
                    {
                        isObjectPermitted[i] = true;
                    }
                    else
                    {
                        isObjectPermitted[i] = false;
                    }
                }

                return isObjectPermitted;
            });
        }
        catch (Exception ex)
        {
            if (ex is AlarmServiceFaultException)
            {
                throw;
            }
            _logger.LogError("GetIsPermittedByObjectList failed when reading user permissions from database. Exception: " + ex.Message);
            throw new AlarmServiceFaultException("Reading user permissions failed", AlarmFaultType.Unknown);
        }
    }

    /// <inheritdoc cref="IUserRepository"/>
    public bool UserExists(IUser user, Guid serverId)
    {
        // The user's own SID is sent together with the group SIDs in MemberOf, so IdentityExists
        // is asked about the user and all listed groups at once; a null MemberOf sends only the
        // user's SID.
        var identities = new List<string> { user.Sid };
        if (user.MemberOf != null)
        {
            identities.AddRange(user.MemberOf);
        }

        return IdentityExists(identities.ToArray(), serverId);
    }

    /// <inheritdoc cref="IUserRepository"/>
    public bool IdentityExists(string[] sids, Guid serverId)
    {
        // SIDs are sent as one XML document of SID elements inside a SIDs root, with
        // SecurityElement.Escape replacing less-than, greater-than, ampersand, quote and
        // apostrophe characters in each SID; an empty array gives an empty SIDs element.
        var xmlSIDs = "<SIDs>";
        foreach (var sid in sids)
        {
            xmlSIDs += "<SID>" + System.Security.SecurityElement.Escape(sid) + "</SID>";
        }
        xmlSIDs += "</SIDs>";

        try
        {
            return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
            {
                var command = connection.CreateCommand("[Central].[IdentityExistsEnterprise]");
                command.CommandType = System.Data.CommandType.StoredProcedure;
                var parameters = new[]
                {
                    new DatabaseParameter("@sids", System.Data.SqlDbType.Xml) {Value = xmlSIDs},
                    new DatabaseParameter("@serverid", System.Data.SqlDbType.UniqueIdentifier) {Value = serverId},
                    new DatabaseParameter("@result", System.Data.SqlDbType.TinyInt) {Direction = System.Data.ParameterDirection.Output},
                };
                command.AddParameters(parameters);
                command.ExecuteNonQuery();

                // The tinyint output value is converted through its invariant-culture text; only 1
                // gives true, and any other number gives false.
                return int.Parse(parameters[2].Value.ToString(), System.Globalization.CultureInfo.InvariantCulture) == 1;
            });
        }
        catch (Exception ex)
        {
            // Unlike the other methods, every exception here, including
            // AlarmServiceFaultException, is logged and replaced by a new generic fault.
            _logger.LogError("Identity exists in database failed. Exception: " + ex.Message);
            throw new AlarmServiceFaultException("Identity exists failed", AlarmFaultType.Unknown);
        }
    }
}
