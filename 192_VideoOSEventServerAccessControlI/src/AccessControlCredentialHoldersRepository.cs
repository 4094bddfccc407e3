/*
 * Writes and reads credential holder records in the Central database through stored procedures,
 * each run inside a delegate passed to DBConnectionManager.SqlConnectionManager.ExecuteRetryable.
 * Bulk update and delete first flatten the holders into an XML fragment with
 * CreateCredentialHoldersXml and send it as one Xml parameter. The update returns picture data for
 * those holders whose picture column is set, and single pictures are written with
 * UpdateCredentialHolderPictureData. GetUnreferencedCredentialHolders lists holders of one system
 * that the procedure reports. Database failures are logged with the exception and rethrown wrapped
 * in CredentialHolderUpdateException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Security;
using System.Text;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.AccessControl.Domain.Repository;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.AccessControl.Infrastructure.Repository
{
    /// <summary>
    /// Access control credential holder repository.
    /// </summary>
    public class AccessControlCredentialHoldersRepository : IAccessControlCredentialHoldersRepository
    {
        private readonly ILogger _logger;

        /// <summary>
        /// Builds one CredentialHolder element per holder, concatenated with no enclosing root
        /// element; the id and name are escaped with SecurityElement.Escape so markup characters
        /// become entities, for example a name of A&amp;B is written as A&amp;amp;B, while the
        /// system id is appended in its default string form. An empty input produces an empty
        /// string, which both callers reject as invalid data.
        /// </summary>
        private static string CreateCredentialHoldersXml(IEnumerable<AccessControlCredentialHolder> accessControlCredentialHolders)
        {
            var sb = new StringBuilder();
            foreach (var accessControlCredentialHolder in accessControlCredentialHolders)
            {
                sb.Append("<CredentialHolder>");
                sb.Append("<CredentialHolderSystemId>");
                sb.Append(accessControlCredentialHolder.AccessControlSystemId);
                sb.Append("</CredentialHolderSystemId>");
                sb.Append("<CredentialHolderId>");
                sb.Append(SecurityElement.Escape(accessControlCredentialHolder.AccessControlCredentialHolderId));
                sb.Append("</CredentialHolderId>");
                sb.Append("<CredentialHolderName>");
                sb.Append(SecurityElement.Escape(accessControlCredentialHolder.Name));
                sb.Append("</CredentialHolderName>");
                sb.Append("</CredentialHolder>");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlCredentialHoldersRepository"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        public AccessControlCredentialHoldersRepository(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Updates the credential holders.
        /// </summary>
        /// <param name="accessControlCredentialHolders">The credential holders.</param>
        public ReadOnlyCollection<AccessControlCredentialHolderPictureData> UpdateCredentialHolders(IEnumerable<AccessControlCredentialHolder> accessControlCredentialHolders)
        {
            var xml = CreateCredentialHoldersXml(accessControlCredentialHolders);
            // An empty holder list produces empty XML and is rejected here, before the try block,
            // so this exception is thrown without being logged.
            if (string.IsNullOrEmpty(xml))
            {
                throw new CredentialHolderUpdateException("Update failed - invalid data");
            }
            try
            {
                var result = DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    // Created inside the delegate, so each run of the delegate starts with an
                    // empty list.
                    var pictureData = new List<AccessControlCredentialHolderPictureData>();
                    DatabaseCommand cmd = connection.CreateCommand("[Central].[UpdateCredentialHolders]");
                    cmd.CommandType = CommandType.StoredProcedure;

                    // The whole batch travels as one Xml parameter, so all holders are updated in
                    // a single procedure call.
                    cmd.AddParameter("@credentialHolders", SqlDbType.Xml, xml);

                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Only rows whose picture column is not DBNull are returned; holders
                            // without a picture are left out, so an empty collection means no
                            // pictures, not no holders.
                            if (!reader.IsDBNull(reader.GetOrdinal("CredentialHolderPictureData")))
                            {
                                var credentialHolderSystemId = reader.GetGuid(reader.GetOrdinal("CredentialHolderSystemId"));
                                var credentialHolderId = reader.GetString(reader.GetOrdinal("CredentialHolderId"));
                                // The picture is read as SqlBinary and its Value byte array is
                                // handed to the picture data object.
                                var dataSqlBinary = reader.GetSqlBinary(reader.GetOrdinal("CredentialHolderPictureData"));

                                pictureData.Add(new AccessControlCredentialHolderPictureData(credentialHolderSystemId, credentialHolderId, dataSqlBinary.Value));
                            }
                        }
                    }
                    return pictureData.AsReadOnly();
                });
                return result;
            }
            catch (Exception e)
            {
                // The exception is logged in full and then wrapped, so callers see database
                // failures only as CredentialHolderUpdateException.
                _logger.LogError(e, "Updating access control credential holders in database failed");
                throw new CredentialHolderUpdateException("Update failed", e);
            }
        }

        /// <summary>
        /// Updates the credential holder picture data.
        /// </summary>
        /// <param name="accessControlCredentialHolderPictureData">The data.</param>
        /// <exception cref="CredentialHolderUpdateException">Update failed</exception>
        public void UpdateCredentialHolderPictureData(AccessControlCredentialHolderPictureData accessControlCredentialHolderPictureData)
        {
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    DatabaseCommand cmd = connection.CreateCommand("[Central].[UpdateCredentialHolderPictureData]");
                    cmd.CommandType = CommandType.StoredProcedure;

                    // Identifies the holder by system id plus holder id, the same pair the update
                    // query returns, so a record from UpdateCredentialHolders can be passed
                    // straight back here.
                    cmd.AddParameter("@credentialHolderSystemId", SqlDbType.UniqueIdentifier, accessControlCredentialHolderPictureData.AccessControlSystemId);
                    // The holder id parameter is declared as NVarChar with size 100.
                    cmd.AddParameter("@credentialHolderId", SqlDbType.NVarChar, 100, accessControlCredentialHolderPictureData.CredentialHolderId);
                    // The bytes are wrapped in SqlBinary to bind them as a VarBinary value.
                    cmd.AddParameter("@credentialHolderPictureData", SqlDbType.VarBinary, new SqlBinary(accessControlCredentialHolderPictureData.CredentialHolderPictureData));
                    cmd.ExecuteNonQuery();
                });
                return;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Updating access control credential holders picture data in database failed");
                throw new CredentialHolderUpdateException("Update failed", e);
            }
        }

        /// <summary>
        /// Get unreferenced credential holders.
        /// </summary>
        /// <exception cref="CredentialHolderUpdateException">Get unreferenced failed</exception>
        public IEnumerable<AccessControlCredentialHolder> GetUnreferencedCredentialHolders(Guid systemId)
        {
            try
            {
                // Failures here are also wrapped in CredentialHolderUpdateException, even though
                // this method only reads.
                var result = DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    var credentialHolders = new List<AccessControlCredentialHolder>();
                    using (var command = connection.CreateCommand("[Central].[GetUnreferencedCredentialHolders]"))
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        // Only holders of the given system are requested.
                        command.AddParameter(new DatabaseParameter("@SystemId", systemId));

                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var credentialHolderSystemId = reader.GetGuid(reader.GetOrdinal("CredentialHolderSystemId"));
                                var credentialHolderId = reader.GetString(reader.GetOrdinal("CredentialHolderId"));

                                // Only the system id and holder id are filled; Name keeps its
                                // default.
                                credentialHolders.Add(new AccessControlCredentialHolder() { AccessControlSystemId = credentialHolderSystemId, AccessControlCredentialHolderId = credentialHolderId });
                            }
                        }
                    }
                    return credentialHolders;
                });
                return result;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Get unreferenced access control credential holders in database failed");
                throw new CredentialHolderUpdateException("Get unreferenced failed", e);
            }
        }

        /// <summary>
        /// Deletes the credential holders.
        /// </summary>
        /// <param name="credentialHolders">The credential holders.</param>
        /// <exception cref="CredentialHolderUpdateException">Delete failed</exception>
        public void DeleteCredentialHolders(IEnumerable<AccessControlCredentialHolder> credentialHolders)
        {
            // A null or empty list returns at once without touching the database, whereas
            // UpdateCredentialHolders throws on empty input.
            if (credentialHolders == null || !credentialHolders.Any())
            {
                return;
            }
            // The same XML fragment format as the update is used, so the removal procedure
            // receives system id, holder id and name for each holder.
            var xml = CreateCredentialHoldersXml(credentialHolders);
            if (string.IsNullOrEmpty(xml))
            {
                throw new CredentialHolderUpdateException("Update failed - invalid data");
            }
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    using (var cmd = connection.CreateCommand("[Central].[RemoveCredentialHolders]"))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        cmd.AddParameter("@credentialHolders", SqlDbType.Xml, xml);

                        cmd.ExecuteNonQuery();
                    }
                });
            }
            catch (Exception e)
            {
                // Logged and wrapped like the other write paths, so a failed delete reaches the
                // caller as CredentialHolderUpdateException.
                _logger.LogError(e, "Deleting access control credential holders in database failed");
                throw new CredentialHolderUpdateException("Delete failed", e);
            }
        }
    }
}
