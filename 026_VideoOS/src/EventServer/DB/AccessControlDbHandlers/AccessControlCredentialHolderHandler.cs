/*
 * Keeps the central database's copy of access control credential holders in step with a caller's
 * list. Holders are serialized into an XML fragment of CredentialHolder elements, which goes as
 * one parameter to stored procedures that update or remove them. Picture data and unreferenced
 * holders travel as plain parameters and result rows. Each method that touches the database opens
 * its own connection from DBConnectionManager and goes on only when that connection is neither
 * Broken nor Closed. It reports SqlException, InvalidOperationException and ConfigurationException
 * by logging them and throwing a CredentialHolderUpdateException that wraps the original. The
 * class has no fields, so no state is carried between calls and they can be made in any order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using System.Security;
using System.Text;

using VideoOS.EventServer.Utils;

using VideoOS.Platform.AccessControl.Internal.Data;

using VideoOS.Event.Server.Utils.Loggers;
using CredentialHolderUpdateException = VideoOS.Event.Server.DB.AlarmDbHandlers.CredentialHolderUpdateException;

namespace VideoOS.EventServer.DB.AccessControlDbHandlers
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// Handles the access control credential holder queries to the database.
    /// </summary>
    public static class AccessControlCredentialHolderHandler
    {
        // <summary>
        // Creates an XML presentation of a collection of access control credential holders.
        // </summary>
        // <param name="accessControlCredentialHolders">The collection of access control credential holders.</param>
        // <returns>An XML presentation of the collection of access control credential holders.</returns>
        private static string CreateCredentialHoldersXml(
            IEnumerable<AccessControlCredentialHolder> accessControlCredentialHolders)
        {
            // Builds a fragment with no enclosing root element: one CredentialHolder element per
            // holder, in enumeration order. An empty sequence gives an empty string, which both
            // callers treat as invalid data.
            var result = new StringBuilder();

            // Example: a holder with system id G, id "42" and name "A&B" adds
            // <CredentialHolder><CredentialHolderSystemId>G</CredentialHolderSystemId><CredentialHolderId>42</CredentialHolderId><CredentialHolderName>A&amp;B</CredentialHolderName></CredentialHolder>.
            foreach (AccessControlCredentialHolder accessControlCredentialHolder in accessControlCredentialHolders)
            {
                result.Append("<CredentialHolder>");

                result.Append("<CredentialHolderSystemId>");
                // The system id is appended through its ToString, so a Guid appears in its default
                // hyphenated form.
                result.Append(accessControlCredentialHolder.AccessControlSystemId);
                result.Append("</CredentialHolderSystemId>");

                result.Append("<CredentialHolderId>");
                result.Append(accessControlCredentialHolder.AccessControlCredentialHolderId);
                result.Append("</CredentialHolderId>");

                result.Append("<CredentialHolderName>");
                // SecurityElement.Escape replaces the XML special characters <, >, &, " and ' with
                // entity references, so a name containing them cannot change the element structure
                // of the fragment.
                result.Append(SecurityElement.Escape(accessControlCredentialHolder.Name));
                result.Append("</CredentialHolderName>");

                result.Append("</CredentialHolder>");
            }

            return result.ToString();
        }

        /// <summary>
        /// Updates the credential holders in the EventServer database.
        /// </summary>
        /// <param name="accessControlCredentialHolders">The credential holders.</param>
        /// <returns>The picture data stored for the updated credential holders.</returns>
        internal static ReadOnlyCollection<AccessControlCredentialHolderPictureData> UpdateCredentialHolders(
            IEnumerable<AccessControlCredentialHolder> accessControlCredentialHolders)
        {
            // Only SqlException, InvalidOperationException and ConfigurationException are caught
            // below; each is logged and rethrown wrapped in CredentialHolderUpdateException, while
            // exceptions of other types leave the method unchanged.
            try
            {
                // Collects only holders for which the procedure returned picture data, so the
                // result can be empty even after a successful call.
                var returnAccessControlUserPictureData = new List<AccessControlCredentialHolderPictureData>();
                string xmlString = CreateCredentialHoldersXml(accessControlCredentialHolders);

                // An empty string means the input had no holders; that case never opens a
                // connection and ends at the invalid-data exception further down.
                if (!string.IsNullOrEmpty(xmlString))
                {
                    using (var connection = DBConnectionManager.OpenConnection())
                    {
                        // A connection reported as Broken or Closed is not used and leads to the
                        // connection-fault exception below.
                        if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                        {
                            // Define new command object to be stored procedure in the database
                            var cmd = new SqlCommand("[Central].[UpdateCredentialHolders]", connection)
                                          {
                                              CommandType = CommandType.StoredProcedure
                                          };

                            var parameters = new[]
                                                 {
                                                     new SqlParameter(
                                                         "@credentialHolders",
                                                         SqlDbType.Xml)
                                                 };
                            // The whole fragment is sent as one Xml parameter, so all holders are
                            // handled by a single procedure call.
                            parameters[0].Value = xmlString;
                            cmd.Parameters.AddRange(parameters);

                            using (SqlDataReader dataReader = cmd.ExecuteReader())
                            {
                                // Each result row names one holder by system id and id, with
                                // picture data that may be null.
                                while (dataReader.Read())
                                {
                                    // Rows whose picture column is DBNull are skipped; reading
                                    // Value from a null SqlBinary would throw, so this check must
                                    // come before GetSqlBinary(...).Value is used.
                                    if (!dataReader.IsDBNull(
                                        dataReader.GetOrdinal(
                                            "CredentialHolderPictureData")))
                                    {
                                        // Columns are found by name with GetOrdinal, so the result
                                        // set must contain CredentialHolderSystemId as a
                                        // uniqueidentifier and CredentialHolderId as a string
                                        // column, or the read throws.
                                        var credentialHolderSystemId =
                                            dataReader.GetGuid(
                                                dataReader.GetOrdinal(
                                                    "CredentialHolderSystemId"));
                                        var credentialHolderId =
                                            dataReader.GetString(
                                                dataReader.GetOrdinal(
                                                    "CredentialHolderId"));
                                        var credentialHolderPictureDataBinary =
                                            dataReader.GetSqlBinary(
                                                dataReader.GetOrdinal(
                                                    "CredentialHolderPictureData"));

                                        // The raw bytes from SqlBinary.Value are stored with the
                                        // holder's system id and id, so a caller can match the
                                        // picture to its holder.
                                        returnAccessControlUserPictureData.Add(
                                            new AccessControlCredentialHolderPictureData(
                                                credentialHolderSystemId,
                                                credentialHolderId,
                                                credentialHolderPictureDataBinary.Value));
                                    }
                                }
                            }

                            // The reader is disposed by its using block before this return; the
                            // read-only wrapper keeps callers from changing the list.
                            return returnAccessControlUserPictureData.AsReadOnly();
                        }
                        // Reached only when the opened connection is Broken or Closed.
                        throw new CredentialHolderUpdateException("Database Connection fault");
                    }
                }

                // Reached only for an empty XML string, that is, when the input had no holders; an
                // empty update is reported as a failure rather than as an empty result.
                throw new CredentialHolderUpdateException("Update failed - invalid data");
            }
            catch (SqlException exception)
            {
                // The original exception is logged before it is wrapped, so callers see one
                // exception type while the log keeps the full details.
                Log.Error(
                    nameof(AccessControlCredentialHolderHandler),
                    "Updating access control credential holders in database failed",
                    exception);
                throw new CredentialHolderUpdateException("Update failed", exception);
            }
            catch (InvalidOperationException exception)
            {
                Log.Error(
                    nameof(AccessControlCredentialHolderHandler),
                    "Updating access control credential holders in database failed",
                    exception);
                throw new CredentialHolderUpdateException("Update failed", exception);
            }
            catch (ConfigurationException exception)
            {
                Log.Error(
                    nameof(AccessControlCredentialHolderHandler),
                    "Updating access control credential holders in database failed",
                    exception);
                throw new CredentialHolderUpdateException("Update failed", exception);
            }
        }

        /// <summary>
        /// Updates the credential holder picture data in the EventServer database.
        /// </summary>
        /// <param name="accessControlCredentialHolderPictureData">Picture data.</param>
        internal static void UpdateCredentialHolderPictureData(AccessControlCredentialHolderPictureData accessControlCredentialHolderPictureData)
        {
            // Writes one holder's picture with a single procedure call; the same three exception
            // types are logged and wrapped as in UpdateCredentialHolders.
            try
            {
                using (var connection = DBConnectionManager.OpenConnection())
                {
                    if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                    {
                        // Define new command object to be stored procedure in the database
                        var cmd = new SqlCommand("[Central].[UpdateCredentialHolderPictureData]", connection)
                        {
                            CommandType = CommandType.StoredProcedure
                        };

                        // Values are assigned by index below, so this order fixes the mapping:
                        // system id, holder id, picture data. SqlParameter sends at most Size
                        // (100) characters of the holder id string.
                        var parameters = new[]
                            {
                                new SqlParameter(
                                    "@credentialHolderSystemId",
                                    SqlDbType.UniqueIdentifier),
                                 new SqlParameter(
                                    "@credentialHolderId",
                                    SqlDbType.NVarChar, 100),
                                new SqlParameter(
                                    "@credentialHolderPictureData",
                                    SqlDbType.VarBinary)
                            };
                        parameters[0].Value = accessControlCredentialHolderPictureData.AccessControlSystemId;
                        parameters[1].Value = accessControlCredentialHolderPictureData.CredentialHolderId;
                        // The byte array is wrapped in SqlBinary for the VarBinary parameter; no
                        // Size is set, so the length sent is taken from the value.
                        parameters[2].Value = new SqlBinary(accessControlCredentialHolderPictureData.CredentialHolderPictureData);
                        cmd.Parameters.AddRange(parameters);

                        // The returned row count is not checked, so the method ends the same way
                        // whether or not a row was changed.
                        cmd.ExecuteNonQuery();
                    }
                    else
                    {
                        // A Broken or Closed connection is reported instead of being used.
                        throw new CredentialHolderUpdateException("Database Connection fault");
                    }
                }
            }
            catch (SqlException exception)
            {
                Log.Error(
                    nameof(AccessControlCredentialHolderHandler),
                    "Updating access control credential holders picture data in database failed",
                    exception);
                throw new CredentialHolderUpdateException("Update failed", exception);
            }
            catch (InvalidOperationException exception)
            {
                Log.Error(
                    nameof(AccessControlCredentialHolderHandler),
                    "Updating access control credential holders picture data in database failed",
                    exception);
                throw new CredentialHolderUpdateException("Update failed", exception);
            }
            catch (ConfigurationException exception)
            {
                Log.Error(
                    nameof(AccessControlCredentialHolderHandler),
                    "Updating access control credential holders picture data in database failed",
                    exception);
                throw new CredentialHolderUpdateException("Update failed", exception);
            }
        }

        /// <summary>
        /// Gets unreferenced credential holders from system.
        /// </summary>
        /// <param name="systemId">The access control system id.</param>
        /// <returns>The unreferenced credential holders.</returns>
        internal static IEnumerable<AccessControlCredentialHolder> GetUnreferencedCredentialHolders(Guid systemId)
        {
            try
            {
                // Each holder gets only its system id and holder id from the row; Name and any
                // other properties are left unset here.
                var result = new List<AccessControlCredentialHolder>();
                using (var connection = DBConnectionManager.OpenConnection())
                {
                    if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                    {
                        using (var cmd = new SqlCommand("[Central].[GetUnreferencedCredentialHolders]", connection))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            // No SqlDbType is given, so the parameter type is inferred from the
                            // Guid value as uniqueidentifier.
                            cmd.Parameters.Add(new SqlParameter("@SystemId", systemId));

                            using (SqlDataReader dataReader = cmd.ExecuteReader())
                            {
                                // One holder per row; an empty result set yields an empty list
                                // rather than an exception.
                                while (dataReader.Read())
                                {
                                    Guid credentialHolderSystemId =
                                        dataReader.GetGuid(dataReader.GetOrdinal("CredentialHolderSystemId"));
                                    string credentialHolderId =
                                        dataReader.GetString(dataReader.GetOrdinal("CredentialHolderId"));

                                    result.Add(
                                        new AccessControlCredentialHolder()
                                        {
                                            AccessControlSystemId = credentialHolderSystemId,
                                            AccessControlCredentialHolderId = credentialHolderId
                                        });
                                }
                            }
                        }
                        // The command and reader have already been disposed by their using blocks;
                        // the connection is disposed as this return leaves the outer using.
                        return result;
                    }
                    // Reached only when the opened connection is Broken or Closed.
                    throw new CredentialHolderUpdateException("Database Connection fault");
                }
            }
            catch (SqlException exception)
            {
                // Logged and wrapped with a "Get unreferenced failed" message, keeping the
                // original exception as the inner one.
                Log.Error(
                    nameof(AccessControlCredentialHolderHandler),
                    "Get unreferenced access control credential holders in database failed",
                    exception);
                throw new CredentialHolderUpdateException("Get unreferenced failed", exception);
            }
            catch (InvalidOperationException exception)
            {
                Log.Error(
                    nameof(AccessControlCredentialHolderHandler),
                    "Get unreferenced access control credential holders in database failed",
                    exception);
                throw new CredentialHolderUpdateException("Get unreferenced failed", exception);
            }
            catch (ConfigurationException exception)
            {
                Log.Error(
                    nameof(AccessControlCredentialHolderHandler),
                    "Get unreferenced access control credential holders in database failed",
                    exception);
                throw new CredentialHolderUpdateException("Get unreferenced failed", exception);
            }
        }

        /// <summary>
        /// Deletes the credential holders from the system.
        /// </summary>
        /// <param name="credentialHolders">The credential holders to delete.</param>
        internal static void DeleteCredentialHolders(IEnumerable<AccessControlCredentialHolder> credentialHolders)
        {
            // Null or empty input returns at once without opening a connection. Count() enumerates
            // the sequence and CreateCredentialHoldersXml enumerates it again, so a lazily
            // computed sequence must give the same items both times.
            if (credentialHolders == null || credentialHolders.Count() == 0)
            {
                return;
            }

            try
            {
                // Because the check above found at least one holder, the fragment has at least one
                // CredentialHolder element whenever the second enumeration gives the same items.
                string credentialHoldersXml = CreateCredentialHoldersXml(credentialHolders);

                if (!string.IsNullOrEmpty(credentialHoldersXml))
                {
                    using (var connection = DBConnectionManager.OpenConnection())
                    {
                        if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                        {
                            // Define new command object to be database stored procedure
                            using (var cmd = new SqlCommand("[Central].[RemoveCredentialHolders]", connection))
                            {
                                cmd.CommandType = CommandType.StoredProcedure;
                                // The same fragment format used by UpdateCredentialHolders is sent
                                // here, so both procedures read holders from identical XML.
                                cmd.Parameters.Add(new SqlParameter("@credentialHolders", SqlDbType.Xml) { Value = credentialHoldersXml });

                                // The number of affected rows is not checked.
                                cmd.ExecuteNonQuery();
                            }
                        }
                        else
                        {
                            // Reached only when the opened connection is Broken or Closed.
                            throw new CredentialHolderUpdateException("Database Connection fault");
                        }
                    }
                }
                else
                {
                    // Taken only if the second enumeration of the sequence yields no holders.
                    throw new CredentialHolderUpdateException("Update failed - invalid data");
                }
            }
            catch (SqlException exception)
            {
                // Logged and wrapped with a "Delete failed" message, keeping the original
                // exception as the inner one.
                Log.Error(
                    nameof(AccessControlCredentialHolderHandler),
                    "Deleting access control credential holders in database failed",
                    exception);
                throw new CredentialHolderUpdateException("Delete failed", exception);
            }
            catch (InvalidOperationException exception)
            {
                Log.Error(
                    nameof(AccessControlCredentialHolderHandler),
                    "Deleting access control credential holders in database failed",
                    exception);
                throw new CredentialHolderUpdateException("Delete failed", exception);
            }
            catch (ConfigurationException exception)
            {
                Log.Error(
                    nameof(AccessControlCredentialHolderHandler),
                    "Deleting access control credential holders in database failed",
                    exception);
                throw new CredentialHolderUpdateException("Delete failed", exception);
            }
        }
    }
}
